/*
 * Defines a three-level turret building that is tied to an ally. SetUp places it on its grid tile,
 * blocks that tile, registers it with GameManager, sets the level 1 animator and upgrade cost, and
 * then hands the turret to an ally from AllyManager. Each frame it refreshes the health bar and
 * repairs while no shooting is going on. A child RangeScript sends aim directions through
 * AnimateWeapon, but the turret only turns once StartAttacking has set the attacking flag; before
 * that it keeps the plain idle pose. Upgrade moves from level 1 to 2 to 3, swapping the animator,
 * damage, health and next cost each time.
 */
using UnityEngine;

public class AllyTurretScript : Weapon
{
    public RuntimeAnimatorController Level1;
    public RuntimeAnimatorController Level2;
    public RuntimeAnimatorController Level3;
    [SerializeField] bool attacking; //If the turret has been activated by a nearby player. Right now this piece of code will keep the turret activated until it dies

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        UpdateHealthBar();
        // Repair runs only while the turret is damaged and GameManager reports no shooting, so
        // health comes back between attacks and not during them.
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
        myAnimator = GetComponent<Animator>();
        myAnimator.runtimeAnimatorController = Level1;
        myAnimator.SetTrigger("IdlePlain");
        masterTile = LevelManager.Instance.Tiles[GridPosition];
        masterTile.myWeapon = this;
        SetTiles();
        GameManager.Instance.AddWeaponBuilding(this);
        SetUpSubscribers();
        myToken = UpgradeTokens.AllyTurret2;
        // upgradeValues is read in groups of four: indices 0 to 3 give the cost of the level 2
        // upgrade, and 4 to 7 give the cost of level 3.
        upgradeCost = new Resources(upgradeValues[0], upgradeValues[1], upgradeValues[2], upgradeValues[3]);
        status = "Level 1";
        // The ally gets a back reference to this turret, which links the two.
        AllyScript ally = AllyManager.Instance.GetAlly();
        ally.myTurret = this;
    }

    void OnMouseOver()
    {
        // The Select key is ignored while the pointer is over a UI element, so clicks on panels do
        // not also select the building.
        if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            if (Input.GetKeyDown(KeyManager.Instance.Select))
            {
                InterfaceManager.Instance.selectedGameObject = gameObject;
                InterfaceManager.Instance.ShowCatapult(gameObject);
                BuildingUpgradeButtonScript.Instance.SelectBuilding(this);
                ResourceObjects.Instance.SelectBuilding(this);
            }
        }
    }

    void AttackTarget()
    {
        // The first child must carry the RangeScript whose target is aimed at.
        RangeScript range = transform.GetChild(0).GetComponent<RangeScript>();

        GameObject coconutProj = Instantiate(myProjectile, transform.position, Quaternion.identity);

        Projectile proj = coconutProj.GetComponent<Projectile>();

        if (range.target != null)
        {
            proj.SetProjectile(range.target.gameObject, damage, ProjectileType.Coconut, 0);
        }
    }

    public override void Upgrade()
    {
        if (myLevel == 1)
        {
            UpgradeLevel2();
        }
        else if (myLevel == 2)
        {
            UpgradeLevel3();
        }

        // myLevel is raised here, after the level-specific method has run, so UpgradeLevel2 and
        // UpgradeLevel3 both still see the old level.
        myLevel++;
        InterfaceManager.Instance.ShowCatapult(this.gameObject);
        /////Place new logic after this
        base.Upgrade();
    }

    public void UpgradeLevel2()
    {
        myToken = UpgradeTokens.AllyTurret3;

        //Change Damage to 10
        damage = 10;

        myAnimator.runtimeAnimatorController = Level2;
        myAnimator.SetTrigger("IdlePlain");
        upgradeCost = new Resources(upgradeValues[4], upgradeValues[5], upgradeValues[6], upgradeValues[7]);
        status = "Level 2";
        myHealth = totalHealth = Level2Health;
    }
    public void UpgradeLevel3()
    {
        damage = 15;
        myToken = UpgradeTokens.OutOfRange;
        myAnimator.runtimeAnimatorController = Level3;
        myAnimator.SetTrigger("IdlePlain");
        upgradeCost = new Resources(0, 0, 0, 0);
        status = "Level 3";
        myHealth = totalHealth = Level3Health;

    }

    public override void RemoveFromGameManager()
    {
        // AllyManager is told first, and then the base removes the weapon from GameManager.
        AllyManager.Instance.DestroyedAllyTurret();
        base.RemoveFromGameManager();

    }

    //Taken out of range by an ally. Start attack
    public void StartAttacking()
    {
        attacking = true;
        myAnimator.SetTrigger("Idle"); //test for grid target
        myAnimator.SetTrigger("Idle");
    }

    //Target either died or left range. Resetting back to plain idle
    public void StopAttacking()
    {
        myAnimator.SetTrigger("IdlePlain");
    }

    public override void AnimateWeapon(int x, int y)
    {
        // Until StartAttacking has run, each direction update from the range is replaced by the
        // plain idle trigger.
        if (attacking)
        {
            base.AnimateWeapon(x, y);
        }
        else
        {
            myAnimator.SetTrigger("IdlePlain");
        }
    }
}
