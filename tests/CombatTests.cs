/*
 * Plays waves through the running game to check combat: when and where enemies spawn, which
 * building each enemy class goes for and how it reaches an attack tile, the hut's coconut shots,
 * the towers, sap and spike traps, the end of a wave, repairs and the game over. Tests start with
 * Play.Game(), often play the first wave with Play.FirstWave and Play.EndWave, read non-public
 * fields through Private and wait on conditions with Play.Until before asserting. Death and
 * destruction animation events are sent by hand with SendMessage.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

//The waves, the enemies, the hut's coconuts, the towers and the end of the game
public class CombatTests
{
    /// <summary>
    /// Reads a non-public field of the target by name, passing straight to Play.Private.
    /// </summary>
    private static T Private<T>(object target, string field)
    {
        return Play.Private<T>(target, field);
    }

    [Fact]
    public void AfterTheCountdownTheNextWaveComesFromItsSpawnPoints()
    {
        Play.Game();
        PlayerScript player = Play.Player;
        Play.FirstWave();
        Play.EndWave();
        // After the first wave, the time to the next one is drawn between 240 and 400, so a wait
        // of 401 is enough.
        Assert.InRange(Private<float>(GameManager.Instance, "enemiesTime"), 240, 400);
        Play.Until(() => GameManager.Instance.activeWave, 401, "the second wave", 0.1f);
        Assert.Equal(2, GameManager.Instance.waveNumber);
        // During a wave, the interface's audio source plays the battle clip.
        Assert.Same(Private<AudioClip>(GameManager.Instance, "battleSound"), InterfaceManager.Instance.GetComponent<AudioSource>().clip);
        // Enemies come one at a time: one after 1 second, two by 2.2, three by 2.7 and four by
        // 4.7.
        Play.Frames(1);
        Assert.Single(Play.Enemies);
        Play.Frames(1.2f);
        Assert.Equal(2, Play.Enemies.Count);
        Play.Frames(0.5f);
        Assert.Equal(3, Play.Enemies.Count);
        Play.Frames(2);
        Assert.Equal(4, Play.Enemies.Count);
        // The second wave uses the spawn points at (0, 5) and (35, 5), with three green enemies
        // and one yellow.
        Assert.Equal(new[] { new Point(0, 5), new Point(35, 5) }, Play.Enemies.Select(e => e.transform.parent.GetComponent<SpawnScript>().GridPosition).Distinct().OrderBy(p => p.X));
        Assert.Equal(3, Play.Enemies.Count(e => e.myClass.myClass == EnemyClassEnum.Green));
        Assert.Equal(1, Play.Enemies.Count(e => e.myClass.myClass == EnemyClassEnum.Yellow));
        // When a wave starts, the player walks to the hut, goes inactive on its golden tile, and
        // shooting is turned on.
        Play.Until(() => !player.gameObject.activeSelf, 20, "the player to man the hut");
        Assert.Equal(GameManager.Instance.MyHut.goldenTile.GridPosition, player.GridPosition);
        Assert.True(GameManager.Instance.isShooting);
        Play.NoErrors();
    }

    [Fact]
    public void EnemiesWalkToTheirTargetAttackItAndLookForTheNext()
    {
        Play.Game();
        Play.FirstWave();
        Play.EndWave();
        // A storage built before the wave draws the yellow enemy, while the green one goes for the
        // hut.
        StorageScript storage = Play.Build("Storage", 13, 25).GetComponent<StorageScript>();
        Play.Until(() => GameManager.Instance.activeWave && Play.Enemies.Count == 4, 420, "the second wave", 0.1f);
        EnemyScript yellow = Play.Enemies.Single(e => e.myClass.myClass == EnemyClassEnum.Yellow);
        EnemyScript green = Play.Enemies.First(e => e.myClass.myClass == EnemyClassEnum.Green);
        Assert.Same(storage, Private<BuildingsSuperClass>(yellow, "targetBuilding"));
        Assert.Same(GameManager.Instance.MyHut, Private<BuildingsSuperClass>(green, "targetBuilding"));
        // isActive turns false when the enemy arrives; it then stands on one of the storage's
        // attack tiles.
        Play.Until(() => !Private<bool>(yellow, "isActive"), 60, "the yellow enemy to reach the storage", 0.05f);
        Assert.Contains(yellow.GridPosition, storage.AttackTiles.Keys);
        Play.StepsFaceLikeTheDiagonal(yellow, typeof(EnemyScript), "AinimateEnemyWalking", new Point(-1, 1));

        // One attack leaves the storage at 585; 585 more damage destroys it and sets the Destroy
        // trigger.
        yellow.SendMessage("Attack");
        Assert.Equal(585, storage.myHealth);
        storage.TakeDamage(585);
        Assert.True(storage.GetComponent<Animator>().IsTriggerSet("Destroy"));
        // After the trigger is cleared, an attack on the destroyed storage does not set it again.
        storage.GetComponent<Animator>().ResetTrigger("Destroy");
        yellow.SendMessage("Attack");
        Assert.False(storage.GetComponent<Animator>().IsTriggerSet("Destroy"));
        // Within a tenth of a second the yellow enemy takes the hut as its next target, before the
        // storage's destruction animation has ended.
        Play.Frames(0.1f);
        Assert.Same(GameManager.Instance.MyHut, Private<BuildingsSuperClass>(yellow, "targetBuilding"));
        // Once the animation event arrives, the storage's tiles are freed and become buildable.
        storage.SendMessage("AnimationDestory");
        Play.Frames(0.1f);
        Assert.True(Play.Tile(13, 25).buildable);
        Play.Until(() => !Private<bool>(yellow, "isActive"), 60, "the yellow enemy to reach the hut", 0.05f);
        Assert.Contains(yellow.GridPosition, GameManager.Instance.MyHut.AttackTiles.Keys);
        Play.NoErrors();
    }

    [Fact]
    public void ThePlayerInTheHutShootsCoconutsAtTheMouse()
    {
        Play.Game();
        Play.FirstWave();
        Play.Until(() => GameManager.Instance.isShooting, 20, "the player to man the hut");
        HutScript hut = GameManager.Instance.MyHut;
        EnemyScript enemy = Play.Enemies[0];
        // Waits until the sum of the x and y distances between the enemy and the hut falls under
        // 16 world units.
        Play.Until(() => System.Math.Abs(enemy.transform.position.x - hut.transform.position.x) + System.Math.Abs(enemy.transform.position.y - hut.transform.position.y) < 16, 60, "the enemy to come close", 0.05f);
        int health = Private<int>(enemy, "health");
        // The left button is held and the mouse kept on the enemy each frame until its health
        // drops; the test fails after 5 seconds.
        Host.HoldMouse(0);
        for (float time = 0; Private<int>(enemy, "health") == health; time += Play.Frame)
        {
            Assert.True(time < 5, "No coconut hit the enemy");
            Play.Aim(enemy.gameObject);
            Host.Step(Play.Frame);
        }
        Host.ReleaseMouse(0);
        // The first hit takes exactly 25 health.
        Assert.Equal(health - 25, Private<int>(enemy, "health"));
        Play.NoErrors();
    }

    [Fact]
    public void TowersShootTheEnemiesInTheirRangeAndTrapsHurtThem()
    {
        Play.Game();
        Play.FirstWave();
        Play.EndWave();
        foreach (UpgradeTokens token in new[] { UpgradeTokens.SapTower, UpgradeTokens.SpikeTrap, UpgradeTokens.AllyTurret })
        {
            GameManager.Instance.SetResearchComplete(token);
        }
        GameManager.Instance.SpawnAlly();
        HutScript hut = GameManager.Instance.MyHut;
        // The hut gets enough for the catapult and the sap tower, then for the ally turret; the
        // ally is spawned first, as the turret links to allies[0].
        hut.Deposite(new Resources(30, 40, 40, 0));
        Weapon[] towers = { Play.Build("Catapult", 14, 28).GetComponent<Weapon>(), Play.Build("Sap Tower", 22, 28).GetComponent<Weapon>() };
        hut.Deposite(new Resources(30, 20, 10, 0));
        towers = towers.Append(Play.Build("Ally Turret", 18, 31).GetComponent<Weapon>()).ToArray();
        // The trap goes on the node just before the last one of the path from the (0, 5) spawn to
        // the hut's attack tile (17, 27).
        List<Node> path = new List<Node>(AStar.GetPath(new Point(0, 5), new Point(17, 27)));
        Point trap = path[path.Count - 2].GridPosition;
        SpikeTrapScript spikeTrap = Play.Build("Spike Trap", trap.X, trap.Y).GetComponent<SpikeTrapScript>();
        Play.Until(() => GameManager.Instance.activeWave, 420, "the second wave", 0.1f);

        foreach (Weapon tower in towers)
        {
            // Each tower's first child holds its RangeScript, whose target is the enemy it aims
            // at.
            RangeScript range = tower.transform.GetChild(0).GetComponent<RangeScript>();
            Play.Until(() => range.target != null, 60, "an enemy in the range of the " + tower.name, 0.05f);
            EnemyScript target = range.target;
            // Another enemy leaving the range must not clear the current target.
            range.OnTriggerExit2D(Play.Enemies.First(e => e != target).GetComponent<Collider2D>());
            Assert.Same(target, range.target);
            int health = Private<int>(target, "health");
            float speed = Private<float>(target, "speed");
            // AttackTarget is sent by hand; the hit takes exactly the tower's damage.
            tower.SendMessage("AttackTarget");
            Play.Until(() => Private<int>(target, "health") < health, 5, "the shot of the " + tower.name);
            Assert.Equal(health - tower.damage, Private<int>(target, "health"));
            if (tower is SapTowerScript)
            {
                // Sap cuts the target's speed to a third, and a second sap shot does not cut it
                // any further.
                Assert.Equal(speed / 3, Private<float>(target, "speed"));
                tower.SendMessage("AttackTarget");
                Play.Until(() => Private<int>(target, "health") < health - tower.damage, 5, "the second sap shot");
                Assert.Equal(speed / 3, Private<float>(target, "speed"));
            }
        }
        Play.Until(() => Play.Enemies.Any(e => Private<bool>(e, "isSpiked")), 60, "an enemy to step on the spikes", 0.05f);
        EnemyScript spiked = Play.Enemies.First(e => Private<bool>(e, "isSpiked"));
        // Adding back the hits already taken gives the health from before the trap, since the
        // spikes may have hit before this line runs.
        int before = Private<int>(spiked, "health") + Private<int>(spiked, "spikeHits") * spikeTrap.damage;
        Play.Until(() => !Private<bool>(spiked, "isSpiked"), 5, "the spikes to end", 0.05f);
        // A trap hits three times in all, so the health ends three damages below that starting
        // value.
        Assert.Equal(before - 3 * spikeTrap.damage, Private<int>(spiked, "health"));
        Play.NoErrors();
    }

    [Fact]
    public void WithNoEnemyLeftTheWaveEnds()
    {
        Play.Game();
        GameManager.Instance.SpawnAlly();
        AllyScript ally = AllyManager.Instance.allies[0];
        Play.FirstWave();
        HutScript hut = GameManager.Instance.MyHut;
        // During the first wave, the ally goes inside and becomes inactive.
        Play.Until(() => !ally.gameObject.activeSelf, 30, "the ally to go inside");
        hut.TakeDamage(100);
        EnemyScript enemy = Play.Enemies[0];
        // Killing the enemy sets the Dies trigger; it leaves the list one frame after
        // DestroyEnemy.
        enemy.TakeDamage(1000);
        Assert.True(enemy.GetComponent<Animator>().IsTriggerSet("Dies"));
        enemy.SendMessage("DestroyEnemy");
        Play.Frames(Play.Frame);
        Assert.DoesNotContain(enemy, Play.Enemies);
        InterfaceManager.Instance.soundEffectSlider.value = 0.3f;
        InterfaceManager.Instance.UpdateSoundEffects();
        // The wave stays active after this one enemy is gone; Play.EndWave then ends it.
        Assert.True(GameManager.Instance.activeWave);

        Play.EndWave();
        // Between waves the countdown runs, the background clip plays again and the ally comes
        // back out.
        Assert.True(GameManager.Instance.EnemyWavesCounting);
        Assert.InRange(Private<float>(GameManager.Instance, "enemiesTime"), 240, 400);
        Assert.Same(GameManager.Instance.BackgroundSound, InterfaceManager.Instance.GetComponent<AudioSource>().clip);
        Assert.True(ally.gameObject.activeSelf);
        // At the repair rate the hut shows in BuildingsRepairUpToTheirHealth, 20 in 5.1 seconds,
        // the 100 lost take five steps, so 26 seconds bring it back to totalHealth.
        Play.Frames(26, 0.1f);
        Assert.Equal(hut.totalHealth, hut.myHealth);
        Play.NoErrors();
    }

    [Fact]
    public void TheGameIsOverWhenTheHutFalls()
    {
        Play.Game();
        GameManager first = GameManager.Instance;
        // Resart reloads the game scene; the load runs at the end of a frame and destroys every
        // object, so a new GameManager follows, with the hut at (18, 26).
        first.Resart();
        Play.Frames(0.1f);
        Assert.NotSame(first, GameManager.Instance);
        Assert.Equal("Game", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(new Point(18, 26), GameManager.Instance.MyHut.GridPosition);
        InterfaceManager.Instance.soundEffectSlider.value = 0.3f;
        InterfaceManager.Instance.UpdateSoundEffects();

        // The hut falling ends the game and sets the FadeToBlack trigger.
        GameManager.Instance.MyHut.TakeDamage(1000);
        Play.Frames(0.1f);
        Assert.True(GameManager.Instance.gameOver);
        Animator fade = Private<Animator>(CutSceneManager.Instance, "gameEndFade");
        Assert.True(fade.IsTriggerSet("FadeToBlack"));
        // Once cleared, the trigger is not set again, so the fade starts only once.
        fade.ResetTrigger("FadeToBlack");
        Play.Frames(0.1f);
        Assert.False(fade.IsTriggerSet("FadeToBlack"));
        // About four seconds later the GameOver scene is active.
        Play.Frames(4);
        Assert.Equal("GameOver", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Play.NoErrors();
    }

    //Puts a building on the map the way DemoScript does
    private static T Place<T>(string button, int x, int y, Point up, Point low) where T : BuildingsSuperClass
    {
        // up and low are the offsets of the footprint's corners from (x, y); the tiles between
        // them are made unbuildable before SetUp gets the same offsets.
        T building = Object.Instantiate(Play.Button(button).BuildingPrefab, Play.Tile(x, y).WorldPosition, Quaternion.identity).GetComponent<T>();
        LevelManager.Instance.SetTileBuildStatus(new Point(x, y) + up, new Point(x, y) + low, false);
        building.SetUp(new Point(x, y), up, low);
        return building;
    }

    //Puts a spike trap on the next tile of the enemy's path and waits for the enemy to step on it
    private static SpikeTrapScript Spikes(EnemyScript enemy)
    {
        // The enemy's path is a stack whose top is the next tile it steps on.
        Point next = Private<Stack<Node>>(enemy, "path").Peek().GridPosition;
        SpikeTrapScript trap = Place<SpikeTrapScript>("Spike Trap", next.X, next.Y, new Point(0, 0), new Point(0, 0));
        Play.Until(() => Private<bool>(enemy, "isSpiked"), 10, "the enemy on the trap");
        return trap;
    }

    [Fact]
    public void EachTrapHitsThreeTimesAndADeadEnemyStaysDown()
    {
        Play.Game();
        // A plank maker at (12, 20) draws an enemy of the first wave, and that enemy is the one
        // followed through the traps.
        PlankScript plankMaker = Place<PlankScript>("Plank Maker", 12, 20, new Point(-1, -1), new Point(3, 1));
        Play.FirstWave();
        Play.Until(() => Play.Enemies.Any(e => Private<BuildingsSuperClass>(e, "targetBuilding") == plankMaker), 5, "an enemy for the plank maker");
        EnemyScript enemy = Play.Enemies.First(e => Private<BuildingsSuperClass>(e, "targetBuilding") == plankMaker);
        // Each of the two traps takes 30 health, three hits of 10.
        for (int i = 0; i < 2; i++)
        {
            int health = Private<int>(enemy, "health");
            Spikes(enemy);
            Play.Until(() => !Private<bool>(enemy, "isSpiked"), 10, "the trap to end");
            Assert.Equal(health - 30, Private<int>(enemy, "health"));
        }

        //Killed on a trap: the trap lets go, and the dead enemy stays put when its target falls
        enemy.TakeDamage(Private<int>(enemy, "health") - 10);
        // With 10 health left, the next trap's first hit is deadly.
        SpikeTrapScript trap = Spikes(enemy);
        Play.Until(() => Private<int>(enemy, "health") <= 0, 10, "the deadly hit");
        // The plank maker is destroyed while the enemy lies dead, to check that it does not set
        // off again.
        plankMaker.TakeDamage(plankMaker.myHealth);
        Vector3 position = enemy.transform.position;
        Play.Frames(2);
        // Health stays at 0, the trap no longer counts the enemy, and the enemy has not moved.
        Assert.Equal(0, Private<int>(enemy, "health"));
        Assert.Equal(0, Private<int>(trap, "numberOfEnemiesOver"));
        Assert.Equal(position, enemy.transform.position);
        Play.NoErrors();
    }

    [Fact]
    public void EachEnemyClassGoesForItsBuildings()
    {
        Play.Game();
        HutScript hut = GameManager.Instance.MyHut;
        Point north = new Point(18, 5);
        // With only the hut on the map, every class goes for it.
        Assert.Same(hut, new GreenEnemyClass().FindGoal(north));
        Assert.Same(hut, new YellowEnemyClass().FindGoal(north));
        Assert.Same(hut, new RedEnemyClass().FindGoal(north));

        PlankScript plankMaker = Place<PlankScript>("Plank Maker", 21, 30, new Point(-1, -1), new Point(3, 1));
        // From the north the hut stays the green enemy's goal; from (24, 34), near the plank maker
        // at (21, 30), the plank maker is.
        Assert.Same(hut, new GreenEnemyClass().FindGoal(north));
        Assert.Same(plankMaker, new GreenEnemyClass().FindGoal(new Point(24, 34)));
        StorageScript far = Place<StorageScript>("Storage", 13, 33, new Point(-1, -2), new Point(2, 1));
        StorageScript near = Place<StorageScript>("Storage", 13, 25, new Point(-1, -2), new Point(2, 1));
        // From the north, the yellow class takes the nearer of the two storages.
        Assert.Same(near, new YellowEnemyClass().FindGoal(north));
        CatapultScript catapult = Place<CatapultScript>("Catapult", 22, 24, new Point(-1, -1), new Point(1, 1));
        // The red class goes for the catapult; the blue class takes the storage at (13, 33) from
        // (10, 36) and the catapult from (30, 20), in both cases the closer of them.
        Assert.Same(catapult, new RedEnemyClass().FindGoal(new Point(0, 35)));
        Assert.Same(far, new BlueEnemyClass().FindGoal(new Point(10, 36)));
        Assert.Same(catapult, new BlueEnemyClass().FindGoal(new Point(30, 20)));
        Play.NoErrors();
    }

    [Fact]
    public void EnemiesPreferTheFreeAttackTiles()
    {
        Play.Game();
        Dictionary<Point, Direction> attackTiles = GameManager.Instance.MyHut.AttackTiles;
        // From (0, 27), the nearest free attack tile of the hut is (17, 27).
        Assert.Equal(new Point(17, 27), AStar.WalkToBuilding(new Point(0, 27), attackTiles).GridPosition);
        // A tile with an enemy counted on it is passed over for (18, 27), and an unwalkable one
        // for (19, 27).
        Play.Tile(17, 27).numberOfEnemies = 1;
        Assert.Equal(new Point(18, 27), AStar.WalkToBuilding(new Point(0, 27), attackTiles).GridPosition);
        Play.Tile(18, 27).walkable = false;
        Assert.Equal(new Point(19, 27), AStar.WalkToBuilding(new Point(0, 27), attackTiles).GridPosition);
        Play.NoErrors();
    }

    [Fact]
    public void ABossLineSpawnsTheBoss()
    {
        Play.Game();
        List<SpawnScript> spawns = Private<List<SpawnScript>>(GameManager.Instance, "SpawnPoints");
        // The wave for level 3 has four enemies, one of them red, coming from spawn points 0 and
        // 12.
        Waves wave = new Waves(3, spawns);
        Assert.Equal(4, wave.Enemies.Count);
        Assert.Equal(1, wave.Enemies.Count(e => e.Class == ClassOfEnemy.Red));
        Assert.Equal(new[] { spawns[0], spawns[12] }, wave.SpawnTiles);
        // Afterwards both levels read 2, and a single boss stands on spawn point 3 at (0, 15),
        // with the health bar shown.
        Assert.Equal(2, GameManager.Instance.gameLevel);
        Assert.Equal(2, GameManager.Instance.playerLevel);
        EnemyScript boss = Play.Enemies.Single();
        Assert.Equal(EnemyTypeEnum.Boss, boss.myType.myType);
        Assert.Equal(new Point(0, 15), spawns[3].GridPosition);
        Assert.Equal(Play.Tile(0, 15).WorldPosition, boss.transform.position);
        Assert.True(InterfaceManager.Instance.healthbar.activeSelf);
        // The scene load runs at the end of a frame, so frames are played after the restart.
        GameManager.Instance.Resart();
        Play.Frames(0.1f);
        Play.NoErrors();
    }

    [Fact]
    public void TheNextWaveComesBetween240And400Seconds()
    {
        Play.Game();
        // The non-public GetNewEnemyWaveTime is called 31 times; the first 30 results lie between
        // 240 and 400, and the 31st is exactly 400.
        System.Reflection.MethodInfo next = typeof(GameManager).GetMethod("GetNewEnemyWaveTime", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        for (int i = 0; i < 30; i++)
        {
            Assert.InRange((float)next.Invoke(GameManager.Instance, null), 240, 400);
        }
        Assert.Equal(400, (float)next.Invoke(GameManager.Instance, null));
    }

    [Fact]
    public void BuildingsRepairUpToTheirHealth()
    {
        Play.Game();
        HutScript hut = GameManager.Instance.MyHut;
        // From 970 the hut gains 20 within 5.1 seconds, then only 10 more, as its health stops at
        // 1000.
        hut.myHealth = 970;
        Play.Frames(5.1f);
        Assert.Equal(990, hut.myHealth);
        Play.Frames(5.1f);
        Assert.Equal(1000, hut.myHealth);
        Play.NoErrors();
    }
}
