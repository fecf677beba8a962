/*
 * Plays a scripted scene in which a unit walks from tile (1,30) to the tile left of the hut's
 * golden tile while the camera follows it. When the walk ends, the scene pauses the game and runs
 * a dialogue that the player clicks through. OnEnable spawns the walker and sets showAlly, and
 * Update polls until the walk is complete, then opens the ally bubble and hands each left click to
 * SwapMessage. The dialogue has two rounds, each showing all ally lines and then all player lines,
 * with allyIndex, playerIndex and firstInteraction as its shared cursor. Finishing round two or
 * calling InteruptCutScene spawns an ally through GameManager and then runs EndCutscene.
 */
using UnityEngine;
using UnityEngine.UI;

public class CutsceneAllyArrives : CutsceneInterface
{
    public bool showAlly;
    [SerializeField]
    private Text allyBubbleText;
    [SerializeField]
    private Text playerBubbleText;
    [SerializeField]
    private string[] AllyInteraction1;
    [SerializeField]
    protected string[] playerSpeakingTexts1;
    [SerializeField]
    private string[] AllyInteraction2;
    [SerializeField]
    protected string[] playerSpeakingTexts2;
    [SerializeField]
    private GameObject allyBubble;
    [SerializeField]
    private GameObject playerBubble;

    /// <summary>
    /// Index of the next ally line in the current round; SwapMessage resets it, and playerIndex, to
    /// 0 when round two begins.
    /// </summary>
    private int allyIndex = 0;
    private int playerIndex = 0;

    /// <summary>
    /// True during round one (AllyInteraction1 and playerSpeakingTexts1), false during round two
    /// (AllyInteraction2 and playerSpeakingTexts2).
    /// </summary>
    private bool firstInteraction = true;

    [SerializeField]
    private GameObject allyEnemy;
    [SerializeField]
    private CameraMovement myCamera;
    [SerializeField]
    private GameObject cutsceneAlly;

    private FirstEnemy myEnemy;


    private bool playerSpeaking = false;
    protected int speakingIndex;

    public override void InteruptCutScene()
    {
        // Skipping gives the same outcome as finishing the dialogue: the ally is spawned before
        // the scene is torn down.
        Singleton<GameManager>.Instance.SpawnAlly();
        EndCutscene();
    }
    public void Update()
    {
        if (showAlly)
        {
            if (myEnemy.walkComplete)
            {
                showAlly = false;
                cutsceneAlly.SetActive(true);
                // Arrival shows AllyInteraction1[0] and moves allyIndex to 1, so AllyInteraction1
                // needs at least one entry.
                Singleton<GameManager>.Instance.GameSpeed = 0;
                playerSpeaking = true;
                allyBubbleText.text = AllyInteraction1[allyIndex++];
                playerBubble.SetActive(false);
                allyBubble.SetActive(true);
            }
        }
        else if (playerSpeaking)
        {
            if (Input.GetMouseButtonDown(0))
            {
                SwapMessage();
            }
        }
    }

    public void OnEnable()
    {
        FirstEnemy tempFirst = Instantiate(allyEnemy, Singleton<LevelManager>.Instance.Tiles[new Point(1, 30)].GetComponent<TileScript>().WorldPosition, Quaternion.identity)
            .GetComponent<FirstEnemy>();
        Point gridPosition = Singleton<GameManager>.Instance.MyHut.goldenTile.GridPosition;
        // The walker's goal is one column left of the golden tile, so a golden tile at (20,28)
        // ends the path at (19,28).
        tempFirst.SetPath(new Point(1, 30), new Point(gridPosition.X - 1, gridPosition.Y));
        myEnemy = tempFirst;
        showAlly = true;
        myCamera.SetTarget(myEnemy.gameObject,-1);
    }

    public void SwapMessage()
    {
        if (firstInteraction)
        {
            if (allyIndex < AllyInteraction1.Length)
            {
                allyBubbleText.text = AllyInteraction1[allyIndex++];
            }
            else if (playerIndex < playerSpeakingTexts1.Length) 
            {
                allyBubble.SetActive(false);
                playerBubble.SetActive(true);
                playerBubbleText.text = playerSpeakingTexts1[playerIndex++];
            }
            else
            {
                allyIndex = 0;
                allyBubble.SetActive(true);
                // Round two opens on AllyInteraction2[0] with no length check, so that array needs
                // at least one entry.
                allyBubbleText.text = AllyInteraction2[allyIndex++];
                playerBubble.SetActive(false);
                playerIndex = 0;
                firstInteraction = false;
            }
        }
        else
        {
            if (allyIndex < AllyInteraction2.Length)
            {
                allyBubbleText.text = AllyInteraction2[allyIndex++];
            }
            else if (playerIndex < playerSpeakingTexts2.Length)
            {
                allyBubble.SetActive(false);
                playerBubble.SetActive(true);
                playerBubbleText.text = playerSpeakingTexts2[playerIndex++];
            }
            else
            {
                Singleton<GameManager>.Instance.SpawnAlly();
                EndCutscene();
            }
        }
    }

    public void EndCutscene()
    {
        playerSpeaking = false;
        cutsceneAlly.SetActive(false);
        Singleton<CutSceneManager>.Instance.EndCutScene();
        Singleton<ObjectiveManager>.Instance.OpenAllyMenu();
        myCamera.SwitchOffTarget();
        // Removes the walker spawned in OnEnable; the ally that stays in play is the one
        // GameManager spawned before this call.
        Destroy(myEnemy.gameObject);
    }
}
