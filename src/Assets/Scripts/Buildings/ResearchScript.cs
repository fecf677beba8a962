/*
 * Runs the research building, which registers itself with GameManager as its Hammock. SetResearch
 * picks a field and sets its duration, token and sprite. Interact then asks EventManager for a
 * researcher, and StartResearch begins the run. Update counts game-scaled time toward the field's
 * duration, fills the research bar, and on finishing tells the researcher and GameManager. If
 * GameManager already lists the token as unlocked, the run ends at once. SetUp subscribes to
 * static GameManager and InterfaceManager events, and OnDestroy removes them again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ResearchScript : ResourceBuilding
{
    private float timer;
    private float timerForEvent;
    bool researching = false;
    public string resourceName;
    public string wittyComment;
    public Sprite CurrentResearch;
    public Sprite NoResearchSprite;
    public UpgradeTokens currentToken;
    bool researchSelected;
    Friendlies Player;
    public TileScript goldenTile;
    Image healthbarSlider;
    // Use this for initialization
    void Start()
    {
    }

    public override void SetUp(Point gridPos, Point upSet, Point lowSet)
    {

        GridPosition = gridPos;
        upOffset = upSet;
        lowOffset = lowSet;
        SetTiles();
        GetComponent<SpriteRenderer>().sortingOrder = GridPosition.Y;
        myAnimator = GetComponent<Animator>();
        transform.SetParent(LevelManager.Instance.Tiles[GridPosition].GetComponent<TileScript>().transform);
        GameManager.Instance.Hammock = this;
        CurrentResearch = NoResearchSprite;
        // The progress bar is an interface Image whose fillAmount runs from 0 to 1.
        healthbarSlider = InterfaceManager.Instance.researchBarSlider;
        GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("SoundEffectsVolume");

        // Static events keep a reference to every subscriber, so each handler added here is
        // removed again in OnDestroy.
        GameManager.EnableColliders += EnableCollider;
        GameManager.DisableColliders += DisableCollider;
        GameManager.UpdateMedia += ChangeSpeed;
        InterfaceManager.UpdateMedia += Volume;
    }

    public void SetTiles()
    {
        // The golden tile is at (X, Y + 1), and the building blocks the three tiles X to X + 2 on
        // its own row.
        goldenTile = LevelManager.Instance.Tiles[new Point(GridPosition.X, GridPosition.Y + 1)];
        for (int i = 0; i < 3; i++)
        {
            LevelManager.Instance.Tiles[new Point(GridPosition.X+i, GridPosition.Y)].walkable = false;
        }
    }

    void OnMouseOver()
    {
        if (!EventSystem.current.IsPointerOverGameObject() && GameManager.Instance.GameSpeed != 0)
        {
            if (Input.GetKeyDown(KeyManager.Instance.Select))
            {
                // Without a chosen field, Select shows an error, but the research window opens
                // either way so a field can be picked.
                if (researchSelected)
                {
                    ResourceObjects.Instance.SelectBuilding(this);
                }
                else
                {
                    InterfaceManager.Instance.DisplayErrorMessage("Please select a research field", 2f);
                }
                InterfaceManager.Instance.OpenResearchWindow();

            }
            else if (Input.GetKeyDown(KeyManager.Instance.Interact) && researchSelected && !researching)
            {
                // This is reached only when a field is chosen and no run is in progress.
                EventManager.Instance.CreateNewResearchPlayer(this);
                ResourceObjects.Instance.DeSelect();
            }
        }
    }

    public void StartResearch(Friendlies player)
    {
        this.Player = player;
        // playerLevel values other than 1 to 3 set no trigger, but the run still starts.
        switch (GameManager.Instance.playerLevel)
        {
            case 1:
                myAnimator.SetTrigger("Researching");
                break;
            case 2:
                myAnimator.SetTrigger("Researching2");                    
                break;
            case 3:
                myAnimator.SetTrigger("Researching3");
                break;
        }
   
        researching = true;
    }

    void Update()
    {
        if (researching)
        {
            // UpgradeKeys is indexed by the token's integer value, and a false entry means the
            // token is still locked.
            if (!GameManager.Instance.UpgradeKeys[(int)currentToken])
            {
                GetComponent<Animator>().enabled = true;
                // Example: a field with speed 20 at game speed 1 takes 20 seconds, and after 5
                // seconds the bar shows 5 / 20 = 0.25.
                timer += Time.deltaTime * GameManager.Instance.GameSpeed;
                if (timer >= timerForEvent)
                {
                    researching = false;

                    researchSelected = false;
                    timer = 0;
                    myAnimator.SetTrigger("Idle");

                    GetComponent<AudioSource>().Play();
                    Player.ResearchComplete();
                    GameManager.Instance.SetResearchComplete(currentToken);
                    CurrentResearch = NoResearchSprite;
                }
                healthbarSlider.fillAmount = timer / timerForEvent;
            }
            else
            {
                // When the token is already unlocked, the run ends at once, the window reopens for
                // a new choice and the bar is shown full.
                myAnimator.SetTrigger("Idle");
                GetComponent<AudioSource>().Play();
                Player.ResearchComplete();
                researching = false;

                researchSelected = false;
                CurrentResearch = NoResearchSprite;
                InterfaceManager.Instance.OpenResearchWindow();
                healthbarSlider.fillAmount = 1;
            }
        }
    }

    void OnDestroy()
    {
        // Each line here matches one subscription in SetUp.
        GameManager.EnableColliders -= EnableCollider;
        GameManager.DisableColliders -= DisableCollider;
        GameManager.UpdateMedia -= ChangeSpeed;
        InterfaceManager.UpdateMedia -= Volume;
    }

    private void ChangeSpeed(float speed)
    {
        myAnimator.speed = speed;
    }

    public void InteruptEvent()
    {
        // timer is kept and researchSelected stays set, so Interact can start the same field again
        // and it continues from the stored time.
        researching = false;
        myAnimator.SetTrigger("Idle");
        Debug.Log("Current timer " + timer);
    }

    public void SetResearch(ResearchObject newResearch)
    {
        if (!researching)
        {
            // Choosing a new field always restarts progress from zero.
            timer = 0;
            timerForEvent = newResearch.speed;
            currentToken = newResearch.myToken;
            CurrentResearch = newResearch.researchSprite;
            researchSelected = true;
        }
        else
        {
            //This can happen, if an event starts while the tutorial tries to queue up another event
            InterfaceManager.Instance.DisplayErrorMessage("Please wait for the current research field to finish", 3f);
        }


    }

    /// <summary>
    /// Sets a 10-unit duration and the OutOfRange token without touching the sprite or
    /// researchSelected.
    /// </summary>
    public void SetFirstResearch()
    {
        timerForEvent = 10f;
        currentToken = UpgradeTokens.OutOfRange;
    }
}
