/*
 * Combat and base tour tutorial. OnEnable runs the game; once GameManager reports shooting, the
 * game freezes for dialogue. ShowTutorial marks a map tile and waits for a left click. From then
 * on, each checkbox callback into TutComplete moves lessonIndex to the next lesson: first waiting
 * for the active wave to end, then showing the weapon menu for switchText seconds before pointing
 * at the hammock and research bench, and finally waiting for research to start. The last checkbox
 * sets end, so the next TutComplete reports Tut5Complete.
 */
using UnityEngine;

public class Tutorial5 : TutorialObject
{
    /// <summary>
    /// Starts at 1, so the first callback, after the map click, begins the wave lesson.
    /// </summary>
    private int lessonIndex = 1;
    private bool playerShooting;
    [SerializeField]
    private GameObject mapArrow;
    [SerializeField]
    private GameObject hamockArrow;
    [SerializeField]
    private GameObject healthArrow;
    [SerializeField]
    private GameObject WeaponMenu;
    [SerializeField]
    private GameObject researchTree;
    [SerializeField]
    private GameObject treeArrow;
    [SerializeField]
    private GameObject plankMakerArrow;
    [SerializeField]
    private GameObject tutorialBar;
    private bool waitingForShoot;
    private bool PlayHutTut;
    private float switchText = 5;
    private bool end;
    private bool PlayWeapon;
    private bool PlayResearchBench;
    private bool playTree;
    private float time;

    void Update()
    {
        Tutorial();
    }

    void OnEnable()
    {
        Singleton<GameManager>.Instance.GameSpeed = 1;
        playerShooting = true;
    }

    public override void Tutorial()
    {
        // This ordered else-if chain runs one phase per frame, in this priority.
        if(playerShooting)
        {
            if(Singleton<GameManager>.Instance.isShooting)
            {
                Singleton<GameManager>.Instance.GameSpeed = 0;
                Singleton<TutorialManager>.Instance.stevieBoi.SetActive(true);
                Singleton<TutorialManager>.Instance.bubbleText.text = playerSpeakingTexts[speakingIndex];
                playerSpeaking = true;
                playerShooting = false;
            }
        }
        else if (playerSpeaking)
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
        else if(waitingForShoot)
        {
            if(Input.GetMouseButtonDown(0))
            {
                PlayCheckboxAnimation();
                Destroy(mapArrow);
                waitingForShoot = false;
            }
        }
        else if(PlayHutTut)
        {
            if (!Singleton<GameManager>.Instance.activeWave)
            {
                PlayCheckboxAnimation();
                healthArrow.SetActive(false);
                PlayHutTut = false;
            }

        }
        else if(PlayWeapon)
        {
            // The last SwapMessage zeroed timer, so the weapon menu stays up for switchText (5)
            // seconds of Time.deltaTime; this lesson ends without a checkbox.
            timer += Time.deltaTime;
            if (timer >= switchText)
            {
                timer = 0f;
                PlayWeapon = false;
                PlayResearchBench = true;
                WeaponMenu.SetActive(false);
                // Bar offsets are −60 here, +140 at lesson 3 and −80 at the end, a net of 0, so
                // the bar finishes where it started.
                tutorialBar.transform.position = new Vector3(tutorialBar.transform.position.x, tutorialBar.transform.position.y - 60f);
                Singleton<TutorialManager>.Instance.tutorialText.text = TutorialText[tutorialIndex++];
                Singleton<GameManager>.Instance.PanToHammock();
                // The serialized field is replaced by the instance, which the research bench
                // lesson later hides.
                hamockArrow = Instantiate(hamockArrow, Singleton<LevelManager>.Instance.Tiles[new Point(9, 31)].WorldPosition, Quaternion.identity);
                treeArrow.SetActive(true);
            }
        }
        else if(PlayResearchBench)
        {
            // The lesson ends as soon as the research tree object is active.
            if(researchTree.activeSelf)
            {
                PlayCheckboxAnimation();
                PlayResearchBench = false;
                hamockArrow.SetActive(false);
                treeArrow.SetActive(false);
            }
        }
        else if(playTree)
        {
            if(Singleton<EventManager>.Instance.startedResearch)
            {
                plankMakerArrow.SetActive(false);
                PlayCheckboxAnimation();
                end = true;
                playTree = false;
            }
        }
    }

    public override void ShowTutorial()
    {
        mapArrow = Instantiate(mapArrow, Singleton<LevelManager>.Instance.Tiles[new Point(15, 26)].WorldPosition, Quaternion.identity);
        Singleton<GameManager>.Instance.GameSpeed = 1;
        Singleton<TutorialManager>.Instance.tutorialBox.SetActive(true);
        Singleton<TutorialManager>.Instance.tutorialText.text = TutorialText[tutorialIndex++];
        waitingForShoot = true;
    }

    public override void TutComplete()
    {
        if(end)
        {
            tutorialBar.transform.position = new Vector3(tutorialBar.transform.position.x, tutorialBar.transform.position.y - 80f);
            Singleton<TutorialManager>.Instance.Tut5Complete();
        }

        if (lessonIndex == 1)
        {
            lessonIndex++;
            PlayHutTut = true;
            Singleton<TutorialManager>.Instance.tutorialText.text = TutorialText[tutorialIndex++];
            healthArrow.SetActive(true);
        }
        else if (lessonIndex == 2)
        {
            lessonIndex++;
            Singleton<TutorialManager>.Instance.tutorialText.text = TutorialText[tutorialIndex++];
            PlayWeapon = true;
            WeaponMenu.SetActive(true);
        }
        else if(lessonIndex == 3)
        {
            lessonIndex++;
            Singleton<TutorialManager>.Instance.tutorialText.text = TutorialText[tutorialIndex++];
            playTree = true;
            plankMakerArrow.SetActive(true);
            tutorialBar.transform.position = new Vector3(tutorialBar.transform.position.x, tutorialBar.transform.position.y + 140f);
        }
    }
}
