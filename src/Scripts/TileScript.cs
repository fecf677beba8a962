/*
 * A map tile that registers itself in LevelManager's Tiles under its grid position and records
 * what stands on it. When GameManager has a building picked, a Select press checks the building's
 * whole area and starts a construction site there. When nothing is picked, an Interact press on a
 * walkable tile starts a walking player event. GameManager's ColorTiles and ClearTiles events tint
 * the tile green or red by buildable and then restore its color. OnDestroy drops those
 * subscriptions.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//One tile of the map, it knows what stands on it and places the picked building
public class TileScript : MonoBehaviour
{
    public Point GridPosition { get; private set; }

    //The centre of the tile, where objects on it are placed
    public Vector3 WorldPosition
    {
        get
        {
            return new Vector3(transform.position.x, transform.position.y, 0);
        }
    }

    public Vector3 WorldPositionPlayer
    {
        get
        {
            return WorldPosition;
        }
    }

    public bool walkable = true;
    public bool buildable = true;
    public bool trap = true;
    public int numberOfEnemies;

    public Building myBuilding;
    public Weapon myWeapon;
    public TreeScript myTree;
    public RockScript myRock;
    public SpikeTrapScript hasSpkie;

    //The color the tile had before the building tiles were colored
    private Color? myColor;

    public void SetUp(Point gridPos, Vector3 worldPos, Transform parent)
    {
        GridPosition = gridPos;
        transform.position = worldPos;
        transform.SetParent(parent);
        // Adding a second tile under the same Point throws, so each grid position can be set up
        // once.
        Singleton<LevelManager>.Instance.Tiles.Add(gridPos, this);
        GameManager.ColorTiles += ColorTile;
        GameManager.ClearTiles += ClearTile;
    }

    public void SetBuildableToFalse()
    {
        buildable = false;
    }

    /// <summary>
    /// Walkability and any tree or rock reference are left as they were.
    /// </summary>
    public void RemoveBuildingFromTile()
    {
        buildable = true;
        myBuilding = null;
        myWeapon = null;
        hasSpkie = null;
    }

    private void ColorTile()
    {
        // The original color is kept only on the first ColorTile, so a second call in a row does
        // not save the tint as the original.
        if (myColor == null)
        {
            myColor = GetComponent<SpriteRenderer>().color;
        }
        // A buildable tile turns light green (0.6, 1, 0.6), any other tile light red (1, 0.6,
        // 0.6).
        GetComponent<SpriteRenderer>().color = buildable ? new Color(0.6f, 1f, 0.6f) : new Color(1f, 0.6f, 0.6f);
    }

    private void ClearTile()
    {
        if (myColor != null)
        {
            GetComponent<SpriteRenderer>().color = myColor.Value;
            // Resetting to null lets the next ColorTile capture the color afresh.
            myColor = null;
        }
    }

    private void OnMouseOver()
    {
        if (!EventSystem.current.IsPointerOverGameObject() && !Singleton<GameManager>.Instance.disableTiles)
        {
            BuildingButtonSelector building = Singleton<GameManager>.Instance.BuildingClicked;
            if (building != null && Input.GetKeyDown(Singleton<KeyManager>.Instance.Select))
            {
                if (CanPlace(building))
                {
                    ConstructionScript site = Instantiate(building.ConstructionPrefab, WorldPosition, Quaternion.identity).GetComponent<ConstructionScript>();
                    site.SetUp(GridPosition, building);
                    Singleton<GameManager>.Instance.BuyBuilding();
                    Singleton<EventManager>.Instance.CreateNewBuilding(site);
                }
                else
                {
                    Singleton<InterfaceManager>.Instance.DisplayErrorMessage("You can not build there", 2);
                }
            }
            else if (building == null && walkable && Input.GetKeyDown(Singleton<KeyManager>.Instance.Interact))
            {
                Singleton<EventManager>.Instance.CreateNewWalkingPlayer(this);
            }
        }
    }

    //Every tile of the building's area has to be on the map and free
    private bool CanPlace(BuildingButtonSelector building)
    {
        // The area runs from X+xUp to X+xLow inclusive, the same for Y. For example, at X=5 with
        // xUp=-1 and xLow=1 the columns 4 to 6 are checked. If xUp is greater than xLow, no tile
        // is checked and CanPlace returns true.
        for (int x = GridPosition.X + building.xUp; x <= GridPosition.X + building.xLow; x++)
        {
            for (int y = GridPosition.Y + building.yUp; y <= GridPosition.Y + building.yLow; y++)
            {
                Point point = new Point(x, y);
                // Bounds are checked before the lookup so that no position off the map is looked
                // up.
                if (!Singleton<LevelManager>.Instance.InBounds(point))
                {
                    return false;
                }
                TileScript tile = Singleton<LevelManager>.Instance.Tiles[point];
                // Traps need the trap flag on every tile, other buildings need buildable.
                if (building.isTrap ? !tile.trap : !tile.buildable)
                {
                    return false;
                }
            }
        }
        return true;
    }

    private void OnDestroy()
    {
        GameManager.ColorTiles -= ColorTile;
        GameManager.ClearTiles -= ClearTile;
    }
}
