/*
 * Waits one second, then loads a scene asynchronously with activation held back, filling an image
 * with the progress and spinning an indicator each frame. Activation is allowed once progress
 * reaches 0.9, and Start always loads build index 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Loading : MonoBehaviour
{
    private AsyncOperation ao;
    public Image loadFillImage;
    public Transform loadingCircle;

    void Start()
    {
        StartCoroutine(LoadSceneWithProgress(2));
    }

    public void LoadScene(int buildIndex)
    {
        StartCoroutine(LoadSceneWithProgress(buildIndex));
    }

    IEnumerator LoadSceneWithProgress(int buildIndex)
    {
        yield return new WaitForSeconds(1);
        ao = SceneManager.LoadSceneAsync(buildIndex);
        // While activation is held, Unity stops progress at 0.9. That is why 0.9 is the ready
        // signal, and isDone cannot turn true until activation is allowed.
        ao.allowSceneActivation = false;
        while (!ao.isDone)
        {
            loadFillImage.fillAmount = ao.progress;
            loadingCircle.Rotate(0f, 0f, 5f);

            if (ao.progress >= 0.9f)
            {
                ao.allowSceneActivation = true;
            }
            yield return null;
        }
    }
}
