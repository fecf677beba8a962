/*
 * Keeps an attached sprite on its parent at a fixed offset, drawn one sorting order above it, and
 * destroys itself once the parent is gone. Nothing happens until SetUp supplies the parent and
 * attaches to it.
 */
using UnityEngine;

public class SapScript : MonoBehaviour {

    private Transform MyParent;
    private SpriteRenderer myParentSprite;
    private bool isReady;
    [SerializeField]
    private Vector3 offset;
	
	void FixedUpdate ()
    {
		if(isReady)
        {
            if (MyParent != null)
            {
                GetComponent<SpriteRenderer>().sortingOrder = myParentSprite.sortingOrder + 1;
                transform.position = MyParent.position + offset;
            }
            else
            {
                Destroy(gameObject);
            }
        }
	}

    public void SetUp(Transform parent, SpriteRenderer parentSprite)
    {
        myParentSprite = parentSprite;
        MyParent = parent;
        transform.SetParent(parent);
        isReady = true;
        GetComponent<SpriteRenderer>().sortingOrder = parentSprite.sortingOrder;
    }
}
