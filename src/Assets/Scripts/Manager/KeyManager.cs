/*
 * Holds the player's key bindings and turns key presses into game-speed changes and menu toggles.
 * Start parses each binding by name from PlayerPrefs. Update polls the keys only while ready is
 * true. ChangeKeys rewrites a binding only while ready is false, so rebinding and play never
 * overlap. Select and Interact are not stored as keys: both follow the Interaction preference, and
 * they always name opposite mouse buttons.
 */
using UnityEngine;

public class KeyManager : Singleton<KeyManager>
{

    /// <summary>
    /// Backing fields for the rebindable keys. Start fills them from PlayerPrefs and ChangeKeys
    /// overwrites them.
    /// </summary>
    private KeyCode pause;

    private KeyCode normalSpeed;

    private KeyCode speedUp;

    private KeyCode highSpeed;


    private KeyCode moveUp;

    private KeyCode moveDown;

    private KeyCode moveLeft;

    private KeyCode moveRight;

    private KeyCode building;

    private KeyCode weapons;

    private KeyCode allies;

    private KeyCode research;

    /// <summary>
    /// Switches between two modes. While true, Update polls the bindings and ChangeKeys ignores
    /// every request. While false, no binding fires but rebinding is accepted.
    /// </summary>
    public bool ready;

    /// <summary>
    /// Re-read from PlayerPrefs on every access. An Interaction value of 1 maps Select to Mouse0.
    /// Any other value, including an unset key, which reads as 0, maps it to Mouse1.
    /// </summary>
    public KeyCode Select 
    {
        get {
            if (PlayerPrefs.GetInt("Interaction") == 1)
                return KeyCode.Mouse0;
            else
                return KeyCode.Mouse1;
        }
    }

    public KeyCode Pause
    {
        get
        {
            return pause;
        }

        set
        {
            pause = value;
        }
    }

    public  KeyCode NormalSpeed
    {
        get
        {
            return normalSpeed;
        }

        set
        {
            normalSpeed = value;
        }
    }

    public  KeyCode SpeedUp
    {
        get
        {
            return speedUp;
        }

        set
        {
            speedUp = value;
        }
    }

    public  KeyCode HighSpeedUp
    {
        get
        {
            return highSpeed;
        }

        set
        {
            highSpeed = value;
        }
    }

    /// <summary>
    /// Always the mouse button that Select does not use, so swapping the Interaction preference
    /// swaps the two roles together.
    /// </summary>
    public KeyCode Interact {
        get {
            if (PlayerPrefs.GetInt("Interaction") == 1)
                return KeyCode.Mouse1;
            else
                return KeyCode.Mouse0;
        }
    }

    public  KeyCode MoveUp
    {
        get
        {
            return moveUp;
        }

        set
        {
            moveUp = value;
        }
    }

    public  KeyCode MoveDown
    {
        get
        {
            return moveDown;
        }

        set
        {
            moveDown = value;
        }
    }

    public  KeyCode MoveLeft
    {
        get
        {
            return moveLeft;
        }

        set
        {
            moveLeft = value;
        }
    }

    public  KeyCode MoveRight
    {
        get
        {
            return moveRight;
        }

        set
        {
            moveRight = value;
        }
    }

    public  KeyCode Building
    {
        get
        {
            return building;
        }

        set
        {
            building = value;
        }
    }

    public  KeyCode Weapons
    {
        get
        {
            return weapons;
        }

        set
        {
            weapons = value;
        }
    }

    public  KeyCode Allies
    {
        get
        {
            return allies;
        }

        set
        {
            allies = value;
        }
    }

    public  KeyCode Research
    {
        get
        {
            return research;
        }

        set
        {
            research = value;
        }
    }

