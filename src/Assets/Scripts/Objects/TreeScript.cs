/*
 * A choppable tree on the tile grid. SetUp has to run first: it subscribes to GameManager's
 * collider events, records the starting health, marks its tile as unwalkable, unbuildable and
 * holding this tree, and parents the tree to that tile. A Select press over the tree selects it
 * for the interface. An Interact press starts a chopping player through EventManager while stored
 * wood is below the maximum. Destroy gives the tile back and removes the object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TreeScript : ResourceObjects
{
    public int treeHealth;
    public int totalHealth;

    public string resourceName;
    public string wittyComment;

    public bool remove = true;

    // Use this for initialization
    public override void SetUp(Point gridPos)
    {
        GameManager.DisableColliders += DisableCollider;
        GameManager.EnableColliders += EnableCollider;
        // totalHealth keeps the starting value while TakeDamage lowers treeHealth, e.g. 5 and 5 at
        // setup, then 3 of 5 after two hits.
        totalHealth = treeHealth;
        this.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("SoundEffectsVolume");
        GridPosition = gridPos;
        Singleton<LevelManager>.Instance.Tiles[GridPosition].walkable = false;
        Singleton<LevelManager>.Instance.Tiles[GridPosition].buildable = false;
        Singleton<LevelManager>.Instance.Tiles[GridPosition].myTree = this;
        // Draw order follows the grid row, so trees on different rows overlap consistently.
        GetComponent<SpriteRenderer>().sortingOrder = GridPosition.Y;
        this.transform.SetParent(Singleton<LevelManager>.Instance.Tiles[GridPosition].GetComponent<TileScript>().transform);
    }

    void OnMouseOver()
    {
        // Key presses are ignored while the pointer is over a UI element or while the game speed
        // is 0.
        if (!EventSystem.current.IsPointerOverGameObject() && Singleton<GameManager>.Instance.GameSpeed != 0)
        {
            if (Input.GetKeyDown(Singleton<KeyManager>.Instance.Select))
            {
                Singleton<ResourceObjects>.Instance.SelectResource(this);
                Singleton<InterfaceManager>.Instance.selectedGameObject = this.gameObject;
                Singleton<InterfaceManager>.Instance.ShowTree(this.gameObject);
            }
            else if (Input.GetKeyDown(Singleton<KeyManager>.Instance.Interact))
            {
                if (Singleton<GameManager>.Instance.CurrentResources.Wood < Singleton<GameManager>.Instance.MaxResources.Wood)
                {
                    Singleton<EventManager>.Instance.CreateNewChoppingPlayer(this);
                }
                else
                {
                    Singleton<InterfaceManager>.Instance.DisplayErrorMessage("Too much Wood", 5);
                }
            }
        }
    }

    public void TakeDamage()
    {
        treeHealth--;
        this.GetComponent<AudioSource>().Play();
    }

    //delete resource
    public override void Destroy()
    {
        Singleton<LevelManager>.Instance.Tiles[GridPosition].myTree = null;
        // With remove false the tile stays unbuildable but still becomes walkable again below.
        if (remove)
        {
            Singleton<LevelManager>.Instance.Tiles[GridPosition].buildable = true;
        }
        Singleton<LevelManager>.Instance.Tiles[GridPosition].walkable = true;
        Singleton<InterfaceManager>.Instance.RemoveSelected(this.gameObject);
        Destroy(this.gameObject);
    }
}
