using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


/// <summary>
/// Holds the shared game state: resources and their caps, building lists and boss targets, waves
/// and their countdown, the scripted first attack, and the volcano timer. Other components learn of
/// changes through the static events.
/// </summary>
public class GameManager : Singleton<GameManager>
{

    public const string TUTORIAL = "tutorial"; //Making a new constant for darifying code, this is used as the id for saving the player progress

    //Here are a number of methods and events, other scripts can "subscribe" to these in order to hear them being called
    public WatchTowerScript watchTower;
    private bool watchTowerSet = false;

    public delegate void MaxResourceReached(State resource);

    /// <summary>
    /// The events are static, so they outlive this component and a scene reload. A subscriber
    /// destroyed without removing itself stays in the invocation list. Each raise below is guarded
    /// because raising an event with no subscribers throws.
    /// </summary>
    public static event MaxResourceReached MaxResource;

    public delegate void ChangeGameSpeed(float speed);

    public static event ChangeGameSpeed UpdateMedia;

    public delegate void ToggleColliders();

    public static event ToggleColliders EnableColliders;

    public static event ToggleColliders DisableColliders;

    public delegate void BuildingDestroyed(Building oldBuilding);

    public static event BuildingDestroyed DestroyedBuilding;

    public delegate void WeaponDestroyed(Weapon oldWeapin);

    public static event WeaponDestroyed DestroyedWeapon;

    public delegate void BuildingMenueOnClicked();

    public static event BuildingMenueOnClicked ColorTiles;

    public static event BuildingMenueOnClicked ClearTiles;

    public delegate void UnderAttack();

    public static event UnderAttack EnemyWaveStarted;

    public static event UnderAttack EnemyWaveEnded;

    public delegate void NewResearch();

    public static event NewResearch ResearchComplete;

    //Properties
    public int numberOfHut;
    public int numberOfWatchTowers;
    public int numberOfAllyTurret;
    [SerializeField] private AudioClip battleSound;
    public AudioClip BackgroundSound;
    [SerializeField] private AudioClip beatUpSound;
    public bool[] UpgradeKeys; //Array containing the bools of what upgrades we have research


    private Resources maxResources = new Resources(40, 20, 20, 10); //Initaliazing max starting resources, made starting ammount public for easier testing
    private Resources currentResources = new Resources(0, 0, 0, 0);

    public Resources MaxResources
    {
        get
        {
            return maxResources;
        }
        set
        {
            maxResources = value;
        }
    }

    public Resources CurrentResources
    {
        get
        {
            return currentResources;
        }
        set
        {
            currentResources = value;
        }
    }

    private List<StorageScript> StorageBuildings = new List<StorageScript>();
    private List<Weapon> Weapons = new List<Weapon>();
    private List<PlankScript> PlankBuildings = new List<PlankScript>();
    //public here is so we can see what this list is during runtime to better find our bugs
    public List<BuildingsSuperClass> BossTargets = new List<BuildingsSuperClass>();
    private List<EnemyScript> currentEnemyList = new List<EnemyScript>(); //The script is part of the object so it's a no brainer that there is an enemy script list too

    private Waves currentWave; //Figuring out which wave it is
    public int waveNumber; //And the running count of this wave
    public bool activeWave; //And if it is active, if it is we should not be able to build anything
    private List<EnemyClassEnum> seenClasses = new List<EnemyClassEnum>();
    private List<EnemyTypeEnum> seenTypes = new List<EnemyTypeEnum>();
    public bool isShooting = false;
    public bool EnemyWavesCounting;
    private bool bossSpawned = false;

    [SerializeField] private GameObject Mask;

    private float timerToCheckWaveComplete = 1.5f;
    private float timerForWaveComplete = 0;

    [SerializeField] private GameObject TutorialManagerObject;

    [SerializeField] private GameObject skipButton;

    private float lowerLimit = 250; //Will use the countdown legacy code to create the next number for the next wave
    private float upperLimit = 450;
    private int bossCounter = 1;


    public int gameLevel = 1; //What level in the game we are in
    [NonSerialized] public int playerLevel = 1; //,-yes I've added non serilized now fight me about it
    [NonSerialized] public int enemyLevel = 1;
    private float gameSpeed = 1f;

    private List<SpawnScript> SpawnPoints = new List<SpawnScript>();

    [SerializeField]
    private GameObject CutScene2;

    //Health bar
    [SerializeField] private Image healthBar;

    public HutScript MyHut { get; set; } //The reference to our Hut as this will be a class for enemies to attack but not prioritze

    [SerializeField] private Button HutButton;

    [SerializeField] private CameraMovement gameCamera;
    public bool gameOver = false;
    private bool gameStarted;
    public bool volcanoTimerIsOn;
    private float volcanoTime = 1800f;//30 minutes game time, 180 seconds at speed 1

    public GameObject dock;
    public GameObject ship;
    public GameObject volcano;
    public Text volcanoText;
    public ConstructionScript shipConstruction;
    private float enemiesTime = 60f;
    private bool roundTwo;

