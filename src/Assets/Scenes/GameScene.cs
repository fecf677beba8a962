/*
 * Builds the whole Game scene in code: a camera, the manager objects, the head-up display, and
 * template objects under a Prefabs root that the game scripts are given as prefabs. BuildGame
 * makes each template before the managers, cutscenes and tutorial lessons that refer to it, then
 * wires them together, mostly through Set with a member name and sometimes by assigning public
 * fields. BuildInterface and BuildResearchTree build the display, and the generic helpers at the
 * end give each kind of template a fixed set of components in a fixed order. Several references
 * depend on creation order, such as child indexes and array positions, and the Game root is
 * activated only as the last step.
 */
using UnityEngine;
using UnityEngine.UI;

//The Game scene: the managers, the interface and the templates the scripts instantiate
public static partial class Scenes
{
    /// <summary>
    /// Eight upgrade values, passed under the name upgradeValues to every template that Building
    /// makes, so each building type gets the same upgrade numbers.
    /// </summary>
    private static readonly int[] upgradeCosts = { 20, 10, 10, 0, 40, 20, 20, 0 };

    /// <summary>
    /// Order matters in this method. Each template is made before the managers that refer to it.
    /// BuildInterface runs before anything is placed under ui.transform or its menus. The Game root
    /// is switched on only after every reference is set.
    /// </summary>
    private static void BuildGame()
    {
        Transform root = Root("Game");
        Transform prefabs = Root("Prefabs");

        GameObject cameraObject = Obj("Main Camera", root);
        // The MainCamera tag makes this the camera Unity returns from Camera.main.
        cameraObject.tag = "MainCamera";
        Camera camera = cameraObject.AddComponent<Camera>();
        camera.orthographic = true;
        // An orthographic size of 5 is half the view height, so the view is 10 world units tall
        // whatever the screen size.
        camera.orthographicSize = 5;
        // The view is 10 units tall and 10 × width/height wide, so x = 5 × aspect and y = −5 put
        // its top-left corner at the origin. On 1920×1080, x = 9600 / 1080 ≈ 8.89, and the view
        // spans x 0 to 17.78 and y −10 to 0. Multiplying by 5f first keeps the division in floats.
        // z = −10 keeps the camera in front of anything at z 0.
        cameraObject.transform.position = new Vector3(5f * Screen.width / Screen.height, -5, -10);
        CameraMovement cameraMovement = cameraObject.AddComponent<CameraMovement>();
        Set(cameraMovement, "scrollLimit", new Vector2(3, 10));

        Add<KeyManager>("KeyManager", root);
        GameManager game = Add<GameManager>("GameManager", root);
        // Must run here, because the objective buttons, ally panels, tutorial arrows and building
        // buttons further down are created under ui.transform or its menus.
        InterfaceManager ui = BuildInterface(root, prefabs);
        EventManager events = Add<EventManager>("EventManager", root);
        Set(events, "gameCamera", cameraMovement);

        //Templates
        GameObject coconut = Projectile("Coconut", prefabs);
        GameObject sapShot = Projectile("Sap", prefabs);
        // The arguments are sprite size, starting health and whether it is a weapon. The hut
        // starts at 1000, so Building gives it 1200 health at level 2 and 1400 at level 3.
        HutScript hut = Building<HutScript>("house", prefabs, 6, 1000, false);
        Set(hut, "myProjectile", coconut);
        StorageScript storage = Building<StorageScript>("Storage", prefabs, 4, 600, false);
        PlankScript plankMaker = Building<PlankScript>("PlankMaker", prefabs, 4, 500, false);
        WatchTowerScript watchTower = Building<WatchTowerScript>("WatchTower", prefabs, 4, 400, false);
        // Only the catapult, sap tower and ally turret pass true, so only they get a Range child.
        // The hut, storage, plank maker, watch tower and spike trap have none.
        CatapultScript catapult = Building<CatapultScript>("Catapult", prefabs, 2, 500, true);
        // The hut, catapult and ally turret all share the one coconut template; only the sap tower
        // fires the sap shot.
        Set(catapult, "myProjectile", coconut);
        SapTowerScript sapTower = Building<SapTowerScript>("SapTower", prefabs, 2, 500, true);
        Set(sapTower, "myProjectile", sapShot);
        SpikeTrapScript spikeTrap = Building<SpikeTrapScript>("SpikeTrap", prefabs, 2, 100, false);
        // Damage is a public field set directly; the spike trap and ally turret are the only
        // buildings given a damage value here.
        spikeTrap.damage = 10;
        AllyTurretScript allyTurret = Building<AllyTurretScript>("AllyTurret", prefabs, 2, 500, true);
        allyTurret.damage = 5;
        Set(allyTurret, "myProjectile", coconut);
        // The hut, storage and watch tower store their display name in buildingName. The plank
        // maker and the three weapons store it in resourceName, as the hammock and the natural
        // resources do.
        hut.buildingName = "Hut";
        hut.wittyComment = "Home sweet hut";
        storage.buildingName = "Storage";
        storage.wittyComment = "Room for more";
        plankMaker.resourceName = "Plank Maker";
        plankMaker.wittyComment = "Logs in, planks out";
        watchTower.buildingName = "Watch Tower";
        watchTower.wittyComment = "I can see them coming";
        catapult.resourceName = "Catapult";
        catapult.wittyComment = "Coconuts away";
        sapTower.resourceName = "Sap Tower";
        sapTower.wittyComment = "Sticky";
        allyTurret.resourceName = "Ally Turret";
        allyTurret.wittyComment = "Manned by a friend";

        // Selectable also gives the hammock a size-4 sprite and an Arrow child.
        ResearchScript hammock = Selectable<ResearchScript>("Hammock", prefabs, 4);
        hammock.resourceName = "Hammock";
        hammock.wittyComment = "Thinking hard";
        hammock.NoResearchSprite = Blank(1);
        // The chained assignment starts the hammock at full health, 100 of 100.
        hammock.myHealth = hammock.totalHealth = 100;

        GameObject sap = Obj("SapBlob", prefabs);
        sap.AddComponent<SpriteRenderer>().sprite = Blank(1);
        sap.AddComponent<SapScript>();
        EnemyScript enemy = Template<EnemyScript>("Enemy", prefabs, 2);
        enemy.gameObject.tag = "Enemy";
        // The enemy keeps the sap blob template under its sap member.
        Set(enemy, "sap", sap);
        enemy.healthbar = Add<Image>("HealthBar", enemy.transform);
        SpawnScript spawnPoint = Add<SpawnScript>("SpawnPoint", prefabs);
        // All nine entries are the same enemy template, and the boss below is that template too,
        // so whichever entry SpawnScript picks, it gets the same object.
        Set(spawnPoint, "enemyPrefabs", new[] { enemy.gameObject, enemy.gameObject, enemy.gameObject, enemy.gameObject, enemy.gameObject, enemy.gameObject, enemy.gameObject, enemy.gameObject, enemy.gameObject });
        Set(spawnPoint, "boss", enemy.gameObject);

        // Only the GameObject is kept. This one first-enemy template goes to the ally cutscene as
        // allyEnemy and to the GameManager as firstEnemies.
        GameObject firstEnemy = Template<FirstEnemy>("FirstEnemy", prefabs, 2).gameObject;
        PlayerScript player = Friendly<PlayerScript>("Player", prefabs);
        // Friendly gives the ally a BoxCollider2D but not the player.
        AllyScript ally = Friendly<AllyScript>("Ally", prefabs);

        GameObject tile = Obj("Tile", prefabs);
        // No sprite is set on the tile here; the LevelManager gets its tileGrids and tileNoGrid
        // sprites further down.
        tile.AddComponent<SpriteRenderer>();
        tile.AddComponent<BoxCollider2D>();
        tile.AddComponent<TileScript>();
        GameObject ocean = Obj("Ocean", prefabs);
        ocean.AddComponent<SpriteRenderer>().sprite = Blank(73);

        TreeScript tree = Selectable<TreeScript>("Tree", prefabs, 2);
        // Trees and rocks both start at 10 health, in fields named for their own type.
        tree.treeHealth = 10;
        tree.resourceName = "Tree";
        tree.wittyComment = "Wood you look at that";
        RockScript rock = Selectable<RockScript>("Rock", prefabs, 2);
        rock.rockHealth = 10;
        rock.resourceName = "Rock";
        rock.wittyComment = "Solid";
        HarvestScript coconutTree = Selectable<HarvestScript>("CoconutTree", prefabs, 2);
        // The tree starts full, with 5 of 5 coconuts.
        coconutTree.numberOfCoconuts = coconutTree.totalCoconuts = 5;
        coconutTree.resourceName = "Coconut Tree";
        coconutTree.wittyComment = "Mind your head";
        coconutTree.canvas = Off(Obj("Canvas", coconutTree.transform));
        // The regrowth Image sits under the tree's own Canvas child, and its GameObject, not the
        // Image, is stored as healthBar.
        Set(coconutTree, "healthBar", Add<Image>("Regrowth", coconutTree.canvas.transform).gameObject);

        //The dock is built in three stages through its build button, the ship shows each stage
        ConstructionScript dock = Selectable<ConstructionScript>("Dock", prefabs, 2);
        Set(dock, "isDock", true);
        GameObject dockButton = Obj("BuildButton", dock.transform);
        // This sets the world position, not localPosition, so the button ends up 2 units above the
        // dock only if the dock sits at the origin when this line runs. Templates made from it
        // keep whatever offset results.
        dockButton.transform.position = new Vector3(0, 2, 0);
        dockButton.AddComponent<SpriteRenderer>().sprite = Blank(1);
        dockButton.AddComponent<BoxCollider2D>();
        dockButton.AddComponent<BuildButton>();
        ShipScript ship = Add<ShipScript>("Ship", prefabs);
        Set(ship, "shipSprites", new[] { Blank(2), Blank(4), Blank(6) });
        // The ship's SpriteRenderer is a separate child rather than a component on the ship
        // itself.
        Set(ship, "shipImage", Add<SpriteRenderer>("ShipImage", ship.transform));

        //Managers
        ObjectiveManager objectives = Add<ObjectiveManager>("ObjectiveManager", root);
        // The three menu buttons the ObjectiveManager handles are created on the HUD object, which
        // is why BuildInterface had to run first.
        Set(objectives, "weaponMenuButton", Add<Button>("WeaponMenuButton", ui.transform));
        Set(objectives, "allyMenuButton", Add<Button>("AllyMenuButton", ui.transform));
        Set(objectives, "researchMenuButton", Add<Button>("ResearchMenuButton", ui.transform));

        CutSceneManager cutScenes = Add<CutSceneManager>("CutSceneManager", root);
        Set(cutScenes, "cinematicBars", Off(Obj("CinematicBars", root)));
        Set(cutScenes, "gameEndFade", Add<Animator>("GameEndFade", root));
        CutsceneAllyArrives allyCutscene = Add<CutsceneAllyArrives>("AllyCutscene", root);
        Off(allyCutscene.gameObject);
        // Each Txt call here creates one child of the cutscene, so the ally bubble becomes child 0
        // and the player bubble child 1.
        Set(allyCutscene, "allyBubbleText", Txt("AllyBubble", allyCutscene.transform));
        Set(allyCutscene, "playerBubbleText", Txt("PlayerBubble", allyCutscene.transform));
        // These indexes depend on the two Txt calls above keeping their order. Swapping those
        // calls would swap the bubbles the cutscene shows and hides.
        Set(allyCutscene, "allyBubble", allyCutscene.transform.GetChild(0).gameObject);
        Set(allyCutscene, "playerBubble", allyCutscene.transform.GetChild(1).gameObject);
        // Dialogue lines, in the order the cutscene receives them, for the ally and for the player
        // across two exchanges.
        Set(allyCutscene, "AllyInteraction1", new[] { "Hey, you there!", "Those monsters chased me off my boat." });
        Set(allyCutscene, "playerSpeakingTexts1", new[] { "You are safe here." });
        Set(allyCutscene, "AllyInteraction2", new[] { "I can help you gather." });
        Set(allyCutscene, "playerSpeakingTexts2", new[] { "Welcome aboard." });
        Set(allyCutscene, "allyEnemy", firstEnemy);
        Set(allyCutscene, "myCamera", cameraMovement);
        // Created after both bubbles, so the cutscene ally becomes child 2 and leaves indexes 0
        // and 1 unchanged.
        Set(allyCutscene, "cutsceneAlly", Off(Obj("CutsceneAlly", allyCutscene.transform)));
        GameObject volcanoObject = Off(Obj("VolcanoCutscene", root));
        // The AudioSource shares the object with CutsceneVolcano, which also gets the eruption
        // clip below.
        volcanoObject.AddComponent<AudioSource>();
        CutsceneVolcano volcanoCutscene = volcanoObject.AddComponent<CutsceneVolcano>();
        Set(volcanoCutscene, "myCamera", cameraMovement);
        // AudioClip.Create with 1 sample, 1 channel, 44100 Hz and no streaming makes a mono clip
        // that lasts 1/44100 of a second. The task, battle, background and beat-up sounds are made
        // the same way.
        Set(volcanoCutscene, "erruption", AudioClip.Create("Erruption", 1, 1, 44100, false));
        GameObject volcanoAnimation = Off(Obj("VolcanoAnimation", volcanoObject.transform));
        volcanoAnimation.AddComponent<Animator>();
        Set(volcanoCutscene, "volcanoCutscene", volcanoAnimation);
        Set(volcanoCutscene, "playerSpeakingTexts", new[] { "The volcano is waking up!", "I need a ship to get off this island." });
        volcanoCutscene.bubbleText = Txt("VolcanoBubble", volcanoObject.transform);
        // The CutSceneManager gets both cutscene GameObjects, while each cutscene holds its own
        // camera reference.
        Set(cutScenes, "allyCutscene", allyCutscene.gameObject);
        Set(cutScenes, "volcanoCutscene", volcanoObject);

        AllyManager allies = Add<AllyManager>("AllyManager", root);
        // Four ally panels are built up front. Each one points at the same ally template and gets
        // its own five task toggles.
        AllyEventManager[] allyPanels = new AllyEventManager[4];
        for (int i = 0; i < allyPanels.Length; i++)
        {
            allyPanels[i] = Add<AllyEventManager>("AllyPanel" + i, ui.transform);
            Off(allyPanels[i].gameObject);
            allyPanels[i].ally = ally.gameObject;
            // One toggle per entry of tasks, in the same order, so toggle 0 is Idle and toggles 1
            // to 4 are Wood, Stone, Planks and Coconuts.
            allyPanels[i].myToggleGroup = new Toggle[5];
            string[] tasks = { "Idle", "Wood", "Stone", "Planks", "Coconuts" };
            for (int j = 0; j < tasks.Length; j++)
            {
                allyPanels[i].myToggleGroup[j] = Add<Toggle>(tasks[j], allyPanels[i].transform);
                // Only Idle starts on. This is set before the listener is added, so it does not
                // call ChoseEvent while the scene is built.
                allyPanels[i].myToggleGroup[j].isOn = j == 0;
                // A fresh local per iteration gives each lambda its own panel. Capturing
                // allyPanels[i] directly would read the shared loop variable i at click time, when
                // it is already 4 and past the array's end.
                AllyEventManager panel = allyPanels[i];
                // The listener ignores the toggle's new value and always passes true, so a toggle
                // switching off also calls ChoseEvent(true).
                allyPanels[i].myToggleGroup[j].onValueChanged.AddListener(on => panel.ChoseEvent(true));
            }
        }
        Set(allies, "allyPanels", allyPanels);

        GameObject hover = Obj("HoverScript", root);
        hover.AddComponent<SpriteRenderer>();
        Add<SpriteRenderer>("Range", hover.transform);
        // The hover object gets its SpriteRenderer and a Range child with its own SpriteRenderer
        // before HoverScript is attached.
        hover.AddComponent<HoverScript>();
        HutTarget hutTarget = Add<HutTarget>("HutTarget", root);
        // The target object is made under the prefabs root, so HutTarget holds it as a template
        // rather than as a live scene object.
        Set(hutTarget, "hutTarget", Obj("Target", prefabs));

        //Building menu: each button picks a building, the ones with a research token check it first
        Transform buildingMenu = ui.buildingMenu.transform;
        Transform weaponMenu = ui.weaponMenu.transform;
        // The hut button is kept out of lockedButtons. Its Button component, added inside
        // BuildingButton, goes to the GameManager as HutButton further down. The area {-2, -2, 2,
        // 2} becomes xUp, yUp, xLow and yLow in that order.
        BuildingButtonSelector hutButton = BuildingButton("Hut", buildingMenu, hut, new[] { 15, 0, 0, 0 }, new[] { -2, -2, 2, 2 }, BuildingType.Hut, UpgradeTokens.OutOfRange, prefabs);
        // Array positions matter: 0 Storage, 1 Plank Maker, 2 Watch Tower, 3 Catapult, 4 Sap
        // Tower, 5 Spike Trap, 6 Ally Turret. Each price array has four entries, one for each of
        // the four price texts BuildingButton creates.
        GameObject[] lockedButtons =
        {
            BuildingButton("Storage", buildingMenu, storage, new[] { 15, 5, 0, 0 }, new[] { -1, -2, 2, 1 }, BuildingType.Other, UpgradeTokens.OutOfRange, prefabs).gameObject,
            BuildingButton("Plank Maker", buildingMenu, plankMaker, new[] { 20, 10, 0, 0 }, new[] { -1, -1, 3, 1 }, BuildingType.Other, UpgradeTokens.PlankMaker, prefabs).gameObject,
            BuildingButton("Watch Tower", buildingMenu, watchTower, new[] { 10, 10, 5, 0 }, new[] { -1, -1, 1, 2 }, BuildingType.WatchTower, UpgradeTokens.WatchTower, prefabs).gameObject,
            BuildingButton("Catapult", weaponMenu, catapult, new[] { 15, 10, 5, 0 }, new[] { -1, -1, 1, 1 }, BuildingType.Other, UpgradeTokens.OutOfRange, prefabs).gameObject,
            BuildingButton("Sap Tower", weaponMenu, sapTower, new[] { 10, 10, 10, 0 }, new[] { -1, -1, 1, 1 }, BuildingType.Other, UpgradeTokens.SapTower, prefabs).gameObject,
            BuildingButton("Spike Trap", weaponMenu, spikeTrap, new[] { 5, 5, 0, 0 }, new[] { 0, 0, 0, 0 }, BuildingType.Other, UpgradeTokens.SpikeTrap, prefabs).gameObject,
            BuildingButton("Ally Turret", weaponMenu, allyTurret, new[] { 20, 10, 10, 0 }, new[] { -1, -1, 1, 1 }, BuildingType.AllyTurret, UpgradeTokens.AllyTurret, prefabs).gameObject
        };
        // Index 5 is the Spike Trap entry, the only one with an all-zero area. Reordering the
        // array above would flag the wrong building as a trap.
        lockedButtons[5].GetComponent<BuildingButtonSelector>().isTrap = true;
        // The ObjectiveManager receives the button GameObjects of all seven locked buildings, not
        // their sprites.
        Set(objectives, "buildingMenuSprites", lockedButtons);

        DemoScript demo = Add<DemoScript>("DemoScript", root);
        // DemoScript gets the building templates under the prefabs root, not the menu buttons.
        Set(demo, "Storage", storage.gameObject);
        Set(demo, "Catapult", catapult.gameObject);
        Set(demo, "AllyTurret", allyTurret.gameObject);
        Set(demo, "SpikeTrap", spikeTrap.gameObject);
        Set(demo, "SapTower", sapTower.gameObject);
        Set(demo, "PlankMaker", plankMaker.gameObject);

        Add<MiniMapScript>("MiniMap", root);
        // CameraOutline's public target is set directly to the camera's transform.
        Add<CameraOutline>("CameraOutline", root).target = cameraObject.transform;

        //The story of the first enemies and the tutorial share Stevie and his speech bubble
        GameObject stevie = Off(Obj("Stevie", root));
        stevie.AddComponent<Animator>();
        // This bubble text is shared. The TutorialManager and the GameManager both receive it,
        // along with Stevie himself.
        Text bubble = Txt("StevieBubble", stevie.transform);
        Cutscene2 cutscene2 = Add<Cutscene2>("Cutscene2", root);
        Off(cutscene2.gameObject);
        Set(cutscene2, "playerSpeakingTexts", new[] { "Ouch, they took some of my things.", "I had better get ready for the next ones." });
        // Cutscene2's bubble text is its own child, separate from Stevie's bubble.
        cutscene2.bubbleText = Txt("Cutscene2Bubble", cutscene2.transform);
        GameObject storyCanvas = Obj("StoryCanvas", root);
        // The story canvas gets its Animator here and its Canvas only at the end, when the Canvas
        // is added and handed to the GameManager in one call.
        storyCanvas.AddComponent<Animator>();

        TutorialManager tutorial = Add<TutorialManager>("TutorialManager", root);
        // All six lessons are added as components of this one object and start disabled.
        Off(tutorial.gameObject);
        tutorial.TutorialTree = tree.gameObject;
        tutorial.stevieBoi = stevie;
        tutorial.bubbleText = bubble;
        tutorial.tutorialBox = Off(Obj("TutorialBox", tutorial.transform));
        tutorial.tutorialText = Txt("TutorialText", tutorial.tutorialBox.transform);
        tutorial.tutorialCheckBox = Add<Image>("Checkbox", tutorial.transform);
        tutorial.tutorialCheckBox.gameObject.AddComponent<Animator>();
        CheckboxScript checkbox = tutorial.tutorialCheckBox.gameObject.AddComponent<CheckboxScript>();
        Set(checkbox, "taskSound", AudioClip.Create("Task", 1, 1, 44100, false));
        Set(checkbox, "audioObject", tutorial.tutorialCheckBox.gameObject.AddComponent<AudioSource>());
        // Each lesson takes the lines Stevie speaks first, then its task texts. Tutorial1 has two
        // tasks, camera movement and zoom.
        Tutorial1 tutorial1 = Lesson<Tutorial1>(tutorial, new[] { "Let me look around first.", "I can move my view." }, new[] { "Move the camera with the move keys", "Zoom with the scroll wheel" });
        // Three task texts here, one for each way of choosing the marked tile.
        Tutorial2 tutorial2 = Lesson<Tutorial2>(tutorial, new[] { "I should find a good spot." }, new[] { "Left click the marked tile to walk there", "Right click the marked tile to walk there", "Walk to the marked tile" });
        Set(tutorial2, "SpeachTwo", new[] { "This looks like a good spot for a hut." });
        Set(tutorial2, "ArrowPrefab", Obj("TileArrow", prefabs));
        Set(tutorial2, "ArrowHud", Off(Obj("ArrowHud", ui.transform)));
        Tutorial3 tutorial3 = Lesson<Tutorial3>(tutorial, new[] { "Time to build a hut." }, new[] { "Open the building menu", "Pick the hut", "Place the hut and let Stevie build it", "Unpause the game" });
        Set(tutorial3, "ArrowBuildingMenu", Off(Obj("ArrowBuildingMenu", ui.transform)));
        Set(tutorial3, "ArrowHutIcon", Off(Obj("ArrowHutIcon", ui.transform)));
        Set(tutorial3, "ArrowPauseButton", Off(Obj("ArrowPauseButton", ui.transform)));
        Tutorial4 tutorial4 = Lesson<Tutorial4>(tutorial, new[] { "I need wood." }, new[] { "click the tree to chop it" });
        Set(tutorial4, "treeArrow", Obj("TreeArrow", prefabs));
        Set(tutorial4, "SpeachTwo", new[] { "That is how I gather wood." });
        // Tutorial5 has the longest list, five tasks from shooting to researching the plank maker.
        Tutorial5 tutorial5 = Lesson<Tutorial5>(tutorial, new[] { "They are here, to the hut!" }, new[] { "Hold the left button to shoot coconuts", "Keep the hut alive", "Weapons defend the hut", "Research at the hammock", "Research the plank maker" });
        Set(tutorial5, "mapArrow", Obj("MapArrow", prefabs));
        Set(tutorial5, "hamockArrow", Obj("HammockArrow", prefabs));
        Set(tutorial5, "healthArrow", Off(Obj("HealthArrow", ui.transform)));
        // Tutorial5 is handed the same weapon menu and research tree objects the InterfaceManager
        // holds, so it refers to the live HUD parts.
        Set(tutorial5, "WeaponMenu", ui.weaponMenu);
        Set(tutorial5, "researchTree", ui.researchTree);
        Set(tutorial5, "treeArrow", Off(Obj("ResearchTreeArrow", ui.transform)));
        Set(tutorial5, "plankMakerArrow", Off(Obj("PlankMakerArrow", ui.transform)));
        // The lesson's tutorialBar is the TutorialManager's own TutorialBox, not a separate
        // object.
        Set(tutorial5, "tutorialBar", tutorial.tutorialBox);
        Tutorial6 tutorial6 = Lesson<Tutorial6>(tutorial, new[] { "A friend! Allies can gather for me." }, new[] { "Give your ally a task in the ally menu" });
        Set(tutorial6, "allyMenuGuide", Off(Obj("AllyMenuGuide", ui.transform)));
        Set(tutorial6, "allyGuide", Off(Obj("AllyGuide", ui.transform)));
        // Toggles 1 to 4 of the first panel are every task except Idle.
        Set(tutorial6, "firstAllyTasks", new[] { allyPanels[0].myToggleGroup[1], allyPanels[0].myToggleGroup[2], allyPanels[0].myToggleGroup[3], allyPanels[0].myToggleGroup[4] });

        LevelManager level = Add<LevelManager>("LevelManager", root);
        // A single tile prefab, with one grid sprite and one no-grid sprite.
        Set(level, "tilePrefabs", new[] { tile });
        level.tileGrids = new[] { Blank(2) };
        level.tileNoGrid = new[] { Blank(2) };
        // Twelve entries, made up of four rocks, four trees and four coconut trees, all pointing
        // at the three templates above.
        Set(level, "environmentPrefabs", new[] { rock.gameObject, rock.gameObject, tree.gameObject, tree.gameObject, tree.gameObject, tree.gameObject, rock.gameObject, rock.gameObject, coconutTree.gameObject, coconutTree.gameObject, coconutTree.gameObject, coconutTree.gameObject });
        Set(level, "spawnPoint", spawnPoint.gameObject);
        Set(level, "Hammock", hammock.gameObject);
        Set(level, "moveCamera", cameraMovement);
        // The Map object is created under the Game root, not under prefabs.
        Set(level, "map", Obj("Map", root).transform);
        Set(level, "playerPrefab", player.gameObject);
        Set(level, "oceanPrefab", ocean);
        Set(level, "Hut", hut.gameObject);

        Set(game, "battleSound", AudioClip.Create("Battle", 1, 1, 44100, false));
        // BackgroundSound is a public field and is assigned directly; the other clips go through
        // Set.
        game.BackgroundSound = AudioClip.Create("Background", 1, 1, 44100, false);
        Set(game, "beatUpSound", AudioClip.Create("BeatUp", 1, 1, 44100, false));
        Set(game, "Mask", Obj("Mask", ui.transform));
        Set(game, "TutorialManagerObject", tutorial.gameObject);
        Set(game, "skipButton", Off(Obj("SkipButton", ui.transform)));
        Set(game, "CutScene2", cutscene2.gameObject);
        Set(game, "healthBar", Add<Image>("GameHutHealth", ui.transform));
        // Reads the Button that BuildingButton added to the hut button's GameObject.
        Set(game, "HutButton", hutButton.GetComponent<Button>());
        Set(game, "gameCamera", cameraMovement);
        game.dock = dock.gameObject;
        game.ship = ship.gameObject;
        game.volcano = Off(Obj("Volcano", root));
        game.volcanoText = Txt("VolcanoTimer", ui.transform);
        Set(game, "firstEnemies", firstEnemy);
        Set(game, "stevieBoi", stevie);
        Set(game, "bubbleText", bubble);
        Set(game, "chapter1", new[] { "Who are you?", "Hey, that is my stuff!" });
        Set(game, "playButton", Obj("PlayButton", ui.transform));
        // AddComponent returns the new Canvas, so it is created and stored in one call.
        Set(game, "storyCanvas", storyCanvas.AddComponent<Canvas>());

        // In Unity, components under an inactive hierarchy do not run Awake or OnEnable until it
        // turns active. Any reference those methods read must therefore be set above this line.
        root.gameObject.SetActive(true);
    }

