/*
 * Caches the parent TreeScript on Start, and keeps its collider enabled only while the button
 * object is active.
 */
using UnityEngine;

public class ChopButton : MonoBehaviour {
    // Use this for initialization
    TreeScript tree;
	void Start () {
        tree = transform.parent.GetComponent<TreeScript>();
	}

    void OnMouseOver()
    {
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