    //First enemy attack variables
    private bool countDownEnemies;
    private bool counting;
    private bool fadeBlack = false;
    private bool waitForWalk = false;
    public bool waitForWalkEnemies;
    private bool waitingForHammock = false;
    private float timerForEnemies = 0;
    public bool disableTiles;
    [SerializeField]
    private GameObject firstEnemies;
    private FirstEnemy enemy1;
    private FirstEnemy enemy2;
    private FirstEnemy enemy3;
    [SerializeField]
    private GameObject stevieBoi;
    [SerializeField]
    private Text bubbleText;
    [SerializeField]
    private string[] chapter1;
    private int chapter1SpeachIndex = 0;
    [SerializeField]
    private GameObject playButton;
    [SerializeField]
    private Canvas storyCanvas;
    public Point HutPosition { get; set; }

    public BuildingButtonSelector BuildingClicked { get; set; }

    public ResearchScript Hammock { get; set; }

    private void Start()
    {

        Singleton<InterfaceManager>.Instance.UpdateResources(CurrentResources, MaxResources);

        UpgradeKeys = new bool[Enum.GetNames(typeof(UpgradeTokens)).Length]; //Setting in the size of the array
        for (int i = 0; i < UpgradeKeys.Length; i++)
        {
            UpgradeKeys[0] = false; //Setting all the value as false cause of duh
        }
    }

    private void Update()
    {
        // First attack sequence. The stages run in order, counting, then waitForWalk, then
        // fadeBlack, then waitingForHammock, and only one stage advances per frame.
        if (countDownEnemies) //Handle first enemy attack
        {
            if (counting)
            {
                CountDownFirstWave();

            }
            else if (waitForWalk && enemy1.walkComplete)
            {
                WaitForPLayerGetSmacked();

            }
            else if (fadeBlack)
            {
                FadeBlack();

            }
            else if (waitingForHammock)
            {
                WaitForHammock();
            }
        }

        HandleKeys();


        if (activeWave)
        {
            // Runs before the countdown block below, so the frame that ends a wave also sets
            // EnemyWavesCounting and starts counting toward the next one.
            activeWave = CheckWaveComplete();
            // If its not Active after this, wave is complete and we need to start preparation 
            if (!activeWave)
            {
                EndWave();
            }
        }

        //Health bar
        if (gameStarted)
        {
            DisplayHealth();
        }

        if (roundTwo)
        {
            StartFirstActualWave(2);
        }

        if (EnemyWavesCounting == true && activeWave == false)
        {
            CountDownEnemyWaves();
        }


        if (volcanoTimerIsOn == true && !activeWave && !gameOver)
        {
            CountDownVolcano();
        }

    }

    private void HandleKeys()
    {
        //If we are building and want to stop we press escape
        if (Input.GetKeyDown(KeyCode.Escape) && BuildingClicked != null && !Singleton<EventManager>.Instance.buildingTutorialHut) //Since escape called it isn't nul and can be canceled
        {
            Singleton<InterfaceManager>.Instance.ResetErrorMessage();
            Singleton<HoverScript>.Instance.DeActivateSprite();
            BuildingClicked = null; //Deactivate it
            Cursor.visible = true; //Bring back the cursor

            if (ClearTiles != null)
            {
                ClearTiles();//Makes all the tiles go back to their normal color
            }

            if (EnableColliders != null)
            {
                EnableColliders(); //Reenables the building tiles so we can select them again
            }
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && BuildingClicked == null) //Escape for opening menue instead
        {
            Singleton<InterfaceManager>.Instance.OpenPauseMenu();
        }
        else if (Input.GetKeyDown("space") && activeWave)
        {
            // Space during an active wave calls AnimateDeath on every enemy tracked in
            // currentEnemyList.
            for(int i = 0; i < currentEnemyList.Count; i++)
            {
                currentEnemyList[i].AnimateDeath();
            }
        }
        
    }

    //Increases or decreases the storage depending on the amount we send in
    public void IncreaseStorage(Resources storage)
    {
        MaxResources += storage;
        Singleton<InterfaceManager>.Instance.UpdateResources(CurrentResources, MaxResources);
    }

    public void DecreaseStorage(Resources storage)
    {
        MaxResources -= storage;
        Singleton<InterfaceManager>.Instance.UpdateResources(CurrentResources, MaxResources);
    }

    //Changed from int to resources
    public Resources AddResources(Resources carrying) //The return value is usefull for the walker
    {
        currentResources += carrying;
        Resources overflow = CheckOverflow();
        Singleton<InterfaceManager>.Instance.UpdateResources(CurrentResources, MaxResources);
        // Returns the part of the load that was actually stored. For example, with max wood 40,
        // current 35 and 10 carried, current becomes 45, overflow is 5 and is clamped off, and 5
        // is returned.
        return carrying - overflow; //Return what remains
    }

    public void SubResources(Resources carrying) //Wouldn't it be great if this on one line!
    {
        currentResources -= carrying;
        Singleton<InterfaceManager>.Instance.UpdateResources(CurrentResources, MaxResources);
    }

