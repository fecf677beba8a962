/*
 * Builds a ready-made base for a demo: it spawns the hut and four allies, then places buildings on
 * fixed tiles and upgrades each one. Every placement repeats the same steps. It instantiates the
 * prefab at the anchor tile's world position, marks a rectangle of tiles unbuildable through
 * LevelManager, calls SetUp with the anchor and two corner offsets, and calls Upgrade. The offsets
 * passed to SetUp, added to the anchor, give the same corners that SetTileBuildStatus receives.
 * SpawnAlly is a separate entry point that adds two more allies through AllyManager.
 */
using UnityEngine;

public class DemoScript : Singleton<DemoScript>
{
    [SerializeField]
    private GameObject Storage;
    [SerializeField]
    private GameObject Catapult;
    [SerializeField]
    private GameObject AllyTurret;
    [SerializeField]
    private GameObject SpikeTrap;
    [SerializeField]
    private GameObject SapTower;
    [SerializeField]
    private GameObject Hammock;
    [SerializeField]
    private GameObject PlankMaker;
    [SerializeField]
    private GameObject WatchTower;

    public void SpawnBuildings()
    {
        // The hut comes first; the end of the method calls StopAttacking and Upgrade on the hut
        // through GameManager.MyHut.
        Singleton<LevelManager>.Instance.SpawnHut();
        // GameManager's SpawnAlly is called four times here, while the SpawnAlly method below goes
        // through AllyManager instead.
        Singleton<GameManager>.Instance.SpawnAlly();
        Singleton<GameManager>.Instance.SpawnAlly();
        Singleton<GameManager>.Instance.SpawnAlly();
        Singleton<GameManager>.Instance.SpawnAlly();


        //Storage Buildings
        //Storage1
        StorageScript tempStorage = Instantiate(Storage, Singleton<LevelManager>.Instance.Tiles[new Point(13, 28)].GetComponent<TileScript>().WorldPosition, Quaternion.identity)
        .GetComponent<StorageScript>();

        // Worked footprint: anchor (13,28) with offsets (-1,-2) and (2,1) spans (12,26) to
        // (15,29), which is exactly the rectangle reserved here.
        Singleton<LevelManager>.Instance.SetTileBuildStatus(new Point(12, 26), new Point(15, 29), false);
        tempStorage.SetUp(new Point(13, 28), new Point(-1, -2), new Point(2, 1));
        tempStorage.Upgrade();


        //Storage2
        tempStorage = Instantiate(Storage, Singleton<LevelManager>.Instance.Tiles[new Point(24, 28)].GetComponent<TileScript>().WorldPosition, Quaternion.identity)
        .GetComponent<StorageScript>();
        // The second storage uses the same footprint shape moved to anchor (24,28), reserving
        // (23,26) to (26,29).
        Singleton<LevelManager>.Instance.SetTileBuildStatus(new Point(23, 26), new Point(26, 29), false);
        tempStorage.SetUp(new Point(24, 28), new Point(-1, -2), new Point(2, 1));
        tempStorage.Upgrade();

        CatapultScript tempCatapult = Instantiate(Catapult, Singleton<LevelManager>.Instance.Tiles[new Point(16, 25)].GetComponent<TileScript>().WorldPosition, Quaternion.identity)
        .GetComponent<CatapultScript>();
        // Catapults take a 3x3 footprint: anchor (16,25) with offsets (-1,-1) and (1,1) covers
        // (15,24) to (17,26).
        Singleton<LevelManager>.Instance.SetTileBuildStatus(new Point(15, 24), new Point(17, 26), false);
        tempCatapult.SetUp(new Point(16, 25), new Point(-1, -1), new Point(1, 1));
        tempCatapult.Upgrade();

        tempCatapult = Instantiate(Catapult, Singleton<LevelManager>.Instance.Tiles[new Point(20, 25)].GetComponent<TileScript>().WorldPosition, Quaternion.identity)
        .GetComponent<CatapultScript>();
        Singleton<LevelManager>.Instance.SetTileBuildStatus(new Point(19, 24), new Point(21, 26), false);
        tempCatapult.SetUp(new Point(20, 25), new Point(-1, -1), new Point(1, 1));
        tempCatapult.Upgrade();

        tempCatapult = Instantiate(Catapult, Singleton<LevelManager>.Instance.Tiles[new Point(16, 30)].GetComponent<TileScript>().WorldPosition, Quaternion.identity)
        .GetComponent<CatapultScript>();
        Singleton<LevelManager>.Instance.SetTileBuildStatus(new Point(15, 29), new Point(17, 31), false);
        tempCatapult.SetUp(new Point(16, 30), new Point(-1, -1), new Point(1, 1));
        tempCatapult.Upgrade();

        // Turrets use the same 3x3 footprint around their anchor tile as catapults.
        AllyTurretScript tempTurret = Instantiate(AllyTurret, Singleton<LevelManager>.Instance.Tiles[new Point(17, 26)].GetComponent<TileScript>().WorldPosition, Quaternion.identity)
        .GetComponent<AllyTurretScript>();
        Singleton<LevelManager>.Instance.SetTileBuildStatus(new Point(16, 25), new Point(18, 27), false);
        tempTurret.SetUp(new Point(17, 26), new Point(-1, -1), new Point(1, 1));
        tempTurret.Upgrade();
        
        tempTurret = Instantiate(AllyTurret, Singleton<LevelManager>.Instance.Tiles[new Point(22, 30)].GetComponent<TileScript>().WorldPosition, Quaternion.identity)
        .GetComponent<AllyTurretScript>();
        Singleton<LevelManager>.Instance.SetTileBuildStatus(new Point(21, 29), new Point(23, 31), false);
        tempTurret.SetUp(new Point(22, 30), new Point(-1, -1), new Point(1, 1));
        tempTurret.Upgrade();

        tempTurret = Instantiate(AllyTurret, Singleton<LevelManager>.Instance.Tiles[new Point(12, 30)].GetComponent<TileScript>().WorldPosition, Quaternion.identity)
        .GetComponent<AllyTurretScript>();
        Singleton<LevelManager>.Instance.SetTileBuildStatus(new Point(11, 29), new Point(13, 31), false);
        tempTurret.SetUp(new Point(12, 30), new Point(-1, -1), new Point(1, 1));
        tempTurret.Upgrade();

        tempTurret = Instantiate(AllyTurret, Singleton<LevelManager>.Instance.Tiles[new Point(20, 26)].GetComponent<TileScript>().WorldPosition, Quaternion.identity)
        .GetComponent<AllyTurretScript>();
        Singleton<LevelManager>.Instance.SetTileBuildStatus(new Point(19, 25), new Point(21, 27), false);
        tempTurret.SetUp(new Point(20, 26), new Point(-1, -1), new Point(1, 1));
        tempTurret.Upgrade();

        SpikeTrapScript tempTrap = Instantiate(SpikeTrap, Singleton<LevelManager>.Instance.Tiles[new Point(15, 23)].GetComponent<TileScript>().WorldPosition, Quaternion.identity)
        .GetComponent<SpikeTrapScript>();
        // The spike trap occupies only its anchor tile, so both corners are (15,23) and both
        // offsets are (0,0).
        Singleton<LevelManager>.Instance.SetTileBuildStatus(new Point(15, 23), new Point(15, 23), false);
        tempTrap.SetUp(new Point(15, 23), new Point(0, 0), new Point(0, 0));
        tempTrap.Upgrade();

        // Sap towers also use the 3x3 footprint, anchored at (15,30) and (20,24).
        SapTowerScript tempTower = Instantiate(SapTower, Singleton<LevelManager>.Instance.Tiles[new Point(15, 30)].GetComponent<TileScript>().WorldPosition, Quaternion.identity)
        .GetComponent<SapTowerScript>();
        Singleton<LevelManager>.Instance.SetTileBuildStatus(new Point(14, 29), new Point(16, 31), false);
        tempTower.SetUp(new Point(15, 30), new Point(-1, -1), new Point(1, 1));
        tempTower.Upgrade();

        tempTower = Instantiate(SapTower, Singleton<LevelManager>.Instance.Tiles[new Point(20, 24)].GetComponent<TileScript>().WorldPosition, Quaternion.identity)
        .GetComponent<SapTowerScript>();
        Singleton<LevelManager>.Instance.SetTileBuildStatus(new Point(19, 23), new Point(21, 25), false);
        tempTower.SetUp(new Point(20, 24), new Point(-1, -1), new Point(1, 1));
        tempTower.Upgrade();

        // The plank maker has the widest footprint, 5 by 3: offsets (-1,-1) and (3,1) from (22,25)
        // cover (21,24) to (25,26).
        PlankScript tempPlank = Instantiate(PlankMaker, Singleton<LevelManager>.Instance.Tiles[new Point(22, 25)].GetComponent<TileScript>().WorldPosition, Quaternion.identity)
        .GetComponent<PlankScript>();
        Singleton<LevelManager>.Instance.SetTileBuildStatus(new Point(21, 24), new Point(25, 26), false);
        tempPlank.SetUp(new Point(22, 25), new Point(-1, -1), new Point(3, 1));
        tempPlank.Upgrade();
        // Runs after every building is placed and acts on the hut spawned at the start of the
        // method.
        Singleton<GameManager>.Instance.MyHut.StopAttacking();
        Singleton<GameManager>.Instance.MyHut.Upgrade();
    }

    /// <summary>
    /// Adds two allies through AllyManager and places no buildings.
    /// </summary>
    public void SpawnAlly()
    {
        Singleton<AllyManager>.Instance.SpawnAlly();
        Singleton<AllyManager>.Instance.SpawnAlly();
    }
}