    //The head-up display with the panels, texts and menus the InterfaceManager shows and hides
    private static InterfaceManager BuildInterface(Transform root, Transform prefabs)
    {
        GameObject uiObject = Obj("InterfaceManager", root);
        uiObject.AddComponent<AudioSource>();
        InterfaceManager ui = uiObject.AddComponent<InterfaceManager>();
        // The HUD is the InterfaceManager's own object, so every display part below becomes its
        // child.
        Transform hud = uiObject.transform;

        // Each ship level gets four cost texts; Texts returns them as an array.
        ui.shipCostLevel1 = Texts("ShipCost1", hud, 4);
        ui.shipCostLevel2 = Texts("ShipCost2", hud, 4);
        ui.shipCostLevel3 = Texts("ShipCost3", hud, 4);
        ui.shipCheckBoxes = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Three check boxes, one for each ship level, each with its own Animator.
            ui.shipCheckBoxes[i] = Off(Obj("ShipCheck" + i, hud));
            ui.shipCheckBoxes[i].AddComponent<Animator>();
        }
        Set(ui, "shipMenu", Obj("ShipMenu", hud));
        // Nine event sprites, each a separate Blank(1) call.
        Sprite[] eventSprites = new Sprite[9];
        for (int i = 0; i < eventSprites.Length; i++)
        {
            eventSprites[i] = Blank(1);
        }
        Set(ui, "playerEvents", eventSprites);
        Image[] queue = new Image[5];
        for (int i = 0; i < queue.Length; i++)
        {
            queue[i] = Add<Image>("Queue" + i, hud);
            // Each queue slot carries an Image, a QueueButtons and a Button on one object.
            // QueueButtons is given the slot's Image and Button.
            QueueButtons queueButton = queue[i].gameObject.AddComponent<QueueButtons>();
            Set(queueButton, "myImage", queue[i]);
            Set(queueButton, "hoverSprite", Blank(1));
            Set(queueButton, "myButton", queue[i].gameObject.AddComponent<Button>());
        }
        Set(ui, "QueueGUI", queue);
        Set(ui, "researchTab", Obj("ResearchTab", hud));
        // The research tree is stored on the interface before BuildResearchTree fills it with
        // nodes.
        ui.researchTree = Off(Obj("ResearchTree", hud));
        // A one-element array holding the only research image.
        Set(ui, "researchImages", new[] { Add<Image>("ResearchImage", hud) });
        ui.researchBarSlider = Add<Image>("ResearchBar", hud);
        BuildResearchTree(ui.researchTree.transform);

