/*
 * Main-menu controller that loads saved settings from PlayerPrefs into the UI on Start, writing a
 * default for any setting not yet stored, and writes each setting back when its control changes.
 * Key rebinding runs in three steps: StartAssignment records which action is being rebound and
 * sets waitForKey, OnGUI catches the next key event, and ChangeKey stores the key's name, updates
 * its label, passes the key to KeyManager and rebuilds the keys array from PlayerPrefs. Panel
 * methods switch between the main, settings and key panels. StartGame chooses the first scene from
 * the tutorial preference.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// mainPanel and settingsPanel are shown one at a time by OpenSettings and HideSettingsPanel;
    /// keyPanel takes settingsPanel's place through ToggleKeysPanel.
    /// </summary>
    public GameObject mainPanel;
    public GameObject settingsPanel;
    public Slider musicVolumeSlider, soundEffectSlider, difficultySlider;
    public Text difficultyValue, musicValue, soundEffectsValue;
    public Toggle yesGrid, leftInteract, rightInteract;

    /// <summary>
    /// play is false until Start has pushed the stored values into the sliders, so
    /// changeSoundEffects and ChangeDifficulty do nothing before that point.
    /// </summary>
    bool play;
    public GameObject keyPanel, music;
    /// <summary>
    /// These labels show the stored key names; Start fills them from PlayerPrefs only when a value
    /// is already stored, and ChangeKey refreshes them after a rebind.
    /// </summary>
    public Text pauseText, normalSpeedText, speedUpText, highSpeedText;
    public Text moveUpText, moveDownText, moveLeftText, moveRightText;
    public Text buildingText, weaponText, allyText, researchText;
    public GameObject controlGameObject;
    public Text controlText;
    /// <summary>
    /// keyEvent is the last GUI event OnGUI saw; ChangeKey reads its keyCode, so ChangeKey gives
    /// the intended result only when OnGUI calls it right after a key event.
    /// </summary>
    Event keyEvent;
    /// <summary>
    /// newKey is the captured key; its enum name, such as "W" or "Alpha1", is the text stored in
    /// PlayerPrefs and shown on the label.
    /// </summary>
    KeyCode newKey;
    /// <summary>
    /// StartAssignment sets waitForKey and OnGUI clears it on the first key event, so each
    /// assignment rebinds exactly one action.
    /// </summary>
    bool waitForKey;

    /// <summary>
    /// The tutorial flag is stored as an int, 1 for on and 0 for off, through the bool overloads of
    /// SetPref and CheckPref below.
    /// </summary>
    public const string TUTORIAL = "tutorial";
    public const string DIFFICULTY = "Difficulty";
    public Toggle tutorialOn;

    public GameObject keyManager;
    [SerializeField]
    KeyCode[] keys;
    /// <summary>
    /// keyType holds the action name given to StartAssignment; ChangeKey compares it with
    /// lowerCamel names such as "pause" or "moveUp", which differ from the PascalCase PlayerPrefs
    /// keys they map to.
    /// </summary>
    string keyType = string.Empty;
    bool proccessed = true;
    float waitTimer;
    float waitLength;
    // Start is called before the first frame update
    void Start()
    {
        //// 0:pause, 1: normal speed, 2:speed up, 3: high speed
        //// 4:moveUp, 5:moveDown, 6:moveLeft, 7:moveRight
        //// 8:build, 9:use, 10:ally, 11:research
        keys = new KeyCode[12];

        // CheckPref must run before SetTutorialUI. GetPref reads through GetInt, which returns 0
        // for a missing key, so on a first run the toggle would otherwise show the tutorial as
        // off.
        CheckPref(TUTORIAL, true);
        SetTutorialUI();
        // Loads the cursor texture from a Resources folder and sets its hotspot at the top-left
        // corner (0,0); ForceSoftware makes Unity draw the cursor itself.
        Cursor.SetCursor(UnityEngine.Resources.Load<Texture2D>("Sprites/cursor"), Vector2.zero, CursorMode.ForceSoftware);
        mainPanel.SetActive(true);
        // A stored volume is applied to the slider, the percent label and the music AudioSource. A
        // stored 0.5 shows as "50".
        if (PlayerPrefs.HasKey("MusicVolume")) // music sound
        {
            musicVolumeSlider.value = PlayerPrefs.GetFloat("MusicVolume");
            musicValue.text = 100 * (PlayerPrefs.GetFloat("MusicVolume")) + "";
            music.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("MusicVolume");
        }
        else
        {
            // On a first run the default reaches PlayerPrefs and the AudioSource but not the
            // slider or its label, which keep their scene values.
            PlayerPrefs.SetFloat("MusicVolume", 0.4f);
            music.GetComponent<AudioSource>().volume = 0.4f;
        }

        // The same pattern as music, but the default .5 is only stored. Sound-effect volume is
        // applied to an AudioSource only when changeSoundEffects runs.
        if (PlayerPrefs.HasKey("SoundEffectsVolume")) //sound effects
        {
            soundEffectSlider.value = PlayerPrefs.GetFloat("SoundEffectsVolume");
            soundEffectsValue.text = 100 * (PlayerPrefs.GetFloat("SoundEffectsVolume")) + "";
        }
        else
        {
            PlayerPrefs.SetFloat("SoundEffectsVolume", .5f);
        }

        // Both branches write 0, so Level3 is reset every time this menu starts, whether or not
        // the key existed.
        if (PlayerPrefs.HasKey("Level3"))
        {
            PlayerPrefs.SetInt("Level3", 0); //each time we open the game 
            //we want to check if level 3 was beaten in a run through 
        }
        else
        {
            PlayerPrefs.SetInt("Level3", 0);
        }

        // Difficulty is stored as an int; the slider is set from it, and the label shows the same
        // number.
        if (PlayerPrefs.HasKey(DIFFICULTY))
        {
            difficultySlider.value = PlayerPrefs.GetInt(DIFFICULTY);
            difficultyValue.text = PlayerPrefs.GetInt(DIFFICULTY) + "";
        }
        else
        { // initialize difficulty to be NORMAL
            PlayerPrefs.SetInt(DIFFICULTY, 0); // 0: Normal 1 : Hard 2 : Very Hard
        }

        // Enables the slider handlers now that Start has finished assigning slider values.
        play = true;

        // The grid setting is 1 for on and 0 for off. Without a stored value, 1 is written, but
        // yesGrid is left in its scene state.
        if (PlayerPrefs.HasKey("Grid"))// 1 is on 0 is off
        {
            if (PlayerPrefs.GetInt("Grid") == 1)
            {
                yesGrid.isOn = true;
            }
            else
            {
                yesGrid.isOn = false;
            }
        }
        else { PlayerPrefs.SetInt("Grid", 1); }

        // Both interaction toggles are set explicitly so only one shows as on, whether the value
        // comes from storage or from the default of 1 (left).
        if (PlayerPrefs.HasKey("Interaction"))  //1 is left, 0 is right
        {
            if (PlayerPrefs.GetInt("Interaction") == 1)
            {
                leftInteract.isOn = true;
                rightInteract.isOn = false;
            }
            else
            {
                leftInteract.isOn = false;
                rightInteract.isOn = true;
            }
        }
        else
        {
            PlayerPrefs.SetInt("Interaction", 1);
            leftInteract.isOn = true;
            rightInteract.isOn = false;
        }

        // Each binding block below follows the same rule: a stored key name is copied to its
        // label, and a missing one gets a default name written to PlayerPrefs while the label
        // keeps its scene text. For example, a first run stores "BackQuote" for Pause.
        if (PlayerPrefs.HasKey("Pause")) //quit pausing/resuming
        {
            pauseText.text = PlayerPrefs.GetString("Pause").ToString();
        }
        else
        {
            PlayerPrefs.SetString("Pause", "BackQuote");
        }

        if (PlayerPrefs.HasKey("NormalSpeed")) // normal speed
        {
            normalSpeedText.text = PlayerPrefs.GetString("NormalSpeed").ToString();
        }
        else
        {
            PlayerPrefs.SetString("NormalSpeed", "Alpha1");
        }

        if (PlayerPrefs.HasKey("SpeedUp")) //speed up
        {
            speedUpText.text = PlayerPrefs.GetString("SpeedUp").ToString();
        }
        else
        {
            PlayerPrefs.SetString("SpeedUp", "Alpha2");
        }

        if (PlayerPrefs.HasKey("HighSpeed"))  //high speed
        {
            highSpeedText.text = PlayerPrefs.GetString("HighSpeed").ToString();
        }
        else
        {
            PlayerPrefs.SetString("HighSpeed", "Alpha3");
        }

        if (PlayerPrefs.HasKey("MoveUp")) //move forward
        {
            moveUpText.text = PlayerPrefs.GetString("MoveUp").ToString();
        }
        else
        {
            PlayerPrefs.SetString("MoveUp", "W");
        }

        if (PlayerPrefs.HasKey("MoveDown")) //move backwards
        {
            moveDownText.text = PlayerPrefs.GetString("MoveDown").ToString();
        }
        else
        {
            PlayerPrefs.SetString("MoveDown", "S");
        }

        if (PlayerPrefs.HasKey("MoveLeft")) //move left
        {
            moveLeftText.text = PlayerPrefs.GetString("MoveLeft").ToString();
        }
        else
        {
            PlayerPrefs.SetString("MoveLeft", "A");
        }

        if (PlayerPrefs.HasKey("MoveRight")) //move right
        {
            moveRightText.text = PlayerPrefs.GetString("MoveRight").ToString();
        }
        else
        {
            PlayerPrefs.SetString("MoveRight", "D");
        }

        if (PlayerPrefs.HasKey("Building")) //building
        {
            buildingText.text = PlayerPrefs.GetString("Building").ToString();
        }
        else
        {
            PlayerPrefs.SetString("Building", "B");
        }

        if (PlayerPrefs.HasKey("Weapon")) // weapons
        {
            weaponText.text = PlayerPrefs.GetString("Weapon").ToString();
        }
        else
        {
            PlayerPrefs.SetString("Weapon", "V");
        }

        if (PlayerPrefs.HasKey("Ally")) // allies
        {
            allyText.text = PlayerPrefs.GetString("Ally").ToString();
        }
        else
        {
            PlayerPrefs.SetString("Ally", "N");
        }

        if (PlayerPrefs.HasKey("Research")) // research
        {
            researchText.text = PlayerPrefs.GetString("Research").ToString();
        }
        else
        {
            PlayerPrefs.SetString("Research", "C");
        }

        // Save flushes every default written above to disk in one call. The parses below then turn
        // each stored name back into a KeyCode, for example "Alpha1" into KeyCode.Alpha1;
        // Enum.Parse throws if a stored string is not a KeyCode name.
        PlayerPrefs.Save();

        // races through all the keys and sets the
        // asscociated key code to the key array
        keys[0] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Pause").ToString());
        keys[1] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("NormalSpeed").ToString());
        keys[2] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("SpeedUp").ToString());
        keys[3] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("HighSpeed").ToString());

        keys[4] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("MoveUp").ToString());
        keys[5] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("MoveDown").ToString());
        keys[6] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("MoveLeft").ToString());
        keys[7] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("MoveRight").ToString());

        keys[8] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Building").ToString());
        keys[9] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Weapon").ToString());
        keys[10] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Ally").ToString());
        keys[11] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Research").ToString());

        // activates the key manager 
        keyManager.SetActive(true);
    }

    public void ChangeDificulty()
    {

    }

    /// <summary>
    /// Stores the toggle state as 1 or 0 without calling Save; it reaches disk on a later Save or
    /// when Unity saves PlayerPrefs on quit.
    /// </summary>
    public void SetTutorialPref()
    {
        if(tutorialOn.isOn)
        {
            SetPref(TUTORIAL, true);
        }
        else
        {
            SetPref(TUTORIAL, false);
        }
    }

    /// <summary>
    /// Shows the stored tutorial flag on the toggle; any non-zero value counts as on.
    /// </summary>
    public void SetTutorialUI()
    {
        if (GetPref(TUTORIAL))
        {
            tutorialOn.isOn = true;
        }
        else
        {
            tutorialOn.isOn = false;
        }
    }

    /// <summary>
    /// With the tutorial on, the game starts at the "cutscene-arrive" scene; otherwise it goes
    /// straight to "Loading".
    /// </summary>
    public void StartGame()
    {
        if(GetPref(TUTORIAL))
        {
            SceneManager.LoadScene("cutscene-arrive");
        }
        else
        {
            SceneManager.LoadScene("Loading");
        }
    }

    public void QuitGame()
    {
        Application.Quit(); // ignore this, this doesn't work bc its only run on the build
    }

    /// <summary>
    /// Hides the main panel and shows settings; ToggleKeysPanel also calls this when it returns
    /// from the key panel.
    /// </summary>
    public void OpenSettings() //go to settings
    {
        mainPanel.SetActive(false);
        settingsPanel.SetActive(true);
    }
    public void HideSettingsPanel() // exit settings
    {
        settingsPanel.SetActive(false);
        mainPanel.SetActive(true);
    }

    /// <summary>
    /// Unlike the other slider handlers, this one has no play check, so it stores, saves and
    /// applies the volume whenever it is called. A value of 0.25 shows as "25".
    /// </summary>
    public void changeMusicVolume()
    {
        float value = musicVolumeSlider.value;
        musicValue.text = 100 * value + "";
        PlayerPrefs.SetFloat("MusicVolume", value);
        PlayerPrefs.Save();
        music.GetComponent<AudioSource>().volume = value;
    }

    /// <summary>
    /// After storing the value, plays this object's own AudioSource at the new volume as an audible
    /// preview.
    /// </summary>
    public void changeSoundEffects()
    {
        if (play)
        {
            float value = soundEffectSlider.value;
            soundEffectsValue.text = 100 * value + "";
            PlayerPrefs.SetFloat("SoundEffectsVolume", value);
            PlayerPrefs.Save();
            GetComponent<AudioSource>().volume = value;
            GetComponent<AudioSource>().Play();  // lets you preview the sound effect volume
                                                 // so people can see how loud it is without entering game
        }
    }

    /// <summary>
    /// The cast truncates the slider value, so 1.7 is stored as 1; with whole-number sliders the
    /// value is already exact.
    /// </summary>
    public void ChangeDifficulty()
    {
        if (play)
        {
            int value = (int)difficultySlider.value;
            difficultyValue.text = value + "";
            PlayerPrefs.SetInt(DIFFICULTY, value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Stores the grid choice as 1 when yesGrid is on and 0 otherwise, then saves.
    /// </summary>
    public void toggleGrid()
    {
        if (yesGrid.isOn)
        {
            PlayerPrefs.SetInt("Grid", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Grid", 0);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Only leftInteract is read: 1 when it is on and 0 otherwise, so the right toggle's state is
    /// implied.
    /// </summary>
    public void toggleInteraction()
    {
        if (leftInteract.isOn)
        {
            PlayerPrefs.SetInt("Interaction", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Interaction", 0);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Maps keyType to its PlayerPrefs key and label, stores the key name and shows it. An
    /// unmatched keyType changes neither prefs nor labels, but the calls at the end still run.
    /// </summary>
    public void ChangeKey()
    {
        if(keyType == "pause")
        {
            PlayerPrefs.SetString("Pause", newKey.ToString());
            pauseText.text = newKey.ToString();
        }
        else if(keyType == "normalSpeed")
        {
            PlayerPrefs.SetString("NormalSpeed", newKey.ToString());
            normalSpeedText.text = newKey.ToString();
        }
        else if (keyType == "speedUp")
        {
            PlayerPrefs.SetString("SpeedUp", newKey.ToString());
            speedUpText.text = newKey.ToString();
        }
        else if (keyType == "highSpeed")
        {
            PlayerPrefs.SetString("HighSpeed", newKey.ToString());
            highSpeedText.text = newKey.ToString();
        }
        else if (keyType == "moveUp")
        {
            PlayerPrefs.SetString("MoveUp", newKey.ToString());
            moveUpText.text = newKey.ToString();
        }
        else if (keyType == "moveDown")
        {
            PlayerPrefs.SetString("MoveDown", newKey.ToString());
            moveDownText.text = newKey.ToString();
        }
        else if (keyType == "moveLeft")
        {
            PlayerPrefs.SetString("MoveLeft", newKey.ToString());
            moveLeftText.text = newKey.ToString();
        }
        else if (keyType == "moveRight")
        {
            PlayerPrefs.SetString("MoveRight", newKey.ToString());
            moveRightText.text = newKey.ToString();
        }
        else if (keyType == "building")
        {
            PlayerPrefs.SetString("Building", newKey.ToString());
            buildingText.text = newKey.ToString();
        }
        else if (keyType == "weapon")
        {
            PlayerPrefs.SetString("Weapon", newKey.ToString());
            weaponText.text = newKey.ToString();
        }
        else if (keyType == "ally")
        {
            PlayerPrefs.SetString("Ally", newKey.ToString());
            allyText.text = newKey.ToString();
        }
        else if (keyType == "research")
        {
            PlayerPrefs.SetString("Research", newKey.ToString());
            researchText.text = newKey.ToString();
        }
        // KeyManager gets the action name and the pressed code. ChangeKeyArray then rereads all
        // twelve bindings, so keys matches PlayerPrefs again.
        KeyManager.Instance.ChangeKeys(keyType, keyEvent.keyCode);
        ChangeKeyArray();
    }

    // catches the key the player presses after a key button
    void OnGUI()
    {
        // OnGUI can run several times per frame, once per GUI event. Only a key event arriving
        // while waitForKey is set starts a rebind, and waitForKey is cleared before ChangeKey so
        // later events are ignored.
        keyEvent = Event.current;
        if (waitForKey && keyEvent.isKey)
        {
            newKey = keyEvent.keyCode;
            waitForKey = false;
            ChangeKey();
        }
    }

    // this function is called when a key button is pressed
    // it starts waiting for the user to tell the game what
    // key they want.
    public void StartAssignment(string type)
    {
        // Called by a key button with its action name. The next key event caught by OnGUI is
        // assigned to that action.
        keyType = type;
        waitForKey = true;
        waitLength = -1;
    }

    // this function updates the key array
    // with the current keys chosen for
    // whichever functions.
    void ChangeKeyArray()
    {
        // Rebuilds every entry from PlayerPrefs rather than just the changed one, using the same
        // index order as Start.
        keys[0] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Pause").ToString());
        keys[1] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("NormalSpeed").ToString());
        keys[2] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("SpeedUp").ToString());
        keys[3] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("HighSpeed").ToString());

        keys[4] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("MoveUp").ToString());
        keys[5] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("MoveDown").ToString());
        keys[6] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("MoveLeft").ToString());
        keys[7] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("MoveRight").ToString());

        keys[8] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Building").ToString());
        keys[9] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Weapon").ToString());
        keys[10] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Ally").ToString());
        keys[11] = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Research").ToString());
    }

    // toggle between the keys panel and the settings
    // panel using the toggle settings panel button
    public void ToggleKeysPanel()
    {
        // Hiding the key panel goes back through OpenSettings, which also hides mainPanel. Showing
        // it hides only settingsPanel.
        if(keyPanel.active)
        {
            keyPanel.SetActive(false);
            OpenSettings();
        }
        else
        {
            keyPanel.SetActive(true);
            settingsPanel.SetActive(false);
        }
    }

    // Settings methods for the preferences. Used by Key Manager and
    // Level Manager to save and restore values.
    public void SetPref (string key, int value)
    {
        // The SetPref overloads write to PlayerPrefs without saving; callers decide when to call
        // Save.
        PlayerPrefs.SetInt(key, value);
    }

    public void SetPref (string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public void SetPref(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public void SetPref(string key, bool value)
    {
        // Stores true as 1 and false as 0, the same encoding GetPref decodes.
        PlayerPrefs.SetInt(key, Convert.ToInt32(value));
    }

    /// <summary>
    /// The CheckPref overloads write only when the key is absent, so they set a default without
    /// overwriting a stored value.
    /// </summary>
    public void CheckPref(string key, int value)
    {
        if(!PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetInt(key, value);
        }
    }

    public void CheckPref(string key, string value)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetString(key, value);
        }
    }

    public void CheckPref(string key, float value)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetFloat(key, value);
        }
    }

    public void CheckPref(string key, bool value)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetInt(key, Convert.ToInt32(value));
        }
    }

    /// <summary>
    /// Any non-zero int reads as true. A missing key yields 0 from GetInt and so reads as false.
    /// </summary>
    public bool GetPref(string key)
    {
        int result = PlayerPrefs.GetInt(key);
        return Convert.ToBoolean(result);
    }
}
