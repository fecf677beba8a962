/*
 * Runs the volcano scene in two phases: first an eruption sound and a camera shake, then a
 * monologue that left clicks advance while the game is paused. OnEnable starts the sound, pans to
 * the player and schedules ShakeCamera. Update counts shaking time up to shakingTimer, then shows
 * the volcano panel, sets GameSpeed to 0 and switches to speaking. Finishing the lines or
 * interrupting leads to EndCutScene, which starts the volcano in GameManager and, 1.5 seconds
 * later, hides the panel and tells CutSceneManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class CutsceneVolcano : CutsceneInterface
{
    [SerializeField]
    private CameraMovement myCamera;
    private AudioSource soundSource;

    [SerializeField]
    private AudioClip erruption;
    [SerializeField]
    private GameObject volcanoCutscene;
    [SerializeField]
    private GameObject volcanoTimer;
    [SerializeField]
    protected string[] playerSpeakingTexts;
    protected int speakingIndex;
    
    public Text bubbleText;

    public bool isShaking = false;
    public bool playerSpeaking = false;

    public float timer = 0;
    public float shakingTimer = 10;

    public override void InteruptCutScene()
    {
        soundSource.Stop();
        // Disabling the component stops Update from polling the timer or mouse clicks after the
        // skip.
        this.enabled = false;
        if (isShaking)
        {
            myCamera.isShaking = false;
        }
        else
        {
            // Once the shaking is over the panel is already showing, so its animator gets the
            // EndCutScene trigger instead.
            this.volcanoCutscene.GetComponent<Animator>().SetTrigger("EndCutScene");
        }
        
        isShaking = false;
        playerSpeaking = false;
        EndCutScene();
    }

    public void Update()
    {
        if (this.isShaking)
        {
            // Counts plain Time.deltaTime rather than game speed, so the shake phase lasts
            // shakingTimer seconds (10 by default).
            this.timer += Time.deltaTime;
            if (this.timer >= this.shakingTimer)
            {
                volcanoCutscene.SetActive(true);
                this.isShaking = false;
                Singleton<GameManager>.Instance.GameSpeed = 0;
                this.playerSpeaking = true;
            }
            
        }
        else if (this.playerSpeaking)
        {
            if (Input.GetMouseButtonDown(0))
            {
                SwapMessage();
            }
        }
    }

    public void OnEnable()
    {
        // The first line is shown when the component is enabled; SwapMessage reveals the rest, one
        // per click.
        this.bubbleText.text = this.playerSpeakingTexts[speakingIndex];
        this.soundSource = this.GetComponent<AudioSource>();
        this.soundSource.volume = PlayerPrefs.GetFloat("SoundEffectsVolume");
        InterfaceManager.UpdateMedia += Volume;
        Singleton<EventManager>.Instance.PanToPlayer();
        this.isShaking = true;
        this.soundSource.clip = this.erruption;
        this.soundSource.Play();
        // ShakeCamera checks isShaking, so an interruption within this one-second delay keeps the
        // shake from starting.
        Invoke("ShakeCamera", 1f);
    }

    private void Volume(float prefVolume)
    {
        this.soundSource.volume = prefVolume;
    }

    private void ShakeCamera()
    {
        if (this.isShaking)
        {
            this.myCamera.ShakeCamera();
        }
    }

    public void SwapMessage()
    {
        if (speakingIndex < playerSpeakingTexts.Length-1)
        {
            bubbleText.text = playerSpeakingTexts[++speakingIndex];
        }
        else
        {
            playerSpeaking = false;
            EndCutScene();
        }
    }

    private void OnDestroy()
    {
        InterfaceManager.UpdateMedia -= Volume;
    }

    private void EndCutScene()
    {
        Singleton<GameManager>.Instance.StartVolcano();
        Invoke("NotifyCutsceneManager", 1.5f);
    }

    public void NotifyCutsceneManager()
    {
        volcanoCutscene.SetActive(false);
        Singleton<CutSceneManager>.Instance.EndCutScene();
    }
}
