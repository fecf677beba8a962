using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The player's hut, it shoots coconuts at the clicked spot and holds the player's resources
/// </summary>
public class HutScript : Building
{
    #region Fields
    //The list of the enemies that are in range
    private List<GameObject> targetList = new List<GameObject>();

    //The offset for the projectile
    private Vector3 offset = new Vector3(0f, 5f);

    //How much damage the hut does
    private int damage = 25;

    //How fast the hut shoots
    private float fireRate = 0.6f;

    //The first animation controller
    public RuntimeAnimatorController Level1;

    //The second animation controller
    public RuntimeAnimatorController Level2;
    //The third animation controller
    public RuntimeAnimatorController Level3;

    //Used to keep track of how long it has been shooting for
    public float wait;

    //The projectile that will be shot out of the cannons
    [SerializeField]
    private GameObject myProjectile;

    //The images for the sprites that will be used on the cannons
    [SerializeField]
    private Sprite[] shootingSprites1;

    //The images for the sprites that will be used on the cannons
    [SerializeField]
    private Sprite[] shootingSprites2;

    //The images for the sprites that will be used on the cannons
    [SerializeField]
    private Sprite[] shootingSprites3;

    //The resources that will be gained when at level 2
    private Resources Level2Storage;

    //The resources that will be gained when at level 3
    private Resources Level3Storage;
    public bool playerAdded = true;
    [System.NonSerialized]
    public TileScript goldenTile;
    #endregion

    #region Methods
    //Will set up the hut on the board when it is built
    public override void SetUp(Point gridPos, Point upSet, Point lowSet)
    {
        GridPosition = gridPos;
        upOffset = upSet;
        lowOffset = lowSet;
        myAnimator = GetComponent<Animator>();
        myAnimator.runtimeAnimatorController = Level1;
        myAnimator.SetTrigger("HutBeforeCannon");
        masterTile = LevelManager.Instance.Tiles[GridPosition];
        masterTile.myBuilding = this;
        storage = new Resources(50, 50, 50, 50);
        currentStorage = new Resources(20, 10, 0, 10);
        SetTiles();
        GameManager.Instance.SetHut(this, storage);
        GameManager.Instance.AddResources(currentStorage);

        transform.SetParent(LevelManager.Instance.Tiles[GridPosition].GetComponent<TileScript>().transform);
        GetComponent<SpriteRenderer>().sortingOrder = GridPosition.Y;

        if (PlayerPrefs.GetInt("tutorial") != 0)
        {
            GameManager.Instance.GameSpeed = 0f;
            TutorialManager.Instance.ShowTut4();
        }

        //Sets up the information for the upgrade
        myToken = UpgradeTokens.HutLevel2;
        upgradeCost = new Resources(upgradeValues[0], upgradeValues[1], upgradeValues[2], upgradeValues[3]);
        status = "Level 1";

        GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("SoundEffectsVolume");
    }

    /// <summary>
    /// Sets up the hut
    /// </summary>
    private void Start ()
	{
        SetUpSubscribers();
        InterfaceManager.UpdateMedia += Volume;
        myAnimator = GetComponent<Animator>();

        //Used to upgrade the hut
        Level2Storage = new Resources(50, 50, 50, 50);
        Level3Storage = new Resources(100, 100, 100, 100);

        //Sets the hp on the hut
        myHealth = totalHealth = 1000;
    }

    /// <summary>
    /// Lets go of both volume subscriptions
    /// </summary>
    private new void OnDestroy()
    {
        base.OnDestroy();
        InterfaceManager.UpdateMedia -= Volume;
    }

    /// <summary>
    /// Will check if the cannons should be shooting
    /// </summary>
    private void Update()
    {
        //All towers will come to called the check to see when to shoot their towers
        CheckShoot();
        if (myHealth < totalHealth)
        {
            if (!GameManager.Instance.isShooting)
            {
                Repair(repairAmount);
            }
        }
    }

