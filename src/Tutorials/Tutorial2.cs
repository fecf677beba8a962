/*
 * Walking tutorial. After the opening dialogue, ShowTutorial tints the target tile, puts an arrow
 * on it and shows text matching the interact key. Tutorial waits for the interact key on that
 * tile, lets the game run for timeToPause seconds so the walk begins, then pauses and plays a
 * second dialogue from SpeachTwo. When that dialogue ends, the endTurorial branch of ShowTutorial
 * plays the checkbox and resumes the game. TutComplete, reached from the checkbox callback,
 * restores the tile, hides both arrows and triggers the next tutorial.
 */
using UnityEngine;

public class Tutorial2 : TutorialObject
{
    /// <summary>
    /// ShowTutorial marks this grid point, and Tutorial compares clicked tiles against it.
    /// </summary>
    private Point target = new Point(19, 27);
    private bool walkPause;
    private bool walkTut;
    private float timeToPause = 1;
    private float myTimer;
    private TileScript targetTile;
    [SerializeField]
    private GameObject button;
    [SerializeField]
    string[] SpeachTwo;
    [SerializeField]
    GameObject ArrowPrefab;
    [SerializeField]
    GameObject ArrowHud;
    private bool waitForWalk;
    private bool endTurorial;

    private void Update()
    {
        if (trigger)
        {
            Tutorial();
        }
    }

    public override void ShowTutorial()
    {
        if (!endTurorial)
        {
            walkTut = true;
            Singleton<TutorialManager>.Instance.tutorialBox.SetActive(true);
            targetTile = Singleton<LevelManager>.Instance.Tiles[target];
            // The serialized prefab field is replaced by the spawned instance, which is the object
            // TutComplete later hides.
            ArrowPrefab = Instantiate(ArrowPrefab, targetTile.WorldPosition, Quaternion.identity);
            ArrowPrefab.transform.SetParent(targetTile.transform);
            targetTile.GetComponent<SpriteRenderer>().color = new Color(97f / 255f, 192 / 255f, 100 / 255f);

            // Text 0 is for a left-click interact key and text 1 for right-click; any other key
            // leaves the text unchanged.
            if (Singleton<KeyManager>.Instance.Interact == KeyCode.Mouse0)
            {
                Singleton<TutorialManager>.Instance.tutorialText.text = TutorialText[0];
            }
            else if (Singleton<KeyManager>.Instance.Interact == KeyCode.Mouse1)
            {
                Singleton<TutorialManager>.Instance.tutorialText.text = TutorialText[1];
            }
        }
        else
        {
            Singleton<TutorialManager>.Instance.tutorialBox.SetActive(true);
            Singleton<TutorialManager>.Instance.tutorialText.text = TutorialText[2];
            PlayCheckboxAnimation();
            Singleton<GameManager>.Instance.GameSpeed = 1;
            waitForWalk = true;
        }
    }

    public override void TutComplete()
    {
        base.TutComplete();
        targetTile.GetComponent<SpriteRenderer>().color = Color.white;
        ArrowPrefab.SetActive(false);
        ArrowHud.SetActive(false);
        Singleton<TutorialManager>.Instance.TriggerTutorial();
    }

    public void OnEnable()
    {
        Singleton<TutorialManager>.Instance.stevieBoi.SetActive(true);
        Singleton<TutorialManager>.Instance.bubbleText.text = playerSpeakingTexts[speakingIndex];
    }

    public override void Tutorial()
    {
        if (!isComlpete)
        {
            if (playerSpeaking)
            {
                // The game stays frozen for every frame of dialogue, both before and after the
                // walk.
                Singleton<GameManager>.Instance.GameSpeed = 0;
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
            else if (walkTut)
            {
                if (!walkPause)
                {
                    // Colliders stay off while waiting for the click; PauseForWalkAnimation turns
                    // them back on.
                    Singleton<GameManager>.Instance.SwitchCollidersOff();
                    if (Input.GetKeyDown(Singleton<KeyManager>.Instance.Interact))
                    {
                        // A zero-direction ray returns the collider under the cursor's world
                        // point. A hit without a TileScript is ignored, and the loop keeps
                        // waiting.
                        RaycastHit2D hit2D = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                        TileScript tempTile = hit2D.collider != null ? hit2D.collider.GetComponent<TileScript>() : null;

                        if (tempTile != null)
                        {
                            if (tempTile.GridPosition == target)
                            {
                                Singleton<GameManager>.Instance.GameSpeed = 1;
                                walkPause = true;
                            }
                            else
                            {
                                // A wrong tile swaps in TutorialText[2] as the prompt but keeps
                                // waiting for the right one.
                                Singleton<TutorialManager>.Instance.tutorialText.text = TutorialText[2];
                            }
                        }
                    }
                }
                else
                {
                    PauseForWalkAnimation();
                }
            }

            if (waitForWalk)
            {
                if (Singleton<EventManager>.Instance.IsDoneWalking())
                {
                    TutComplete();
                }
            }
        }
    }

    /// <summary>
    /// Runs each frame after the correct click; once timeToPause (1) second of Time.deltaTime has
    /// passed, it freezes the game and starts the closing dialogue.
    /// </summary>
    private void PauseForWalkAnimation()
    {
        myTimer += Time.deltaTime;
        Singleton<TutorialManager>.Instance.stevieBoi.SetActive(false);

        if (myTimer >= timeToPause)
        {
            myTimer = 0f;
            Singleton<GameManager>.Instance.GameSpeed = 0;
            Singleton<TutorialManager>.Instance.tutorialBox.SetActive(false);
            Singleton<TutorialManager>.Instance.stevieBoi.SetActive(true);
            Singleton<GameManager>.Instance.SwitchCollidersOn();
            ArrowHud.SetActive(true);
            walkTut = false;
            ShowEndTutorial();
        }
    }

    public void ShowEndTutorial()
    {
        // Copies SpeachTwo into a fresh array so the shared SwapMessage logic replays from index 0
        // with the second dialogue. endTurorial sends the next ShowTutorial into its closing
        // branch.
        playerSpeakingTexts = new string[SpeachTwo.Length];

        for (int i = 0; i < SpeachTwo.Length; i++)
        {
            playerSpeakingTexts[i] = SpeachTwo[i];
        }

        speakingIndex = 0;
        Singleton<TutorialManager>.Instance.bubbleText.text = playerSpeakingTexts[speakingIndex];
        playerSpeaking = true;
        endTurorial = true;
    }


}
