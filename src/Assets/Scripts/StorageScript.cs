using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Creates a building that gives extra storage
/// </summary>
public class StorageScript : Building
{
    #region Fields
    //The animator for the represenation sprite
    public RuntimeAnimatorController Level1;
    public RuntimeAnimatorController Level2;
    public RuntimeAnimatorController Level3;

    // what index it is in the storage list
    int index;

    //Gets the resoources that are gained when it is upgraded
    Resources Level2Upgrade;

    //Gets the resoources that are gained when it is upgraded
    Resources Level3Upgrade;
    #endregion

    #region Methods
    /// <summary>
    /// Called on game start
    /// </summary>
    void Start()
    {
        //Sets up the health and the upgrade storage
        myHealth = 600;
        // Keeping the starting value as the maximum lets Update repair only while the building is
        // damaged.
        totalHealth = myHealth;
        Level2Upgrade = new Resources(70, 40, 60, 60);
        Level3Upgrade = new Resources(120, 80, 110, 110);

        GameManager.DisableColliders += DisableCollider;
        GameManager.EnableColliders += EnableCollider;
    }

    /// <summary>
    /// Will set up the building when it spawns into the game
    /// </summary>
    public override void SetUp(Point gridPos, Point upSet, Point lowSet)
    {
        GridPosition = gridPos;
        upOffset = upSet;
        lowOffset = lowSet;
        masterTile = LevelManager.Instance.Tiles[GridPosition];
        masterTile.myBuilding = this;
        SetTiles();

        myAnimator = GetComponent<Animator>();
        myAnimator.runtimeAnimatorController = Level1;

        // Base capacity at level 1. Each upgrade adds to this same field, so destruction takes
        // back everything this building ever added: after level 3 the first component is 50 + 70 +
        // 120 = 240.
        storage = new Resources(50,30,40,40);
        GameManager.Instance.IncreaseStorage(storage);
        GameManager.Instance.AddStorageBuilding(this);
        // Drawing order follows the grid row, so buildings in different rows stack consistently.
        GetComponent<SpriteRenderer>().sortingOrder = GridPosition.Y;
        transform.SetParent(LevelManager.Instance.Tiles[GridPosition].GetComponent<TileScript>().transform);

        //Sets up the information for the upgrade
        myToken = UpgradeTokens.StorageHut2;
        // Entries 0 to 3 of upgradeValues are the level 2 cost; entries 4 to 7 are read by the
        // level 3 step.
        upgradeCost = new Resources(upgradeValues[0], upgradeValues[1], upgradeValues[2], upgradeValues[3]);
        status = "Level 1";
    }

    /// <summary>
    /// Called after start runs, updates the game
    /// </summary>
    void Update ()
    {
        UpdateHealthBar();
        if (myHealth < totalHealth)
        {
            if (!GameManager.Instance.isShooting)
            {
                Repair(repairAmount);
            }
        }
    }

    //Will show the tiles that the storage will need to be built on, also sets the other tiles back to unbuildable so fences can be built on them
    public override void SetTiles()
    {
        //Goes throuhg the 2 used tiles verced
        for (int x = GridPosition.X;x <= GridPosition.X +1; x++)
        {
            //Goess throughg the 2 used tiles horizontal
            for (int y = GridPosition.Y - 1; y <= GridPosition.Y; y++)
            {
                //Checks to see if the tile is the upper right most tile then sets that tiles direction to attack
                if (y == GridPosition.Y)
                {
                    //Sets the tile propertirs up
                    Point temp = new Point(x, y);

                    //Sets the right side to go down left
                    if (x > GridPosition.X)
                    {
                        // The footprint is two columns by two rows. Only the front row, Y, stays
                        // walkable and is given attack directions, with each side angled toward
                        // the other. The back row, Y - 1, is blocked.
                        AttackTiles.Add(temp, Direction.BackDiagonalLeft);
                    }
                    else
                    {
                        AttackTiles.Add(temp, Direction.BackDiagonalRight);
                    }
                    LevelManager.Instance.Tiles[temp].walkable = true;
                }
                else
                {
                    //Sets all off the other tiles to uninteractable
                    LevelManager.Instance.Tiles[new Point(x, y)].walkable = false;
                }
            }
        }
    }

    /// <summary>
    /// Checks for a user clicking it
    /// </summary>
    private void OnMouseOver()
    {
        // Clicks that land on UI elements are ignored, so the building is only selected by clicks
        // on the world.
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            if (Input.GetKeyDown(KeyManager.Instance.Select))
            {
                InterfaceManager.Instance.selectedGameObject = this.gameObject;
                InterfaceManager.Instance.ShowHut(this.gameObject);
                BuildingUpgradeButtonScript.Instance.SelectBuilding(this);
                ResourceObjects.Instance.SelectBuilding(this);
            }
        }
    }

    /// <summary>
    /// called at the end of death animation
    /// </summary>
    public override void AnimationDestory()
    {
        // The resources this hut holds and its capacity are both taken back before it leaves the
        // storage list.
        GameManager.Instance.SubResources(currentStorage);
        GameManager.Instance.DecreaseStorage(storage);
       RemoveFromGameManager();
        base.AnimationDestory();
    }

    /// <summary>
    /// Removed it from GameManager
    /// </summary>
    public override void RemoveFromGameManager()
    {
        if (GameManager.Instance)
        {
            GameManager.Instance.RemoveStorageBuilding(this);
        }
    }

    /// <summary>
    /// Will upgrade the storage
    /// </summary>
    public override void Upgrade()
    {
        // myLevel still holds the current level here; it is only raised after base.Upgrade runs.
        if (myLevel == 1)
        {
            UpgradeLevel2();
        }
        else if (myLevel == 2)
        {
            UpgradeLevel3();
        }
        base.Upgrade();
        // The panel is redrawn after the upgrade so it shows the new cost and status.
        InterfaceManager.Instance.ShowHut(this.gameObject);
        myLevel++;

    }

    private void UpgradeLevel2()
    {
        //Will sets up the animaionts
        myAnimator.runtimeAnimatorController = Level2;

        GameManager.Instance.IncreaseStorage(Level2Upgrade);
        // Adding to storage keeps it equal to the total capacity this hut has given GameManager.
        storage += Level2Upgrade;

        ///Sets up the information for the next upgrade
        myToken = UpgradeTokens.StorageHut3;
        upgradeCost = new Resources(upgradeValues[4], upgradeValues[5], upgradeValues[6], upgradeValues[7]);
        status = "Level 2";

        // An upgrade also restores full health at the new maximum.
        myHealth = totalHealth = Level2Health;
    }

    private void UpgradeLevel3()
    {
        //Will sets up the animaionts
        myAnimator.runtimeAnimatorController = Level3;

        GameManager.Instance.IncreaseStorage(Level3Upgrade);
        storage += Level3Upgrade;

        ///Sets up the information for the next upgrade
        myToken = UpgradeTokens.OutOfRange;
        // A zero cost together with the OutOfRange token marks that there is no level after 3.
        upgradeCost = new Resources(0, 0, 0, 0);
        status = "Level 3";
        myHealth = totalHealth = Level3Health;
    }
    #endregion
}
