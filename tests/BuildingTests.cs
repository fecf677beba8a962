/*
 * Checks building through the running game: choosing a building from its button, placing its
 * footprint on free tiles, paying for and finishing the construction, and how the hut and storages
 * take in and hand out resources. Each test starts a fresh game with Play.Game(), acts through the
 * same input helpers a player would use, reads the results from GameManager, LevelManager and the
 * tiles, and ends with Play.NoErrors(). Animation events that end a construction or a destruction
 * are sent by SendMessage, and one frame is played before the result is checked.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

//Picking, placing and constructing the buildings, the storage, the plank maker and the watch tower
public class BuildingTests
{
    [Fact]
    public void PickingABuildingChecksPriceResearchAndMaximum()
    {
        Play.Game();
        // A building the player can afford and has researched becomes BuildingClicked and shows
        // the warning on how to stop; Escape clears it again.
        Play.Pick(Play.Button("Storage"));
        Assert.Same(Play.Button("Storage"), GameManager.Instance.BuildingClicked);
        Assert.Equal("Press Esc to stop building", Play.Warning);
        Play.Press(KeyCode.Escape);
        Assert.Null(GameManager.Instance.BuildingClicked);

        // Refusals show a warning and leave BuildingClicked null: the catapult fails on its price
        // and the plank maker on research, which is not complete at the start of a game.
        Play.Pick(Play.Button("Catapult"));
        Assert.Equal("You can not afford that", Play.Warning);
        Play.Pick(Play.Button("Plank Maker"));
        Assert.Equal("You have not unlocked this yet", Play.Warning);
        Assert.Null(GameManager.Instance.BuildingClicked);
        // The hut's button is asked directly for its maximum warning, which also turns the button
        // off.
        Play.Button("Hut").GetComponent<BuildingUnlockButtonScript>().DisplayMax();
        Assert.Equal("<size='22'>You can not have more than one hut</size>", Play.Warning);
        Assert.False(Play.Button("Hut").GetComponent<UnityEngine.UI.Button>().interactable);
        Play.NoErrors();
    }

    [Fact]
    public void PlacingNeedsAFreeArea()
    {
        Play.Game();
        // Play.Place queues the construction for the player at that tile; the site keeps the grid
        // position and a price of 15 and 5 in the first two resource fields.
        ConstructionScript site = Play.Place("Storage", 13, 25);
        Assert.Equal(new Point(13, 25), site.GridPosition);
        Assert.Equal(new Resources(15, 5, 0, 0), site.Price);
        Assert.Equal(State.Building, Play.Player.GetQueue().Last().Event);
        // A storage's footprint runs from (x-1, y-2) to (x+2, y+1), so (12, 23) is the corner of a
        // storage at (13, 25) and is no longer buildable.
        Assert.False(Play.Tile(12, 23).buildable);
        Assert.Null(GameManager.Instance.BuildingClicked);

        Play.Pick(Play.Button("Storage"));
        // A second storage at (14, 26) would cover x 13 to 16 and y 24 to 27, overlapping the
        // first, so it is refused and the queue keeps only the first job.
        Play.Aim(Play.Tile(14, 26).gameObject);
        Play.Press(KeyManager.Instance.Select);
        Assert.Equal("You can not build there", Play.Warning);
        Assert.Single(Play.Player.GetQueue());
        Play.Press(KeyCode.Escape);

        //A spike trap goes on the fence tiles round a building, not inside it
        GameManager.Instance.SetResearchComplete(UpgradeTokens.SpikeTrap);
        // (18, 26) is the hut's own tile, where the trap is refused; (16, 24) is accepted and
        // queued.
        Play.Pick(Play.Button("Spike Trap"));
        Play.Aim(Play.Tile(18, 26).gameObject);
        Play.Press(KeyManager.Instance.Select);
        Assert.Equal("You can not build there", Play.Warning);
        Play.Aim(Play.Tile(16, 24).gameObject);
        Play.Press(KeyManager.Instance.Select);
        Assert.Equal(new Point(16, 24), Play.Player.GetQueue().Last().Construction.GridPosition);
        Play.NoErrors();
    }

    [Fact]
    public void ThePlayerBuildsStoragePlankMakerWatchTowerAndCatapult()
    {
        Play.Game();
        // Research is completed directly so the plank maker and watch tower buttons pass their
        // research check.
        GameManager.Instance.SetResearchComplete(UpgradeTokens.PlankMaker);
        GameManager.Instance.SetResearchComplete(UpgradeTokens.WatchTower);
        ConstructionScript site = Play.Place("Storage", 13, 25);
        // The site starts animating once the price is taken: the hut's starting (20, 10, 0, 10),
        // as the GetResources test shows, less the storage's (15, 5, 0, 0) leaves (5, 5, 0, 10).
        Play.Until(() => site.animating, 60, "the storage's price", 0.05f);
        Assert.True(site.GetComponent<Animator>().IsTriggerSet("StartSmoke"));
        Assert.Equal(new Resources(5, 5, 0, 10), GameManager.Instance.CurrentResources);
        // The end of the smoke animation is sent by hand; one frame later the finished storage is
        // registered.
        site.SendMessage("EndAnimation");
        Play.Frames(Play.Frame);
        Assert.Single(GameManager.Instance.GetStorage());

        // Play.Build returns the finished building; these deposits give the hut enough for the
        // plank maker, the watch tower and the catapult.
        GameManager.Instance.MyHut.Deposite(new Resources(40, 30, 10, 0));
        Assert.NotNull(Play.Build("Plank Maker", 21, 30).GetComponent<PlankScript>());
        Assert.Single(GameManager.Instance.GetPlanks());
        WatchTowerScript watchTower = Play.Build("Watch Tower", 14, 30).GetComponent<WatchTowerScript>();
        Assert.Same(watchTower, GameManager.Instance.watchTower);
        GameManager.Instance.MyHut.Deposite(new Resources(15, 10, 5, 0));
        CatapultScript catapult = Play.Build("Catapult", 22, 24).GetComponent<CatapultScript>();
        // A weapon is tied to the tile it stands on and listed among the game's weapons.
        Assert.Same(catapult, Play.Tile(22, 24).myWeapon);
        Assert.Contains(catapult, GameManager.Instance.GetWeapons());
        Play.NoErrors();
    }

    [Fact]
    public void ThePlayerBuildsSapTowerSpikeTrapAndAllyTurret()
    {
        Play.Game();
        GameManager.Instance.SetResearchComplete(UpgradeTokens.SapTower);
        GameManager.Instance.SetResearchComplete(UpgradeTokens.SpikeTrap);
        GameManager.Instance.SetResearchComplete(UpgradeTokens.AllyTurret);
        // An ally must exist before the turret is built, since the turret is expected to become
        // allies[0].myTurret.
        GameManager.Instance.SpawnAlly();
        GameManager.Instance.MyHut.Deposite(new Resources(20, 20, 20, 0));
        SapTowerScript sapTower = Play.Build("Sap Tower", 22, 24).GetComponent<SapTowerScript>();
        Assert.Same(sapTower, Play.Tile(22, 24).myWeapon);
        SpikeTrapScript spikeTrap = Play.Build("Spike Trap", 16, 24).GetComponent<SpikeTrapScript>();
        // A spike trap is kept in the tile's hasSpkie field, not in myWeapon.
        Assert.Same(spikeTrap, Play.Tile(16, 24).hasSpkie);
        GameManager.Instance.MyHut.Deposite(new Resources(20, 10, 10, 0));
        AllyTurretScript turret = Play.Build("Ally Turret", 13, 25).GetComponent<AllyTurretScript>();
        Assert.Same(turret, AllyManager.Instance.allies[0].myTurret);
        Assert.Equal(1, GameManager.Instance.numberOfAllyTurret);
        Play.NoErrors();
    }

    [Fact]
    public void AStorageHoldsResourcesUntilItIsDestroyed()
    {
        Play.Game();
        StorageScript storage = Play.Build("Storage", 13, 25).GetComponent<StorageScript>();
        // One storage raises the limits from 50 of each resource to (100, 80, 90, 90), that is by
        // (50, 30, 40, 40).
        Assert.Equal(new Resources(100, 80, 90, 90), GameManager.Instance.MaxResources);
        // Deposite returns what did not fit; ten planks fit, so nothing comes back, and the
        // storage's contents count in CurrentResources.
        Assert.Equal(new Resources(0, 0, 0, 0), storage.Deposite(new Resources(0, 0, 10, 0)));
        Assert.Equal(new Resources(0, 0, 10, 0), storage.currentStorage);
        Assert.Equal(10, GameManager.Instance.CurrentResources.Planks);

        // Enough damage sets the Destroy trigger; the building goes only when the animation event
        // arrives.
        storage.TakeDamage(600);
        Assert.True(storage.GetComponent<Animator>().IsTriggerSet("Destroy"));
        storage.SendMessage("AnimationDestory");
        Play.Frames(Play.Frame);
        Assert.True(storage == null);
        Assert.Empty(GameManager.Instance.GetStorage());
        // With the storage gone, its limits and contents are removed, so planks drop from 10 to 0,
        // and its footprint tiles are buildable and walkable again.
        Assert.Equal(new Resources(50, 50, 50, 50), GameManager.Instance.MaxResources);
        Assert.Equal(0, GameManager.Instance.CurrentResources.Planks);
        Assert.True(Play.Tile(13, 25).buildable && Play.Tile(14, 24).walkable);
        Play.NoErrors();
    }

    [Fact]
    public void ThePlankMakerTurnsWoodAndStoneIntoPlanks()
    {
        Play.Game();
        // One full wave is played first, so the plank maker is used between waves.
        Play.FirstWave();
        Play.EndWave();
        GameManager.Instance.SetResearchComplete(UpgradeTokens.PlankMaker);
        // With the hut at (50, 50, 0, 10), building the plank maker and starting the planking
        // together leave (10, 30, 0, 10).
        GameManager.Instance.MyHut.Deposite(new Resources(30, 40, 0, 0));
        PlayerScript player = Play.Player;
        PlankScript plankMaker = Play.Build("Plank Maker", 21, 30).GetComponent<PlankScript>();
        // Interacting sends the player to the plank maker; while planking, the player's object is
        // inactive.
        Play.Interact(plankMaker.gameObject);
        Play.Until(() => plankMaker.animating, 30, "the planking to start", 0.05f);
        Assert.False(player.gameObject.activeSelf);
        Assert.Equal(new Resources(10, 30, 0, 10), GameManager.Instance.CurrentResources);
        // About 1.25 seconds in, no planks have been made yet; the 15 planks arrive later.
        Play.Frames(25, 0.05f);
        Assert.Equal(0, GameManager.Instance.CurrentResources.Planks);
        Play.Until(() => GameManager.Instance.CurrentResources.Planks == 15, 20, "the planks", 0.05f);

        //An interrupted planking gives nothing
        Play.Until(() => player.GetQueue().Count == 0, 30, "the player to come back", 0.05f);
        // A new job is started only after the player has come back and the queue is empty.
        GameManager.Instance.MyHut.Deposite(new Resources(10, 0, 0, 0));
        Play.Interact(plankMaker.gameObject);
        Play.Until(() => plankMaker.animating, 30, "the planking to start", 0.05f);
        // Cancelling the first event brings the player back at once and clears the plank maker's
        // animating and currentlyHasFriendly flags; no planks are added, so the count stays at 15.
        EventManager.Instance.CancelEvent(0);
        Assert.True(player.gameObject.activeSelf);
        Assert.False(plankMaker.animating || plankMaker.currentlyHasFriendly);
        Play.Frames(10, 0.05f);
        Assert.Equal(15, GameManager.Instance.CurrentResources.Planks);
        Play.NoErrors();
    }

    [Fact]
    public void TheWatchTowerCountsDownTheLastSecondsBeforeAWave()
    {
        Play.Game();
        Play.FirstWave();
        Play.EndWave();
        GameManager.Instance.SetResearchComplete(UpgradeTokens.WatchTower);
        GameManager.Instance.MyHut.Deposite(new Resources(0, 0, 5, 0));
        WatchTowerScript tower = Play.Build("Watch Tower", 14, 30).GetComponent<WatchTowerScript>();
        // Building the watch tower shows its mask on the interface at once.
        Assert.True(InterfaceManager.Instance.watchtowerMask.activeSelf);
        // The countdown text stays empty until the last seconds; its first value is 19, and it
        // reads 0 once the second wave is active.
        Play.Until(() => InterfaceManager.Instance.watchTowerText.text != string.Empty, 400, "the countdown", 0.05f);
        Assert.Equal("19", InterfaceManager.Instance.watchTowerText.text);
        Assert.False(GameManager.Instance.activeWave);
        Play.Until(() => GameManager.Instance.activeWave, 21, "the second wave", 0.05f);
        Assert.Equal("0", InterfaceManager.Instance.watchTowerText.text);
        // Destroying the tower and then changing the sound-effect volume must raise no error.
        tower.TakeDamage(tower.myHealth);
        tower.SendMessage("AnimationDestory");
        Play.Frames(Play.Frame);
        InterfaceManager.Instance.soundEffectSlider.value = 0.3f;
        InterfaceManager.Instance.UpdateSoundEffects();
        Play.NoErrors();
    }

    /// <summary>
    /// Places a storage without the player, the price or a construction: the footprint from (x-1,
    /// y-2) to (x+2, y+1) is marked unbuildable, and SetUp gets the same offsets.
    /// </summary>
    private static StorageScript Storage(int x, int y)
    {
        StorageScript storage = Object.Instantiate(Play.Button("Storage").BuildingPrefab, Play.Tile(x, y).WorldPosition, Quaternion.identity).GetComponent<StorageScript>();
        LevelManager.Instance.SetTileBuildStatus(new Point(x - 1, y - 2), new Point(x + 2, y + 1), false);
        storage.SetUp(new Point(x, y), new Point(-1, -2), new Point(2, 1));
        return storage;
    }

    [Fact]
    public void DepositeGivesBackWhatDoesNotFit()
    {
        Play.Game();
        HutScript hut = GameManager.Instance.MyHut;
        // Starting from (20, 10, 0, 10), adding (30, 40, 50, 30) stays within the cap of 50 each,
        // giving 190 in all.
        Assert.Equal(new Resources(0, 0, 0, 0), hut.Deposite(new Resources(30, 40, 50, 30)));
        Assert.Equal(190, hut.currentStorage.Total());
        // The fourth resource stands at 40, so of 30 more only 10 fit and 20 come back; every
        // resource is now at 50, and CheckSpace reports no room.
        Assert.Equal(new Resources(0, 0, 0, 20), hut.Deposite(new Resources(0, 0, 0, 30)));
        Assert.Equal(200, hut.currentStorage.Total());
        Assert.Equal(new Resources(50, 50, 50, 50), GameManager.Instance.CurrentResources);
        Assert.False(hut.CheckSpace());
        Play.NoErrors();
    }

    [Fact]
    public void GetResourcesCarriesWhatIsNeededUpToTheLimit()
    {
        Play.Game();
        HutScript hut = GameManager.Instance.MyHut;
        // The second argument limits how much is carried in total. Asking for (5, 10, 0, 0) under
        // 20 takes all of it and leaves (15, 0, 0, 10).
        Assert.Equal(new Resources(5, 10, 0, 0), hut.GetResources(new Resources(5, 10, 0, 0), 20));
        Assert.Equal(new Resources(15, 0, 0, 10), hut.currentStorage);
        // Only 15 of the first resource are left, so asking for 30 returns 15; the second is empty
        // and gives nothing.
        Assert.Equal(new Resources(15, 0, 0, 0), hut.GetResources(new Resources(30, 10, 0, 0), 20));
        // A limit of 8 cuts a request of 10 down to 8, leaving 2.
        Assert.Equal(new Resources(0, 0, 0, 8), hut.GetResources(new Resources(0, 0, 0, 10), 8));
        Assert.Equal(new Resources(0, 0, 0, 2), GameManager.Instance.CurrentResources);
        hut.Deposite(new Resources(6, 10, 0, 0));
        // With (6, 10, 0, 2) stored, asking for (6, 10, 0, 0) under 10 gives all 6 of the first
        // and 4 of the second, so the limit fills the fields in order.
        Assert.Equal(new Resources(6, 4, 0, 0), hut.GetResources(new Resources(6, 10, 0, 0), 10));
        Play.NoErrors();
    }

    [Fact]
    public void TheClosestStorageWithSpaceTakesTheResources()
    {
        Play.Game();
        PlayerScript player = Play.Player;
        StorageScript storage = Storage(13, 25);
        HutScript hut = GameManager.Instance.MyHut;
        // The non-public FindClosetsStorage of Friendlies is called by reflection on the player.
        System.Reflection.MethodInfo closest = typeof(Friendlies).GetMethod("FindClosetsStorage", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        // From (12, 27) the storage at (13, 25) is nearer; from (20, 28) the hut at (18, 26) is.
        player.GridPosition = new Point(12, 27);
        Assert.Same(storage, closest.Invoke(player, null));
        player.GridPosition = new Point(20, 28);
        Assert.Same(hut, closest.Invoke(player, null));
        // An animating hut is passed over even when it is the closest.
        hut.animating = true;
        Assert.Same(storage, closest.Invoke(player, null));
        hut.animating = false;
        // Filling the storage to the capacity it adds makes it be skipped, so the hut is picked
        // although it is farther away.
        storage.currentStorage = new Resources(50, 30, 40, 40);
        player.GridPosition = new Point(12, 27);
        Assert.Same(hut, closest.Invoke(player, null));
        Play.NoErrors();
    }

    [Fact]
    public void PathsGoRoundUnwalkableTilesAndStopBesideAnUnwalkableGoal()
    {
        Play.Game();
        // A wall at x = 20 from y = 29 to 33 stands between the start and the goal, so the path
        // must leave row 31 and go round one end of it.
        for (int y = 29; y <= 33; y++)
        {
            Play.Tile(20, y).walkable = false;
        }
        List<Node> path = new List<Node>(AStar.GetPath(new Point(19, 31), new Point(21, 31)));
        // The path ends at the goal and every node on it is walkable; going round makes it at
        // least five nodes long.
        Assert.Equal(new Point(21, 31), path[path.Count - 1].GridPosition);
        Assert.All(path, node => Assert.True(Play.Tile(node.GridPosition.X, node.GridPosition.Y).walkable));
        Assert.True(path.Count >= 5);

        // The goal (18, 26) is the hut's tile, which cannot be walked on, so the path stops on
        // (18, 27) beside it.
        path = new List<Node>(AStar.GetPath(new Point(18, 30), new Point(18, 26)));
        Assert.Equal(new Point(18, 27), path[path.Count - 1].GridPosition);
        Play.NoErrors();
    }

    [Fact]
    public void PlacementStopsAtTheMapsEdge()
    {
        Play.Game();
        Play.Pick(Play.Button("Storage"));
        // At (0, 10) the storage's footprint would start at x = -1, and at (34, 35) it would reach
        // x = 36; both are refused and nothing is queued.
        Play.Aim(Play.Tile(0, 10).gameObject);
        Play.Press(KeyManager.Instance.Select);
        Assert.Equal("You can not build there", Play.Warning);
        Play.Aim(Play.Tile(34, 35).gameObject);
        Play.Press(KeyManager.Instance.Select);
        Assert.Equal("You can not build there", Play.Warning);
        Assert.Empty(Play.Player.GetQueue());
        // At (1, 35) the footprint starts at x = 0, and the placement is accepted.
        Play.Aim(Play.Tile(1, 35).gameObject);
        Play.Press(KeyManager.Instance.Select);
        Assert.Equal(new Point(1, 35), Play.Player.GetQueue()[0].Construction.GridPosition);
        Play.NoErrors();
    }
}
