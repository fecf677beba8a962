using System.Collections.Generic;
using UnityEngine;

public class HutTarget : Singleton<HutTarget>
{
    [SerializeField]
    GameObject hutTarget;

    // Update is called once per frame
    void Update()
    {
        FollowMouse();
    }

    //We can use this method to snap the image of the player to the mouse position
    public void FollowMouse()
    {
        // Tracks the mouse only while GameManager is in shooting mode.
        if(Singleton<GameManager>.Instance.isShooting)
        {
            transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        }       
    }

    public GameObject MakeTarget(List<GameObject> targetList, Transform parent)
    {
        // Spawned at this follower's current position, which is the last tracked mouse point.
        GameObject temp = Instantiate(hutTarget, this.transform.position, Quaternion.identity);
        targetList.Add(temp);
        // SetParent keeps the world position by default, so the target stays where it was placed.
        temp.transform.SetParent(parent);
        return temp;
    }
}
