/*
 * Plays the tutorial checkbox tick. StartAnimation plays a sound, fires the "TutComplete" animator
 * trigger and remembers the calling tutorial. Once StopAnimation sets showTrigger, Update waits
 * timerForCheck seconds, resets the animator and hands control back through that tutorial's
 * TutComplete.
 */
using UnityEngine;

public class CheckboxScript : MonoBehaviour
{
    private TutorialObject currentTut;
    private float timer;
    [SerializeField]
    private AudioClip taskSound;
    [SerializeField]
    private AudioSource audioObject;

    public bool showTrigger;

    private float timerForCheck = 1.5f;

    public void StartAnimation(TutorialObject ct)
    {
        audioObject.clip = taskSound;
        audioObject.Play();
        currentTut = ct;
        GetComponent<Animator>().SetTrigger("TutComplete");
    }

    public void StopAnimation()
    {
        showTrigger = true;
    }

    private void Update()
    {
        if (showTrigger)
        {
            // The timer only counts while showTrigger is set, and it restarts from zero after each
            // callback.
            timer += Time.deltaTime;

            if (timer >= timerForCheck)
            {
                timer = 0f;
                GetComponent<Animator>().SetTrigger("Reset");
                currentTut.TutComplete();
                showTrigger = false;
                currentTut = null;
            }
        }
    }
}
