/*
 * Acts as a click target over a coconut tree: a left mouse press asks EventManager to send a
 * harvesting player to the parent HarvestScript and clears the resource selection. Its collider
 * follows the object's active state.
 */
using UnityEngine;

public class HarvestButton : MonoBehaviour
{
    // Use this for initialization
    HarvestScript coconutTree;
    void Start()
    {
        coconutTree = transform.parent.GetComponent<HarvestScript>();
    }

    void OnMouseDown()
    {
        if (Input.GetMouseButtonDown(0))
        {
            EventManager.Instance.CreateNewHarvestPlayer(coconutTree);
            ResourceObjects.Instance.DeSelect();
        }
    }

    private void OnEnable()
    {
        GetComponent<Collider2D>().enabled = true;
    }

    private void OnDisable()
    {
        GetComponent<Collider2D>().enabled = false;
    }
}
