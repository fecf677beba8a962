/*
 * Makes a coconut tree that the player can select or harvest, and that refills after it is
 * emptied. SetUp hooks the tree into game-wide collider and media events, parents it to its tile
 * and adds it to LevelManager.coconutTrees. TakeDamage removes one coconut per call. SetTimer
 * starts a regrowth countdown that Update advances by game speed; when it completes,
 * numberOfCoconuts is restored to totalCoconuts. The base class's OnDestroy removes the event
 * handlers added here.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HarvestScript : ResourceObjects
{
    /// <summary>
    /// Regrowth length in game-speed-scaled seconds; Update compares timer against it.
    /// </summary>
    private float resetTime = 360;
    public int numberOfCoconuts;
    
    public bool resetting = false;
    [SerializeField]
    private GameObject healthBar;
    [SerializeField]
    public GameObject canvas;

    public int totalCoconuts;

    private float timer;

    public string resourceName;
    public string wittyComment;

	// Use this for initialization
	public override void SetUp(Point gridPos)
    {
        GameManager.EnableColliders += EnableCollider;
        GameManager.DisableColliders += DisableCollider;
        GameManager.UpdateMedia += Speed;
        InterfaceManager.UpdateMedia += Volume;
        this.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("SoundEffectsVolume");
        GridPosition = gridPos;
        // Sorting order equals the grid row, so trees on higher rows draw over trees on lower
        // rows.
        GetComponent<SpriteRenderer>().sortingOrder = GridPosition.Y ;
        this.transform.SetParent(Singleton<LevelManager>.Instance.Tiles[GridPosition].GetComponent<TileScript>().transform);
        Singleton<LevelManager>.Instance.coconutTrees.Add(this);
    }

    // Update is called once per frame
    void Update ()
    {
        if (resetting)
        {
            // Scaling by GameSpeed means a paused game (speed 0) freezes regrowth and higher
            // speeds shorten it.
            this.timer += Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed;
            // The bar fill is the fraction of time elapsed, so 90 of 360 gives 0.25.
            healthBar.GetComponent<Image>().fillAmount = (timer / resetTime);
            if (timer >= resetTime)
            {
                // Zeroing here means the next SetTimer starts a full countdown.
                timer = 0;
                numberOfCoconuts = totalCoconuts;
                resetting = false;
                canvas.SetActive(false);

            }
        }
    }

    void OnMouseOver()
    {
        // Ignores the pointer while it is over UI or while the game is paused, and falls back to
        // the normal cursor.
        if (!EventSystem.current.IsPointerOverGameObject() && Singleton<GameManager>.Instance.GameSpeed != 0 )
        {
            Cursor.SetCursor(UnityEngine.Resources.Load<Texture2D>("Sprites/harvest"), Vector2.zero, CursorMode.Auto);
            if (Input.GetKeyDown(Singleton<KeyManager>.Instance.Select))
            {
                Singleton<ResourceObjects>.Instance.SelectResource(this);
                Singleton<InterfaceManager>.Instance.selectedGameObject = this.gameObject;
                Singleton<InterfaceManager>.Instance.ShowPalmTree(this.gameObject);
            }
            else if (Input.GetKeyDown(Singleton<KeyManager>.Instance.Interact))
            {
                // A harvest starts only while stored coconuts are below the maximum.
                if (Singleton<GameManager>.Instance.CurrentResources.Coconuts < Singleton<GameManager>.Instance.MaxResources.Coconuts)
                {
                    Singleton<EventManager>.Instance.CreateNewHarvestPlayer(this);
                }
                else
                {
                    Singleton<InterfaceManager>.Instance.DisplayErrorMessage("Too much Coconuts", 5);
                    Debug.Log("Too many coconuts");
                } 
            }
        }
        else
        {
            Cursor.SetCursor(UnityEngine.Resources.Load<Texture2D>("Sprites/cursor"), Vector2.zero, CursorMode.ForceSoftware);
        }
    }
    void OnMouseExit()
    {
        Cursor.SetCursor(UnityEngine.Resources.Load<Texture2D>("Sprites/cursor"), Vector2.zero, CursorMode.ForceSoftware);
    }
    public void TakeDamage()
    {
        numberOfCoconuts--;
        // The isPlaying guard keeps rapid hits from restarting the sound each time.
        if(!this.GetComponent<AudioSource>().isPlaying)
            this.GetComponent<AudioSource>().Play();
        // Refreshes the info panel only when this tree is the object currently shown.
        if(Singleton<InterfaceManager>.Instance.selectedGameObject == this.gameObject)
        {
            Singleton<InterfaceManager>.Instance.ShowPalmTree(this.gameObject);
        }
    }


    public void SetTimer()
    {
        canvas.SetActive(true);
        resetting = true;
    }


}
