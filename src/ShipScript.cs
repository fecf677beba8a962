/*
 * Shows the ship's upgrade stage and the resource costs of its three levels. OnEnable hides the
 * sprite and takes the cost text arrays and checkboxes from InterfaceManager. SetUp blocks the
 * tiles under the ship. SwapSprite reveals a level's sprite and ticks its checkbox. UpdatePrice
 * fills each level's cost texts and tints any cost the player cannot cover. OnEnable must run
 * before SwapSprite or UpdatePrice, because both read the arrays it copies in.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShipScript : Singleton<ShipScript>
{
    //Ship sprites
    [SerializeField]
    private Sprite[] shipSprites;

    //Image showing the current state of the ship
    [SerializeField]
    private SpriteRenderer shipImage;

    //All ship costs in text object lists
    Text[] shipLevel1Cost;
    Text[] shipLevel2Cost;
    Text[] shipLevel3Cost;

    //Checkboxes next to the images in the UI
    GameObject[] ShipCheckBoxes;

    //The index of the current ship level
    private int currentIndex;

    private void OnEnable()
    {
        // Alpha 0 keeps the ship invisible until the first SwapSprite sets it to opaque white.
        shipImage.color = new Color32(0, 0, 0, 0);

        //Referencing from InterfaceManager
        shipLevel1Cost = Singleton<InterfaceManager>.Instance.shipCostLevel1;
        shipLevel2Cost = Singleton<InterfaceManager>.Instance.shipCostLevel2;
        shipLevel3Cost = Singleton<InterfaceManager>.Instance.shipCostLevel3;
        ShipCheckBoxes = Singleton<InterfaceManager>.Instance.shipCheckBoxes;
    }
    //Points ship base on grid
    public void SetUp(Point gridPos)
    {
        // Marks a 6×3 block unwalkable, with gridPos giving the lowest X and the highest Y. For
        // gridPos (10, 20), columns 10–15 and rows 18–20 are blocked, all inclusive.
        Point lowerLeft = new Point(gridPos.X, gridPos.Y - 2);
        Point upperRight = new Point(gridPos.X + 5, gridPos.Y);

        for (int i = lowerLeft.X; i <= upperRight.X; i++)
        {
            for (int j = lowerLeft.Y; j <= upperRight.Y; j++)
            {
                Singleton<LevelManager>.Instance.Tiles[new Point(i, j)].walkable = false;
            }
        }
    }

    //Swaps sprite to the the current index
    public void SwapSprite(int index)
    {
        shipImage.color = new Color32(255, 255, 255, 255);
        shipImage.sprite = shipSprites[index];
        currentIndex = index;
        ShipCheckBoxes[index].SetActive(true);
        // RemoveCheckBoxAnimation reads currentIndex one second later, so it acts on whichever
        // level was swapped most recently.
        Invoke("RemoveCheckBoxAnimation", 1f);
    }

    public void RemoveCheckBoxAnimation()
    {
        ShipCheckBoxes[currentIndex].GetComponent<Animator>().enabled = false;
    }

    public void UpdatePrice(ConstructionScript currentShipStatus)
    {
        ShowStats(shipLevel1Cost, currentShipStatus.firstCost);
        ShowStats(shipLevel2Cost, currentShipStatus.secondCost);
        ShowStats(shipLevel3Cost, currentShipStatus.thirdCost);
    }

    //Sets the text and color of all costs in the UI
    public void ShowStats(Text[] textArray, Resources shipCost)
    {
        // Each array must hold at least four texts, in the order wood, stone, planks, coconuts.
        textArray[0].text = shipCost.Wood.ToString();
        textArray[1].text = shipCost.Stone.ToString();
        textArray[2].text = shipCost.Planks.ToString();
        textArray[3].text = shipCost.Coconuts.ToString();

        Resources playerRes = Singleton<GameManager>.Instance.CurrentResources;

        // A cost above the player's current stock turns dark red (95/255, 0, 0); an equal or lower
        // cost stays white.
        if (shipCost.Wood > playerRes.Wood)
        {
            textArray[0].color = new Color(95f / 255f, 0, 0);
        }
        else
        {
            textArray[0].color = Color.white;
        }
        if (shipCost.Stone > playerRes.Stone)
        {
            textArray[1].color = new Color(95f / 255f, 0, 0);
        }
        else
        {
            textArray[1].color = Color.white;
        }
        if (shipCost.Planks > playerRes.Planks)
        {
            textArray[2].color = new Color(95f / 255f, 0, 0);
        }
        else
        {
            textArray[2].color = Color.white;
        }
        if (shipCost.Coconuts > playerRes.Coconuts)
        {
            textArray[3].color = new Color(95f / 255f, 0, 0);
        }
        else
        {
            textArray[3].color = Color.white;
        }
    }
}
