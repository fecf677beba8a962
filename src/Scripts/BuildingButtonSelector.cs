/*
 * Holds the data for one building choice in the build menu and keeps its four price labels in step
 * with the player's stock. Start copies priceInt into the labels and packs it into Price once,
 * then Update recolours each label every frame against GameManager's current resources. Index 0 is
 * compared with Wood, 1 with Stone, 2 with Planks and 3 with Coconuts, so both arrays need at
 * least four entries in that order.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildingButtonSelector : MonoBehaviour
{
    [SerializeField]
    private GameObject buildingPrefab;
    [SerializeField]
    private GameObject constructionPrefab;
    [SerializeField]
    private Sprite sprite;
    public int[] priceInt;
    [SerializeField] private Text[] priceText;
    public Sprite[] sprites;

    public string[] upgradeText;

    public string buildingName;
    public string information;
    public string wittyComment;

    public BuildingType myType;

    public int xLow;
    public int yLow;
    public int xUp;
    public int yUp;


    public bool isTrap;

    /// <summary>
    /// Set only in Start, so later changes to priceInt leave Price unchanged.
    /// </summary>
    public Resources Price { get; set; }

    private void Start()
    {
        priceText[0].text = priceInt[0].ToString();
        priceText[1].text = priceInt[1].ToString();
        priceText[2].text = priceInt[2].ToString();
        priceText[3].text = priceInt[3].ToString();


        Price = new Resources(priceInt[0], priceInt[1], priceInt[2], priceInt[3]);
    }
    public Sprite Sprite
    {
        get
        {
            return sprite;
        }
    }

    public GameObject ConstructionPrefab
    {
        get
        {
            return constructionPrefab;
        }
    }

    public GameObject BuildingPrefab
    {
        get
        {
            return buildingPrefab;
        }
    }

    void Update()
    {
        // A label turns dark red (0.37, 0, 0) when its price is above the stock and white
        // otherwise; a price equal to the stock counts as affordable, e.g. 5 wood needed with 5
        // held shows white.
        if(priceInt[0] > Singleton<GameManager>.Instance.CurrentResources.Wood)
        {
            priceText[0].color = new Color(0.37f, 0, 0);
        }
        else
        {
            priceText[0].color = new Color(1, 1, 1);
        }

        if (priceInt[1] > Singleton<GameManager>.Instance.CurrentResources.Stone)
        {
            priceText[1].color = new Color(0.37f, 0, 0);
        }
        else
        {
            priceText[1].color = new Color(1, 1, 1);
        }

        if (priceInt[2] > Singleton<GameManager>.Instance.CurrentResources.Planks)
        {
            priceText[2].color = new Color(0.37f, 0, 0);
        }
        else
        {
            priceText[2].color = new Color(1, 1, 1);
        }

        if (priceInt[3] > Singleton<GameManager>.Instance.CurrentResources.Coconuts)
        {
            priceText[3].color = new Color(0.37f, 0, 0);
        }
        else
        {
            priceText[3].color = new Color(1, 1, 1);
        }
    }
}
