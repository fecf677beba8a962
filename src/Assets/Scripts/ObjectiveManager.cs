/*
 * Controls which menus the player can use during objectives. On Start, building-menu entries are
 * hidden while the tutorial preference is non-zero, and the weapon, ally and research buttons are
 * disabled. Each Open method then enables one button and sets its public flag.
 */
using UnityEngine;
using UnityEngine.UI;


public class ObjectiveManager : Singleton<ObjectiveManager>
{
    [SerializeField] GameObject[] buildingMenuSprites;
    [SerializeField] Button weaponMenuButton, allyMenuButton, researchMenuButton;
    public bool researchMenuOpen;
    public bool weaponMenuOpen;
    public bool allyMenuOpen;


    // objective texts
    public Text ObjectiveText,RewardText;


    void Start()
    {
        // Reads the same "tutorial" key that the main menu stores as 1 or 0.
        if(PlayerPrefs.GetInt("tutorial") != 0)
        {
            ToggleBUildingsInBuildingMenu(false);
        }
        weaponMenuButton.interactable = false;
        allyMenuButton.interactable = false;
        researchMenuButton.interactable = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Turns every building-menu sprite on or off together.
    /// </summary>
    public void ToggleBUildingsInBuildingMenu(bool value)
    {
        for(int i = 0; i < buildingMenuSprites.Length; i++)
        {
            buildingMenuSprites[i].SetActive(value);
        }
    }

    /// <summary>
    /// The Open methods never reset their flags here, so once unlocked a menu stays unlocked.
    /// </summary>
    public void OpenWeaponMenu()
    {
        weaponMenuOpen = true;
        weaponMenuButton.interactable = true;
    }
    public void OpenAllyMenu()
    {
        allyMenuOpen = true;
        allyMenuButton.interactable = true;
    }
    public void OpenResearchMenu()
    {
        researchMenuOpen = true;
        researchMenuButton.interactable = true;
    }
}
