/*
 * Makes a mineable rock that blocks its tile and loses one health per TakeDamage call. SetUp marks
 * the tile unwalkable and unbuildable, links the tile's myRock to this rock and subscribes to the
 * collider events. Pressing the Select key over the rock selects it and shows its panel. The
 * Interact key starts mining through EventManager unless stone is at its maximum. The Destroy
 * override unlinks the tile and restores walkability, and restores buildability only when remove
 * is true.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RockScript : ResourceObjects
{
    public int rockHealth;
    public int totalHealth;
    private Collider2D rockCollider;

    public string resourceName;
    public string wittyComment;

    public AudioClip soundEffect;

    /// <summary>
    /// When false, Destroy makes the tile walkable again but leaves it unbuildable.
    /// </summary>
    public bool remove = true;

	// Use this for initialization
	public override void SetUp (Point gridPos)
    {
        GameManager.DisableColliders += DisableCollider;
        GameManager.EnableColliders += EnableCollider;
        // Saves the starting health so totalHealth keeps the full value while rockHealth counts
        // down.
        totalHealth = rockHealth;        
        this.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("SoundEffectsVolume");
        GridPosition = gridPos;
        Singleton<LevelManager>.Instance.Tiles[GridPosition].walkable = false;
        Singleton<LevelManager>.Instance.Tiles[GridPosition].buildable = false;
        Singleton<LevelManager>.Instance.Tiles[GridPosition].myRock = this;
        // Sorting by grid row matches the trees, so rocks on higher rows draw on top.
        GetComponent<SpriteRenderer>().sortingOrder = GridPosition.Y ;
        this.transform.SetParent(Singleton<LevelManager>.Instance.Tiles[GridPosition].GetComponent<TileScript>().transform);
    }

    // Update is called once per frame
    void Update ()
    {

    }

    void OnMouseOver()
    {
        // Same gate as the trees: no mining cursor and no input while over UI or while paused.
        if (!EventSystem.current.IsPointerOverGameObject() && Singleton<GameManager>.Instance.GameSpeed != 0)
        {
            Cursor.SetCursor(UnityEngine.Resources.Load<Texture2D>("Sprites/mine"), Vector2.zero, CursorMode.Auto);
            if (Input.GetKeyDown(Singleton<KeyManager>.Instance.Select))
            {
                Singleton<ResourceObjects>.Instance.SelectResource(this);
                Singleton<InterfaceManager>.Instance.selectedGameObject = this.gameObject;
                Singleton<InterfaceManager>.Instance.ShowRock(this.gameObject);
            }
            else if (Input.GetKeyDown(Singleton<KeyManager>.Instance.Interact))
            {
                if (Singleton<GameManager>.Instance.CurrentResources.Stone < Singleton<GameManager>.Instance.MaxResources.Stone)
                {
                    Singleton<EventManager>.Instance.CreateNewMining(this);
                }
                else
                {
                    Singleton<InterfaceManager>.Instance.DisplayErrorMessage("Too much Stone", 5);
                    Debug.Log("Too much Stone");
                } 
            }
        }
        else
        {
            Cursor.SetCursor(UnityEngine.Resources.Load<Texture2D>("Sprites/cursor"), Vector2.zero, CursorMode.ForceSoftware);
        }
    }
    public void TakeDamage()
    {
        rockHealth--;
        // Play restarts the clip on every hit, unlike the tree, which skips playing while the
        // sound is already playing.
        this.GetComponent<AudioSource>().Play();
        if (Singleton<InterfaceManager>.Instance.selectedGameObject == this.gameObject)
        {
            Singleton<InterfaceManager>.Instance.ShowRock(this.gameObject);
        }
    }

    void OnMouseExit()
    {
        Cursor.SetCursor(UnityEngine.Resources.Load<Texture2D>("Sprites/cursor"), Vector2.zero, CursorMode.ForceSoftware);

    }

    //delete resource
    public override void Destroy()
    {
        Singleton<LevelManager>.Instance.Tiles[GridPosition].myRock = null;
        if (remove)
        {
            Singleton<LevelManager>.Instance.Tiles[GridPosition].buildable = true;
        }
        Singleton<LevelManager>.Instance.Tiles[GridPosition].walkable = true;
        Singleton<InterfaceManager>.Instance.RemoveSelected(this.gameObject);
        // Resets the cursor here, since the mining cursor set while hovering would otherwise stay
        // after the rock is gone.
        Cursor.SetCursor(UnityEngine.Resources.Load<Texture2D>("Sprites/cursor"), Vector2.zero, CursorMode.ForceSoftware);
        Destroy(this.gameObject);
    }

}
