using UnityEngine;

/// <summary>
/// Click target on a child object. It turns a left click into a research event for the parent
/// ResearchScript.
/// </summary>
public class ResearchButton : MonoBehaviour
{
    ResearchScript hammock;

    // Start is called before the first frame update
    void Start()
    {
        // The parent must hold a ResearchScript, or the event receives null.
        hammock = transform.parent.GetComponent<ResearchScript>();
    }

    void OnMouseOver()
    {
        if (Input.GetMouseButtonDown(0))
        {
            //publish an eventmanager event that we want to start research
            Singleton<EventManager>.Instance.CreateNewResearchPlayer(hammock);

            // turns off the selection shader after the good has been selected
            Singleton<ResourceObjects>.Instance.DeSelect();
        }
    }
    private void OnEnable()
    {
        // we want to turn on the button right before we turn off the camera on the onslaught
        GetComponent<Collider2D>().enabled = true;
    }
    private void OnDisable()
    {
        // turns the button off to avoid accidental building during events like the onslaught
        GetComponent<Collider2D>().enabled = false;
    }
}
