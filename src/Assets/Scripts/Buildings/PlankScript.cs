/*
 * Runs a plank-making building that turns delivered resources into a timed work session.
 * Friendlies hand resources to DropOffResources, and once the running total reaches cost, planking
 * starts with an animation chosen by who delivered. Update then counts game-scaled time up to 30
 * and plays a sound. When the session ends, it clears the stock, returns to idle and calls
 * PlankComplete on the friendly. InterruptPlanking stops a session early. The level 2 upgrade
 * lowers the cost, and each upgrade swaps the animator and health.
 */
using UnityEngine;

public class PlankScript : ResourceBuilding
{
    /// <summary>
    /// This is the amount of resources one plank session needs; UpgradeLevel2 lowers it.
    /// </summary>
    public Resources cost = new Resources(20, 10, 0, 0);
    public Resources currentResources;

    public RuntimeAnimatorController Level1;
    public RuntimeAnimatorController Level2;
    public RuntimeAnimatorController Level3;

    private Friendlies currentFriendly;
    public bool currentlyHasFriendly;

    public TileScript goldenTile;

    bool planking = false;
    public string resourceName;
    public string wittyComment;

    private float timerForEvent = 30f;
    private float timer;

    void Start()
    {
        myHealth = 500;
        totalHealth = myHealth;
    }



    public override void SetUp(Point gridPos, Point upSet, Point lowSet)
    {
        GridPosition = gridPos;
        upOffset = upSet;
        lowOffset = lowSet;
        SetUpSubscribers();
        currentResources = new Resources(0, 0, 0, 0);
        myAnimator = GetComponent<Animator>();
        myAnimator.runtimeAnimatorController = Level1;
        SetTiles();
        GetComponent<SpriteRenderer>().sortingOrder = GridPosition.Y;
        // Parenting the building under its tile keeps it attached to the tile's transform.
        transform.SetParent(LevelManager.Instance.Tiles[GridPosition].GetComponent<TileScript>().transform);
        GameManager.Instance.AddPlank(this);
        status = "Level 1";
        myToken = UpgradeTokens.PlankMaker2;
        upgradeCost = new Resources(upgradeValues[0], upgradeValues[1], upgradeValues[2], upgradeValues[3]);

    }

    public void SetTiles()
    {
        // Example: a plank maker at (4, 6) has its golden tile at (5, 5), blocks (4, 6), (5, 6)
        // and (6, 6), and gets attack tiles at (4, 7), (5, 7) and (6, 7).
        goldenTile = LevelManager.Instance.Tiles[new Point(GridPosition.X + 1, GridPosition.Y - 1)];
        goldenTile.walkable = true;
        // The three directions match, in order, the attack tiles at X, X + 1 and X + 2 on row Y +
        // 1.
        Direction[] directions = {Direction.BackDiagonalRight, Direction.BackFacing, Direction.BackDiagonalLeft };
        for (int i = 0; i < 3; i++)
        {
            LevelManager.Instance.Tiles[new Point(GridPosition.X+i, GridPosition.Y)].walkable = false;
            AttackTiles.Add(new Point(GridPosition.X + i, GridPosition.Y + 1), directions[i]);
        }
    }

