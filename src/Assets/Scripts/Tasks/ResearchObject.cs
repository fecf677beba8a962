/*
 * Sets up one node of a research tree each time it is enabled, reading GameManager.UpgradeKeys
 * indexed by an upgrade token's enum value. A node already researched gets the Researched trigger
 * and a disabled button. Any other node is open only when all of its predecessors are researched
 * and its level does not exceed the game level. An open node gets line sprite 0, an enabled button
 * and visible text. A closed node gets line sprite 1, the Locked trigger and hidden text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResearchObject : MonoBehaviour
{
    [SerializeField]
    Image myLine;

    [SerializeField]
    Sprite[] myLinesSprites;

    public UpgradeTokens myToken;

    public UpgradeTokens[] myPredeccessors;

    public float speed;

    public Sprite researchSprite;

    Animator myAnimator;

    public int myLevel;

    [SerializeField]
    Button myButton;

    [SerializeField]
    Text myText;

    void OnEnable()
    {
        myAnimator = GetComponent<Animator>();
        if (CheckResearched())
        {

          myAnimator.SetTrigger("Researched");
            myButton.interactable = false;
        }
        else
        {
            bool status = true;
            // An empty predecessor array passes this loop, leaving only the level check.
            for (int i = 0; i < myPredeccessors.Length; i++)
            {
                if (Singleton<GameManager>.Instance.UpgradeKeys[(int)myPredeccessors[i]] == false)
                {
                    status = false;
                    break;
                }
            }
            if (myLevel > Singleton<GameManager>.Instance.gameLevel)
            {
                status = false;
            }
            if (status)
            {
                // The line image is optional, so nodes without one skip the sprite swap.
                if(myLine != null)
                {
                     myLine.sprite = myLinesSprites[0];
                }

                myButton.interactable = true;
                // indicates that research is available
                myText.enabled = true;

            }
            else
            {
                if(myLine != null)
                {
                    myLine.sprite = myLinesSprites[1];
                }

                myAnimator.SetTrigger("Locked");
                // indicates that research is unavailable
                myText.enabled = false;

            }
        }
    }

    bool CheckResearched()
    {

        if (Singleton<GameManager>.Instance.UpgradeKeys[(int)myToken])
        {
            return true;
        }
        return false;
    }

}
