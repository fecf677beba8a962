/*
 * Building tutorial driven by four lessons held as flags in LessonsArray, with one flag set at a
 * time. After the opening dialogue, ShowTutorial raises BuildingMenu. Opening the building menu
 * raises SelectHut, clicking a building raises PlaceBuilding, and a finished hut construction
 * raises PauseButton. Each lesson after the first waits lessonInterval seconds, then shows its
 * text and freezes the game. Every lesson ending plays the checkbox, and TutComplete passes
 * through to the base only once tutorialIndex exceeds the text count.
 */
using UnityEngine;

public class Tutorial3 : TutorialObject
{
    [SerializeField]
    GameObject ArrowBuildingMenu;
    [SerializeField]
    GameObject ArrowHutIcon;
    [SerializeField]
    GameObject ArrowPauseButton;
    float myTimer;
    float lessonInterval = 2;
    private bool showLesson;
    private bool Lesson3Complete;
    private int lessonIndex;
    private enum Lessons
    {
        BuildingMenu,
        SelectHut,
        PlaceBuilding,
        PauseButton
    }
    /// <summary>
    /// One flag per enum member, so the array is always as long as Lessons (four).
    /// </summary>
    private bool[] LessonsArray = new bool[System.Enum.GetNames(typeof(Lessons)).Length];

    // Update is called once per frame
    private void Update()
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
            // In this else-if chain, only the first raised flag is handled each frame.
            if (LessonsArray[(int)Lessons.BuildingMenu])
            {
                if (Singleton<InterfaceManager>.Instance.State == selectedScript.infoState.Building)
                {
                    LessonsArray[(int)Lessons.BuildingMenu] = false;
                    PlayCheckboxAnimation();
                    ShowLesson2();
                }
            }
            else if (LessonsArray[(int)Lessons.SelectHut])
            {
                if (!showLesson)
                {
                    // LessonInterval sets showLesson after the delay. ShowLesson3 and ShowLesson4
                    // clear it again, so each later lesson waits its own interval.
                    LessonInterval();
                }
                else
                {
                    ArrowHutIcon.SetActive(true);
                    if (Singleton<GameManager>.Instance.BuildingClicked != null)
                    {
                        ShowLesson3();
                        LessonsArray[(int)Lessons.SelectHut] = false;
                        PlayCheckboxAnimation();
                        // The flag is raised here and cleared each frame once the pause button
                        // lesson runs.
                        Singleton<EventManager>.Instance.buildingTutorialHut = true;
                    }
                }
            }
            else if (LessonsArray[(int)Lessons.PlaceBuilding])
            {
                // Speed is forced back to 1 every frame of this lesson, so the freeze applied by
                // LessonInterval lasts at most one frame here.
                Singleton<GameManager>.Instance.GameSpeed = 1;
                if (!showLesson)
                {
                    LessonInterval();
                }
                else
                {
                    Lesson3();
                }
            }
            else if (LessonsArray[(int)Lessons.PauseButton])
            {
                Singleton<EventManager>.Instance.buildingTutorialHut = false;
                if (!showLesson)
                {
                    LessonInterval();
                }
                else
                {
                    ArrowPauseButton.SetActive(true);
                    // LessonInterval froze the game, so any non-zero speed means the player
                    // changed it.
                    if (Singleton<GameManager>.Instance.GameSpeed != 0)
                    {
                        LessonsArray[(int)Lessons.PauseButton] = false;
                        ArrowPauseButton.SetActive(false);
                        // This extra step lets tutorialIndex pass TutorialText.Length. With four
                        // texts it reaches 5 here: one from ShowTutorial, three from
                        // LessonInterval and this one. TutComplete then passes its check.
                        tutorialIndex++;
                        PlayCheckboxAnimation();
                        Singleton<ObjectiveManager>.Instance.ToggleBUildingsInBuildingMenu(true);
                    }
                }
            }
        }
    }

    public override void ShowTutorial()
    {
        ArrowBuildingMenu.SetActive(true);
        Singleton<TutorialManager>.Instance.tutorialBox.SetActive(true);
        Singleton<TutorialManager>.Instance.tutorialText.text = TutorialText[tutorialIndex++];
        LessonsArray[lessonIndex++] = true;
    }

    public override void TutComplete()
    {
        // Earlier checkbox callbacks land here too and are ignored until the final lesson has
        // pushed tutorialIndex past the text count.
        if (tutorialIndex > TutorialText.Length)
        {
            base.TutComplete();
        }
    }

    private void ShowLesson2()
    {
        ArrowBuildingMenu.SetActive(false);
        LessonsArray[(int)Lessons.SelectHut] = true;
        Singleton<GameManager>.Instance.AddResources(new Resources(15, 0, 0, 0));
    }

    private void ShowLesson3()
    {
        Singleton<InterfaceManager>.Instance.DisplayErrorMessage(string.Empty, 1f);
        showLesson = false;
        LessonsArray[(int)Lessons.PlaceBuilding] = true;
    }

    private void Lesson3()
    {
        if (!Lesson3Complete)
        {
            // First phase: wait until no building is selected. Second phase: poll
            // TriggerHutConstruction every frame.
            if (Singleton<GameManager>.Instance.BuildingClicked == null)
            {
                Lesson3Complete = true;
                Singleton<GameManager>.Instance.GameSpeed = 1;
                ArrowHutIcon.SetActive(false);
            }
        }
        else
        {
            if (Singleton<EventManager>.Instance.TriggerHutConstruction())
            {
                PlayCheckboxAnimation();
                LessonsArray[(int)Lessons.PlaceBuilding] = false;
                LessonsArray[(int)Lessons.PauseButton] = false;
                ShowLesson4();
            }
        }
    }

    private void ShowLesson4()
    {
        showLesson = false;
        LessonsArray[(int)Lessons.PauseButton] = true;
    }

    private void LessonInterval()
    {
        myTimer += Time.deltaTime;

        if (myTimer >= lessonInterval)
        {
            myTimer = 0f;
            showLesson = true;
            Singleton<TutorialManager>.Instance.tutorialText.text = TutorialText[tutorialIndex++];
            Singleton<GameManager>.Instance.GameSpeed = 0f;
        }
    }
}
