using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WatchTowerScript : Building
{
    private GameObject watchTowerMask;
    private Text watchTowerTime;
    private GameObject healthBarSlider;

    /// <summary>
    /// The countdown is in seconds of game time and starts from 20.
    /// </summary>
    private float timer = 20;
    private bool counting;
    private bool resseting;
    private Animator watchTowerAnimator;

    public override void SetUp(Point gridPos, Point upSet, Point lowSet)
    {
        GridPosition = gridPos;
        upOffset = upSet;
        lowOffset = lowSet;
        masterTile = LevelManager.Instance.Tiles[GridPosition];
        masterTile.myBuilding = this;
        SetTiles();
        transform.SetParent(LevelManager.Instance.Tiles[GridPosition].GetComponent<TileScript>().transform);

        GetComponent<SpriteRenderer>().sortingOrder = GridPosition.Y;
        status = "Level 1";
        watchTowerMask = InterfaceManager.Instance.watchtowerMask;
        watchTowerTime = InterfaceManager.Instance.watchTowerText;
        watchTowerAnimator = watchTowerMask.GetComponent<Animator>();

        // PlayerPrefs.GetFloat returns 0 when the key has never been saved, so the tower is silent
        // until a volume is stored.
        GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("SoundEffectsVolume");

        GameManager.Instance.watchTower = this;
        // Every tower raises this count, but watchTower only keeps the most recently placed one.
        GameManager.Instance.numberOfWatchTowers++;
        watchTowerMask.SetActive(true);
        watchTowerTime.text = string.Empty;
        InterfaceManager.UpdateMedia += Volume;
    }

    public override void SetTiles()
    {
        //Goes throuhg the 2 used tiles verced
        for (int x = GridPosition.X - 1; x <= GridPosition.X + 1; x++)
        {
            //Goess throughg the 2 used tiles horizontal
            for (int y = GridPosition.Y - 1; y <= GridPosition.Y + 2; y++)
            {
                //Checks to see if the tile is the upper right most tile then sets that tiles direction to attack
                if (y == GridPosition.Y + 2)
                {
                    //Sets the tile propertirs up
                    Point temp = new Point(x, y);
                    AttackTiles.Add(temp, Direction.BackFacing);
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
    /// Mouse on the object
    /// </summary>
    private void OnMouseOver()
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            if (Input.GetKeyDown(KeyManager.Instance.Select))
            {
                InterfaceManager.Instance.selectedGameObject = this.gameObject;
                InterfaceManager.Instance.ShowWatchTower(this.gameObject);
                BuildingUpgradeButtonScript.Instance.SelectBuilding(this);
            }
        }
    }

    private void ChangeVolume(float volume)
    {
        GetComponent<AudioSource>().volume = volume;
    }
    /// <summary>
    /// used to adjust the timer every frame
    /// </summary>
    private void Update()
    {
        if (counting)
        {
            // Scaling by GameSpeed keeps the countdown in step with game time. The display
            // truncates, so 3.7 shows as 3.
            timer -= Time.deltaTime * GameManager.Instance.GameSpeed;
           int temp = (int)timer;
            watchTowerTime.text = temp.ToString();
            // At zero the timer is refilled for the next SetTime, and the tower waits in the
            // resetting state.
            if (timer <= 0)
            {
                watchTowerTime.color = new Color(0.37f, 0, 0);
                timer = 20;
                counting = false;
                watchTowerAnimator.SetTrigger("EndCounting");
                resseting = true;
            }
        }
        else if (resseting)
        {
            // This is retried every frame until the wave is no longer active.
            ResetTimer();
        }
    }
    /// <summary>
    /// Sets up the timer and the animations
    /// </summary>
    public void SetTime()
    {
        counting = true;
        watchTowerAnimator.SetTrigger("IsCounting");
        
        //Comes after to sync up the sound with the animation 
        GetComponent<AudioSource>().Play();
        // Invoke looks the method up by name, so renaming ReplaySound silently stops the replay.
        Invoke("ReplaySound", 4.1f);
    }

    /// <summary>
    /// used to sync up the waveMusic
    /// </summary>
    public void ReplaySound()
    {
        GetComponent<AudioSource>().Play();
    }
    /// <summary>
    /// Resets the timer once the wave has ended
    /// </summary>
    public void ResetTimer()
    {
        if (!GameManager.Instance.activeWave)
        {
            resseting = false;
            watchTowerAnimator.SetTrigger("Idle");
            watchTowerTime.text = string.Empty;
            watchTowerTime.color = Color.white;
        }
    }
}