    //Keeps track of which resources are overflowing, might be used to call varius tutorial events on overflow
    Resources CheckOverflow()
    {
        int woodOverFlow = 0;
        int stoneOverFlow = 0;
        int plankOverFlow = 0;
        int coconutOvverFlow = 0;
        // Uses >= so that landing exactly on the cap still raises MaxResource, with an overflow of
        // zero.
        if (currentResources.Wood >= MaxResources.Wood)
        {
            int tempWoodOverFlow = currentResources.Wood - MaxResources.Wood;
            currentResources.Wood = MaxResources.Wood;
            MaxResourceCall(State.Chopping);
            woodOverFlow = tempWoodOverFlow;
        }
        if (currentResources.Stone >= MaxResources.Stone)
        {
            int tempStoneOverFlow = currentResources.Stone - MaxResources.Stone;
            currentResources.Stone = MaxResources.Stone;
            MaxResourceCall(State.Minning);
            stoneOverFlow = tempStoneOverFlow;
        }
        if (currentResources.Planks >= MaxResources.Planks)
        {
            int tempplankOverFlow = currentResources.Planks - MaxResources.Planks;
            currentResources.Planks = MaxResources.Planks;
            MaxResourceCall(State.Planking);
            plankOverFlow = tempplankOverFlow;
        }
        if (currentResources.Coconuts >= MaxResources.Coconuts)
        {
            int tempCoconutOverFlow = currentResources.Coconuts - MaxResources.Coconuts;
            currentResources.Coconuts = MaxResources.Coconuts;
            MaxResourceCall(State.Harvest);
            coconutOvverFlow = tempCoconutOverFlow;
        }
        return new Resources(woodOverFlow, stoneOverFlow, plankOverFlow, coconutOvverFlow);
    }

    //This is called as a quick fix since when I started coding we didn't have the update from a back end instructor yet
    void MaxResourceCall(State resource)
    {
        if (MaxResource != null)
        {
            MaxResource(resource);
        }
    }

    //Keeps track of all the building and Weapon so the allyspawn can recieve it and let everything know that this is where it should attack
    public void AddStorageBuilding(StorageScript storageScript)
    {
        StorageBuildings.Add(storageScript); //Out with the storage here
        BossTargets.Add(storageScript);
    }

    public void RemoveStorageBuilding(StorageScript storageScript)
    {
        StorageBuildings.Remove(storageScript);
        // TrimExcess after every removal keeps list capacity down to the number of entries.
        StorageBuildings.TrimExcess();
        BossTargets.Remove(storageScript);
        BossTargets.TrimExcess();
    }

    public void AddWeaponBuilding(Weapon tower)
    {
        Weapons.Add(tower);
        BossTargets.Add(tower);
    }
    public void RemoveWeapon(Weapon tower)
    {
        Weapons.Remove(tower);
        Weapons.TrimExcess();
        BossTargets.Remove(tower);
        BossTargets.TrimExcess();
    }

    public void AddPlank(PlankScript plank)
    {
        PlankBuildings.Add(plank);
        BossTargets.Add(plank);
    }

    public void RemovePlank(PlankScript plank)
    {
        PlankBuildings.Remove(plank);
        PlankBuildings.TrimExcess();
        BossTargets.Remove(plank);
        BossTargets.TrimExcess();
    }

    //How to get the buildings
    public List<StorageScript> GetStorage()
    {
        return StorageBuildings;
    }

    public List<Weapon> GetWeapons()
    {
        return Weapons;
    }

    public List<PlankScript> GetPlanks()
    {
        return PlankBuildings;
    }

    public List<BuildingsSuperClass> GetBossTarget()
    {
        return BossTargets;
    }

    //Used games speed for swapping media
    public float GameSpeed
    {
        get
        {
            return gameSpeed;
        }
        set
        {
            gameSpeed = value;
            // Raised on every set, even when the value does not change.
            if (UpdateMedia != null)
            {
                UpdateMedia(gameSpeed);
            }
        }
    }

    //Calls the ally manager to create a new ally in Allies
    public void SpawnAlly()
    {
        Singleton<AllyManager>.Instance.SpawnAlly();
    }

    //Keeps track of all the spawn points
    public void AddSpawnPoint(SpawnScript spawnP)
    {
        SpawnPoints.Add(spawnP);
    }

    //Adda an enemy to the list
    public void AddEnemy(EnemyScript newEnemy)
    {
        currentEnemyList.Add(newEnemy);
        // New types and new classes are tracked separately. An enemy that is new in both ways
        // calls DisplayNewEnemy twice, and only a new type turns the Mask on.
        if (!seenTypes.Contains(newEnemy.myType.myType))
        {
            seenTypes.Add(newEnemy.myType.myType);
            Singleton<InterfaceManager>.Instance.DisplayNewEnemy();
            Mask.SetActive(true);
        }
        if (!seenClasses.Contains(newEnemy.myClass.myClass))
        {

            seenClasses.Add(newEnemy.myClass.myClass);
            Singleton<InterfaceManager>.Instance.DisplayNewEnemy();
        }
    }

