/*
 * Drives one build-menu button gated by research and by how many of its building type already
 * exist. Research state comes from GameManager.UpgradeKeys indexed by an UpgradeTokens value, and
 * NewUpgrade refreshes the sprite whenever the ResearchComplete event fires, with the subscription
 * removed in OnDestroy. Update re-decides the sprite and interactable flag every frame for huts,
 * watch towers and ally turrets, so for those types its result replaces whatever CheckResearched
 * or NewUpgrade set. CheckResearched and DisplayMax explain a refusal with InterfaceManager error
 * messages.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildingUnlockButtonScript : MonoBehaviour
{
    [SerializeField]
    private Button builingButton;

    [SerializeField]
    private Image builingImage;

    [SerializeField]
    private Sprite unlockedSprite;

    [SerializeField]
    private Sprite lockedSprite;

    [SerializeField]
    private UpgradeTokens myUpgradeToken;

    public BuildingType myBuilding;
    
    public int MaxOccurances;
    
    private void Start()
    {
        GameManager.ResearchComplete += NewUpgrade;
    }

    public void CheckResearched(BuildingButtonSelector building)
    {
        // Uses this button's own myUpgradeToken; on success hands the selector to
        // GameManager.PickBuiding and shows the unlocked sprite.
        if (Singleton<GameManager>.Instance.UpgradeKeys[(int)myUpgradeToken])
        {
            Singleton<GameManager>.Instance.PickBuiding(building);
            builingImage.sprite = unlockedSprite;
        }
        else
        {
            Singleton<InterfaceManager>.Instance.DisplayErrorMessage("You have not unlocked this yet", 2);
        }
    }

    public void NewUpgrade()
    {
        if (Singleton<GameManager>.Instance.UpgradeKeys[(int)myUpgradeToken])
        {
            builingImage.sprite = unlockedSprite;
        }
        else
        {
            builingImage.sprite = lockedSprite;
        }
    }

    private void OnDestroy()
    {
        GameManager.ResearchComplete -= NewUpgrade;
    }

    private void Update()
    {
        // Building types without a case here keep the button state set by CheckResearched and
        // NewUpgrade.
        switch(myBuilding)
        {
            case BuildingType.Hut:
                // Huts depend only on the count, with no research check; the button stays usable
                // while the count is below MaxOccurances, e.g. 0 huts with a maximum of 1 enables
                // it and 1 hut disables it.
                if(Singleton<GameManager>.Instance.numberOfHut < MaxOccurances)
                {
                    builingButton.interactable = true;
                    builingImage.sprite = unlockedSprite;
                }
                else
                {
                    builingImage.sprite = lockedSprite;
                    builingButton.interactable = false;
                }
                break;
            case BuildingType.WatchTower:
                // Watch towers and ally turrets check their own fixed token, not myUpgradeToken,
                // and need both a free slot and the research.
                if(Singleton<GameManager>.Instance.numberOfWatchTowers < MaxOccurances && Singleton<GameManager>.Instance.UpgradeKeys[(int)UpgradeTokens.WatchTower])
                {
                    builingButton.interactable = true;
                    builingImage.sprite = unlockedSprite;
                }
                else
                {
                    builingImage.sprite = lockedSprite;
                    builingButton.interactable = false;
                }
                break;
            case BuildingType.AllyTurret:
                if(Singleton<GameManager>.Instance.numberOfAllyTurret < MaxOccurances && Singleton<GameManager>.Instance.UpgradeKeys[(int)UpgradeTokens.AllyTurret])
                {
                    builingButton.interactable = true;
                    builingImage.sprite = unlockedSprite;
                }
                else
                {
                    builingImage.sprite = lockedSprite;
                    builingButton.interactable = false;
                }
                break;
        }
    }

    public void DisplayMax()
    {
        if(myBuilding == BuildingType.Hut)
        {
            if(Singleton<GameManager>.Instance.numberOfHut >= MaxOccurances)
            {
                Singleton<InterfaceManager>.Instance.DisplayErrorMessage("<size='22'>You can not have more than one hut</size>", 3);
            }
        }
        else if(myBuilding == BuildingType.WatchTower)
        {
            if (Singleton<GameManager>.Instance.numberOfWatchTowers >= MaxOccurances)
            {
                Singleton<InterfaceManager>.Instance.DisplayErrorMessage("<size='22'>You can not have more than one watch tower</size>", 3);
            }
            // Both checks run, so a building that is at its maximum and not yet researched
            // triggers two error messages in a row.
            if (!Singleton<GameManager>.Instance.UpgradeKeys[(int)UpgradeTokens.WatchTower])
            {
                Singleton<InterfaceManager>.Instance.DisplayErrorMessage("You have not unlocked this yet", 2);
            }
        }
        else if (myBuilding == BuildingType.AllyTurret)
        {
            if (Singleton<GameManager>.Instance.numberOfAllyTurret >= MaxOccurances)
            {
                Singleton<InterfaceManager>.Instance.DisplayErrorMessage("<size='22'>You do not have enough allies to man the turret</size>", 3);
            }
            if (!Singleton<GameManager>.Instance.UpgradeKeys[(int)UpgradeTokens.AllyTurret])
            {
                Singleton<InterfaceManager>.Instance.DisplayErrorMessage("You have not unlocked this yet", 2);
            }
        }
    }
}
