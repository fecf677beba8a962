/*
 * Defines a two-level sap tower that fires slowing projectiles. SetUp places the tower on its grid
 * tile, registers it with GameManager and sets the level 2 token and cost. Start sets the level 1
 * slow value to 2 and damage to 10. Each frame the tower updates its health bar and repairs while
 * nothing is shooting. Upgrade goes straight to the final level, doubling damage to 20 and raising
 * the slow value to 5.
 */
using UnityEngine;

public class SapTowerScript : Weapon
{
    private float slowSpeed;
    public RuntimeAnimatorController Level1;
    public RuntimeAnimatorController Level2;
    public SapTowerScript()
    {

    }

    // Use this for initialization
    void Start()
    {
        slowSpeed = 2f;
        damage = 10;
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

    public override void SetUp(Point gridPos, Point upSet, Point lowSet)
    {
        GridPosition = gridPos;
        upOffset = upSet;
        lowOffset = lowSet;
        SetUpSubscribers();
        myAnimator = GetComponent<Animator>();
        myAnimator.runtimeAnimatorController = Level1;
        masterTile = LevelManager.Instance.Tiles[GridPosition];
        masterTile.myWeapon = this;
        GetComponent<SpriteRenderer>().sortingOrder = GridPosition.Y;
        SetTiles();
        myLevel = 1;
        GameManager.Instance.AddWeaponBuilding(this);
        myToken = UpgradeTokens.SapTower2;
        upgradeCost = new Resources(upgradeValues[0], upgradeValues[1], upgradeValues[2], upgradeValues[3]);

        GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("SoundEffectsVolume");
        status = "Level 1";
    }

    public override void Upgrade()
    {
        // OutOfRange is the same token the other buildings give their final level.
        myToken = UpgradeTokens.OutOfRange;
        damage = 20;
        slowSpeed = 5f;
        status = "Level 2";
        myAnimator.runtimeAnimatorController = Level2;
        base.Upgrade();
    }

    void AttackTarget()
    {
        RangeScript range = transform.GetChild(0).GetComponent<RangeScript>();

        // The projectile starts 2.5 units above the tower's pivot.
        GameObject sapProj = Instantiate(myProjectile, transform.position + new Vector3(0, 2.5f), Quaternion.identity);

        Projectile proj = sapProj.GetComponent<Projectile>();

        if (range.target != null)
        {
            // slowSpeed goes in the last argument for Sap projectiles, where the coconut shooters
            // pass 0.
            proj.SetProjectile(range.target.gameObject, damage, ProjectileType.Sap, slowSpeed);
        }
        GetComponent<AudioSource>().Play();
    }


    /// <summary>
    /// This is the same selection path as the other weapons: it is ignored over UI, and on Select
    /// the tower becomes the selected object in the interface, the upgrade button and the resource
    /// panel.
    /// </summary>
    void OnMouseOver()
    {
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
}