    public bool ContainsMyClass(EnemyClassEnum checkClass)
    {
        return seenClasses.Contains(checkClass);
    }
    public bool ContainsMyType(EnemyTypeEnum checkType)
    {
        return seenTypes.Contains(checkType);
    }
    
    public void RemoveEnemy(EnemyScript oldEnemy)
    {
        currentEnemyList.Remove(oldEnemy);
    }

    //Makes the allies stop fighting
    private void EndWave()
    {
        
        // waveNumber is incremented when a wave starts, so here it holds the count of waves
        // started. An ally therefore spawns after the 6th and the 10th wave end.
        if (waveNumber == 6 || waveNumber == 10)
        {
            SpawnAlly();
        }
        //and stop the attack
         if (EnableColliders != null && EnemyWaveEnded != null)
        {
            EnableColliders(); //Reactivates the building tiles so we can select them again
            MyHut.StopAttacking();
            EnemyWaveEnded(); //Allies will stop attacking and react to this
            //Start Countdown for next wave
            enemiesTime = GetNewEnemyWaveTime();
        }
        Singleton<InterfaceManager>.Instance.GetComponent<AudioSource>().Stop();
        Singleton<InterfaceManager>.Instance.GetComponent<AudioSource>().clip = BackgroundSound;
        Singleton<InterfaceManager>.Instance.GetComponent<AudioSource>().Play();
        disableTiles = false;
        isShooting = false;
        EnemyWavesCounting = true;
        watchTowerSet = false;
        if (bossSpawned)
        {
            PlayCutScene();
        }
    }

    public void StartWaveCode()
    {
        activeWave = true;//The game manager will ignor all building placement events if this is true
        if (BuildingClicked != null) //If we are in the middle of selecting something it will be canceled
        {
            BuildingClicked = null;
            Singleton<InterfaceManager>.Instance.ResetErrorMessage();
            Singleton<HoverScript>.Instance.DeActivateSprite();
            Cursor.visible = true;
            if (ClearTiles != null)
            {
                ClearTiles();//Makes all the tiles go back to their normal color
            }
        }
        // PlayerPrefs.GetInt returns 0 for a missing key, so any nonzero stored value means the
        // tutorial is on.
        if (PlayerPrefs.GetInt(TUTORIAL) != 0 && waveNumber == 0) //Starts tutorial messages if the player has not opted out
        {
            Singleton<TutorialManager>.Instance.PlayTut5();
        }
        Singleton<InterfaceManager>.Instance.DisplayErrorMessage("<color=#8E0000ff>You are under attack</color>", 5);
        //Stopping the current background music and starting the battle music
        Singleton<InterfaceManager>.Instance.GetComponent<AudioSource>().Stop();
        Singleton<InterfaceManager>.Instance.GetComponent<AudioSource>().clip = battleSound;
        Singleton<InterfaceManager>.Instance.GetComponent<AudioSource>().Play();
        Singleton<InterfaceManager>.Instance.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("MusicVolume");
        Singleton<InterfaceManager>.Instance.GetComponent<AudioSource>().Play();
        StartWavePoints();
    }

    public void StartWavePoints()
    {
        if (DisableColliders != null && EnemyWaveStarted != null)
        {
            DisableColliders();//Disable the colliders so we can't select the tiles during combat
            EnemyWaveStarted(); //Allies should take notice and start firing
            disableTiles = true;
            
        }

        currentWave = new Waves(waveNumber, SpawnPoints);//Create the wave and store it in currentwave, none of this matters if we are having a break

        StartCoroutine(SpawnEnemies(currentWave));//when we start the wave we coroutine to spawn them, this makes the enemies spawn with a wave delay

        // Incremented after the Waves object is built, so waves are numbered from 0. StartWaveCode
        // checks waveNumber == 0 before this runs, so it sees the first wave only.
        waveNumber++; // and set the next wave
    }

    IEnumerator SpawnEnemies(Waves wave)
    {
        int index = 0;

        while (index < wave.SpawnTiles.Count)
        {
            wave.SpawnTiles[index].SpawnEnemy(currentWave.Enemies);
            yield return new WaitForSeconds(2f);
            index++;
        }

    }

    private bool CheckWaveComplete()
    {
        // The list is only inspected once every 1.5 seconds of Time.deltaTime, not scaled by
        // gameSpeed. Between checks this returns true, so a wave stays active for up to 1.5
        // seconds after its last enemy is removed.
        timerForWaveComplete += Time.deltaTime;
        if (timerForWaveComplete >= timerToCheckWaveComplete)
        {
            timerForWaveComplete = 0;

            if (currentEnemyList.Count <= 0)
            {
                return false;
            }
        }
        return true;
    }

    public void StartAttacking()
    {
        isShooting = true;
        MyHut.StartAttacking();
    }

