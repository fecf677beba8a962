using UnityEngine;

public class HoverScript : Singleton<HoverScript>
{
    SpriteRenderer rangeSpriteRender;

    //Check the range diaply
    Transform rangeImage;

    void Start()
    {
        // Expects the first child to carry the range indicator's SpriteRenderer.
        rangeImage = transform.GetChild(0);
        rangeSpriteRender = transform.GetChild(0).GetComponent<SpriteRenderer>();
    }
    void Update()
    {
        FollowMouse();
    }

    //We can use this method to snap the image of the player to the mouse position
    public void FollowMouse()
    {
        // Follows the mouse only while a sprite is assigned. DeActivateSprite clears it and stops
        // the following.
        if(GetComponent<SpriteRenderer>().sprite != null)
        {
            transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // z is forced to 0 so the preview is not left at the camera's depth.
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        }
    }
    //Assigning and activating the building sprite
    public void Activate(Sprite buildingSprite)
    {
        GetComponent<SpriteRenderer>().sprite = buildingSprite;
        // An alpha of 0.8 keeps the placement preview see-through.
        GetComponent<SpriteRenderer>().color = new Color(255f, 255f,255f, 0.8f);
    }

    // Used to un-assign the image
    public void DeActivateSprite()
    {
        GetComponent<SpriteRenderer>().sprite = null;
        rangeSpriteRender.enabled = false;
    }
}
