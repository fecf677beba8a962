using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

//The first enemies, the boss waves with the ally and the volcano, the allies and the cheats
public class StoryTests
{
    private static T Private<T>(object target, string field)
    {
        return Play.Private<T>(target, field);
    }

    private static System.Collections.Generic.List<EventObject> Queue(AllyScript ally)
    {
        return Private<System.Collections.Generic.List<EventObject>>(ally, "myQueue");
    }

    private static GameManager Game
    {
        get { return GameManager.Instance; }
    }

    [Fact]
    public void TheFirstEnemiesBeatStevieUpBeforeTheFirstWave()
    {
        Play.Game();
        PlayerScript player = Play.Player;
        Text bubble = Private<Text>(Game, "bubbleText");
        Play.Until(() => Private<GameObject>(Game, "skipButton").activeSelf, 61, "the first enemies", 0.05f);
        Assert.True(Private<GameObject>(CutSceneManager.Instance, "cinematicBars").activeSelf);
        Assert.Equal("Who are you?", bubble.text);
        FirstEnemy enemy = Private<FirstEnemy>(Game, "enemy1");
        Play.Until(() => enemy.walkComplete && player.GridPosition == new Point(14, 31), 30, "the enemies and Stevie to meet", 0.05f);
        Play.Until(() => bubble.text == "Hey, that is my stuff!", 10, "the second line", 0.05f);
        Play.Until(() => Private<bool>(Game, "fadeBlack"), 10, "the beating", 0.05f);
        Assert.True(player.GetComponent<Animator>().IsTriggerSet("Fallen"));
        Assert.True(Private<Canvas>(Game, "storyCanvas").GetComponent<Animator>().IsTriggerSet("FadeToBlack"));
        Play.Until(() => enemy == null, 15, "the enemies to leave", 0.05f);
        Assert.Equal(State.Researching, player.GetQueue()[0].Event);
        Cutscene2 cutscene2 = Private<GameObject>(Game, "CutScene2").GetComponent<Cutscene2>();
        Play.Until(() => cutscene2.gameObject.activeSelf, 30, "Stevie to reach the hammock", 0.05f);
        Assert.True(ObjectiveManager.Instance.weaponMenuOpen && ObjectiveManager.Instance.researchMenuOpen);
        Assert.Equal("Ouch, they took some of my things.", cutscene2.bubbleText.text);
        Play.Click();
        Assert.Equal("I had better get ready for the next ones.", cutscene2.bubbleText.text);
        Play.Click();
        Assert.False(cutscene2.gameObject.activeSelf);
        Assert.False(Private<GameObject>(CutSceneManager.Instance, "cinematicBars").activeSelf);
        Play.Until(() => Game.activeWave, 3, "the first wave");
        Assert.Equal(1, Game.waveNumber);
        Play.NoErrors();
    }

    [Fact]
    public void SkippingGoesStraightToTheFirstWave()
    {
        Play.Game();
        Play.Until(() => Private<GameObject>(Game, "skipButton").activeSelf, 61, "the first enemies", 0.05f);
        FirstEnemy enemy = Private<FirstEnemy>(Game, "enemy1");
        Game.SkipLevel1();
        Play.Frames(Play.Frame);
        Assert.True(enemy == null);
        Assert.False(Private<GameObject>(Game, "skipButton").activeSelf);
        Assert.False(Private<GameObject>(Game, "stevieBoi").activeSelf);
        Play.Until(() => Game.activeWave, 3, "the first wave");
        Play.NoErrors();
    }

    //The first wave, then the cheat's way to the next boss wave, which spawns and is killed
    private static void BossWave(System.Action jump)
    {
        Play.Game();
        Play.FirstWave();
        Play.EndWave();
        jump();
        Play.Until(() => Game.activeWave && Private<Waves>(Game, "currentWave").Enemies.Count == 0, 30, "the boss wave", 0.05f);
        Assert.Contains(Play.Enemies, e => e.myType.myType == EnemyTypeEnum.Boss);
        Play.EndWave();
    }

