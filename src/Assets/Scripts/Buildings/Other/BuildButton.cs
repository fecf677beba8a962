/*
 * Acts as a click target on a construction site: a left click asks EventManager to start a new
 * building at the parent ConstructionScript and then clears the resource selection.
 */
using UnityEngine;

public class BuildButton : MonoBehaviour
{
    ConstructionScript constructionSite;
	// Use this for initialization
	void Start () {
        constructionSite = transform.parent.GetComponent<ConstructionScript>();
        
    }

    void OnMouseOver()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Debug.Log("Clicked on the button");
            EventManager.Instance.CreateNewBuilding(constructionSite);
            ResourceObjects.Instance.DeSelect();
        }
    }

    private void OnEnable()
    {
        // The collider follows the object's active state, so a hidden button takes no clicks.
        GetComponent<Collider2D>().enabled = true;
    }

    private void OnDisable()
    {
        GetComponent<Collider2D>().enabled = false;
    }
}