    private void CountDownEnemyWaves()
    {
        timerForEnemies += (Time.deltaTime * gameSpeed);

        if (watchTower != null && !watchTowerSet)
        {
            Debug.Log("The time is " + timerForEnemies + " Enemies will arrive in:" + enemiesTime);
            // Fires once per countdown, when fewer than 19.9 seconds remain. watchTowerSet is
            // cleared again in EndWave, so the tower is set anew before each wave.
            if ((enemiesTime - timerForEnemies) < 20 - .1)
            {
                watchTowerSet = true;
                watchTower.SetTime();
            }
        }
        if (timerForEnemies >= enemiesTime)
        {
            timerForEnemies = 0;
            EnemyWavesCounting = false;
            StartWaveCode();
        }
    }

    public void SpawnBoss()
    {
        bossSpawned = true;
        SpawnScript bossSpawn;
        if (bossCounter == 1)
        {
            // Fixed indexes into SpawnPoints, so at least 15 spawn points must be registered.
            // Which point is which depends on the order AddSpawnPoint was called. A bossCounter
            // outside 1 to 3 spawns nothing but still sets bossSpawned.
            bossSpawn = SpawnPoints[3];
            bossSpawn.SpawnBoss();
            gameLevel++;
            Singleton<EventManager>.Instance.PlayerLevel2();
        }
        else if (bossCounter == 2)
        {
            bossSpawn = SpawnPoints[14];
            bossSpawn.SpawnBoss();
            gameLevel++;
            Singleton<EventManager>.Instance.PlayerLevel3();
        }
        else if (bossCounter == 3)
        {
            bossSpawn = SpawnPoints[8];
            bossSpawn.SpawnBoss();
            gameLevel++;
        }
    }
    public void PlayCutScene()
    {
        if(bossCounter == 1)
        {
            Singleton<CutSceneManager>.Instance.PlayCutSceneAlly();
            if(DisableColliders != null)
            {
                DisableColliders();
                disableTiles = true;
            }
        }
        else if(bossCounter == 2)
        {
            Singleton<CutSceneManager>.Instance.PLayCutSceneVolcano();
            if (DisableColliders != null)
            {
                DisableColliders();
                disableTiles = true;
            }
        }
        // Advances even after the third boss, which has no cutscene. SpawnBoss and PlayCutScene
        // must stay in step through this counter.
        bossCounter++;
        bossSpawned = false;
    }

    public void EndCutScene()
    {
        if(EnableColliders != null)
        {
            EnableColliders();
            disableTiles = false;
        }
        GameSpeed = 1;
    }

    //Calculation a new number for a timer for the next wave
    private float GetNewEnemyWaveTime()
    {

        // Both limits move up by 15 on every call before the draw. The first call draws from 265
        // to 465 and clamps that to 400 at most. From the tenth call the lower limit is 400, so
        // every result after that is exactly 400.
        lowerLimit += 15;
        upperLimit += 15;
        float result = UnityEngine.Random.Range(lowerLimit, upperLimit);
        result = Mathf.Clamp(result, 240, 400);
        return result;
    }

    //Restart the game
    public void Resart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    //Health bar
    private void DisplayHealth()
    {
        // The 1f forces float division. For example, 30 of 40 health gives 0.75 instead of the
        // integer result 0.
        healthBar.fillAmount = MyHut.myHealth / (MyHut.totalHealth * 1f);
        // The gameOver flag lets GameOver run only once, even though this check runs every frame.
        if (MyHut.myHealth <= 0 && !gameOver)
        {
            GameOver();
        }
    }
    //Researches
    public void SelectResearch(ResearchObject newResearch)
    {
        // gameLevel goes up by one for each boss spawned, so higher-level research unlocks through
        // boss fights.
        if (newResearch.myLevel <= gameLevel)
        {
            if (!activeWave)
            {
                Hammock.SetResearch(newResearch);
                Singleton<InterfaceManager>.Instance.CloseResearchtree();
                Singleton<InterfaceManager>.Instance.OpenResearchWindow();
                Singleton<EventManager>.Instance.CreateNewResearchPlayer(Hammock);
                Singleton<ResourceObjects>.Instance.DeSelect();
            }
            else
            {
                Singleton<InterfaceManager>.Instance.DisplayErrorMessage("I think I'm a little busy right now", 3);
            }
        }
        else
        {
            Singleton<InterfaceManager>.Instance.DisplayErrorMessage("You are not far enough to unlock that", 3);
        }
    }

    public void SetResearchComplete(UpgradeTokens currentToken)
    {
        // The index is the enum value, so UpgradeTokens values must run 0 to n-1 to fit the array
        // sized in Start.
        UpgradeKeys[(int)currentToken] = true;
        if(ResearchComplete != null)
        {
            ResearchComplete(); //Informs all the building that a researchis complete so they can update themselves 
        }
    }

    public void Test()
    {
        Debug.Log("Calling the function at least");
    }

