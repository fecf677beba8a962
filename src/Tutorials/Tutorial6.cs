/*
 * Ally tutorial. OnEnable opens the dialogue and the ally menu guide. After the dialogue,
 * ShowTutorial shows the task text and ally guide, and Tutorial waits until any toggle in
 * firstAllyTasks is on, then plays the checkbox and resumes the game. The checkbox callback,
 * TutComplete, hides both guides and reports Tut6Complete.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial6 : TutorialObject
{
    [SerializeField]
    GameObject allyMenuGuide;
    [SerializeField]
    GameObject allyGuide;
    [SerializeField]
    private Toggle[] firstAllyTasks;
    private bool allySelected;
    private bool gathering;
    private bool end;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Tutorial();
    }

    public override void Tutorial()
    {
        //Player is talking
        if (playerSpeaking)
        {
            // Speed is held at 0 on every frame of dialogue.
            Singleton<GameManager>.Instance.GameSpeed = 0f;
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
        else if (gathering)
        {
            if (CheckAllyEvent())
            {
                gathering = false;
                PlayCheckboxAnimation();
                Singleton<GameManager>.Instance.GameSpeed = 1;
            }
        }
    }

    private void OnEnable()
    {
        Singleton<TutorialManager>.Instance.stevieBoi.SetActive(true);
        Singleton<TutorialManager>.Instance.bubbleText.text = playerSpeakingTexts[speakingIndex];
        allyMenuGuide.SetActive(true);
    }


    public override void ShowTutorial()
    {
        Singleton<TutorialManager>.Instance.tutorialBox.SetActive(true);
        Singleton<TutorialManager>.Instance.tutorialText.text = TutorialText[tutorialIndex++];
        allyGuide.SetActive(true);
        gathering = true;
    }

    public override void TutComplete()
    {
        allyGuide.SetActive(false);
        allyMenuGuide.SetActive(false);
        Singleton<TutorialManager>.Instance.Tut6Complete();
    }

    public bool CheckAllyEvent()
    {
        // Returns true at the first toggle that is on; an empty array yields false, so gathering
        // continues.
        for (int i = 0; i < firstAllyTasks.Length; i++)
        {
            if (firstAllyTasks[i].isOn)
            {
                return true;
            }
        }

        return false;
    }
}