        Set(ui, "EnemyWarningSymbol", Add<Image>("EnemyWarning", hud));
        Set(ui, "greyMask", Blank(1));
        Set(ui, "colourMask", Blank(1));
        Set(ui, "EnemyInfoPanel", Off(Obj("EnemyInfoPanel", hud)));
        ui.watchtowerMask = Off(Obj("WatchTowerMask", hud));
        ui.watchtowerMask.AddComponent<Animator>();
        // The watch tower's time text is a child of its mask.
        ui.watchTowerText = Txt("WatchTowerTime", ui.watchtowerMask.transform);

        ui.title = Obj("Title", hud);
        ui.titleText = Txt("TitleText", ui.title.transform);
        ui.backPackMenu = Obj("BackPackMenu", hud);
        ui.selectionMenu = Obj("SelectionMenu", hud);
        ui.buildingMenu = Obj("BuildingMenu", hud);
        ui.weaponMenu = Obj("WeaponMenu", hud);
        ui.allyMenu = Obj("AllyMenu", hud);
        Transform selection = ui.selectionMenu.transform;
        ui.selectedObject = Obj("SelectedObject", selection);
        ui.objectImage = Add<Image>("ObjectImage", selection);
        // wittyComment stores the text's GameObject, while the natural-resource comment stores the
        // Text itself.
        ui.wittyComment = Txt("WittyComment", selection).gameObject;
        ui.wittyCommentForNaturalResources = Txt("ResourceComment", selection);
        ui.objectHealth = Obj("ObjectHealth", selection);
        ui.healthBar = Add<Image>("ObjectHealthBar", ui.objectHealth.transform);
        ui.resources = Obj("Resources", selection);
        ui.resourceImage = Add<Image>("ResourceImage", ui.resources.transform);
        ui.resourcesText = Txt("ResourceAmount", ui.resources.transform);
        ui.upgradeText = Txt("UpgradeText", selection);
        ui.upgradeStatus = Txt("UpgradeStatus", selection);
        ui.buildingsTab = Obj("BuildingsTab", selection);
        Obj("Info", ui.buildingsTab.transform);
        Obj("Storage", ui.buildingsTab.transform);
        ui.weaponsTab = Obj("WeaponsTab", selection);
        ui.buttonsTab = Obj("ButtonsTab", selection);
        ui.contentTab = Obj("ContentTab", selection);
        for (int i = 0; i < 3; i++)
        {
            Obj("Content" + i, ui.contentTab.transform);
        }
        ui.resourceCost = Obj("ResourceCost", selection);
        Obj("CostTitle", ui.resourceCost.transform);
        Obj("CostIcons", ui.resourceCost.transform);
        Texts("Cost", ui.resourceCost.transform, 4);
        // The storage group is reached through the parent of the first of its four texts, and
        // ui.storage holds that parent rather than any text. The current-total group below works
        // the same way with two texts.
        ui.storage = Texts("StorageAmount", selection, 4)[0].transform.parent.gameObject;
        ui.currentTotal = Texts("CurrentTotal", selection, 2)[0].transform.parent.gameObject;
        ui.weapon = Obj("Weapon", selection);
        ui.weaponText = Txt("WeaponDamage", ui.weapon.transform);