    /// <summary>
    /// Each stored string must be a KeyCode name, as ChangeKeys writes with ToString, because
    /// Enum.Parse throws on any other text. The PlayerPrefs keys here must match the ones
    /// ChangeKeys writes; for example, Weapons is stored under "Weapon" and Allies under "Ally".
    /// </summary>
    void Start()
    {
        Pause = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Pause").ToString());
        NormalSpeed = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("NormalSpeed").ToString());
        SpeedUp = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("SpeedUp").ToString());
        HighSpeedUp = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("HighSpeed").ToString());

        MoveUp = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("MoveUp").ToString());
        MoveDown = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("MoveDown").ToString());
        MoveLeft = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("MoveLeft").ToString());
        MoveRight = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("MoveRight").ToString());
        Building = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Building").ToString());
        Weapons = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Weapon").ToString());
        Allies = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Ally").ToString());
        Research = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Research").ToString());
    }
    void Update()
    {
        // No binding fires while the cheatBlur object is active, even when ready is true.
        if (ready && !Singleton<InterfaceManager>.Instance.cheatBlur.active)
        {
            CheckSpeed();
            CheckButton();
        }
    }

    /// <summary>
    /// Maps the four speed keys to GameSpeed 0, 1, 2 and 3. Because of the else-if chain, only the
    /// first matching key in a frame counts: pressing Pause and SpeedUp together gives 0. The ready
    /// checks repeat the guard already applied in Update.
    /// </summary>
    void CheckSpeed()
    {
        if (Input.GetKeyDown(Pause) && ready)
        {
            Singleton<GameManager>.Instance.GameSpeed = 0;
        }
        else if (Input.GetKeyDown(NormalSpeed) && ready)
        {
            Singleton<GameManager>.Instance.GameSpeed = 1;
        }
        else if (Input.GetKeyDown(SpeedUp) && ready)
        {
            Singleton<GameManager>.Instance.GameSpeed = 2;
        }
        else if (Input.GetKeyDown(HighSpeedUp) && ready)
        {
            Singleton<GameManager>.Instance.GameSpeed = 3;
        }
    }


    /// <summary>
    /// Building always toggles. Weapon, ally and research keys work only after ObjectiveManager has
    /// set the matching open flag. Only the first match per frame acts, so if Building and Weapons
    /// share a key, that key never toggles the weapon menu.
    /// </summary>
    void CheckButton()
    {
        if (Input.GetKeyDown(Singleton<KeyManager>.Instance.Building))
        {
            Singleton<InterfaceManager>.Instance.ToggleBuilding();
        }
        else if (Input.GetKeyDown(Singleton<KeyManager>.Instance.Weapons) && Singleton<ObjectiveManager>.Instance.weaponMenuOpen)
        {
            Singleton<InterfaceManager>.Instance.ToggleWeapon();
        }
        else if (Input.GetKeyDown(Singleton<KeyManager>.Instance.Allies) && Singleton<ObjectiveManager>.Instance.allyMenuOpen)
        {
            Singleton<InterfaceManager>.Instance.ToggleAlly();
        }
        else if (Input.GetKeyDown(Singleton<KeyManager>.Instance.Research) && Singleton<ObjectiveManager>.Instance.researchMenuOpen)
        {
            Singleton<InterfaceManager>.Instance.OpenResearchWindow();
        }
    }


    /// <summary>
    /// type is a lower-case name such as "pause", "weapon" or "ally". Each branch stores the
    /// KeyCode name under its PlayerPrefs key and updates the live binding. An unknown type, or any
    /// call while ready is true, leaves every binding unchanged, but Save still runs.
    /// </summary>
    public void ChangeKeys(string type, KeyCode keycode)
    {
        if (type == "pause" && !ready)
        {
            PlayerPrefs.SetString("Pause", keycode.ToString());
            Pause = keycode;
        }
        else if (type == "normalSpeed" && !ready)
        {
            PlayerPrefs.SetString("NormalSpeed", keycode.ToString());
            NormalSpeed = keycode;
        }
        else if (type == "speedUp" && !ready)
        {
            PlayerPrefs.SetString("SpeedUp", keycode.ToString());
            SpeedUp = keycode;
        }
        else if (type == "highSpeed" && !ready)
        {
            PlayerPrefs.SetString("HighSpeed", keycode.ToString());
            HighSpeedUp = keycode;
        }
        else if (type == "moveUp" && !ready)
        {
            PlayerPrefs.SetString("MoveUp", keycode.ToString());
            MoveUp = keycode;
        }
        else if (type == "moveDown" && !ready)
        {
            PlayerPrefs.SetString("MoveDown", keycode.ToString());
            MoveDown = keycode;
        }
        else if (type == "moveLeft" && !ready)
        {
            PlayerPrefs.SetString("MoveLeft", keycode.ToString());
            MoveLeft= keycode;
        }
        else if (type == "moveRight" && !ready)
        {
            PlayerPrefs.SetString("MoveRight", keycode.ToString());
            MoveRight = keycode;
        }
        else if (type == "building" && !ready)
        {
            PlayerPrefs.SetString("Building", keycode.ToString());
            Building = keycode;
        }
        else if (type == "weapon" && !ready)
        {
            PlayerPrefs.SetString("Weapon", keycode.ToString());
            Weapons= keycode;
        }
        else if (type == "ally" && !ready)
        {
            PlayerPrefs.SetString("Ally", keycode.ToString());
            Allies = keycode;
        }
        else if (type == "research" && !ready)
        {
            PlayerPrefs.SetString("Research", keycode.ToString());
            Research = keycode;
        }

        // Writes the preferences to disk so a new binding survives a restart.
        PlayerPrefs.Save();
    }
}