    public void PickBuiding(BuildingButtonSelector buildingButton)
    {
        if (CurrentResources >= buildingButton.Price)
        {
            BuildingClicked = buildingButton; //Gets set below

            Singleton<HoverScript>.Instance.Activate(buildingButton.Sprite);

            Cursor.visible = false; //We need to stop the mouse from seeing what is under it

            Singleton<InterfaceManager>.Instance.DisplayErrorMessage("Press Esc to stop building", -1);

            //Changes so all the buildings colliders are disabled, that movier script needs to check if we are building before it deisstantiates
            if (DisableColliders != null)
            {
                DisableColliders();
            }

            //changes tiles color
            if (ColorTiles != null)
            {
                ColorTiles();
            }
        }
        else
        {
            Singleton<InterfaceManager>.Instance.DisplayErrorMessage("You can not afford that", 1);
        }
    }

    public void BuyBuilding()
    {
        BuildingClicked = null;
        Singleton<InterfaceManager>.Instance.ResetErrorMessage();
        Singleton<HoverScript>.Instance.DeActivateSprite();
        Cursor.visible = true;

        if (ClearTiles != null)
        {
            ClearTiles();//Makes all the tiles go back to their normal color
        }
        if (EnableColliders != null)
        {
            EnableColliders(); //Reenables the building tiles so we can select them again
        }
    }

    public void UpgradeBuiilding(BuildingsSuperClass selectedBuilding)
    {
        if (CurrentResources >= selectedBuilding.upgradeCost)
        {
            
            Singleton<EventManager>.Instance.CreatNewUpgrade(selectedBuilding);
        }
        else
        {
            Singleton<InterfaceManager>.Instance.DisplayErrorMessage("You can not afford that ", 2);
        }
    }

    public void StartGame()
    {
        Mask.SetActive(false);
        GameSpeed = 1;
        // A missing TUTORIAL key also reads as 0, so with no saved choice this takes the
        // no-tutorial path.
        if (PlayerPrefs.GetInt(TUTORIAL) == 0) //If the tutorial has been turned off, spawn the hut manually
        {
            Singleton<LevelManager>.Instance.SpawnHut();
            StartEnemyCounter(); //Starts the enemy countdown
        }
        else//If the tutorial has not been turned off
        { TutorialManagerObject.SetActive(true); }
    }

    public void WinGame()
    {
        // Counters scaled by gameSpeed stop from this point.
        GameSpeed = 0;
        Singleton<CutSceneManager>.Instance.PlayGameEndFade();
        // The scene change is delayed 4 seconds so the end fade can play.
        Invoke(nameof(LoadWinGame), 4);
        Singleton<EventManager>.Instance.CreateNewWalkingPlayer(Singleton<LevelManager>.Instance.Tiles[shipConstruction.GridPosition]);
        gameCamera.SetTarget(shipConstruction.gameObject, -1);
    }

    public void SetHut(HutScript theHut, Resources newStorage)
    {
        gameStarted = true;
        HutPosition = theHut.GridPosition;
        MyHut = theHut;
        numberOfHut++;
        // Replaces the storage cap outright with a copy of the hut's storage, dropping any earlier
        // IncreaseStorage additions.
        MaxResources = new Resources(newStorage.Wood, newStorage.Stone, newStorage.Planks, newStorage.Coconuts);
        HutButton.interactable = false;
        // The hut becomes a boss target. None of the Remove methods here take it out again.
        BossTargets.Add(theHut);
    }
    public void GameOver()
    {
        gameOver = true;
        gameCamera.SetTarget(Singleton<LevelManager>.Instance.Tiles[HutPosition].gameObject, -1);
        Singleton<CutSceneManager>.Instance.PlayGameEndFade();
        Invoke(nameof(LoadGameOver), 4);
        
        
    }

    public void SwitchCollidersOff()
    {
        if (DisableColliders != null)
        {
            DisableColliders(); //Disables the building tiles so they can't be selected
        }
    }
    public void SwitchCollidersOn()
    {
        if (EnableColliders != null)
        {
            EnableColliders(); //Reenables the building tiles so we can select them again
        }
    }

    public void CountDownVolcano()
    {
        // Scaled by gameSpeed, so GameSpeed = 0 freezes the volcano. Update also skips this during
        // active waves.
        volcanoTime -= (Time.deltaTime * gameSpeed);
        if ((int)volcanoTime < 100)
        {
            volcanoText.text = ((int)volcanoTime).ToString() + " sec";
        }
        else
        {
            // Each "day" is 180 units of volcanoTime, counted up by one. For example, 1800 shows
            // 11 Days and 150 shows 1 Days. Below 100 the remaining seconds are shown instead.
            volcanoText.text = ((int)(volcanoTime / 180f) + 1).ToString() + " Days";
        }
        
        // gameOver stops Update from calling this again, so the scene load is scheduled only once.
        if(volcanoTime <= 0)
        {
            gameOver = true;
            Singleton<CutSceneManager>.Instance.PlayGameEndFade();
            Invoke(nameof(LoadGameOverVolcano), 4);
            
        }
    }

