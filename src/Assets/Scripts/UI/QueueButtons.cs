/*
 * Drives hover and click feedback for a queue button.
 */
using UnityEngine;
using UnityEngine.UI;

public class QueueButtons : MonoBehaviour
{
    [SerializeField]
    Image myImage;

    [SerializeField]
    Sprite hoverSprite;

    [SerializeField]
    Button myButton;

    public void ShowHover()
    {
        myImage.sprite = hoverSprite;
    }
    public void TurnHoverOff()
    {
        // interface manager reverts back to the original sprite on deselect
        Singleton<EventManager>.Instance.DisplayQueue();
    }
    /// <summary>
    /// Click disables the button, shrinks the image by 0.2 and restores the size after 0.2 s.
    /// Invoke finds Rescale by its name string, so renaming that method breaks the restore.
    /// </summary>
    public void ClickButton()
    {
        myButton.interactable = false;

        myImage.sprite = hoverSprite;
        myImage.gameObject.transform.localScale -= new Vector3(0.2f,0.2f,0);

        Invoke("Rescale",0.2f);

    }

    public void Rescale()
    {
        myImage.gameObject.transform.localScale  += new Vector3(0.2f,0.2f,0);
    }
}