    /// <summary>
    /// Checks to see if the cannons should be shooting
    /// </summary>
    private void CheckShoot()
    {
        //If the the enemy is with in range it will set the animation to play and it will also create the projectile at whatever frame rate it needs
        if (GameManager.Instance.isShooting)
        {
            AnimateHut();
            wait += Time.deltaTime * GameManager.Instance.GameSpeed;
            if (Input.GetMouseButton(0) && wait >= fireRate && !EventSystem.current.IsPointerOverGameObject())
            {
                wait = 0f;
                //Create the coconut and set it to shoot in the direction it is pointng
                Projectile temp = Instantiate(myProjectile, transform.position + offset, Quaternion.identity).GetComponent<Projectile>();
                temp.SetProjectile(HutTarget.Instance.MakeTarget(targetList, transform), damage, ProjectileType.Coconut, 0f);                
                GetComponent<AudioSource>().Play();
            }
        }
        //If they are not with in range it will reset the animation
        else
        {
            myAnimator.speed = GameManager.Instance.GameSpeed;
        }
    }

    /// <summary>
    /// Will animate the hut
    /// </summary>
    private void AnimateHut()
    {
        // If left mouse is clicked and held, select block at the position
        if (Input.GetMouseButton(0))
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            TileScript tile = hit.collider != null ? hit.collider.GetComponent<TileScript>() : null;
            if (tile != null)
            {
                myAnimator.speed = GameManager.Instance.GameSpeed;
                //Sets bottom middle
                if (tile.GridPosition.X == GridPosition.X && tile.GridPosition.Y > GridPosition.Y)
                {
                    myAnimator.SetInteger("Horizontal", 0);
                    myAnimator.SetInteger("Verticle", -1);
                }

                //Sets bottom diagonal right
                else if (tile.GridPosition.X > GridPosition.X && tile.GridPosition.Y > GridPosition.Y)
                {
                    myAnimator.SetInteger("Horizontal", -1);
                    myAnimator.SetInteger("Verticle", -1);
                }

                //Sets bottom diagonal left
                else if (tile.GridPosition.X < GridPosition.X && tile.GridPosition.Y > GridPosition.Y)
                {
                    myAnimator.SetInteger("Horizontal", 1);
                    myAnimator.SetInteger("Verticle", -1);
                }
                //Sets middle diagonal right
                else if (tile.GridPosition.X > GridPosition.X && tile.GridPosition.Y == GridPosition.Y)
                {
                    myAnimator.SetInteger("Horizontal", -1);
                    myAnimator.SetInteger("Verticle", 0);
                }

                //Sets middle diagonal left
                else if (tile.GridPosition.X < GridPosition.X && tile.GridPosition.Y == GridPosition.Y)
                {
                    myAnimator.SetInteger("Horizontal", 1);
                    myAnimator.SetInteger("Verticle", 0);
                }

                //Sets top diagonal right
                else if (tile.GridPosition.X > GridPosition.X && tile.GridPosition.Y < GridPosition.Y)
                {
                    myAnimator.SetInteger("Horizontal", -1);
                    myAnimator.SetInteger("Verticle", 1);
                }

                //Sets top diagonal left
                else if (tile.GridPosition.X < GridPosition.X && tile.GridPosition.Y < GridPosition.Y)
                {
                    myAnimator.SetInteger("Horizontal", 1);
                    myAnimator.SetInteger("Verticle", 1);
                }

                //Sets top middle
                else if (tile.GridPosition.X == GridPosition.X && tile.GridPosition.Y < GridPosition.Y)
                {
                    myAnimator.SetInteger("Horizontal", 0);
                    myAnimator.SetInteger("Verticle", 1);
                }
            }
        }
        else
        {
            myAnimator.speed = 0f;
        }
    }

    //Will show the tiles that the hut will need to be built on, also sets the other tiles back to unbuildable so fences can be built on them
    public override void SetTiles()
    {
        //Go through the x 3 tiles on the bottom row
        for (int x = GridPosition.X - 1; x <= GridPosition.X + 1; x++)
        {
            //Go through the y 3 tiles
            for (int y = GridPosition.Y - 1; y <= GridPosition.Y + 1; y++)
            {
                //Checks to see if the tile is the upset tile
                if (y == GridPosition.Y + 1)
                {
                    //Sets up the local tile
                    Point temp = new Point(x, y);

                    //Checks to see what is the furthest left tile and will set the correct direction for that left tile can attack twards then sets it up so it can be attacked
                    if (x < GridPosition.X)
                    {
                        AttackTiles.Add(temp, Direction.BackDiagonalRight);
                    }

                    else if (x == GridPosition.X)
                    {
                        AttackTiles.Add(temp, Direction.BackFacing);
                    }
                    else
                    {
                        AttackTiles.Add(temp, Direction.BackDiagonalLeft);
                    }

                    LevelManager.Instance.Tiles[temp].walkable = true;
                }
                else
                {
                    //Sets the other tiles back to unbuildable
                    LevelManager.Instance.Tiles[new Point(x, y)].walkable = false;
                }
            }
        }

        goldenTile = LevelManager.Instance.Tiles[new Point(GridPosition.X - 1, GridPosition.Y + 1)];
    }

    /// <summary>
    /// Shows the details about the hut when clicked on
    /// </summary>
    private void OnMouseOver()
    {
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
    /// Will start the animations for the cannon when it has targets
    /// </summary>
    public void StartAttacking()
    {
        myAnimator.SetInteger("Horizontal",1);
        myAnimator.SetInteger("Verticle",  -1);
    }

    /// <summary>
    /// Will stop the cannon form animating if it has no targets
    /// </summary>
    public void StopAttacking()
    {
        myAnimator.SetTrigger("Idle");
        myAnimator.SetInteger("Horizontal", 0);
        myAnimator.SetInteger("Verticle",0);
        while (targetList.Count > 0)
        {
            Destroy(targetList[0]);
            targetList.RemoveAt(0);
        }
    }

    /// <summary>
    /// Will upgrade the hut for the player if they have enough resources
    /// </summary>
    public override void Upgrade()
    {
        //Will upgrade the hut to level 2 if the hut is at level 1
        if (myLevel == 1)
        {
            UpgradeLevel2();
        }
       //Will upgrade the hut to level 3 if the hut is at level 2
        else if (myLevel == 2)
        {
            UpgradeLevel3();
        }
        //Sets up the information for the next upgrade
        myLevel++;
        InterfaceManager.Instance.ShowHut(this.gameObject);
        base.Upgrade();
    }

    /// <summary>
    /// Will upgrade the hut to level 2
    /// </summary>
    public void UpgradeLevel2()
    {
        //Shoots faster
        fireRate = 0.4f;
        //Adds the extra storage
        GameManager.Instance.IncreaseStorage(Level2Storage);
        storage += Level2Storage;

        //Sets up animations
        myAnimator.runtimeAnimatorController = Level2;

        //Sets up the information for the next upgrade
        myToken = UpgradeTokens.HutLevel3;
        upgradeCost = new Resources(upgradeValues[4], upgradeValues[5], upgradeValues[6], upgradeValues[7]);
        status = "Level 2";
        myHealth = totalHealth = Level2Health;
    }

    /// <summary>
    ///  Will upgrade the hut to level 3
    /// </summary>
    public void UpgradeLevel3()
    {
        //Shoots faster
        fireRate = 0.35f;
       
        //Adds the extra storage
       GameManager.Instance.IncreaseStorage(Level3Storage);
        storage += Level3Storage;

        //Sets up animations
        myAnimator.runtimeAnimatorController = Level3;

        //Sets up the information for the next upgrade
        myToken = UpgradeTokens.OutOfRange;
        upgradeCost = new Resources(0,0,0,0);
        status = "Level 3";
        myHealth = totalHealth = Level3Health;
    }
    #endregion
}
