/*
 * Camera tutorial step. OnEnable freezes the game and opens the speech bubble. While trigger is
 * set, Tutorial pages the dialogue, then waits for the camera to move and, on a second pass, to
 * zoom. Each detected change plays the checkbox, whose callback runs TutComplete. The first
 * completion switches to the zoom lesson; the second finishes the step and triggers the next
 * tutorial.
 */
using UnityEngine;

public class Tutorial1 : TutorialObject
{
    private Vector3 cameraPosition;
    private float cameraSize;
    private bool teachScroll;

    private void Update()
    {
        if (trigger)
        {
            Tutorial();
        }
    }

    public void OnEnable()
    {
        Singleton<GameManager>.Instance.GameSpeed = 0;
        Singleton<TutorialManager>.Instance.stevieBoi.SetActive(true);
        Singleton<TutorialManager>.Instance.bubbleText.text = playerSpeakingTexts[speakingIndex];
    }

    public override void Tutorial()
    {
        if (!isComlpete)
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
                if (!teachScroll)
                {
                    // ShowTutorial captures cameraPosition, so any camera move after the text
                    // appears counts.
                    if (cameraPosition != Camera.main.transform.position)
                    {
                        PlayCheckboxAnimation();
                    }
                }
                else
                {
                    if (Camera.main.orthographicSize != cameraSize)
                    {
                        PlayCheckboxAnimation();
                    }
                }
            }
        }
    }

    public override void ShowTutorial()
    {
        cameraPosition = Camera.main.transform.position;

        Singleton<TutorialManager>.Instance.tutorialBox.SetActive(true);
        Singleton<TutorialManager>.Instance.tutorialText.text = TutorialText[tutorialIndex++];
    }

    public override void TutComplete()
    {
        if (!teachScroll)
        {
            teachScroll = true;
            // Clearing isComlpete reopens Tutorial's checks, which PlayCheckboxAnimation had
            // closed. cameraSize is recorded before the new text appears, so only later zooms
            // count.
            isComlpete = false;
            cameraSize = Camera.main.orthographicSize;
            ShowTutorial();
        }
        else
        {
            base.TutComplete();
            Singleton<TutorialManager>.Instance.TriggerTutorial();
        }
    }
}