    [Fact]
    public void AfterTheFirstBossWaveAnAllyArrives()
    {
        BossWave(() => Game.JumpToAlly());
        Assert.Equal(2, Game.gameLevel);
        CutsceneAllyArrives cutscene = Object.FindObjectOfType<CutsceneAllyArrives>();
        Assert.True(Private<GameObject>(CutSceneManager.Instance, "cinematicBars").activeSelf);
        Text ally = Private<Text>(cutscene, "allyBubbleText");
        Text stevie = Private<Text>(cutscene, "playerBubbleText");
        Play.Until(() => ally.text == "Hey, you there!", 60, "the ally to reach the hut", 0.05f);
        Assert.Equal(0, Game.GameSpeed);
        Play.Click();
        Assert.Equal("Those monsters chased me off my boat.", ally.text);
        Play.Click();
        Assert.Equal("You are safe here.", stevie.text);
        Play.Click();
        Assert.Equal("I can help you gather.", ally.text);
        Play.Click();
        Assert.Equal("Welcome aboard.", stevie.text);
        Assert.Empty(AllyManager.Instance.allies);
        Play.Click();
        Assert.Single(AllyManager.Instance.allies);
        Assert.False(cutscene.gameObject.activeSelf);
        Assert.True(ObjectiveManager.Instance.allyMenuOpen);
        Assert.Equal(1, Game.GameSpeed);
        Play.NoErrors();
    }

