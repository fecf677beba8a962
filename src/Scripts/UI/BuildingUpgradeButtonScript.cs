/*
 * Single upgrade button that shows the cost of upgrading whichever building was last passed to
 * SelectBuilding and starts the upgrade on request. Update does nothing until a building is
 * selected, then every frame writes upgradeCost into the four cost labels, reddens each one the
 * player cannot cover, and whitens the button only when the building's research token is unlocked.
 * CheckUpgrade refuses while the building is animating, which DropOff sets once the upgrade cost
 * has been fully delivered.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildingUpgradeButtonScript : Singleton<BuildingUpgradeButtonScript>
{
    [SerializeField]
    private Image buttonSprite;

    private BuildingsSuperClass selectedBuilding;

    [SerializeField]
    private Text[] resourceCost;

    [SerializeField]
    private GameObject[] resourceText;

    void Start()
    {
        // Stays grey until Update sees a selected building whose research is unlocked.
        buttonSprite.color = Color.grey;
    }


    // Update is called once per frame
    void Update()
    {
        if(selectedBuilding != null)
        {
            Resources current = Singleton<GameManager>.Instance.CurrentResources;

            // Labels 0 to 3 show Wood, Stone, Planks and Coconuts, so resourceCost needs four
            // entries in that order.
            resourceCost[0].text = selectedBuilding.upgradeCost.Wood.ToString();
            resourceCost[1].text = selectedBuilding.upgradeCost.Stone.ToString();
            resourceCost[2].text = selectedBuilding.upgradeCost.Planks.ToString();
            resourceCost[3].text = selectedBuilding.upgradeCost.Coconuts.ToString();

            if(selectedBuilding.upgradeCost.Wood > current.Wood)
            {
                resourceCost[0].color = new Color(0.37f, 0f, 0f);
            }
            else
            {
                resourceCost[0].color = Color.white;
            }

            if(selectedBuilding.upgradeCost.Stone > current.Stone)
            {
                resourceCost[1].color = new Color(0.37f, 0f, 0f);
            }
            else
            {
                resourceCost[1].color = Color.white;
            }

            if(selectedBuilding.upgradeCost.Planks > current.Planks)
            {
                resourceCost[2].color = new Color(0.37f, 0f, 0f);
            }
            else
            {
                resourceCost[2].color = Color.white;
            }

            if(selectedBuilding.upgradeCost.Coconuts > current.Coconuts)
            {
                resourceCost[3].color = new Color(0.37f, 0f, 0f);
            }
            else
            {
                resourceCost[3].color = Color.white;
            }


            if(Singleton<GameManager>.Instance.UpgradeKeys[(int)selectedBuilding.myToken])
            {
                buttonSprite.color = Color.white;
            }
            else
            {
                buttonSprite.color = Color.grey;
            }
        }
    }

    public void SelectBuilding(BuildingsSuperClass selectedBld)
    {
        selectedBuilding = selectedBld;
    }

    public void CheckUpgrade()
    {
        // Needs SelectBuilding to have been called first; with no building selected,
        // selectedBuilding is null here.
        if (selectedBuilding.animating)
        {
            Singleton<InterfaceManager>.Instance.DisplayErrorMessage("You cannot upgrade the building at this point", 3);
        }
        else
        {
            if (Singleton<GameManager>.Instance.UpgradeKeys[(int)selectedBuilding.myToken])
            {
                Singleton<GameManager>.Instance.UpgradeBuiilding(selectedBuilding);
            }
            else
            {
                Singleton<InterfaceManager>.Instance.DisplayErrorMessage("You have not unlocked this yet", 3);
            }
        }
    }

    private void OnEnable()
    {
        // Re-shows every cost label object each time the component is enabled.
        for(int i = 0; i < resourceText.Length; i++)
        {
            resourceText[i].SetActive(true);
        }
    }
}