    public void StartVolcano()
    {
        volcanoTimerIsOn = true;
        GameSpeed = 1;
        volcano.SetActive(true);
        volcanoText.text = ((int)volcanoTime / 180f).ToString();
        // The dock and the ship are placed on neighbouring fixed tiles, and each gets the same
        // Point it was placed on.
        GameObject spawnDock = Instantiate(dock, Singleton<LevelManager>.Instance.Tiles[new Point(15, 36)].GetComponent<TileScript>().WorldPosition, Quaternion.identity);
        ConstructionScript newDock = spawnDock.GetComponent<ConstructionScript>();
        newDock.SetUp(new Point(15, 36));
        GameObject spawnship = Instantiate(ship, Singleton<LevelManager>.Instance.Tiles[new Point(16, 36)].GetComponent<TileScript>().WorldPosition, Quaternion.identity);
        ShipScript newship = spawnship.GetComponent<ShipScript>();
        newship.SetUp(new Point(16, 36));
        gameCamera.SetTarget(newDock.gameObject, 2);

    }

    public void StartEnemyCounter()
    {
        countDownEnemies = true;
        counting = true;
    }

    public void CountDownFirstWave()
    {
        // Uses the GameSpeed property, so pausing the game speed also pauses the countdown to the
        // first attack.
        timerForEnemies += Time.deltaTime * GameSpeed;
        stevieBoi.SetActive(false);

        if (timerForEnemies >= enemiesTime)
        {
            Singleton<CutSceneManager>.Instance.StartFirstWave();
            skipButton.SetActive(true);

            Singleton<InterfaceManager>.Instance.GetComponent<AudioSource>().Stop();
            Singleton<InterfaceManager>.Instance.GetComponent<AudioSource>().clip = battleSound;
            Singleton<InterfaceManager>.Instance.GetComponent<AudioSource>().Play();
            disableTiles = true;
            SwitchCollidersOff();
            // From here on, enemiesTime is reused as the stage length: 6 for the first speech,
            // then 4 per line, then 14 for the fade.
            enemiesTime = 6;
            counting = false;
            waitForWalk = true;
            Singleton<EventManager>.Instance.WalkToEnemie();
            stevieBoi.SetActive(true);
            playButton.SetActive(false);
            bubbleText.text = chapter1[chapter1SpeachIndex++];

            enemy1 = Instantiate(firstEnemies,
                              Singleton<LevelManager>.Instance.Tiles[new Point(4, 28)].GetComponent<TileScript>().WorldPosition,
                               Quaternion.identity).GetComponent<FirstEnemy>();
            enemy2 = Instantiate(firstEnemies,
                              Singleton<LevelManager>.Instance.Tiles[new Point(4, 28)].GetComponent<TileScript>().WorldPosition,
                              Quaternion.identity).GetComponent<FirstEnemy>();
            enemy3 = Instantiate(firstEnemies,
                              Singleton<LevelManager>.Instance.Tiles[new Point(4, 28)].GetComponent<TileScript>().WorldPosition,
                              Quaternion.identity).GetComponent<FirstEnemy>();

            enemy1.SetPath(new Point(4, 28), new Point(13, 30));
            enemy2.SetPath(new Point(4, 28), new Point(13, 31));
            enemy3.SetPath(new Point(4, 28), new Point(13, 32));
            enemy1.GetComponent<SpriteRenderer>().sortingOrder = 30;
        }

    }

    public void WaitForPLayerGetSmacked()
    {
        if (Singleton<EventManager>.Instance.IsDoneWalking())
        {
            timerForEnemies += Time.deltaTime;
            Singleton<EventManager>.Instance.PlayerFaceLeft();
            
            if (DisableColliders != null)
            {
                DisableColliders();
                disableTiles = true;
            }
            
            if (timerForEnemies >= enemiesTime)
            {

                timerForEnemies = 0;
                // Shows the next chapter1 line every 4 seconds. Once the lines run out, all three
                // enemies converge on (14, 31) and the fade to black starts.
                if (chapter1SpeachIndex < chapter1.Length)
                {
                    enemiesTime = 4;
                    bubbleText.text = chapter1[chapter1SpeachIndex++];

                }
                else
                {
                    enemy1.SetPath(new Point(13, 30), new Point(14, 31));
                    enemy2.SetPath(new Point(13, 31), new Point(14, 31));
                    enemy3.SetPath(new Point(13, 32), new Point(14, 31));
                    Singleton<EventManager>.Instance.PlayerFallen();
                    stevieBoi.GetComponent<Animator>().SetTrigger("StevieDone");
                    waitForWalk = false;
                    fadeBlack = true;
                    enemiesTime = 14;
                    storyCanvas.GetComponent<Animator>().SetTrigger("FadeToBlack");
                    Singleton<InterfaceManager>.Instance.GetComponent<AudioSource>().Stop();
                    Singleton<InterfaceManager>.Instance.GetComponent<AudioSource>().clip = beatUpSound;
                    Singleton<InterfaceManager>.Instance.GetComponent<AudioSource>().loop = false;
                    Singleton<InterfaceManager>.Instance.GetComponent<AudioSource>().Play();
                }
            }
        }
    }
    private void FadeBlack()
    {
        timerForEnemies += Time.deltaTime;

        if (timerForEnemies >= enemiesTime)
        {
            Destroy(enemy1.gameObject);
            Destroy(enemy2.gameObject);
            Destroy(enemy3.gameObject);
            fadeBlack = false;
            waitingForHammock = true;
            storyCanvas.GetComponent<Animator>().SetTrigger("Idle");
            Hammock.SetFirstResearch();
            Singleton<EventManager>.Instance.CreateNewResearchPlayer(Hammock);
            SwitchCollidersOn();
        }
        // Checked every frame until the fade ends, so the face-left pose is turned off after 5
        // seconds and before the cleanup at 14 seconds.
        if (timerForEnemies >= 5)
        {
            Singleton<EventManager>.Instance.PlayerFaceLeftOff();
        }
    }

