/*
 * Drives the in-game HUD. Update advances a day counter scaled by game speed, clears timed warning
 * messages and keeps a selected tree's health figures current. The side panel shows one view at a
 * time: each menu or selection method first calls HideAllGameObjects, which turns the shared
 * panels off, drops the tracked tree and resets State to None, then enables only the widgets for
 * its view. The selection Show methods act only when the object passed in equals
 * selectedGameObject, so callers must assign that field first. The pause, cheat and enemy panels
 * set GameManager's GameSpeed to 0 and back to 1, and UpdateSpeed, subscribed to
 * GameManager.UpdateMedia in Start and removed in OnDestroy, shows each speed change. Settings are
 * loaded from PlayerPrefs by SetupPauseMenu, and the setup flag keeps the change handlers from
 * writing until that load is done.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InterfaceManager : Singleton<InterfaceManager>
{

    #region Window Types
    public Text[] shipCostLevel1;
    public Text[] shipCostLevel2;
    public Text[] shipCostLevel3;
    public GameObject[] shipCheckBoxes;
    [SerializeField] GameObject shipMenu;
    /// <summary>
    /// Indexed by the integer value of an event's Event field in DisplayEvent, which also uses the
    /// last element as the picture for any interrupted event, so that slot has to stay at the end.
    /// </summary>
    [SerializeField] Sprite[] playerEvents;
    /// <summary>
    /// Fixed queue slots; DisplayEvent fills as many as there are events and disables the rest, so
    /// events past the slot count are not shown.
    /// </summary>
    [SerializeField] Image[] QueueGUI;
    [SerializeField] GameObject researchTab;
    [SerializeField] GameObject researchSlider;
    [SerializeField] public GameObject researchTree;
    [SerializeField] Image[] researchImages;

    //Enemy related Info
    [SerializeField] Image EnemyWarningSymbol;
    /// <summary>
    /// greyMask and colourMask are swapped onto EnemyWarningSymbol: DisplayNewEnemy sets the colour
    /// one and CloseEnemyPanel puts the grey one back.
    /// </summary>
    [SerializeField] Sprite greyMask;
    [SerializeField] Sprite colourMask;
    [SerializeField] GameObject EnemyInfoPanel;


    public GameObject watchtowerMask;
    public Text watchTowerText;

    /// <summary>
    /// Set only by ShowTree and cleared by HideAllGameObjects; while it is non-null, Update redraws
    /// the tree's health text and bar every frame, so the numbers follow ongoing harvesting.
    /// </summary>
    TreeScript myTree;

    public GameObject title;
    public Text titleText;
    public GameObject backPackMenu;
    public GameObject selectionMenu;
    public GameObject buildingMenu;
    public GameObject weaponMenu;
    public GameObject allyMenu;

    //Objects in selection menu
    public GameObject selectedObject;
    public Image objectImage;
    public GameObject resourceName;
    public GameObject wittyComment;
    public Text wittyCommentForNaturalResources;
    public GameObject objectHealth;
    public Image healthBar;

    public GameObject resources;
    public Image resourceImage;
    public Text resourcesText;

    public Text upgradeText;
    public GameObject buildingsTab;
    public GameObject weaponsTab;
    public GameObject buttonsTab;
    public GameObject contentTab;
    public GameObject optionsPanel;
    public GameObject resourceCost;
    public Text[] resourceList;

    //Storage
    public GameObject storage;
    public Text storageText;

    //Weapon
    public GameObject weapon;
    public Text weaponText;

    //Error message space
    public GameObject warningSpace;
    /// <summary>
    /// displayingError gates HandleErrorMessage, timer holds the requested duration in seconds and
    /// waitTime the seconds elapsed since the message appeared.
    /// </summary>
    bool displayingError;
    float timer;
    float waitTime;

    //Backpack Resources
    public Text woodText;
    public Text plankText;
    public Text stoneText;
    public Text coconutText;
    public GameObject currentTotal;

    //Block off
    public GameObject pauseBlur;
    public GameObject cheatBlur;

    //Boss
    public GameObject boss;
    public Image bossHealth;
    public GameObject healthbar;
    public Image healthBarSlide;

    //Pause Menu Stuff
    public GameObject pauseMenu;
    public GameObject buttonGroup;
    public GameObject settingsGroup;
    /// <summary>
    /// False until SetupPauseMenu finishes. Setting Slider.value or Toggle.isOn from code raises
    /// their change events, so handlers tied to those events check this flag to avoid saving values
    /// while they are still being read from PlayerPrefs.
    /// </summary>
    bool setup;
    public GameObject musicGroup;
    public GameObject soundGroup;
    public GameObject gridGroup;
    public GameObject interactionGroup;

    //Speed tracker
    public Text speedText;

    //day tracker
    public Text dayText;
    int day;

    //Upgrade tracker
    public Text upgradeStatus;
    /// <summary>
    /// Static event: every subscriber receives the new sound-effects volume, as a float, when
    /// SoundEffectsVolume is assigned.
    /// </summary>
    public delegate void ChangeVolume(float vol);
    public static event ChangeVolume UpdateMedia;
    /// <summary>
    /// Write-only: assigning stores nothing and only passes the value on to UpdateMedia listeners;
    /// the null check skips the call when no one has subscribed.
    /// </summary>
    public float SoundEffectsVolume
    {
        set
        {
            if (InterfaceManager.UpdateMedia != null)
            {
                InterfaceManager.UpdateMedia(value);
            }
            
        }
    }

    /// <summary>
    /// dayTimer collects game-speed-scaled seconds; with dayLength 180 and GameSpeed 2 a day passes
    /// after 90 real seconds.
    /// </summary>
    float dayTimer;
    [SerializeField] float dayLength = 180f;   


    //Sliders
    public Slider musicSlider;
    public Slider soundEffectSlider;
    #endregion

    //Reference to selected game object, assigned when selecting objects
    public GameObject selectedGameObject;

    #region Health Bar Managing

    [SerializeField] Image hutHealthbar;
    public Image researchBarSlider;
    public GameObject watchtowerCountdown;
    #endregion


    public GameObject popup;
    public Sprite[] hutSprites;
    public Sprite[] storageSprites;
    public Sprite[] watchTowerSprites;
    public Sprite[] plankMakerSprites;
    public Sprite[] hammockSprites;
    public Sprite[] catapultSprites;
    public Sprite[] sapSprites;
    public Sprite[] logRollerSprites;

    #region States

    selectedScript.selectedState selectedState;

    /// <summary>
    /// The side-panel view currently open. The menu methods compare against it so they do nothing
    /// when their view is already showing, and HideAllGameObjects puts it back to None.
    /// </summary>
    selectedScript.infoState state = selectedScript.infoState.None;
    public selectedScript.infoState State
    {
        get { return state; }
        set { state = value; }
    }


    #endregion



    #region Generic Building Functionality
    /// <summary>
    /// Mirrors the event list onto the QueueGUI slots: slot i shows event i, and slots beyond the
    /// list's Count are disabled.
    /// </summary>
    public void DisplayEvent(List<EventObject> eventToAdd)
    {
        for (int i = 0; i < QueueGUI.Length; i++)
        {
            if (i < eventToAdd.Count)
            {
                EventObject currentEvent = eventToAdd[i];
                QueueGUI[i].enabled = true;
                // The enum value of the event is the index into playerEvents, so the sprite array
                // has to follow the enum's order.
                QueueGUI[i].sprite = playerEvents[(int)currentEvent.Event];

                // Only events that are not interrupted make their slot's button interactable here;
                // an interrupted event swaps its sprite to the last playerEvents entry.
                if (!eventToAdd[i].IsInterupted)
                {
                    QueueGUI[i].GetComponent<Button>().interactable = true;
                }
                else
                {
                    QueueGUI[i].sprite = playerEvents[playerEvents.Length - 1];
                }
            }
            else
            {
                QueueGUI[i].enabled = false;
            }
        }
    }
    #endregion

    // Use this for initialization
    void Start()
    {
        // Cleared before SetupPauseMenu so its slider and toggle assignments are not treated as
        // player changes.
        setup = false;
        Singleton<KeyManager>.Instance.ready = true;
        SetupPauseMenu();
        // Paired with the removal in OnDestroy; GameManager's event is static, so leaving the
        // handler attached would keep calling this instance after it is destroyed.
        GameManager.UpdateMedia += UpdateSpeed;
        hutHealthbar.fillAmount = 1f;
        day = 0;
        // Starts with every panel hidden, no tracked tree and State set to None.
        HideAllGameObjects();
        // A zero hotspot puts the click point at the texture's top-left corner; ForceSoftware
        // draws the cursor in software rather than through the hardware cursor.
        Cursor.SetCursor(UnityEngine.Resources.Load<Texture2D>("Sprites/cursor"), Vector2.zero, CursorMode.ForceSoftware);
        Cursor.visible = true;
        // PlayerPrefs.GetFloat returns 0 when the key has never been saved, so the music starts
        // silent until a volume is stored.
        GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("MusicVolume");
    }


    // Update is called once per frame
    void Update()
    {
        HandleErrorMessage();
        // Scaled by GameSpeed, so no days pass while the game is paused at speed 0.
        dayTimer += Time.deltaTime * GameManager.Instance.GameSpeed;
        if (dayTimer >= dayLength)
        {
            day++;
            dayText.text = "Day " + day;
            // Resets to zero instead of subtracting dayLength, so any time past the boundary in
            // that frame does not carry into the next day.
            dayTimer = 0;
        }

        if (myTree != null)
        {
            DisplayTree();
        }
    }

    void DisplayTree()
    {
        resourcesText.text = myTree.treeHealth + "/" + myTree.totalHealth;
        // Multiplying by 1.0f turns the division into floating point, so 30 out of 120 fills a
        // quarter of the bar instead of dividing to 0.
        healthBar.fillAmount = myTree.treeHealth / (myTree.totalHealth * 1.0f);
    }

    #region Show Recipies

    #region SHIP
    /// <summary>
    /// Leaves State at None after HideAllGameObjects, so no menu method treats the ship view as
    /// already open.
    /// </summary>
    public void ShowShip()
    {
        HideAllGameObjects();
        shipMenu.SetActive(true);
    }
    #endregion



    #endregion

    #region Player Information

    /// <summary>
    /// Reset shared by every view. It does not touch contentTab's children, the popup, the research
    /// tree or the boss healthbar, so those keep whatever state the last view gave them.
    /// </summary>
    void HideAllGameObjects()
    {
        myTree = null;
        shipMenu.SetActive(false);
        title.SetActive(false);
        titleText.text = string.Empty;
        backPackMenu.SetActive(false);
        selectionMenu.SetActive(false);
        buildingMenu.SetActive(false);
        weaponMenu.SetActive(false);
        allyMenu.SetActive(false);
        selectedObject.SetActive(false);
        wittyComment.SetActive(false);
        objectHealth.SetActive(false);
        resources.SetActive(false);
        buildingsTab.SetActive(false);
        weaponsTab.SetActive(false);
        resourceCost.SetActive(false);
        storage.SetActive(false);
        weapon.SetActive(false);
        State = selectedScript.infoState.None;
        researchTab.SetActive(false);
        buttonsTab.SetActive(false);
    }

    /// <summary>
    /// Clears the selection, so Show calls for the previous object no longer match and cannot
    /// replace this window.
    /// </summary>
    public void OpenResearchWindow()
    {
        HideAllGameObjects();
        selectedGameObject = null;
        researchTab.SetActive(true);
        backPackMenu.SetActive(true);
        // Only the first research image is set, using the hammock's current research sprite from
        // GameManager.
        researchImages[0].sprite = GameManager.Instance.Hammock.CurrentResearch;
    }

    public void OpenResearchTree()
    {
        researchTree.SetActive(true);
    }

    public void CloseResearchtree()
    {
        researchTree.SetActive(false);
    }

    /// <summary>
    /// Opens the building menu only when it isn't already open; a second call while State is
    /// Building changes nothing. ToggleWeapon and ToggleAlly follow the same pattern for their
    /// menus.
    /// </summary>
    public void ToggleBuilding()
    {
        if (State != selectedScript.infoState.Building)
        {
            HideAllGameObjects();
            selectedGameObject = null;
            title.SetActive(true);
            titleText.text = "Building Menu";
            backPackMenu.SetActive(true);
            buildingMenu.SetActive(true);
            State = selectedScript.infoState.Building;
        }
    }

    public void ToggleWeapon()
    {
        if (State != selectedScript.infoState.Weapons)
        {
            HideAllGameObjects();
            selectedGameObject = null;
            title.SetActive(true);
            titleText.text = "Weapon Menu";
            backPackMenu.SetActive(true);
            weaponMenu.SetActive(true);
            State = selectedScript.infoState.Weapons;
        }
    }


    public void ToggleAlly()
    {
        if (State != selectedScript.infoState.Allies)
        {
            HideAllGameObjects();
            selectedGameObject = null;
            title.SetActive(true);
            titleText.text = "Ally Menu";
            backPackMenu.SetActive(true);
            allyMenu.SetActive(true);
            State = selectedScript.infoState.Allies;
        }
    }

    /// <summary>
    /// Opens the common frame for a selected object. The Show methods call HideAllGameObjects
    /// first, which sets State to None, so this check always passes for them and the title and
    /// selection menu are turned on again.
    /// </summary>
    private void ShowSelectedObject()
    {
        if (State != selectedScript.infoState.Selecting)
        {
            HideAllGameObjects();
            title.SetActive(true);
            titleText.text = "Selected Information";
            selectionMenu.SetActive(true);
            State = selectedScript.infoState.Selecting;
        }
    }

    public void UpdateHutHealth()
    {
        // Finds the hut by the name Unity gives an instantiated clone; if no object has that exact
        // name, Find returns null and the GetComponent call throws.
        HutScript script = GameObject.Find("house(Clone)").GetComponent<HutScript>();
        hutHealthbar.fillAmount = script.myHealth / (script.totalHealth * 1.0f);
    }

    /// <summary>
    /// Does nothing unless buildingObject is the current selection, so a call for an object that is
    /// no longer selected leaves the panel as it is. The other Show methods use the same guard.
    /// </summary>
    public void ShowHut(GameObject buildingObject)
    {

        if (selectedGameObject == buildingObject)
        {
            HideAllGameObjects();
            ShowSelectedObject();
            Building buildingScript = buildingObject.GetComponent<Building>();
            titleText.text = buildingScript.buildingName;
            wittyComment.SetActive(true);
            wittyComment.GetComponent<Text>().text = buildingScript.wittyComment;
            upgradeStatus.text = buildingScript.status;
            selectedObject.SetActive(true);
            objectImage.GetComponent<Image>().sprite = buildingObject.GetComponent<SpriteRenderer>().sprite;
            objectImage.GetComponent<Image>().preserveAspect = true;
            objectHealth.SetActive(true);
            healthBar.fillAmount = buildingScript.myHealth / (buildingScript.totalHealth * 1.0f);
            buildingsTab.SetActive(true);
            // Child indices depend on the order of the UI hierarchy; reordering children in the
            // scene changes which widgets these lines turn on.
            buildingsTab.transform.GetChild(1).gameObject.SetActive(true);
            buttonsTab.SetActive(true);
            contentTab.transform.GetChild(0).gameObject.SetActive(true);
            contentTab.transform.GetChild(2).gameObject.SetActive(true);
            resourceCost.SetActive(true);
            storage.SetActive(true);
            upgradeText.text = "Upgrade Cost:";
            // The storage children hold, in order, wood, planks, stone and coconuts;
            // currentTotal's two children show the stored total and the text from GetMaxStorage.
            storage.transform.GetChild(0).GetComponent<Text>().text = buildingScript.currentStorage.Wood.ToString();
            storage.transform.GetChild(1).GetComponent<Text>().text = buildingScript.currentStorage.Planks.ToString();
            storage.transform.GetChild(2).GetComponent<Text>().text = buildingScript.currentStorage.Stone.ToString();
            storage.transform.GetChild(3).GetComponent<Text>().text = buildingScript.currentStorage.Coconuts.ToString();
            currentTotal.SetActive(true);
            currentTotal.transform.GetChild(0).GetComponent<Text>().text = buildingScript.currentStorage.Total().ToString();
            currentTotal.transform.GetChild(1).GetComponent<Text>().text = buildingScript.GetMaxStorage();
            // Hides the healthbar object grouped with the boss fields; each selection view does
            // the same.
            healthbar.SetActive(false);
        }
    }

    /// <summary>
    /// Same frame as the hut view, without the storage, totals and buildings tab.
    /// </summary>
    public void ShowWatchTower(GameObject tower)
    {
        if (selectedGameObject == tower)
        {
            HideAllGameObjects();
            ShowSelectedObject();
            Building buildingScript = tower.GetComponent<Building>();
            titleText.text = buildingScript.buildingName;
            wittyComment.SetActive(true);
            wittyComment.GetComponent<Text>().text = buildingScript.wittyComment;
            upgradeStatus.text = buildingScript.status;
            selectedObject.SetActive(true);
            objectImage.GetComponent<Image>().sprite = tower.GetComponent<SpriteRenderer>().sprite;
            objectImage.GetComponent<Image>().preserveAspect = true;
            objectHealth.SetActive(true);
            healthBar.fillAmount = buildingScript.myHealth / (buildingScript.totalHealth * 1.0f);
            buttonsTab.SetActive(true);
            resourceCost.SetActive(true);
            healthbar.SetActive(false);
        }
    }

    public void ShowTree(GameObject tree)
    {

        if (selectedGameObject == tree)
        {
            HideAllGameObjects();
            ShowSelectedObject();
            TreeScript treeScript = tree.GetComponent<TreeScript>();
            // Keeping the script lets Update refresh this tree's health text and bar until another
            // view calls HideAllGameObjects.
            myTree = treeScript;
            titleText.text = treeScript.resourceName;
            selectedObject.SetActive(true);
            objectImage.GetComponent<Image>().sprite = tree.GetComponent<SpriteRenderer>().sprite;
            objectImage.GetComponent<Image>().preserveAspect = true;
            objectHealth.SetActive(true);
            healthBar.fillAmount = treeScript.treeHealth / (treeScript.totalHealth * 1.0f);
            resources.SetActive(true);
            wittyCommentForNaturalResources.text = treeScript.wittyComment;
            // Resources.Load looks up the path inside a Resources folder and returns null when
            // nothing is there.
            resourceImage.sprite = UnityEngine.Resources.Load<Sprite>("Sprites/Resources/HUD-resources-log");
            resourceImage.preserveAspect = true;
            resourcesText.text = treeScript.treeHealth + "/" + treeScript.totalHealth;
            healthbar.SetActive(false);
        }
    }

    public void ShowPalmTree(GameObject tree)
    {


        if (selectedGameObject == tree)
        {
            HideAllGameObjects();
            ShowSelectedObject();
            HarvestScript treeScript = tree.GetComponent<HarvestScript>();
            titleText.text = treeScript.resourceName;
            selectedObject.SetActive(true);
            objectImage.GetComponent<Image>().sprite = tree.GetComponent<SpriteRenderer>().sprite;
            objectImage.GetComponent<Image>().preserveAspect = true;
            objectHealth.SetActive(true);
            // The bar shows coconuts left rather than health: 3 of 4 coconuts fills three
            // quarters.
            healthBar.fillAmount = treeScript.numberOfCoconuts / (treeScript.totalCoconuts * 1.0f);
            resources.SetActive(true);
            wittyCommentForNaturalResources.text = treeScript.wittyComment;
            resourceImage.sprite = UnityEngine.Resources.Load<Sprite>("Sprites/Resources/HUD-resources-coconut");
            resourceImage.preserveAspect = true;
            resourcesText.text = treeScript.numberOfCoconuts + "/" + treeScript.totalCoconuts;
            healthbar.SetActive(false);
        }
    }

    public void ShowRock(GameObject rock)
    {

        if (selectedGameObject == rock)
        {
            HideAllGameObjects();
            ShowSelectedObject();
            RockScript rockScript = rock.GetComponent<RockScript>();
            titleText.text = rockScript.resourceName;
            selectedObject.SetActive(true);
            objectImage.GetComponent<Image>().sprite = rock.GetComponent<SpriteRenderer>().sprite;
            objectImage.GetComponent<Image>().preserveAspect = true;
            objectHealth.SetActive(true);
            healthBar.fillAmount = rockScript.rockHealth / (rockScript.totalHealth * 1.0f);
            resources.SetActive(true);
            wittyCommentForNaturalResources.text = rockScript.wittyComment;
            resourceImage.sprite = UnityEngine.Resources.Load<Sprite>("Sprites/Resources/HUD-resources-rock");
            resourceImage.preserveAspect = true;
            resourcesText.text = rockScript.rockHealth + "/" + rockScript.totalHealth;
            healthbar.SetActive(false);
        }
    }

    public void ShowPlankmaker(GameObject plank)
    {
        if (selectedGameObject == plank)
        {
            HideAllGameObjects();
            ShowSelectedObject();
            PlankScript plankScript = plank.GetComponent<PlankScript>();
            titleText.text = plankScript.resourceName;
            wittyComment.SetActive(true);
            wittyComment.GetComponent<Text>().text = plankScript.wittyComment;
            wittyComment.SetActive(true);
            wittyComment.GetComponent<Text>().text = plankScript.wittyComment;
            upgradeStatus.text = plankScript.status;
            selectedObject.SetActive(true);
            objectImage.GetComponent<Image>().sprite = plank.GetComponent<SpriteRenderer>().sprite;
            objectImage.GetComponent<Image>().preserveAspect = true;
            objectHealth.SetActive(true);
            healthBar.fillAmount = plankScript.myHealth / (plankScript.totalHealth * 1.0f);
            objectImage.GetComponent<Image>().sprite = plank.GetComponent<SpriteRenderer>().sprite;
            objectImage.GetComponent<Image>().preserveAspect = true;
            buttonsTab.SetActive(true);
            resourceCost.SetActive(true);
            // HideAllGameObjects leaves contentTab's children as they were, so the hut view turns
            // children 0 and 2 on and this view turns them off explicitly.
            contentTab.transform.GetChild(0).gameObject.SetActive(false);
            contentTab.transform.GetChild(2).gameObject.SetActive(false);
            healthbar.SetActive(false);
        }
    }

    public void ShowHammock(GameObject hammock)
    {
        if (selectedGameObject == hammock)
        {
            HideAllGameObjects();
            ShowSelectedObject();
            ResearchScript hammockScript = hammock.GetComponent<ResearchScript>();
            titleText.text = hammockScript.resourceName;
            wittyComment.SetActive(true);
            wittyComment.GetComponent<Text>().text = hammockScript.wittyComment;
            wittyComment.SetActive(true);
            wittyComment.GetComponent<Text>().text = hammockScript.wittyComment;
            selectedObject.SetActive(true);
            objectImage.GetComponent<Image>().sprite = hammock.GetComponent<SpriteRenderer>().sprite;
            objectImage.GetComponent<Image>().preserveAspect = true;
            objectHealth.SetActive(true);
            healthBar.fillAmount = hammockScript.myHealth / (hammockScript.totalHealth * 1.0f);
            objectImage.GetComponent<Image>().sprite = hammock.GetComponent<SpriteRenderer>().sprite;
            objectImage.GetComponent<Image>().preserveAspect = true;
            healthbar.SetActive(false);
        }
    }

    /// <summary>
    /// Ignored while the pause menu is open, so opening the cheat field cannot change the paused
    /// state or add a blur on top of the menu.
    /// </summary>
    public void ShowCheatField()
    {
        if (!pauseMenu.active)
        {
            cheatBlur.SetActive(true);
            GameManager.Instance.GameSpeed = 0;
        }
    }

    public void HideCheatField()
    {
        if (!pauseMenu.active)
        {
            cheatBlur.SetActive(false);
            // Always resumes at speed 1, so a game running at x2 before the cheat field opened
            // comes back at x1.
            GameManager.Instance.GameSpeed = 1;
        }
    }

    public void ShowCatapult(GameObject catapult)
    {
        if (selectedGameObject == catapult)
        {
            HideAllGameObjects();
            ShowSelectedObject();
            Weapon weaponScript = catapult.GetComponent<Weapon>();
            titleText.text = weaponScript.resourceName;
            wittyComment.SetActive(true);
            wittyComment.GetComponent<Text>().text = weaponScript.wittyComment;
            upgradeStatus.text = weaponScript.status;
            selectedObject.SetActive(true);
            objectImage.GetComponent<Image>().sprite = catapult.GetComponent<SpriteRenderer>().sprite;
            objectImage.GetComponent<Image>().preserveAspect = true;
            objectHealth.SetActive(true);
            healthBar.fillAmount = weaponScript.myHealth / (weaponScript.totalHealth * 1.0f);
            weaponsTab.SetActive(true);
            weapon.SetActive(true);
            weaponText.text = weaponScript.damage.ToString();
            upgradeText.text = "Upgrade Cost:";
            currentTotal.SetActive(false);
            resourceCost.SetActive(true);
            buttonsTab.SetActive(true);
            healthbar.SetActive(false);
        }
    }





    /// <summary>
    /// Fills the info popup from a building button's data. The three upgrade slots are hidden, then
    /// one slot is shown per sprite: a length of 1 shows one slot, 2 shows two, 3 shows three, and
    /// 4 or more shows only two. sprites needs at least one element, and upgradeText needs an entry
    /// for each slot shown.
    /// </summary>
    public void ShowMoreInformation(BuildingButtonSelector type)
    {
        popup.SetActive(true);
        Text title = popup.transform.GetChild(2).GetComponent<Text>();
        Text context = popup.transform.GetChild(3).GetComponent<Text>();
        GameObject information = popup.transform.GetChild(4).gameObject;
        GameObject group2 = popup.transform.GetChild(5).gameObject;
        GameObject group3 = group2.transform.GetChild(1).gameObject;
        GameObject group3Child1 = group3.transform.GetChild(0).gameObject;
        GameObject group3Child2 = group3.transform.GetChild(1).gameObject;
        GameObject group3Child3 = group3.transform.GetChild(2).gameObject;
        title.text = type.buildingName;
        context.text = type.wittyComment;
        information.transform.GetChild(1).GetComponent<Text>().text = type.information;
        for (int i = 0; i < 3; i++)
        {
            group3.transform.GetChild(i).gameObject.SetActive(false);
        }
        if (type.sprites.Length >= 2)
        {
            group3Child1.SetActive(true);
            group3Child1.transform.GetChild(0).GetComponent<Image>().sprite = type.sprites[0];
            group3Child1.transform.GetChild(0).GetComponent<Image>().preserveAspect = true;
            group3Child1.transform.GetChild(1).GetComponent<Text>().text = type.upgradeText[0];
            group3Child2.SetActive(true);
            group3Child2.transform.GetChild(0).GetComponent<Image>().sprite = type.sprites[1];
            group3Child2.transform.GetChild(0).GetComponent<Image>().preserveAspect = true;
            group3Child2.transform.GetChild(1).GetComponent<Text>().text = type.upgradeText[1];
            if (type.sprites.Length == 3)
            {
                group3Child3.SetActive(true);
                group3Child3.transform.GetChild(0).GetComponent<Image>().sprite = type.sprites[2];
                group3Child3.transform.GetChild(0).GetComponent<Image>().preserveAspect = true;
                group3Child3.transform.GetChild(1).GetComponent<Text>().text = type.upgradeText[2];
            }
        }
        else
        {
            group3Child1.SetActive(true);
            group3Child1.transform.GetChild(0).GetComponent<Image>().sprite = type.sprites[0];
            group3Child1.transform.GetChild(0).GetComponent<Image>().preserveAspect = true;
            group3Child1.transform.GetChild(1).GetComponent<Text>().text = type.upgradeText[0];
        }

        healthbar.SetActive(false);
    }

    public void HideMoreInformation()
    {
        popup.SetActive(false);
    }


    /// <summary>
    /// Progress is one minus the remaining price over the full price: 30 of 120 still owed gives a
    /// bar filled to 0.75.
    /// </summary>
    public void ShowConstruction(ConstructionScript script)
    {
        if (selectedGameObject == script.gameObject)
        {
            HideAllGameObjects();
            ShowSelectedObject();
            titleText.text = script.resourceName;
            wittyComment.SetActive(true);
            wittyComment.GetComponent<Text>().text = "Under construction";
            objectHealth.SetActive(true);
            objectImage.GetComponent<Image>().sprite = script.resourceSprite;
            objectImage.GetComponent<Image>().preserveAspect = true;
            selectedObject.SetActive(true);
            healthBar.fillAmount = (1.0f - (script.Price.Total() / (script.totalPrice.Total() * 1.0f)));
            upgradeText.text = "Construction Cost:";
            resourceCost.SetActive(true);
            upgradeStatus.text = "Under construction";
            // Child 2 of resourceCost holds the wood, plank, stone and coconut amounts still
            // needed, in that order.
            GameObject resource = resourceCost.transform.GetChild(2).gameObject;
            resource.transform.GetChild(0).GetComponent<Text>().text = script.Price.Wood.ToString();
            resource.transform.GetChild(1).GetComponent<Text>().text = script.Price.Planks.ToString();
            resource.transform.GetChild(2).GetComponent<Text>().text = script.Price.Stone.ToString();
            resource.transform.GetChild(3).GetComponent<Text>().text = script.Price.Coconuts.ToString();
            healthbar.SetActive(false);
        }
    }

    /// <summary>
    /// Closes the panel only when the removed object is the one on display, so removing any other
    /// object leaves the current view open.
    /// </summary>
    public void RemoveSelected(GameObject gameObject)
    {
        if (selectedGameObject == gameObject)
        {
            selectedGameObject = null;
            HideAllGameObjects();
        }
    }

    /// <summary>
    /// Writes each backpack resource as current/max, for example 12/50.
    /// </summary>
    public void UpdateResources(Resources current, Resources max)
    {
        woodText.text = current.Wood.ToString() + "/" + max.Wood.ToString();
        plankText.text = current.Planks.ToString() + "/" + max.Planks.ToString();
        stoneText.text = current.Stone.ToString() + "/" + max.Stone.ToString();
        coconutText.text = current.Coconuts.ToString() + "/" + max.Coconuts.ToString();
    }

    #endregion

    #region Ending Game
    /// <summary>
    /// time is in seconds. A time of -1 or less never meets the timer &gt; -1 check in
    /// HandleErrorMessage, so the message stays until ResetErrorMessage or a new message replaces
    /// it.
    /// </summary>
    public void DisplayErrorMessage(string message, float time)
    {
        warningSpace.SetActive(true);
        displayingError = true;
        timer = time;
        waitTime = 0;
        warningSpace.transform.GetChild(0).GetComponent<Text>().text = message;

    }

    void HandleErrorMessage()
    {
        if (displayingError)
        {
            // Counts Time.deltaTime without GameSpeed, unlike the day timer, so messages still
            // expire while the game speed is 0.
            waitTime += Time.deltaTime;
            if (waitTime >= timer && timer > -1)
            {
                warningSpace.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                timer = 0;
                waitTime = 0;
                displayingError = false;
                warningSpace.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Clears the warning at once and resets both counters, whatever time the message was given.
    /// </summary>
    public void ResetErrorMessage()
    {
        warningSpace.SetActive(false);
        displayingError = false;
        warningSpace.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
        timer = 0;
        waitTime = 0;
    }
    #endregion

    #region Pause Menu
    /// <summary>
    /// Pauses by setting GameSpeed to 0; HidePauseMenu always resumes at speed 1.
    /// </summary>
    public void OpenPauseMenu()
    {
        GameManager.Instance.GameSpeed = 0;
        pauseMenu.SetActive(true);
    }

    public void ChangeGameSpeed(float speed)
    {
        GameManager.Instance.GameSpeed = speed;
    }

    public void HidePauseMenu()
    {
        GameManager.Instance.GameSpeed = 1;
        pauseMenu.SetActive(false);
    }

    public void GotoMainMenu()
    {
        // The scene has to be included in the build settings under this name for LoadScene to find
        // it.
        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// Swaps between the settings controls and the button group, so exactly one of them is active
    /// after each call.
    /// </summary>
    public void ToggleSettingsMenu()
    {
        if (settingsGroup.active)
        {
            settingsGroup.SetActive(false);
            buttonGroup.SetActive(true);
        }
        else
        {
            settingsGroup.SetActive(true);
            buttonGroup.SetActive(false);
        }
    }

    /// <summary>
    /// The local musicSlider shadows the field of the same name and is read from musicGroup's child
    /// 1. Labels show percentages, so a saved 0.5 reads 50; GetInt returns 0 for missing keys, so
    /// on a first run the grid is off and the hold toggle is on.
    /// </summary>
    void SetupPauseMenu()
    {
        Slider musicSlider = musicGroup.transform.GetChild(1).GetComponent<Slider>();
        musicSlider.value = PlayerPrefs.GetFloat("MusicVolume");
        Text musicText = musicGroup.transform.GetChild(2).GetComponent<Text>();
        musicText.text = (musicSlider.value * 100) + string.Empty;
        Slider soundSlider = soundGroup.transform.GetChild(1).GetComponent<Slider>();
        soundSlider.value = PlayerPrefs.GetFloat("SoundEffectsVolume");
        Text soundText = soundGroup.transform.GetChild(2).GetComponent<Text>();
        soundText.text = (soundSlider.value * 100) + string.Empty;
        Toggle gridToggle = gridGroup.transform.GetChild(1).GetComponent<Toggle>();
        if (PlayerPrefs.GetInt("Grid") == 1)
        {
            gridToggle.isOn = true;
        }
        else
        {
            gridToggle.isOn = false;
        }

        Toggle selectToggle = interactionGroup.transform.GetChild(1).GetComponent<Toggle>();
        Toggle holdToggle = interactionGroup.transform.GetChild(2).GetComponent<Toggle>();
        if (PlayerPrefs.GetInt("Interaction") == 1)
        {
            selectToggle.isOn = true;
            holdToggle.isOn = false;
        }
        else
        {
            selectToggle.isOn = false;
            holdToggle.isOn = true;
        }
        // Set last, so only changes made after loading are saved.
        setup = true;
    }


    /// <summary>
    /// Only the select toggle is read: it stores 1 when select is on and 0 otherwise, whatever the
    /// hold toggle shows.
    /// </summary>
    public void ChangeInteraction()
    {
        if (setup)
        {
            Toggle selectToggle = interactionGroup.transform.GetChild(1).GetComponent<Toggle>();
            if (selectToggle.isOn)
            {
                PlayerPrefs.SetInt("Interaction", 1);
            }
            else
            {
                PlayerPrefs.SetInt("Interaction", 0);
            }
            PlayerPrefs.Save();
        }
    }

    public void ChangeGrid()
    {
        if (setup)
        {
            Toggle gridToggle = gridGroup.transform.GetChild(1).GetComponent<Toggle>();
            if (gridToggle.isOn)
            {
                PlayerPrefs.SetInt("Grid", 1);
            }
            else
            {
                PlayerPrefs.SetInt("Grid", 0);
            }
            PlayerPrefs.Save();
            // Passes the just-saved value, 1 or 0, on to LevelManager.
            LevelManager.Instance.ChangeGrids(PlayerPrefs.GetInt("Grid"));
        }
    }

    /// <summary>
    /// Handles GameManager's speed event: any non-zero speed shows, for example, x2 and removes the
    /// blur; speed 0 shows Paused and adds the blur unless the pause menu is already covering the
    /// screen.
    /// </summary>
    void UpdateSpeed(float speed)
    {
        if (speed != 0)
        {
            speedText.text = "x" + speed;
            pauseBlur.SetActive(false);
        }
        else
        {
            if (!pauseMenu.active)
            {
                pauseBlur.SetActive(true);
            }
            speedText.text = "Paused";
        }
    }

    public void UpdateSoundEffects()
    {
        if (setup)
        {
            // Uses the soundEffectSlider field, not the one SetupPauseMenu reads from the
            // hierarchy; the label, the saved value and the broadcast all come from it.
            soundGroup.transform.GetChild(2).GetComponent<Text>().text = (100f * soundEffectSlider.value) + string.Empty;
            PlayerPrefs.SetFloat("SoundEffectsVolume", soundEffectSlider.value);
            PlayerPrefs.Save();
            // Broadcasts the new volume to UpdateMedia subscribers through the write-only
            // property.
            SoundEffectsVolume = soundEffectSlider.value;
        }
    }
    public void UpdateMusic()
    {
        if (setup)
        {
            musicGroup.transform.GetChild(2).GetComponent<Text>().text = (100f * musicSlider.value) + string.Empty;
            PlayerPrefs.SetFloat("MusicVolume", musicSlider.value);
            PlayerPrefs.Save();
            // Music is applied straight to this object's AudioSource instead of being broadcast
            // like sound effects.
            GetComponent<AudioSource>().volume = musicSlider.value;
        }
    }

    private void OnDestroy()
    {
        // Stops GameManager's static event from calling UpdateSpeed on a destroyed instance.
        GameManager.UpdateMedia -= UpdateSpeed;
    }
    #endregion

    #region Ally
    //Updates the enemy symbol to display there is a new enemy
    public void DisplayNewEnemy()
    {
        EnemyWarningSymbol.sprite = colourMask;
    }

    /// <summary>
    /// Pauses the game while the enemy panel is open; CloseEnemyPanel resumes at speed 1 and greys
    /// the warning symbol again.
    /// </summary>
    public void OpenEnemyPanel()
    {
        EnemyInfoPanel.SetActive(true);
        GameManager.Instance.GameSpeed = 0;

    }


    public void CloseEnemyPanel()
    {
        GameManager.Instance.GameSpeed = 1;
        EnemyInfoPanel.SetActive(false);
        EnemyWarningSymbol.sprite = greyMask;

    }
    #endregion
}
