using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// This is a class will handle building building
/// </summary>
public class ConstructionScript : ResourceObjects
{
    //Stored prices of what is is getting builded
    public Resources firstCost = new Resources(30,10,0,0);
    public Resources secondCost = new Resources(0,0,60,0);
    public Resources thirdCost = new Resources(15,0,30,30);

    //Grid positions
    [SerializeField]
    private int[] offets;
    private Point upOffset;
    private Point lowOffset;

    //How long the animation
    [SerializeField]
    private float animationTime;

    //Buidling we are gettting builded
    private BuildingButtonSelector buildingBuilding;

    //Whether the building smoke animation is playing
    public bool animating;

    //Used for the bar thats shows the rsources completion goal
    public Resources totalPrice;
    public int totalSee;
    public int currentSee;
    private Animator myAnimator;

    //Manages if it is a dock;
    [SerializeField]
    private bool isDock;
    public int dockCounter;
    
    //Manages the canvas for the see through resource and the health bar
    public GameObject canvas;
    public Image healthBar;

    //info that saves what are suppose to be when it is builded
    public string resourceName;
    public Sprite resourceSprite;
    private float timer;

    /// <summary>
    /// Getter setter for the cost of some of these resources.
    /// </summary>
    public Resources Price { get; set; }

    /// <summary>
    /// This is used to set the current resource condition for the build
    /// </summary>
    /// <param name="gridPos">Where the bar is set to at</param>
    public override void SetUp(Point gridPos)
    {
        Price = firstCost;

        //Sets the stored proiperties up for the resource
        totalPrice = Price;
        GridPosition = new Point(gridPos.X - 1, gridPos.Y);

        //Sets the neccessary tiles to be unwalkable
        LevelManager.Instance.Tiles[gridPos].walkable = false;
        GetComponent<SpriteRenderer>().sortingOrder = GridPosition.Y;

        //Subscribes collision for the gamemanager
        GameManager.EnableColliders += EnableCollider;
        GameManager.DisableColliders += DisableCollider;

        //Sets the singlton
        GameManager.Instance.shipConstruction = this;
    }

    void Start()
    {
        GameManager.UpdateMedia += Speed;
        InterfaceManager.UpdateMedia += Volume;

        GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("SoundEffectsVolume");
    }

    /// <summary>
    /// Sets up the rest of what will be used to properly build this
    /// </summary>
    public void SetUp(Point gridPos, BuildingButtonSelector building)
    {
        //Sets the values needed
        GridPosition = gridPos;
        buildingBuilding = building;
        Price = new Resources(building.priceInt[0], building.priceInt[1], building.priceInt[2], building.priceInt[3]);
        totalPrice = Price;
        healthBar.fillAmount = 0;
        totalSee = totalPrice.Total();
        currentSee = Price.Total();

        //Sets the new visuals to the correct building
        resourceName = buildingBuilding.buildingName;
        resourceSprite = buildingBuilding.sprites[0];

        //Subscribes collsion
        GameManager.EnableColliders += EnableCollider;
        GameManager.DisableColliders += DisableCollider;
        myAnimator = GetComponent<Animator>();

        //Sets up the tiles
        SetTiles();

        //Subscribes the watchtower for the number of wacthowers that are currently in game
        if (building.myType == BuildingType.WatchTower)
        {
            GameManager.Instance.numberOfWatchTowers++;
        }

        //Subscribes the ALly Turret for the number of ALly Turret that are in game
        if (building.myType == BuildingType.AllyTurret)
        {
            GameManager.Instance.numberOfAllyTurret++;
        }
    }

