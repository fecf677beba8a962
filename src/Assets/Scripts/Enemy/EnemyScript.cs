/*
 * Drives one enemy from spawn to death on a tile grid. SetUp adds an EnemyType's base stats to an
 * EnemyClass's biases. It then asks the class for a goal building, lets AStar pick a tile next to
 * that building and fills a stack of path nodes. Update walks that stack node by node and plays a
 * facing attack animation at the end. Each frame it also checks that the target still stands and
 * retargets if not, and runs the hit flash, sap slow-down and spike damage timers, all scaled by
 * GameManager.GameSpeed. OnDestroy removes the event handlers and registration made in SetUp.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class EnemyScript : MonoBehaviour
{
    [SerializeField]
    GameObject sap;
    SapScript newSap;
    /// <summary>
    /// Starts at 0.2 rather than 0, so the first spike hit of this enemy's life lands 0.4 scaled
    /// seconds after it reaches a trap. Later hits come every 0.6.
    /// </summary>
    float spikeTimer = 0.2f;
    float spikeTime = 0.6f;
    int spikeHits;
    int maxSpikeHits = 3;
    bool isAttacking;
    float sapTimer;
    float sapTime;
    SpikeTrapScript mySpikeTrap;

    int attackBias = 2;

    public EnemyType myType;
    public EnemyClass myClass;

    BuildingsSuperClass targetBuilding;
    int health;
    int totalHealth;
    int attackPow;
    float speed;
    /// <summary>
    /// The grid tile the enemy walks to, chosen from the goal building's attack tiles rather than
    /// the building's own position.
    /// </summary>
    Point target;
    float flashTimer;
    float flashLength = 0.5f;
    bool isFlashing;
    bool isSlowedDown;
    bool isSpiked;

    Animator enemyAnimator;

    public Point GridPosition
    {get; set;}

    bool isActive;

    protected Vector3 destination;

    public Image healthbar;

    /// <summary>
    /// The remaining route as a stack, so Pop gives the next tile in walking order. SetPath
    /// replaces it whole.
    /// </summary>
    protected Stack<Node> path = new Stack<Node>();

    public AudioClip sound;

    public void SetUp(Point gridPos, EnemyClass enemyClass, EnemyType enemyType)
    {
        //get the animator
        enemyAnimator = GetComponent<Animator>();

        // set what classbehavior this object will conform to
        myClass = enemyClass;

        myType = enemyType;

        GridPosition = gridPos;

        // Stats are type base plus class bias. For example, a Tank (800) of the Red class (+400)
        // starts with 1200 health. totalHealth keeps that starting value for the health bar ratio.
        totalHealth = health = enemyType.Health + enemyClass.healthBias;

        attackPow = enemyType.AttackPower + enemyClass.attackBias;

        speed = enemyType.Speed + enemyClass.speedBias;

        attackBias = 2;

        targetBuilding = enemyClass.FindGoal(gridPos);
        target = AStar.WalkToBuilding(gridPos,targetBuilding.AttackTiles).GridPosition;
        // Counts the enemies heading for this tile. The count is raised here and again in
        // GetNewTarget each time a target is picked.
        Singleton<LevelManager>.Instance.Tiles[target].numberOfEnemies ++;

        SetPath();

        // These are static events that outlive this object, so OnDestroy must remove both handlers
        // or they would still be invoked after the enemy is destroyed.
        GameManager.UpdateMedia += UpdateSpeed;
        Singleton<GameManager>.Instance.AddEnemy(this);
        GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("SoundEffectsVolume");


        InterfaceManager.UpdateMedia += ChangeVolume;

        if(myType.myType == EnemyTypeEnum.Boss)
        {
            Singleton<InterfaceManager>.Instance.healthbar.SetActive(true);
            healthbar = Singleton<InterfaceManager>.Instance.healthBarSlide;
            // Multiplying by 1f forces float division. With ints only, 600/1200 would give 0
            // instead of 0.5.
            healthbar.fillAmount = health/(totalHealth*1f);
        }
    }
    /// <summary>
    /// Each flag-guarded step runs on its own, so an enemy can walk, flash, be slowed and take
    /// spike damage in the same frame.
    /// </summary>
    void Update()
    {

        if(isActive)
        {
            Move();
        }

        if(isFlashing)
        {
            flashTimer += Time.deltaTime*Singleton<GameManager>.Instance.GameSpeed;
            if(flashTimer >= flashLength)
            {
                GetComponent<SpriteRenderer>().color = Color.white;
                flashTimer = 0;
                isFlashing=false;
            }
        }

        if(isSlowedDown)
        {
            SlowDownTime();
        }

        if(isAttacking)
        {
            CheckTargetLife();
        }

        if(isSpiked)
        {
            SpikeDamage();
        }
    }

    /// <summary>
    /// Handler for GameManager.UpdateMedia. The animator follows the new game speed, divided by 3
    /// while a sap effect exists, so a speed change during a slow keeps the slowed animation.
    /// </summary>
    protected void UpdateSpeed(float speed)
    {
        enemyAnimator.speed = speed;

        if(newSap!=null)
        {
            enemyAnimator.speed = enemyAnimator.speed/3;
        }

    }

    void GetNewTarget()
    {
        targetBuilding = myClass.FindGoal(GridPosition);

        target = AStar.WalkToBuilding(GridPosition,targetBuilding.AttackTiles).GridPosition;

        Singleton<LevelManager>.Instance.Tiles[target].numberOfEnemies ++;

        SetPath();
    }

    /// <summary>
    /// Does nothing once the game is over, which leaves the enemy idle. Otherwise it rebuilds the
    /// path, pops the first node at once and sets isAttacking, so Update watches the target's
    /// health even while the enemy is still walking.
    /// </summary>
    public void SetPath()
    {
        if(! Singleton<GameManager>.Instance.gameOver)
        {
            path  = AStar.GetPath(GridPosition,target);

            SetGridPosition();


            isActive = true;

            isAttacking = true;
        }
    }

    public void SetGridPosition()
    {
        if(path != null && path.Count > 0)
        {
            AinimateEnemyWalking(GridPosition,path.Peek().GridPosition);
            // GridPosition moves to the popped node before the enemy gets there, so it always
            // names the tile being walked toward.
            GridPosition = path.Peek().GridPosition;
            destination = path.Pop().worldPostion;
        }
    }
    public void CheckTargetLife()
    {
        // A null reference covers a building already destroyed, and health at or below zero covers
        // one that is dying.
        if(targetBuilding == null || targetBuilding.myHealth <=0)
        {
           // the target is gone, so stop, clear the path and look for the next goal
           enemyAnimator.SetTrigger("Idle");

            if(path.Count > 0)
            {
                ClearPath();

            }
           isActive = false;
           isAttacking = false;
           // Without a hut there is no retargeting, and the enemy stays idle where it stands.
           if(Singleton<GameManager>.Instance.MyHut != null)
           {
            GetNewTarget();
           }
        }
    }
    private void OnDestroy()
    {
        // A trap still animating for this enemy is stopped so it does not keep playing after the
        // enemy is gone.
        if(isSpiked)
        {
            mySpikeTrap.EndAnimation();
        }

        GameManager.UpdateMedia -= UpdateSpeed;
        InterfaceManager.UpdateMedia -= ChangeVolume;
        // GameManager may already be gone when the scene unloads, so the singleton is checked
        // before use.
        if(Singleton<GameManager>.Instance != null)
        {
            Singleton<GameManager>.Instance.RemoveEnemy(this);
        }
        // The boss bar is hidden only while the game goes on. At game over it is left as it is.
        if(myType.myType == EnemyTypeEnum.Boss && Singleton<GameManager>.Instance != null && !Singleton<GameManager>.Instance.gameOver)
        {
            Singleton<InterfaceManager>.Instance.healthbar.SetActive(false);
        }
    }
    public void ClearPath()
    {
            // reset because the enemeies die before the path resets
            while (path.Count > 0)
            {
                path.Pop();

            }
    }
    void Move()
    {
        // MoveTowards never overshoots, so the exact equality test below does become true on
        // arrival. One step is speed × frame time × game speed, e.g. 2.4 × 0.02 × 1 = 0.048 units.
        transform.position = Vector2.MoveTowards(transform.position, destination, speed * Time.deltaTime*Singleton<GameManager>.Instance.GameSpeed);
        // there is an override with the tile spawners, but because I want this to still take object placment into account I set it here
        GetComponent<SpriteRenderer>().sortingOrder = GridPosition.Y;

        if (transform.position == destination)
        {
            if (path != null && path.Count > 0)
            {
                AinimateEnemyWalking(GridPosition,path.Peek().GridPosition);
                GridPosition = path.Peek().GridPosition;

                destination = path.Pop().worldPostion;

                // Checks the tile just taken as the new step target. The first node, popped by
                // SetGridPosition, is never checked for a trap.
                CheckForSpkie();

            }
            else
            {
                // The path is used up, so the walk blend values are zeroed and the enemy turns to
                // face the building.
                enemyAnimator.SetInteger("Horizontal",0);
                enemyAnimator.SetInteger("Verticle",0);
                isActive = false;
                PlayAttackAnimation();

            }
        }

    }
    void Attack()
    {
        attackBias++;
            if(attackBias % attackBias == 0)
            {
                targetBuilding.TakeDamage(attackPow);
            }
    }

    void PlayAttackAnimation()
    {
        AttackBuildingAnimation();
    }

    void ChangeVolume(float volume)
    {
        GetComponent<AudioSource>().volume = volume;
    }

    void CheckForSpkie()
    {
        // hasSpkie holds the trap on this tile or null. The enemy keeps a reference so later
        // damage and the animation stop go to that same trap.
        TileScript currTile = Singleton<LevelManager>.Instance.Tiles[GridPosition];

        if(currTile.hasSpkie != null)
        {
            isSpiked = true;
            currTile.hasSpkie.StartAnimation();
            mySpikeTrap = currTile.hasSpkie;
        }
    }


    public  void TakeDamage(int damage)
    {
        health-= damage;

        // Death is started here, but the object is not destroyed. DestroyEnemy does that
        // separately.
        if( health <= 0)
        {
            isActive =false;
            ClearPath();
            AnimateDeath();
        }
        healthbar.fillAmount = health/(totalHealth*1f);

        isFlashing= true;
        // Tints the sprite red. Update turns it back to white after flashLength (0.5) scaled
        // seconds.
        GetComponent<SpriteRenderer>().color = new Color(.94f,0,0);

    }

    public void SlowDown(float time)
    {
        // The duration is replaced even when the enemy is already slowed, but sapTimer is not
        // reset. So a 3 s slow hit again after 1 s with 2 s ends 1 s later. Repeat calls never
        // divide speed a second time.
        sapTime = time;
        if(isSlowedDown)
        {
            return;
        }
        isSlowedDown = true;

        newSap = Instantiate(sap,transform.position,Quaternion.identity).GetComponent<SapScript>();
        newSap.SetUp(transform,GetComponent<SpriteRenderer>());
        enemyAnimator.speed = enemyAnimator.speed/3;
        // Movement and animation both run at a third of their speed. SlowDownTime multiplies
        // movement back by 3.
        speed = speed/3;

    }
    void SlowDownTime()
    {
        sapTimer += Time.deltaTime*Singleton<GameManager>.Instance.GameSpeed;

        if(sapTimer >= sapTime)
        {
            sapTimer = 0;
            isSlowedDown = false;
            Destroy(newSap.gameObject);
            // The animator is set to the current game speed rather than multiplied back, which
            // matches what UpdateSpeed would set.
            enemyAnimator.speed = Singleton<GameManager>.Instance.GameSpeed;
            speed = speed*3;
        }
    }
    void SpikeDamage()
    {
        spikeTimer +=Time.deltaTime*Singleton<GameManager>.Instance.GameSpeed;

        if(spikeTimer >= spikeTime)
        {
            spikeTimer  = 0;
            TakeDamage(mySpikeTrap.damage);
            spikeHits++;
            // After three hits the trap animation ends and the counter resets, so the next trap
            // starts a fresh count.
            if(isSpiked && spikeHits >= maxSpikeHits)
            {
                mySpikeTrap.EndAnimation();
                isSpiked = false;
                spikeHits = 0;
            }
        }

    }

    /// <summary>
    /// Stops walking, attacking and spike damage so Update's checks go quiet. Only flashing stays
    /// on, and it turns the dark tint back to white after 0.5 s.
    /// </summary>
    public void AnimateDeath()
    {
        enemyAnimator.SetInteger("Horizontal",0);
        enemyAnimator.SetInteger("Verticle",0);
        enemyAnimator.SetTrigger("Idle");

        enemyAnimator.SetTrigger("Dies");
        ClearPath();
        isActive = false;
        GetComponent<SpriteRenderer>().color = new Color(.34f,0,0);
        isFlashing = true;

        // With no tag and no enabled collider, the dying enemy no longer matches tag searches or
        // physics contacts.
        transform.gameObject.tag = "Untagged";
        GetComponent<Collider2D>().enabled=false;
        GetComponent<AudioSource>().Play();
        isAttacking = false;
        if(isSpiked)
        {
            mySpikeTrap.EndAnimation();
            isSpiked = false;
        }
    }
    public void DestroyEnemy()
    {
        Destroy(gameObject);
    }

    public void AttackBuildingAnimation()
    {
        enemyAnimator.ResetTrigger("Idle");
        // The facing is looked up with the enemy's final tile, so that tile must be a key of the
        // building's AttackTiles. A direction with no case leaves the animator untouched.
        switch(targetBuilding.AttackTiles[GridPosition])
        {
            case(Direction.BackDiagonalRight):
                enemyAnimator.SetTrigger("BackDiagonalRight");
            break;
            case(Direction.BackDiagonalLeft):
                enemyAnimator.SetTrigger("BackDiagonalLeft");
            break;
            case(Direction.BackFacing):
                enemyAnimator.SetTrigger("BackFacing");
                break;

            case(Direction.ForwardFacing):
                enemyAnimator.SetTrigger("ForwardFacing");
                break;
            case(Direction.ForwardDiagonalLeft):
                enemyAnimator.SetTrigger("ForwardDiagonalLeft");
            break;
            case(Direction.ForwardDiagonalRight):
                enemyAnimator.SetTrigger("ForwardDiagonalRight");
            break;
            case(Direction.LeftFacing):
                enemyAnimator.SetTrigger("LeftFacing");
                break;
            case(Direction.RightFacing):
                enemyAnimator.SetTrigger("RightFacing");
            break;
        }
    }

    /// <summary>
    /// A smaller next Y sets Verticle to 1 (up) and a larger next X sets Horizontal to 1. For
    /// example, (5,5) to (6,4) gives 1 and 1, and an unchanged tile gives 0 and 0.
    /// </summary>
    void AinimateEnemyWalking( Point currentPosition, Point nextPositoin)
    {
        if(currentPosition.Y == nextPositoin.Y && currentPosition.X == nextPositoin.X )
        {
            enemyAnimator.SetInteger("Horizontal",0);
            enemyAnimator.SetInteger("Verticle",0);
        }
        else if(currentPosition.Y > nextPositoin.Y && currentPosition.X == nextPositoin.X )
        {
            //normal increment upwards
            enemyAnimator.SetInteger("Horizontal",0);
            enemyAnimator.SetInteger("Verticle",1);

        }
        else if(currentPosition.Y < nextPositoin.Y && currentPosition.X == nextPositoin.X )
        {
            // normal increment downwards
            enemyAnimator.SetInteger("Horizontal",0);
            enemyAnimator.SetInteger("Verticle",-1);

        }
        else if(currentPosition.Y == nextPositoin.Y && currentPosition.X < nextPositoin.X )
        {
            //normal increments
            enemyAnimator.SetInteger("Horizontal",1);
            enemyAnimator.SetInteger("Verticle",0);

        }
        else if(currentPosition.Y == nextPositoin.Y && currentPosition.X > nextPositoin.X )
        {
            //normal increments
            enemyAnimator.SetInteger("Horizontal",-1);
            enemyAnimator.SetInteger("Verticle",0);
        }
        else if(currentPosition.Y < nextPositoin.Y && currentPosition.X < nextPositoin.X )
        {
            enemyAnimator.SetInteger("Horizontal",1);
            enemyAnimator.SetInteger("Verticle",-1);
        }
        else if(currentPosition.Y < nextPositoin.Y && currentPosition.X > nextPositoin.X )
        {
            enemyAnimator.SetInteger("Horizontal",-1);
            enemyAnimator.SetInteger("Verticle",-1);
        }
        else if(currentPosition.Y > nextPositoin.Y && currentPosition.X < nextPositoin.X )
        {
            enemyAnimator.SetInteger("Horizontal",1);
            enemyAnimator.SetInteger("Verticle",1);
        }
        else if(currentPosition.Y > nextPositoin.Y && currentPosition.X > nextPositoin.X )
        {
            enemyAnimator.SetInteger("Horizontal",-1);
            enemyAnimator.SetInteger("Verticle",1);

        }
    }
}
