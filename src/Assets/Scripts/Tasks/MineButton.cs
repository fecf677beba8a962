using UnityEngine;

/// <summary>
/// Click target on a rock's child object. It turns a left click into a mining event for the parent
/// RockScript.
/// </summary>
public class MineButton : MonoBehaviour
{
    RockScript rock;
  
    // Start is called before the first frame update
    void Start()
    {
        // The parent must hold a RockScript, or the event receives null.
        rock = transform.parent.GetComponent<RockScript>();
    }

    void OnMouseOver()
    {
        if (Input.GetMouseButtonDown(0))
        {
            //publish an eventmanager event that we want to start mining
            Singleton<EventManager>.Instance.CreateNewMining(rock);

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
