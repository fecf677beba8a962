/*
 * Loads the Game scene in the background and shows its progress on the slider. The scene is
 * activated when progress reaches 0.9, the value Unity holds at while activation is withheld.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
  public  Slider slider;

    private AsyncOperation async;

    private void Start()
    {
        async = SceneManager.LoadSceneAsync("Game");
        async.allowSceneActivation = false;
        Cursor.visible = false;
    }

    private void Update()
    {
        if (!async.isDone)
        {
            slider.value = async.progress;

            if (async.progress == 0.9f)
            {
                slider.value = 1f;
                async.allowSceneActivation = true;
            }
        }
    }
}
