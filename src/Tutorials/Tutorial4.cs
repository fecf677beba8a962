/*
 * Tree-chopping tutorial. After the opening dialogue, ShowTutorial names the interact mouse
 * button, selects and shows the tutorial tree, puts an arrow above its tile and resumes the game.
 * Tutorial waits for EventManager's tree event, plays the checkbox and records the wood count;
 * once wood rises above that count, it replays dialogue from SpeachTwo. At the end of that
 * dialogue, ShowTutorial calls TutComplete, which starts the enemy counter and closes the
 * tutorial.
 */
using UnityEngine;

public class Tutorial4 : TutorialObject
{
    [SerializeField]
    GameObject treeArrow;
    [SerializeField]
    string[] SpeachTwo;
    bool waitingForObjective;
    private bool endTutorial;
    private int currentWood;

    // Update is called once per frame
    void Update()
    {
        Tutorial();
    }

    private void OnEnable()
    {
        Singleton<TutorialManager>.Instance.stevieBoi.SetActive(true);
        Singleton<TutorialManager>.Instance.bubbleText.text = playerSpeakingTexts[speakingIndex];
    }

    public override void Tutorial()
    {
        if (playerSpeaking)
        {
            timer += Time.deltaTime;

            if (timer >= timeToTalk)
            {
                SwapMessage();
            }

            if (Input.GetMouseButtonDown(0))
            {
                SwapMessage();
            }
        }
        else
        {
            if (!waitingForObjective)
            {
                if (Singleton<EventManager>.Instance.CheckTreeEvent())
                {
                    PlayCheckboxAnimation();
                    treeArrow.SetActive(false);
                    waitingForObjective = true;
                    // Wood is recorded at the tree event so only wood gained afterwards counts. At
                    // 10 wood, the closing dialogue starts when wood reaches 11.
                    currentWood = Singleton<GameManager>.Instance.CurrentResources.Wood;
                    Singleton<TutorialManager>.Instance.stevieBoi.SetActive(false);
                }
            }
            else
            {
                if (Singleton<GameManager>.Instance.CurrentResources.Wood > currentWood)
                {
                    ShowEndTutorial();
                }
            }
        }
    }

    public override void ShowTutorial()
    {
        if (!endTutorial)
        {
            Singleton<TutorialManager>.Instance.tutorialBox.SetActive(true);

            if (Singleton<KeyManager>.Instance.Interact == KeyCode.Mouse0)
            {
                // The text is the button word plus TutorialText. An interact key other than Mouse0
                // or Mouse1 leaves both the text and tutorialIndex unchanged.
                Singleton<TutorialManager>.Instance.tutorialText.text = "Left " + TutorialText[tutorialIndex++];
            }
            else if (Singleton<KeyManager>.Instance.Interact == KeyCode.Mouse1)
            {
                Singleton<TutorialManager>.Instance.tutorialText.text = "Right " + TutorialText[tutorialIndex++];
            }

            Singleton<InterfaceManager>.Instance.selectedGameObject = Singleton<TutorialManager>.Instance.TutorialTree;
            Singleton<InterfaceManager>.Instance.ShowTree(Singleton<TutorialManager>.Instance.TutorialTree);
            // The arrow spawns 6 world units above the tree tile and is parented to it. The
            // serialized field is replaced by the instance, which Tutorial later hides.
            treeArrow = Instantiate(treeArrow, Singleton<LevelManager>.Instance.Tiles[Singleton<TutorialManager>.Instance.treePosition].WorldPosition + new Vector3(0, 6, 0), Quaternion.identity);
            treeArrow.transform.SetParent(Singleton<LevelManager>.Instance.Tiles[Singleton<TutorialManager>.Instance.treePosition].transform);
            Singleton<GameManager>.Instance.GameSpeed = 1;
        }
        else
        {
            TutComplete();
        }
    }

    public override void TutComplete()
    {
        // Before the closing dialogue, this call is the checkbox callback and only hides the
        // tutorial box.
        if (!endTutorial)
        {
            Singleton<TutorialManager>.Instance.tutorialBox.SetActive(false);
        }
        else
        {
            Singleton<GameManager>.Instance.StartEnemyCounter();
            base.TutComplete();
        }
    }

    public void ShowEndTutorial()
    {
        Singleton<TutorialManager>.Instance.stevieBoi.SetActive(true);
        playerSpeakingTexts = new string[SpeachTwo.Length];

        for (int i = 0; i < SpeachTwo.Length; i++)
        {
            playerSpeakingTexts[i] = SpeachTwo[i];
        }

        speakingIndex = 0;
        Singleton<TutorialManager>.Instance.bubbleText.text = playerSpeakingTexts[speakingIndex];
        endTutorial = true;
        playerSpeaking = true;
    }
}
