/*
 * Shared base for buildings: health with a healthbar and timed repair, upgrade deliveries, a
 * selection arrow and reactions to GameManager and InterfaceManager events. Handlers are attached
 * only when SetUpSubscribers is called and detached in OnDestroy. DropOff counts delivered
 * resources down against upgradeCost and starts the upgrade animation at zero, setting animating,
 * which the upgrade button checks before allowing another upgrade. When health crosses zero the
 * destroy animation runs, and AnimationDestory frees the occupied tiles and removes the object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class BuildingsSuperClass : MonoBehaviour
{
    /// <summary>
    /// Same key and value types as the tile set AStar.WalkToBuilding picks from.
    /// </summary>
    public Dictionary<Point, Direction> AttackTiles = new Dictionary<Point, Direction>();

    /// <summary>
    /// Offsets added to GridPosition to give the two corners of the tile span that AnimationDestory
    /// marks buildable again.
    /// </summary>
    protected Point upOffset;
    protected Point lowOffset;

    public UpgradeTokens myToken;

    public Resources upgradeCost;

    [SerializeField]
    protected int[] upgradeValues;

    protected Animator myAnimator;

    public bool animating;

    [SerializeField]
    protected int repairAmount;

    //A timer used to return if towers needs repairing
    private float repairTimer = 0;

    //The amount of time we need to pass before we can repair again
    private float repairTime = 5;

    [SerializeField]
    protected Sprite[] sprites;

    protected int myLevel = 1;

    /// <summary>
    /// Refrence to the top left corner of the tile where the building will be placed
    /// Type: <see cref="Point"/>
    /// </summary>
    public Point GridPosition { get; set; }

    public int myHealth;

    public int totalHealth;

    [SerializeField]
    protected GameObject healthbar;

    [SerializeField]
    protected Image healthbarImage;

    [SerializeField]
    protected int Level2Health;

    [SerializeField]
    protected int Level3Health;

    [SerializeField]
    protected GameObject arrow;

    public string status;


    public abstract void SetUp(Point gridPos, Point upOffset, Point lowOffset);

    public virtual void RemoveFromGameManager()
    {
        if(Singleton<GameManager>.Instance)
        {
        }
    }

    public virtual void Upgrade()
    {
        animating = false;
    }

    public Resources DropOff(Resources dropppingOff)
    {
        upgradeCost -= dropppingOff;
        // Fires only when the remaining cost totals exactly zero; until then the returned cost is
        // what workers still need to bring.
        if (upgradeCost.Total() == 0)
        {
            Debug.Log("Leaving this here for a while");
            myAnimator.speed = Singleton<GameManager>.Instance.GameSpeed;
            myAnimator.SetTrigger("Upgrade");
            animating = true;
        }
        return upgradeCost;
    }

    public void SetUpSubscribers()
    {
        // Calling this twice subscribes each handler twice, since delegate += adds duplicates.
        GameManager.DisableColliders += DisableCollider;
        GameManager.EnableColliders += EnableCollider;
        GameManager.UpdateMedia += Speed;
        InterfaceManager.UpdateMedia += Volume;
    }

    protected void UpdateHealthBar()
    {
        if (healthbar != null)
        {
            if (myHealth < totalHealth)
            {
                healthbar.SetActive(true);
                // Multiplying by 1f forces float division: 30 of 40 health fills 0.75 of the bar
                // instead of 0.
                healthbarImage.fillAmount = myHealth / (totalHealth * 1f);
            }
            else
            {
                healthbar.SetActive(false);
            }
        }
    }

    protected void EnableCollider()
    {
        GetComponent<Collider2D>().enabled = true;
    }

    protected void DisableCollider()
    {
        GetComponent<Collider2D>().enabled = false;
    } 

    protected void OnDestroy()
    {
        GameManager.UpdateMedia -= Speed;
        InterfaceManager.UpdateMedia -= Volume;
        GameManager.DisableColliders -= DisableCollider;
        GameManager.EnableColliders -= EnableCollider;
    }

    protected void Speed(float speed)
    {
        myAnimator.speed = speed;

        if(GetComponent<AudioSource>() != null)
        {
            GetComponent<AudioSource>().pitch = speed;
        }
    }

    protected void Volume(float vol)
    {
        if(GetComponent<AudioSource>() != null)
        {
            GetComponent<AudioSource>().volume = vol;
        }
    }

    public void SelectObject()
    {
        arrow.SetActive(!arrow.activeSelf);
    }

    public virtual void TakeDamage(int damage)
    {
        // Unity's overloaded null check stops a destroyed building from taking further damage.
        if(this != null)
        {
            myHealth -= damage;

            // True only on the hit that moves health from above zero to zero or below: 5 health
            // and 8 damage gives -3, and -3 + 8 = 5 > 0, so later hits do not retrigger the
            // destroy animation.
            if (myHealth <= 0 && myHealth + damage > 0)
            {
                GetComponent<Animator>().SetTrigger("Destroy");
                RemoveFromGameManager();
            }
        }
    }

    public virtual void AnimationDestory()
    {
        Singleton<LevelManager>.Instance.SetTileBuildStatus(GridPosition + upOffset, GridPosition + lowOffset, true);
        Destroy(gameObject);
    }

    protected void Repair(int RepairAmount)
    {
        // Advances only on frames it is called, scaled by game speed; each time 5 seconds of
        // scaled time pass it adds RepairAmount, clamped to totalHealth.
        repairTimer += Time.deltaTime * Singleton<GameManager>.Instance.GameSpeed;

        if(repairTimer >= repairTime)
        {
            repairTimer = 0;

            myHealth += RepairAmount;

            myHealth = Mathf.Clamp(myHealth, 0, totalHealth);
        }
    }
}
