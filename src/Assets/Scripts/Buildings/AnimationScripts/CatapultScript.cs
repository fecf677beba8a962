/*
 * Defines a three-level catapult building that fires coconut projectiles. Start sets health to
 * 500. SetUp registers the catapult on its grid tile, blocks the tile, sets 20 damage and the
 * level 2 token and cost, and reads the sound volume from PlayerPrefs. Each frame it updates the
 * health bar and repairs while nothing is shooting. Upgrade goes to level 2 from level 1 and to
 * level 3 from any other level, raising damage from 20 to 40 to 80.
 */
using UnityEngine;

public class CatapultScript : Weapon
{
    public RuntimeAnimatorController Level1;
    public RuntimeAnimatorController Level2;
    public RuntimeAnimatorController Level3;

    // Use this for initialization
    void Start()
    {
        myHealth = 500;
        totalHealth = myHealth;
    }

    public override void SetUp(Point gridPos, Point upSet, Point lowSet)
    {
        GridPosition = gridPos;
        upOffset = upSet;
        lowOffset = lowSet;
        myAnimator = GetComponent<Animator>();
        myAnimator.runtimeAnimatorController = Level1;
        masterTile = LevelManager.Instance.Tiles[GridPosition];
        masterTile.myWeapon = this;
        SetTiles();

        damage = 20;
        GameManager.Instance.AddWeaponBuilding(this);
        SetUpSubscribers();
        myToken = UpgradeTokens.Catapult2;
        upgradeCost = new Resources(upgradeValues[0], upgradeValues[1], upgradeValues[2], upgradeValues[3]);
        status = "Level 1";

        // PlayerPrefs.GetFloat returns 0 when the key is missing, so the effects stay silent until
        // a volume has been saved.
        GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("SoundEffectsVolume");
    }

    // Update is called once per frame
    void Update()
    {
        UpdateHealthBar();
        if (myHealth < totalHealth && !GameManager.Instance.isShooting)
        {
            Repair(repairAmount);
        }
    }

    void OnMouseOver()
    {
        if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            if (Input.GetKeyDown(KeyManager.Instance.Select))
            {
                InterfaceManager.Instance.selectedGameObject = gameObject;
                InterfaceManager.Instance.ShowCatapult(gameObject);
                ResourceObjects.Instance.SelectBuilding(this);
                BuildingUpgradeButtonScript.Instance.SelectBuilding(this);
            }
        }
    }

    private void AttackTarget()
    {
        RangeScript range = transform.GetChild(0).GetComponent<RangeScript>();

        GetComponent<AudioSource>().Play();
        // The projectile is spawned at the catapult's position, and SetProjectile is only called
        // when the child range has a target.
        GameObject coconutProj = Instantiate(myProjectile, transform.position, Quaternion.identity);

        Projectile proj = coconutProj.GetComponent<Projectile>();

        if (range.target != null) {
            proj.SetProjectile(range.target.gameObject, damage, ProjectileType.Coconut, 0);
        }

    }

    public override void Upgrade()
    {
        // The level choice reads myLevel, which only UpgradeLevel2 raises; any value other than 1
        // takes the level 3 path.
        if (myLevel == 1)
        {
            UpgradeLevel2();
        }
        else
        {
            UpgradeLevel3();
        }
        InterfaceManager.Instance.ShowCatapult(this.gameObject);

        /////Place new logic after this
        base.Upgrade();
    }

    public void UpgradeLevel2()
    {
        myToken = UpgradeTokens.Catapult3;
    
        damage = 40;
      
        myAnimator.runtimeAnimatorController = Level2;
        upgradeCost = new Resources(upgradeValues[4], upgradeValues[5], upgradeValues[6], upgradeValues[7]);
        status = "Level 2";
        // Health gets a new maximum and is filled to it, so an upgrade also heals the building.
        myHealth = totalHealth = Level2Health;
        myLevel++;
    }
    public void UpgradeLevel3()
    {
        damage = 80;
        myAnimator.runtimeAnimatorController = Level3;
        myToken = UpgradeTokens.OutOfRange;
        // A zero upgrade cost together with the OutOfRange token marks the final level.
        upgradeCost = new Resources(0, 0, 0, 0);
        status = "Level 3";
        myHealth = totalHealth = Level3Health;
    }
}
