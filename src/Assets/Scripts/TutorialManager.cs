/*
 * Runs the first four tutorial steps in order, using the Tutorial1–Tutorial4 components on this
 * object. Start enables the first step, sets game speed to 0 and spawns a tree on a fixed tile.
 * TriggerTutorial moves to the next step and hides the character and text box. TutorialComplete
 * disables the current step, and once ShowTut4 has been called, Update advances whenever the
 * current step is disabled. Tutorial5 and Tutorial6 sit outside the list and are switched on and
 * off directly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : Singleton<TutorialManager>
{
    [SerializeField]
    public GameObject TutorialTree;
    private int currentTutorial = 0;
    private List<TutorialObject> Tutorials = new List<TutorialObject>();
    /// <summary>
    /// Used as a key into LevelManager's tile lookup to find where the tutorial tree is placed.
    /// </summary>
    public Point treePosition = new Point(15, 30);

    public GameObject stevieBoi;

    public Text bubbleText;

    public GameObject tutorialBox;
    public Text tutorialText;
    public Image tutorialCheckBox;
    private bool waitingForTut3;

    // Start is called before the first frame update
    void Start()
    {
        // The order of these Add calls sets the tutorial order; currentTutorial indexes into this
        // list.
        Tutorials.Add(GetComponent<Tutorial1>());
        Tutorials.Add(GetComponent<Tutorial2>());
        Tutorials.Add(GetComponent<Tutorial3>());
        Tutorials.Add(GetComponent<Tutorial4>());


        Tutorials[currentTutorial].enabled = true;
        Tutorials[currentTutorial].trigger = true;
        // Pauses the game so the first tutorial step plays with nothing moving.
        GameManager.Instance.GameSpeed = 0;

        // spawn the tree so players can see it.
        GameObject tree = Instantiate(TutorialTree,
                                          LevelManager.Instance.Tiles[treePosition].GetComponent<TileScript>().WorldPosition,
                                          Quaternion.identity);
        ResourceObjects temp = tree.GetComponent<ResourceObjects>();
        temp.SetUp(treePosition);
    }

    public void TriggerTutorial()
    {
        // On the last step nothing happens, so the index never passes the end of the list.
        if (currentTutorial + 1 < Tutorials.Count)
        {
            stevieBoi.SetActive(false);
            tutorialBox.SetActive(false);
            Tutorials[++currentTutorial].enabled = true;
            Tutorials[currentTutorial].trigger = true;
        }
    }

    public void SwapMessage()
    {
        Tutorials[currentTutorial].SwapMessage();
    }

    public void TutorialComplete()
    {
        Tutorials[currentTutorial].enabled = false;
    }

    public void ShowTut4()
    {
        waitingForTut3 = true;
    }

    public void Update()
    {
        // The flag is never cleared, so after ShowTut4 every later TutorialComplete also advances
        // one step, until the list ends.
        if (waitingForTut3 && !Tutorials[currentTutorial].enabled)
        {
            TriggerTutorial();
        }
    }

    public void PlayTut5()
    {
        GetComponent<Tutorial5>().enabled = true;
    }

    public void Tut5Complete()
    {
        tutorialBox.SetActive(false);
        GetComponent<Tutorial5>().enabled = false;
    }

    public void PlayTut6()
    {
        stevieBoi.SetActive(false);
        GetComponent<Tutorial6>().enabled = true;
    }

    public void Tut6Complete()
    {
        tutorialBox.SetActive(false);
        GetComponent<Tutorial6>().enabled = false;
    }
}
