/*
 * Base for each tutorial step. It holds the dialogue texts and indices and runs the shared flow:
 * SwapMessage pages the speech bubble and then calls ShowTutorial, PlayCheckboxAnimation hands
 * this object to the checkbox, and TutComplete clears the tutorial box and notifies
 * TutorialManager.
 */
using UnityEngine;

public abstract class TutorialObject : MonoBehaviour
{
    [System.NonSerialized]
    public bool trigger;
    protected int speakingIndex;
    protected bool isComlpete;
    protected int tutorialIndex;
    [SerializeField]
    protected string[] playerSpeakingTexts;
    [SerializeField]
    protected string[] TutorialText;
    protected bool playerSpeaking = true;
    protected float timeToTalk = 8;
    protected float timer;

    public abstract void Tutorial();
    public abstract void ShowTutorial();

    public void SwapMessage()
    {
        timer = 0f;
        // With three texts, indices 1 and 2 are shown in turn; the call after index 2 ends the
        // dialogue.
        if (speakingIndex < playerSpeakingTexts.Length - 1)
        {
            Singleton<TutorialManager>.Instance.bubbleText.text = playerSpeakingTexts[++speakingIndex];
        }
        else
        {
            playerSpeaking = false;
            Singleton<TutorialManager>.Instance.stevieBoi.GetComponent<Animator>().SetTrigger("StevieDone");
            ShowTutorial();
        }
    }

    public void PlayCheckboxAnimation()
    {
        // Setting isComlpete stops subclasses that check it from detecting the same goal again
        // while the checkbox plays.
        isComlpete = true;
        Singleton<TutorialManager>.Instance.tutorialCheckBox.GetComponent<CheckboxScript>().StartAnimation(this);
    }

    public virtual void TutComplete()
    {
        Singleton<TutorialManager>.Instance.tutorialBox.SetActive(false);
        Singleton<TutorialManager>.Instance.tutorialText.text = string.Empty;
        Singleton<TutorialManager>.Instance.TutorialComplete();
    }
}
