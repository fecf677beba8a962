using UnityEngine;

/// <summary>
/// Trap that hurts itself each time an enemy sets it off. It counts the enemies over it so that
/// destruction waits for the last one to leave.
/// </summary>
public class SpikeTrapScript : Weapon
{
    [SerializeField] int numberOfEnemiesOver; //Amount of enemies currently standing over the spike trap
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        UpdateHealthBar();
        CheckMyHealth();
        if (myHealth < totalHealth && !GameManager.Instance.isShooting)
        {
            Repair(repairAmount);
        }
    }

    public override void SetUp(Point gridPos, Point upSet, Point lowSet)
    {
        GridPosition = gridPos;
        upOffset = upSet;
        lowOffset = lowSet;
        SetUpSubscribers();
        masterTile = LevelManager.Instance.Tiles[GridPosition];
        // Registers through hasSpkie rather than myWeapon and skips SetTiles, so its tile keeps
        // its walkable state.
        masterTile.hasSpkie = this;
        myAnimator = GetComponent<Animator>();
        GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("SoundEffectsVolume");
    }

    /// <summary>
    /// Each trigger costs the trap 10 health.
    /// </summary>
    public void StartAnimation()
    {
        //Called by the corresponding animation events
        if (myHealth > 0)
        {
            numberOfEnemiesOver++;
            myAnimator.SetTrigger("Attacking");
            TakeDamage(10);
        }
      
        else
        {
            // Once health is gone, the trap deals no more damage.
            damage = 0;
        }
        
    }

    public void EndAnimation()
    {
        numberOfEnemiesOver--;
        //This should only be called by the last enemy leaving the animation order
        if (numberOfEnemiesOver <= 0 && myHealth > 0)
        {
            myAnimator.SetTrigger("Idle");
        }
    }

    public void CheckMyHealth()
    {
        // Destroy is only triggered once health is gone and no enemy is still over the trap.
        if (myHealth <=0 && numberOfEnemiesOver <= 0)
        {
            myAnimator.SetTrigger("Destroy");
        }
        
    }

    public override void TakeDamage(int damage)
    {
        // The hit sound plays on every damage taken.
        GetComponent<AudioSource>().Play();
        base.TakeDamage(damage);
    }
}