    [Fact]
    public void SkippingTheAllyCutsceneStillBringsTheAlly()
    {
        BossWave(() => Game.JumpToAlly());
        CutsceneAllyArrives cutscene = Object.FindObjectOfType<CutsceneAllyArrives>();
        Play.Frames(1);
        CutSceneManager.Instance.SkipCutScene();
        Play.Frames(Play.Frame);
        Assert.Single(AllyManager.Instance.allies);
        Assert.False(cutscene.gameObject.activeSelf);
        Assert.True(ObjectiveManager.Instance.allyMenuOpen);
        Assert.False(Private<GameObject>(CutSceneManager.Instance, "cinematicBars").activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void AllyTasksTurretsAndNewAllies()
    {
        Play.Game();
        Play.FirstWave();
        Play.EndWave();
        Game.SpawnAlly();
        AllyScript ally = AllyManager.Instance.allies[0];
        AllyEventManager panel = ally.MyManager;
        Toggle[] tasks = panel.myToggleGroup;
        Play.Frames(0.1f);
        tasks[0].isOn = false;
        tasks[1].isOn = true;
        Assert.Equal(State.Chopping, Queue(ally)[0].Event);
        TreeScript first = Queue(ally)[0].Tree;
        Play.Until(() => first == null, 60, "the first tree", 0.05f);
        Play.Until(() => Queue(ally).Count > 0 && Queue(ally)[0].Event == State.Chopping && Queue(ally)[0].Tree != null, 30, "the next tree", 0.05f);
        Play.Frames(0.1f);
        Game.AddResources(new Resources(50, 0, 0, 0));
        Assert.True(tasks[0].isOn && !tasks[1].isOn);
        tasks[0].isOn = false;
        tasks[1].isOn = true;
        Assert.Equal("Too much wood", Play.Warning);
        Assert.True(tasks[0].isOn);

        tasks[0].isOn = false;
        tasks[2].isOn = true;
        Play.Frames(0.1f);
        Assert.Equal(State.Minning, Queue(ally).Last().Event);
        tasks[2].isOn = false;
        tasks[3].isOn = true;
        Assert.Equal("No available plank maker", Play.Warning);
        tasks[0].isOn = false;
        tasks[4].isOn = true;
        Play.Frames(0.1f);
        Assert.Equal(State.Harvest, Queue(ally).Last().Event);

        GameManager.Instance.SetResearchComplete(UpgradeTokens.AllyTurret);
        Game.MyHut.Deposite(new Resources(0, 0, 10, 0));
        AllyTurretScript turret = Play.Build("Ally Turret", 13, 25).GetComponent<AllyTurretScript>();
        Assert.Same(turret, ally.myTurret);
        Play.Until(() => Game.activeWave, 420, "the second wave", 0.1f);
        Play.Until(() => !ally.gameObject.activeSelf, 30, "the ally to man the turret", 0.05f);
        Assert.True(Private<bool>(turret, "attacking"));
        Game.waveNumber = 6;
        Play.EndWave();
        Assert.Equal(2, AllyManager.Instance.allies.Count);
        Assert.True(ally.gameObject.activeSelf);

        //Two tiles right and one up is not next to the turret
        ally.GridPosition = turret.GridPosition + new Point(2, -1);
        ally.CallMyManagerInactive(Game.MyHut.goldenTile);
        Assert.True(ally.gameObject.activeSelf);
        Assert.Equal(State.Walking, Queue(ally).Last().Event);

        //Idling, the ally steps up to three tiles either way
        System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
        System.Collections.Generic.HashSet<int> steps = new System.Collections.Generic.HashSet<int>();
        for (int i = 0; i < 40; i++)
        {
            ally.GridPosition = new Point(20, 24);
            typeof(AllyScript).GetField("idleTimer", flags).SetValue(ally, 7f);
            typeof(AllyScript).GetMethod("Idle", flags).Invoke(ally, null);
            steps.Add(Private<EventObject>(ally, "currentEvent").Goal.X - 20);
        }
        Assert.Equal(new[] { -3, -2, -1, 0, 1, 2, 3 }, steps.OrderBy(step => step));
        Play.NoErrors();
    }

    //Clicks the dock's build button and waits until the player has delivered what he could
    private static void BuildDock(ConstructionScript dock, Resources deposit)
    {
        Game.MyHut.Deposite(deposit);
        Play.Aim(dock.transform.GetChild(1).gameObject);
        Play.Click();
        Assert.Equal(State.Building, Play.Player.GetQueue().Last().Event);
        Play.Until(() => Play.Player.GetQueue().Count == 0, 90, "the dock's resources", 0.05f);
    }

    [Fact]
    public void AfterTheSecondBossWaveTheVolcanoWakesAndTheShipWins()
    {
        BossWave(() => Game.JumpToVolcano());
        Assert.Equal(3, Game.playerLevel);
        CutsceneVolcano cutscene = Object.FindObjectOfType<CutsceneVolcano>();
        Assert.Equal("The volcano is waking up!", cutscene.bubbleText.text);
        Play.Frames(1.1f);
        Assert.True(Camera.main.GetComponent<CameraMovement>().isShaking);
        Play.Until(() => Game.GameSpeed == 0, 10, "the eruption", 0.05f);
        Play.Click();
        Assert.Equal("I need a ship to get off this island.", cutscene.bubbleText.text);
        Play.Click();
        Assert.True(Game.volcanoTimerIsOn && Game.volcano.activeSelf);
        ConstructionScript dock = Game.shipConstruction;
        Play.Click();
        Play.Frames(1.6f);
        Assert.False(cutscene.gameObject.activeSelf);
        Assert.Equal(1, Game.GameSpeed);
        Assert.Equal("10 Days", Game.volcanoText.text);

        Assert.Same(dock, Game.shipConstruction);
        ShipScript ship = ShipScript.Instance;
        Sprite[] stages = Private<Sprite[]>(ship, "shipSprites");
        SpriteRenderer shipImage = Private<SpriteRenderer>(ship, "shipImage");
        Host.Scroll = -10;
        BuildDock(dock, new Resources(10, 0, 0, 0));
        Assert.Same(stages[0], shipImage.sprite);
        Assert.Equal(new Resources(0, 0, 60, 0), dock.Price);
        BuildDock(dock, new Resources(0, 0, 40, 0));
        Assert.Equal(new Resources(0, 0, 20, 0), dock.Price);
        BuildDock(dock, new Resources(0, 0, 40, 0));
        Assert.Same(stages[1], shipImage.sprite);
        Assert.True(InterfaceManager.Instance.shipCheckBoxes[1].activeSelf);
        Game.MyHut.Deposite(new Resources(0, 0, 0, 30));
        BuildDock(dock, new Resources(15, 0, 30, 0));
        Assert.Same(stages[2], shipImage.sprite);
        Assert.Equal(0, Game.GameSpeed);
        Play.Frames(4.1f);
        Assert.Equal("cutscene-win-game", SceneManager.GetActiveScene().name);
        Play.NoErrors();
    }

    [Fact]
    public void WhenTheVolcanoTimerRunsOutTheGameIsLost()
    {
        BossWave(() => Game.JumpToVolcano());
        Play.Frames(1);
        CutSceneManager.Instance.SkipCutScene();
        Play.Frames(2);
        Assert.True(Game.volcanoTimerIsOn);
        Play.Press(KeyManager.Instance.HighSpeedUp);
        for (float time = 0; SceneManager.GetActiveScene().name == "Game"; time += 0.1f)
        {
            Assert.True(time < 1000, "The volcano did not erupt");
            if (Game.activeWave)
            {
                Play.EndWave();
            }
            Host.Step(0.1f);
        }
        Assert.Equal("cutscene-volcano-death", SceneManager.GetActiveScene().name);
        Play.NoErrors();
    }

    [Fact]
    public void TheCheats()
    {
        Play.Game();
        InterfaceManager.Instance.ShowCheatField();
        Game.JumpToAlly();
        Assert.Equal(3, Game.waveNumber);
        Assert.Equal(1, Private<int>(Game, "bossCounter"));
        Game.JumpToVolcano();
        Assert.Equal(7, Game.waveNumber);
        Assert.Equal(2, Private<int>(Game, "bossCounter"));
        Assert.Equal(5, Private<float>(Game, "enemiesTime"));
        InterfaceManager.Instance.HideCheatField();

        PlayerScript player = Play.Player;
        EventManager.Instance.SuperStevie();
        EventManager.Instance.SuperStevie();
        Assert.Equal(100, Private<int>(player, "maxCarryWeight"));
        Assert.Equal(10, Private<float>(player, "speed"));
        Play.Frames(30.1f, 0.1f);
        Assert.Equal(20, Private<int>(player, "maxCarryWeight"));
        Assert.Equal(3, Private<float>(player, "speed"));
        Assert.Equal(0.8f, Private<float>(player, "gatherRate"));

        Game.Upgrade();
        Assert.True(Game.MyHut.GetComponent<Animator>().IsTriggerSet("Upgrade"));
        Play.NoErrors();
    }

    [Fact]
    public void TheLevel3DemoBuildsTheBaseAndWakesTheVolcano()
    {
        Play.Boot();
        PlayerPrefs.SetInt("tutorial", 0);
        PlayerPrefs.SetInt("Level3", 1);
        SceneManager.LoadScene("Game");
        Play.Frames(0.1f);
        Assert.Equal(4, AllyManager.Instance.allies.Count);
        Assert.Equal(2, Game.GetStorage().Count);
        Assert.Equal(9, Game.GetWeapons().Count);
        Assert.Single(Game.GetPlanks());
        Assert.All(AllyManager.Instance.allies, ally => Assert.NotNull(ally.myTurret));
        Assert.True(Game.volcanoTimerIsOn);
        Assert.Equal(12, Game.waveNumber);
        Assert.NotNull(Game.shipConstruction);
        Assert.Equal(0, PlayerPrefs.GetInt("Level3"));
        Assert.Contains(AllyManager.Instance.allies, ally => ally.myTurret.GridPosition == new Point(22, 30));
        Assert.NotNull(Play.Tile(15, 23).hasSpkie);
        Play.NoErrors();
    }

    [Fact]
    public void TheVolcanoTimerShowsDaysThenSeconds()
    {
        Play.Game();
        Game.StartVolcano();
        Assert.Equal("10", Game.volcanoText.text);
        System.Reflection.FieldInfo time = typeof(GameManager).GetField("volcanoTime", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        time.SetValue(Game, 1000.01f);
        Game.CountDownVolcano();
        Assert.Equal("6 Days", Game.volcanoText.text);
        time.SetValue(Game, 100.5f);
        Game.CountDownVolcano();
        Assert.Equal("1 Days", Game.volcanoText.text);
        time.SetValue(Game, 99.9f);
        Game.CountDownVolcano();
        Assert.Equal("99 sec", Game.volcanoText.text);
        Assert.False(Game.gameOver);
        Play.NoErrors();
    }

    [Fact]
    public void TheDockTakesItsThreeStagesInTurn()
    {
        Play.Game();
        Game.StartVolcano();
        ConstructionScript dock = Game.shipConstruction;
        Assert.Equal(new Resources(30, 10, 0, 0), dock.Price);
        Assert.Equal(new Resources(10, 10, 0, 0), dock.DropOff(new Resources(20, 0, 0, 0)));
        Assert.Equal(new Resources(10, 10, 0, 0), dock.firstCost);
        Assert.Equal(new Resources(0, 0, 0, 0), dock.DropOff(new Resources(10, 10, 0, 0)));
        Assert.Equal(1, dock.dockCounter);
        Assert.Equal(new Resources(0, 0, 60, 0), dock.Price);
        Assert.Equal(new Resources(0, 0, 0, 0), dock.DropOff(new Resources(0, 0, 60, 0)));
        Assert.Equal(new Resources(15, 0, 30, 30), dock.Price);
        Assert.Equal(new Resources(0, 0, 0, 30), dock.DropOff(new Resources(15, 0, 30, 0)));
        Assert.Equal(new Resources(0, 0, 0, 30), dock.thirdCost);
        Assert.Equal(2, dock.dockCounter);
        Assert.Equal("30", InterfaceManager.Instance.shipCostLevel3[3].text);
        Assert.Equal(1, Game.GameSpeed);
        Play.NoErrors();
    }

    [Fact]
    public void AnAllyLooksForTheNearestTreeOrRockRoundItself()
    {
        Play.Game();
        Game.SpawnAlly();
        AllyScript ally = AllyManager.Instance.allies[0];
        System.Func<Point, int> distance = p => System.Math.Max(System.Math.Abs(p.X - ally.GridPosition.X), System.Math.Abs(p.Y - ally.GridPosition.Y));
        ally.FindClosest(State.Chopping);
        int nearest = LevelManager.Instance.Tiles.Values.Where(t => t.myTree != null).Min(t => distance(t.GridPosition));
        Assert.Equal(nearest, distance(Queue(ally)[0].Tree.GridPosition));
        ally.ClearQueue();
        ally.FindClosest(State.Minning);
        nearest = LevelManager.Instance.Tiles.Values.Where(t => t.myRock != null).Min(t => distance(t.GridPosition));
        Assert.Equal(nearest, distance(Queue(ally)[0].Rock.GridPosition));

        //The only tree left is in the map's far corner
        ally.ClearQueue();
        TreeScript far = LevelManager.Instance.Tiles.Values.First(t => t.myTree != null).myTree;
        foreach (TileScript tile in LevelManager.Instance.Tiles.Values)
        {
            tile.myTree = null;
        }
        Play.Tile(0, 0).myTree = far;
        ally.FindClosest(State.Chopping);
        Assert.Same(far, Queue(ally)[0].Tree);
        Play.NoErrors();
    }
}