        //The upgrade button of the selected building
        BuildingUpgradeButtonScript upgradeButton = Add<BuildingUpgradeButtonScript>("UpgradeButton", ui.buttonsTab.transform);
        Set(upgradeButton, "buttonSprite", upgradeButton.gameObject.AddComponent<Image>());
        Text[] upgradeCost = Texts("UpgradeCost", upgradeButton.transform, 4);
        Set(upgradeButton, "resourceCost", upgradeCost);
        // Holds the same four cost texts as resourceCost, as GameObjects, in the same order.
        Set(upgradeButton, "resourceText", new[] { upgradeCost[0].gameObject, upgradeCost[1].gameObject, upgradeCost[2].gameObject, upgradeCost[3].gameObject });

        ui.warningSpace = Off(Obj("WarningSpace", hud));
        Txt("Warning", ui.warningSpace.transform);
        ui.woodText = Txt("Wood", hud);
        ui.plankText = Txt("Planks", hud);
        ui.stoneText = Txt("Stone", hud);
        ui.coconutText = Txt("Coconuts", hud);
        ui.pauseBlur = Off(Obj("PauseBlur", hud));
        ui.cheatBlur = Off(Obj("CheatBlur", hud));
        // The boss health bar's fill Image is a child of the bar object.
        ui.healthbar = Off(Obj("BossHealth", hud));
        ui.healthBarSlide = Add<Image>("BossHealthBar", ui.healthbar.transform);
        Set(ui, "hutHealthbar", Add<Image>("HutHealth", hud));
        // The speed and day texts start showing x1 and Day 0.
        ui.speedText = Txt("Speed", hud, "x1");
        ui.dayText = Txt("Day", hud, "Day 0");

