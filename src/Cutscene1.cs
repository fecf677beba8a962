using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// There are 3 Cutscenes as in the begining promt, cutscene after wine take. etc.
/// these are all managed by the same scrip but are swaped out for different properties
/// here I have a list of messages that will swap out every 10 sec or when the user clicks
/// the mouse button we continues.
/// </summary>
public class Cutscene1 : MonoBehaviour
{
    [SerializeField]
    protected string[] playerSpeakingTexts;

    protected int speakingIndex = 0;

    public Text bubbleText;

    public GameObject stevie;

    protected float timer;

    protected float timeToTalk = 10;
    
    private void Start()
    {
        // Falls back to 0, which is silent, when no MusicVolume has been saved.
        GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("MusicVolume");
    }

    /// <summary>
    /// The image is disabled on start, and enabled after so start wont 
    /// be called here 
    /// </summary>
    private void OnEnable()
    {
        // An empty message array throws here.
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

    public void SwapMessage()
    {
        // A click also restarts the 10 second wait for the next message.
        timer = 0;

        // Advances until the last message. When the last one is showing, including with a single
        // message, the next swap plays Stevie's trigger and loads the next scene instead of
        // reading past the end.
        if(speakingIndex < playerSpeakingTexts.Length - 1)
        {
            bubbleText.text = playerSpeakingTexts[++speakingIndex];
        }
        else
        {   
            stevie.GetComponent<Animator>().SetTrigger("StevieDone");
            SceneManager.LoadScene("Loading");
        }
    }
    
}