    private void OnMouseOver()
    {
        // Input is ignored over UI and while the game speed is zero.
        if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() && GameManager.Instance.GameSpeed != 0)
        {
            if (Input.GetKeyDown(KeyManager.Instance.Select))
            {
                ResourceObjects.Instance.SelectBuilding(this);
                InterfaceManager.Instance.selectedGameObject = gameObject;
                InterfaceManager.Instance.ShowPlankmaker(gameObject);
                BuildingUpgradeButtonScript.Instance.SelectBuilding(this);
            }
            else if (Input.GetKeyDown(KeyManager.Instance.Interact))
            {
                // Interact asks EventManager to start a plank event at this building.
                EventManager.Instance.CreateNewPlankEvent(this);
            }
        }
    }

    void Update()
    {
        if (planking)
        {

            // Time is scaled by GameSpeed: at speed 1 a session takes 30 seconds, at speed 2 it
            // takes 15, and at 0 it stalls.
            timer += Time.deltaTime * GameManager.Instance.GameSpeed;
            animating = true;
            AudioSource aSource = GetComponent<AudioSource>();
            if (!aSource.isPlaying)
            {
                aSource.Play();
            }
            if (timer >= timerForEvent)
            {
                animating = false;
                planking = false;
                currentlyHasFriendly = false;
                SetTrigger("Idle");
                // The stock is cleared only when a session finishes, so the next session needs a
                // full new delivery.
                currentResources.Reset();
                currentFriendly.PlankComplete();
                timer = 0;
                aSource.Stop();
            }
        }

        UpdateHealthBar();
        if (myHealth < totalHealth && !GameManager.Instance.isShooting)
        {
            Repair(repairAmount);
        }

    }


    public Resources DropOffResources(Resources dropppingOff, Friendlies friendly)
    {
        
        currentResources += dropppingOff;
        // The comparison and subtraction come from the Resources type. Example with a cost of 20,
        // 10, 0, 0: dropping 10, 5 leaves the total at 10, 5 and returns 10, 5 still owed, and a
        // second drop of 10, 5 meets the cost and starts planking.
        if(currentResources >= cost)
        {
            planking = true;
            currentFriendly = friendly;
            AnimatePlank();
        }
        return cost-currentResources;
    }

    public void InterruptPlanking()
    {
        // Only an animating session has a trigger and a sound to stop.
        if (animating)
        {
            AudioSource aSource = GetComponent<AudioSource>();
            SetTrigger("Idle");
            aSource.Stop();
        }
       
        // timer and currentResources are kept here, so the stored stock survives the interruption.
        animating = false;
        planking = false;
        currentlyHasFriendly = false;
    }

    public void AnimatePlank()
    {
        // A friendly with a PlayerScript plays the player animation that matches
        // GameManager.playerLevel, and any level other than 1 or 2 uses the level 3 trigger. Any
        // other friendly uses the ally animation.
        PlayerScript playerScript = currentFriendly.GetComponent<PlayerScript>();
        if (playerScript != null)
        {
            if (GameManager.Instance.playerLevel == 1)
            {
                SetTrigger("Player1");
            }
            else if (GameManager.Instance.playerLevel == 2)
            {
                SetTrigger("Planking");
            }
            else
            {
                SetTrigger("PlankingLevel3");
            }
         
        }
        else
        {
            SetTrigger("PlankingAlly");
        }
    }

    public override void RemoveFromGameManager()
    {
        if (GameManager.Instance)
        {
            GameManager.Instance.RemovePlank(this);
        }
    }

    public override void Upgrade()
    {
        // Level 1 goes to level 2, and every other level takes the level 3 path, because only
        // UpgradeLevel2 raises myLevel.
        if (myLevel == 1)
        {
            UpgradeLevel2();
        }
        else
        {
            UpgradeLevel3();
        }
        //Apply update animations, UI changes & Stats changes based on myLevel
        base.Upgrade();
    }

    public void UpgradeLevel2()
    {
        //Cost currently 20, 10, 0, 0
        cost = new Resources(15, 10, 0, 0);
        myToken = UpgradeTokens.PlankMaker3;
        upgradeCost = new Resources(upgradeValues[4], upgradeValues[5], upgradeValues[6], upgradeValues[7]);
        status = "Level 2";
        myAnimator.runtimeAnimatorController = Level2;
        myHealth = totalHealth = Level2Health;

        myLevel++; 

    }

    public void UpgradeLevel3()
    {
        myToken = UpgradeTokens.OutOfRange;
        upgradeCost = new Resources(0, 0, 0, 0);
        status = "Level 3";
        myHealth = totalHealth = Level3Health;
        myAnimator.runtimeAnimatorController = Level3;

    }

    public void SetTrigger(string trigger)
    {
        // All plank triggers are cleared first so a trigger left pending from earlier cannot fire
        // after the new one.
        myAnimator.ResetTrigger("Player1");
        myAnimator.ResetTrigger("Planking");
        myAnimator.ResetTrigger("PlankingLevel3");
        myAnimator.ResetTrigger("PlankingAlly");
        myAnimator.ResetTrigger("Idle");
        myAnimator.SetTrigger(trigger);
    }

}