        //Pause menu, the groups hold a label, then their slider or toggles
        ui.pauseMenu = Off(Obj("PauseMenu", hud));
        ui.buttonGroup = Obj("ButtonGroup", ui.pauseMenu.transform);
        // Every settings group below is a child of this one object.
        ui.settingsGroup = Off(Obj("SettingsGroup", ui.pauseMenu.transform));
        Transform settings = ui.settingsGroup.transform;
        ui.musicGroup = Obj("MusicGroup", settings);
        Txt("MusicLabel", ui.musicGroup.transform, "Music");
        ui.musicSlider = Add<Slider>("MusicSlider", ui.musicGroup.transform);
        Txt("MusicValue", ui.musicGroup.transform);
        ui.soundGroup = Obj("SoundGroup", settings);
        Txt("SoundLabel", ui.soundGroup.transform, "Sound");
        ui.soundEffectSlider = Add<Slider>("SoundSlider", ui.soundGroup.transform);
        Txt("SoundValue", ui.soundGroup.transform);
        ui.gridGroup = Obj("GridGroup", settings);
        Txt("GridLabel", ui.gridGroup.transform, "Grid");
        Add<Toggle>("GridToggle", ui.gridGroup.transform);
        ui.interactionGroup = Obj("InteractionGroup", settings);
        Txt("InteractionLabel", ui.interactionGroup.transform, "Interaction");
        Add<Toggle>("SelectToggle", ui.interactionGroup.transform);
        Add<Toggle>("HoldToggle", ui.interactionGroup.transform);
        return ui;
    }

    //The research tree, each research needs its predecessors and the game level
    private static void BuildResearchTree(Transform tree)
    {
        // A single empty array that all research entries without predecessors share.
        UpgradeTokens[] none = new UpgradeTokens[0];
        (UpgradeTokens token, int level, UpgradeTokens[] before)[] researches =
        {
            (UpgradeTokens.PlankMaker, 1, none),
            (UpgradeTokens.WatchTower, 1, none),
            (UpgradeTokens.SpikeTrap, 1, none),
            (UpgradeTokens.HutLevel2, 1, none),
            (UpgradeTokens.StorageHut2, 1, none),
            (UpgradeTokens.Catapult2, 1, none),
            (UpgradeTokens.SapTower, 2, none),
            (UpgradeTokens.AllyTurret, 2, none),
            (UpgradeTokens.PlankMaker2, 2, new[] { UpgradeTokens.PlankMaker }),
            (UpgradeTokens.HutLevel3, 1, new[] { UpgradeTokens.HutLevel2 }),
            (UpgradeTokens.StorageHut3, 2, new[] { UpgradeTokens.StorageHut2 }),
            (UpgradeTokens.Catapult3, 2, new[] { UpgradeTokens.Catapult2 }),
            (UpgradeTokens.AllyTurret2, 2, new[] { UpgradeTokens.AllyTurret }),
            (UpgradeTokens.SapTower2, 3, new[] { UpgradeTokens.SapTower }),
            (UpgradeTokens.PlankMaker3, 3, new[] { UpgradeTokens.PlankMaker2 }),
            (UpgradeTokens.AllyTurret3, 3, new[] { UpgradeTokens.AllyTurret2 })
        };
        // One node per entry, 16 in all. A node lists only its direct predecessors, so PlankMaker3
        // (level 3) needs PlankMaker2 (level 2), which in turn needs PlankMaker (level 1).
        // HutLevel3 stays at level 1 but still needs HutLevel2.
        foreach ((UpgradeTokens token, int level, UpgradeTokens[] before) in researches)
        {
            // The node is named after its token, for example PlankMaker2.
            GameObject node = Obj(token.ToString(), tree);
            node.AddComponent<Animator>();
            ResearchObject research = node.AddComponent<ResearchObject>();
            research.myToken = token;
            research.myPredeccessors = before;
            research.myLevel = level;
            // Every research is given the same speed, 20.
            research.speed = 20;
            research.researchSprite = Blank(1);
            Set(research, "myButton", node.AddComponent<Button>());
            // Every node's button starts non-interactable. It is reached through GetComponent on
            // the Button just added.
            node.GetComponent<Button>().interactable = false;
            // Each node gets its own Available text as a child.
            Set(research, "myText", Txt("Available", node.transform, "Available"));
        }
    }

    //A building's button in its menu with the building's own construction site
    private static BuildingButtonSelector BuildingButton(string name, Transform menu, BuildingsSuperClass building, int[] price, int[] area, BuildingType type, UpgradeTokens token, Transform prefabs)
    {
        // Hut, Storage and Catapult pass UpgradeTokens.OutOfRange, which has no node in
        // BuildResearchTree. The plank maker, watch tower, sap tower, spike trap and ally turret
        // pass the token of their own research node.
        GameObject button = Obj(name, menu);
        Image image = button.AddComponent<Image>();
        BuildingButtonSelector selector = button.AddComponent<BuildingButtonSelector>();
        // Reads the sprite that Building already put on the template, so the template must have a
        // SpriteRenderer before this is called.
        Sprite sprite = building.GetComponent<SpriteRenderer>().sprite;
        Set(selector, "buildingPrefab", building.gameObject);
        Set(selector, "sprite", sprite);
        // Four price texts named after the button, for example Hut Price, matching the four
        // entries of price.
        Set(selector, "priceText", Texts(name + " Price", button.transform, 4));
        selector.priceInt = price;
        // The sprite and upgrade text arrays each hold a single level.
        selector.sprites = new[] { sprite };
        selector.upgradeText = new[] { "Level 1" };
        selector.buildingName = name;
        // Name, information and witty comment all receive the button name.
        selector.information = name;
        selector.wittyComment = name;
        selector.myType = type;
        // The four entries of area are read in order xUp, yUp, xLow, yLow. The construction site
        // receives the same array under offets.
        selector.xUp = area[0];
        selector.yUp = area[1];
        selector.xLow = area[2];
        selector.yLow = area[3];

        // Each button gets its own construction site template, for example Hut Construction, with
        // a size-2 sprite and an Arrow child.
        ConstructionScript site = Selectable<ConstructionScript>(name + " Construction", prefabs, 2);
        Set(site, "offets", area);
        Set(site, "animationTime", 3f);
        site.canvas = Obj("Canvas", site.transform);
        // The progress Image sits under the site's Canvas child and is assigned to the public
        // healthBar field.
        site.healthBar = Add<Image>("Progress", site.canvas.transform);
        Set(selector, "constructionPrefab", site.gameObject);

        // The unlock script shares the button's GameObject and its Image. The Button added here is
        // the one GetComponent<Button> later finds on the hut button.
        BuildingUnlockButtonScript unlock = button.AddComponent<BuildingUnlockButtonScript>();
        Set(unlock, "builingButton", button.AddComponent<Button>());
        Set(unlock, "builingImage", image);
        Set(unlock, "unlockedSprite", Blank(1));
        Set(unlock, "lockedSprite", Blank(1));
        Set(unlock, "myUpgradeToken", token);
        unlock.myBuilding = type;
        // Each building type may be unlocked once.
        unlock.MaxOccurances = 1;
        return selector;
    }

    //A template with its sprite, collider, animator and sound, the way the prefabs are made
    private static T Template<T>(string name, Transform prefabs, float size) where T : Component
    {
        GameObject template = Obj(name, prefabs);
        // The SpriteRenderer comes first, then the collider, Animator and AudioSource. T is added
        // last, so those components already exist when it is attached.
        template.AddComponent<SpriteRenderer>().sprite = Blank(size);
        template.AddComponent<BoxCollider2D>();
        template.AddComponent<Animator>();
        template.AddComponent<AudioSource>();
        return template.AddComponent<T>();
    }

    //A template that shows an arrow when it is selected
    private static T Selectable<T>(string name, Transform prefabs, float size) where T : Component
    {
        T template = Template<T>(name, prefabs, size);
        // The Arrow child is created after T is added, so it is the template's first child unless
        // T's own setup adds one earlier.
        Set(template, "arrow", Off(Obj("Arrow", template.transform)));
        return template;
    }

    //A building template, a weapon's range is its first child
    private static T Building<T>(string name, Transform prefabs, float size, int health, bool weapon) where T : BuildingsSuperClass
    {
        GameObject template = Obj(name, prefabs);
        // The range is created before any component is added, so on weapons it is child 0, ahead
        // of the Arrow and HealthBar made below.
        if (weapon)
        {
            GameObject range = Obj("Range", template.transform);
            // The range's trigger collider is added after its sprite, and RangeScript last.
            range.AddComponent<SpriteRenderer>().sprite = Blank(16);
            range.AddComponent<BoxCollider2D>().isTrigger = true;
            range.AddComponent<RangeScript>();
        }
        template.AddComponent<SpriteRenderer>().sprite = Blank(size);
        template.AddComponent<BoxCollider2D>();
        template.AddComponent<Animator>();
        template.AddComponent<AudioSource>();
        T building = template.AddComponent<T>();
        // Gives the building a new controller in each of its public RuntimeAnimatorController
        // fields before the remaining values are set.
        Controllers(building);
        Set(building, "arrow", Off(Obj("Arrow", template.transform)));
        // The building starts at full health. Level 2 and level 3 health are this value plus 200
        // and plus 400; for the spike trap's 100 that gives 300 and 500.
        building.myHealth = building.totalHealth = health;
        Set(building, "upgradeValues", upgradeCosts);
        Set(building, "repairAmount", 20);
        Set(building, "Level2Health", health + 200);
        Set(building, "Level3Health", health + 400);
        // The health bar is a child of the template, and its Image is the bar's own component.
        GameObject bar = Off(Obj("HealthBar", template.transform));
        Set(building, "healthbar", bar);
        Set(building, "healthbarImage", bar.AddComponent<Image>());
        return building;
    }

    //Empty animator controllers for the levels of a building or the player
    private static void Controllers(object target)
    {
        // GetFields() with no binding flags returns only public fields, so private controller
        // fields are left unset.
        foreach (System.Reflection.FieldInfo field in target.GetType().GetFields())
        {
            // The type must match exactly, so a field declared as AnimatorOverrideController or as
            // any other subclass is skipped.
            if (field.FieldType == typeof(RuntimeAnimatorController))
            {
                // Each matching field gets its own new AnimatorOverrideController, which has no
                // base controller set.
                field.SetValue(target, new AnimatorOverrideController());
            }
        }
    }

    //A projectile that hits what it overlaps
    private static GameObject Projectile(string name, Transform prefabs)
    {
        GameObject projectile = Obj(name, prefabs);
        projectile.AddComponent<SpriteRenderer>().sprite = Blank(0.5f);
        // The collider is a trigger, so it reports overlaps instead of blocking movement.
        projectile.AddComponent<BoxCollider2D>().isTrigger = true;
        projectile.AddComponent<Projectile>();
        return projectile;
    }

    //The player or an ally, with the counters of what it carries
    private static T Friendly<T>(string name, Transform prefabs) where T : Friendlies
    {
        GameObject friendly = Obj(name, prefabs);
        friendly.AddComponent<SpriteRenderer>().sprite = Blank(2);
        friendly.AddComponent<Animator>();
        // This is an exact type comparison: only AllyScript itself gets a BoxCollider2D, and
        // neither the player nor any subclass of AllyScript does.
        if (typeof(T) == typeof(AllyScript))
        {
            friendly.AddComponent<BoxCollider2D>();
        }
        T script = friendly.AddComponent<T>();
        // Controller fields are filled before speed and the carry counters are set.
        Controllers(script);
        Set(script, "speed", 3f);
        // Member names are built from the resource, so these strings must match the script's
        // fields. For the ally and stone this makes the child Ally stone, set as stoneImage, with
        // a text Ally stone count, set as stoneCounter, that starts at 0.
        foreach (string resource in new[] { "wood", "stone", "plank", "coconut" })
        {
            GameObject image = Off(Obj(name + " " + resource, friendly.transform));
            Set(script, resource + "Image", image);
            Set(script, resource + "Counter", Txt(name + " " + resource + " count", image.transform, "0"));
        }
        return script;
    }

    //A lesson of the tutorial, disabled until the TutorialManager starts it
    private static T Lesson<T>(TutorialManager tutorial, string[] speech, string[] lessons) where T : TutorialObject
    {
        // Lessons are components on the TutorialManager's own object, not separate objects.
        T lesson = tutorial.gameObject.AddComponent<T>();
        // Disabled here so that none runs until the TutorialManager enables it.
        lesson.enabled = false;
        Set(lesson, "playerSpeakingTexts", speech);
        // The task texts go to the lesson's TutorialText member, while the lines Stevie speaks go
        // to playerSpeakingTexts.
        Set(lesson, "TutorialText", lessons);
        return lesson;
    }
}