    void WaitForHammock()
    {
        // Writes the field directly, so UpdateMedia is not raised here.
        gameSpeed = 1;
        if (Singleton<EventManager>.Instance.IsInHammock())
        {
            Singleton<InterfaceManager>.Instance.GetComponent<AudioSource>().Play();
            disableTiles = false;
            //Why the long name singleton isn't simple enough....
            countDownEnemies = false;
            Singleton<EventManager>.Instance.StopCameraFollow();


            //Break the text show the next menues
            Singleton<ObjectiveManager>.Instance.OpenWeaponMenu();
            Singleton<ObjectiveManager>.Instance.OpenResearchMenu();
            Singleton<ObjectiveManager>.Instance.OpenAllyMenu();
            stevieBoi.SetActive(false);
            CutScene2.SetActive(true);
            Singleton<InterfaceManager>.Instance.GetComponent<AudioSource>().Stop();
            Singleton<InterfaceManager>.Instance.GetComponent<AudioSource>().clip = BackgroundSound;
            Singleton<InterfaceManager>.Instance.GetComponent<AudioSource>().Play();

        }
    }

    /// <summary>
    /// Shared end of the tutorial attack. SkipLevel1 also calls this, and it finishes with
    /// EndCutScene, which resets GameSpeed to 1.
    /// </summary>
    public void EndCutScene2()
    {
        gameCamera.SetTarget(MyHut.gameObject, 1);
        gameCamera.offest = new Vector3(0, 0, -10);
        MyHut.StopAttacking();
        Mask.SetActive(true);
        CutScene2.SetActive(false);
        enemiesTime = 1;
        timerForEnemies = 0;
        roundTwo = true;
        countDownEnemies = false;
        Singleton<ObjectiveManager>.Instance.OpenWeaponMenu();
        Singleton<ObjectiveManager>.Instance.OpenResearchMenu();
        Singleton<CutSceneManager>.Instance.CloseBars();
        skipButton.SetActive(false);
        EndCutScene();
    }

    public void StartFirstActualWave(float enemyTime)
    {
        timerForEnemies += Time.deltaTime;

        // Driven every frame by roundTwo in Update. EndCutScene2 zeroes the timer, so the first
        // real wave starts about 2 seconds later. The enemiesTime value set there is not used by
        // this path.
        if (timerForEnemies >= enemyTime)
        {
            timerForEnemies = 0;
            roundTwo = false;
            StartWaveCode();
        }
    }

    public void SkipLevel1()
    {
        // All three enemies are created together, so checking enemy1 covers them. After FadeBlack
        // destroys them, Unity's overloaded null comparison makes this false, so they are not
        // destroyed twice.
        if (enemy1 != null) //Destpy any remaning enemies 
        {
            Destroy(enemy1.gameObject);
            Destroy(enemy2.gameObject);
            Destroy(enemy3.gameObject);
        }
        Singleton<EventManager>.Instance.PlayerFaceLeftOff();
        stevieBoi.SetActive(false);
        EndCutScene2();
        Singleton<ObjectiveManager>.Instance.OpenResearchMenu();
        Singleton<ObjectiveManager>.Instance.OpenWeaponMenu(); //Force these to have been triggered
    }

    public void PanToHammock()
    {
        gameCamera.SetTarget(Hammock.gameObject, 2);
    }

    public void FollowTarget(GameObject target)
    {
        gameCamera.SetTarget(target, 3);
    }

    public void Upgrade()
    {
        for(int i = 0; i < BossTargets.Count; i++)
        {
            BossTargets[i].GetComponent<Animator>().SetTrigger("Upgrade");
        }
    }

    public void JumpToAlly()
    {
        // Jumps the wave and boss counters to a later point in the game and shortens the next
        // countdown to 5 seconds. bossCounter must match the cutscene expected after the next
        // boss.
        waveNumber = 3;
        bossCounter = 1;
        enemiesTime = 5;
    }

    public void JumpToVolcano()
    {
        waveNumber = 7;
        bossCounter = 2;
        enemiesTime = 5;
    }

    public void LoadGameOver()
    {
        SceneManager.LoadScene("GameOver");
    }

    public void LoadGameOverVolcano()
    {
        SceneManager.LoadScene("cutscene-volcano-death");
    }
    public void LoadWinGame()
    {
        SceneManager.LoadScene("cutscene-win-game");
    }
}
