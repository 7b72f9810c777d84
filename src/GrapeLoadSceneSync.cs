/*
 * Loads build scene 1 in the background from Start and moves a slider from 0 towards 1. The new
 * scene is activated only after the bar has been shown reaching 100.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GrapeLoadSceneSync : MonoBehaviour
{
    public Slider progress;

    public void Awake()
    {
    }


   public void Start()
   {
       progress.gameObject.SetActive(true);
       StartCoroutine(LoadScene(1));
   }

    public IEnumerator LoadScene(int scene)
    {
        int displayProgress = 0;
        int totalProgress = 0;

        AsyncOperation op = SceneManager.LoadSceneAsync(scene);
        // While activation is held, op.progress stops at 0.9. That is why the first loop waits for
        // 0.9 and the second loop fills the rest of the bar.
        op.allowSceneActivation = false;

        while (op.progress < 0.9f)
        {
            // For example, a progress of 0.45 gives 45, and the bar climbs by one per frame until
            // it shows 45.
            totalProgress = (int)(op.progress * 100);
            while (displayProgress < totalProgress)
            {
                ++displayProgress;
                SetProgress(displayProgress);
                yield return new WaitForEndOfFrame();

            }
            // Once the bar has caught up, wait a frame for the load to move on.
            yield return null;
        }


        // After loading reaches 0.9, the bar still steps by one per frame. Showing the last part
        // takes one frame for each point left before 100.
        totalProgress = 100;
        while (displayProgress < totalProgress)
        {
            ++displayProgress;
            SetProgress(displayProgress);
            yield return new WaitForEndOfFrame();
        }

        // Releases the held activation so the loaded scene replaces this one.
        op.allowSceneActivation = true;

        

    }

    public void SetProgress(int v)
    {
        // Maps the 0 to 100 count onto 0 to 1. For example, 45 gives 0.45.
        progress.value = v / 100f;
    }
}