    private void OnMouseOver()
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            if (!EventSystem.current.IsPointerOverGameObject() && Input.GetKeyDown(KeyManager.Instance.Select))
            {

                //Sets the selected game object for tutorial
                ResourceObjects.Instance.SelectResource(this);
                InterfaceManager.Instance.selectedGameObject = this.gameObject;

                //Shows the dock interface
                if (isDock)
                {
                    InterfaceManager.Instance.ShowShip();
                    ShipScript.Instance.UpdatePrice(this);

                }

                //Shows the resource interface
                else
                {
                    InterfaceManager.Instance.ShowConstruction(this);
                }
            }
        }
        else
        {
            Cursor.SetCursor(UnityEngine.Resources.Load<Texture2D>("Sprites/cursor"), Vector2.zero, CursorMode.ForceSoftware);
        }
    }

    /// <summary>
    /// Sets the tiles to be unwalkbale while its building
    /// </summary>
    private void SetTiles()
    {
        upOffset = new Point(offets[0], offets[1]);
        lowOffset = new Point(offets[2], offets[3]);

        LevelManager.Instance.SetTileBuildStatus(GridPosition + upOffset, GridPosition + lowOffset, false);
    }

    /// <summary>
    /// Gets called every time a player tries to drag and drop more resources ontop of it
    /// </summary>
    /// <param name="dropppingOff">Resource to give</param>
    public Resources DropOff(Resources dropppingOff)
    {
        //Subtracts the resources to see how much the player should get back
        Price -= dropppingOff;
        currentSee = Price.Total();

        //Checks if it is a dock if so it follows another logic
        if (isDock)
        {
            //Checks to see which part of the dock we are on to accuratly set the resources
            if (dockCounter == 0)
            {
                firstCost = Price;
            }
            else if (dockCounter == 1)
            {
                secondCost = Price;
            }
            else
            {
                thirdCost = Price;
            }
            ShipScript.Instance.UpdatePrice(this);

            //Checks to see if it has done all its dock sprites
            if (Price.Total() <= 0)
            {
                switch (dockCounter)
                {
                    case 0:
                        firstCost = new Resources(0, 0, 0, 0);
                        Price = secondCost;
                        ShipScript.Instance.SwapSprite(dockCounter);
                        dockCounter++;
                        return new Resources(0, 0, 0, 0);

                    case 1:
                        secondCost = new Resources(0, 0, 0, 0);
                        Price = thirdCost;
                        ShipScript.Instance.SwapSprite(dockCounter);                                               
                        dockCounter++;
                        return new Resources(0, 0, 0, 0);

                    case 2:
                        thirdCost = new Resources(0, 0, 0, 0);
                        ShipScript.Instance.SwapSprite(dockCounter);                       
                        GameManager.Instance.WinGame();
                        break;

                    default:
                        break;
                }
            }
        }

        //This is for normal buildings
        else
        {

            healthBar.fillAmount = ((totalPrice.Total() - Price.Total()) / (totalPrice.Total() * 1f));
            if (Price.Total() <= 0)
            {

                canvas.SetActive(false);
                myAnimator.SetTrigger("StartSmoke");
                GetComponent<AudioSource>().enabled = true;
                animating = true;
               
            }

            //Sets the resource up and editor
            InterfaceManager.Instance.ShowConstruction(this);
        }
        return Price;
    }

    /// <summary>
    /// Handles the time the animation will be running
    /// </summary>
    public void Update()
    {
        if (animating)
        {
            timer += Time.deltaTime * GameManager.Instance.GameSpeed;
            if (timer >= animationTime)
            {
                myAnimator.SetTrigger("EndSmoke");
            }
        }
    }

    /// <summary>
    /// Will finally build the resource for the player
    /// </summary>
    public void EndAnimation()
    {
        BuildingsSuperClass newBuilding = Instantiate(buildingBuilding.BuildingPrefab, LevelManager.Instance.Tiles[GridPosition].WorldPosition, Quaternion.identity).GetComponent<BuildingsSuperClass>();
        newBuilding.SetUp(GridPosition, upOffset, lowOffset);

        //Removes the events and interfaces and editors 
        GameManager.UpdateMedia -= Speed;
        InterfaceManager.UpdateMedia -= Volume;
        InterfaceManager.Instance.RemoveSelected(this.gameObject);
        Cursor.SetCursor(UnityEngine.Resources.Load<Texture2D>("Sprites/cursor"), Vector2.zero, CursorMode.ForceSoftware);
        Destroy(this.gameObject);
    }

  
}
