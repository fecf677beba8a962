/*
 * Switches the cinematic bars, the end-of-game fade and the two cutscene objects on and off.
 * PlayCutScene shows the bars and one cutscene and keeps its CutsceneInterface, and EndCutScene
 * and SkipCutScene both use that. One of the two play methods therefore has to run before either
 * of them. EndCutScene also hands control back to GameManager once it has hidden everything.
 */
using UnityEngine;

//Shows the cinematic bars, the fades and plays the ally and volcano cutscenes
public class CutSceneManager : Singleton<CutSceneManager>
{
    [SerializeField]
    private GameObject cinematicBars;

    [SerializeField]
    private Animator gameEndFade;

    [SerializeField]
    private GameObject allyCutscene;

    [SerializeField]
    private GameObject volcanoCutscene;

    private CutsceneInterface currentCutscene;

    public void StartFirstWave()
    {
        cinematicBars.SetActive(true);
    }

    public void CloseBars()
    {
        cinematicBars.SetActive(false);
    }

    public void PlayGameEndFade()
    {
        gameEndFade.SetTrigger("FadeToBlack");
    }

    public void PlayCutSceneAlly()
    {
        PlayCutScene(allyCutscene);
    }

    public void PLayCutSceneVolcano()
    {
        PlayCutScene(volcanoCutscene);
    }

    private void PlayCutScene(GameObject cutscene)
    {
        cinematicBars.SetActive(true);
        cutscene.SetActive(true);
        currentCutscene = cutscene.GetComponent<CutsceneInterface>();
    }

    public void EndCutScene()
    {
        cinematicBars.SetActive(false);
        // The object hidden here is whichever cutscene PlayCutScene stored last, not a fixed one.
        currentCutscene.gameObject.SetActive(false);
        Singleton<GameManager>.Instance.EndCutScene();
    }

    //Called by the skip button
    public void SkipCutScene()
    {
        currentCutscene.InteruptCutScene();
    }
}
