/*
 * Shows a list of speech-bubble lines one at a time, moving on every timeToTalk seconds or on a
 * left click. After the last line it hands control to the GameManager's end-of-cutscene call.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cutscene2 : MonoBehaviour
{
    [SerializeField]
    protected string[] playerSpeakingTexts;

    protected int speakingIndex = 0;

    public Text bubbleText;

    protected float timer;

    protected float timeToTalk = 10;

    /// <summary>
    /// The image is disabled on start, and enabled after so start wont 
    /// be called here 
    /// </summary>
    private void OnEnable()
    {
        bubbleText.text = playerSpeakingTexts[speakingIndex];
    }
    private void Update()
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

    /// <summary>
    /// Resetting the timer first means a click also restarts the countdown. With three texts,
    /// indexes 1 and 2 are shown in turn, and the call made while showing index 2 ends the
    /// cutscene.
    /// </summary>
    public void SwapMessage()
    {
        timer = 0;

        if (speakingIndex < playerSpeakingTexts.Length - 1)
        {
            bubbleText.text = playerSpeakingTexts[++speakingIndex];
        }
        else
        {
            Singleton<GameManager>.Instance.EndCutScene2();
        }
    }

}
