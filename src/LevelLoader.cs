/*
 * Loads a scene by build index in the background while a copy of the loading screen shows
 * progress, and can reload the active scene at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour
{
    [SerializeField] private GameObject m_LoadingScreen;
    private LoadingScreen m_loadingScreenRef;

    public void LoadLevel(int sceneIndex)
    {
        StartCoroutine(LoadAsynchronously(sceneIndex));
    }

    private IEnumerator LoadAsynchronously(int sceneIndex)
    {
        GameObject loadingScreen = Instantiate(m_LoadingScreen, m_LoadingScreen.transform.position, Quaternion.identity);
        m_loadingScreenRef = loadingScreen.GetComponent<LoadingScreen>();
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneIndex);
        // The copy is shown even when the prefab is saved inactive; the prefab asset stays as it is.
        loadingScreen.SetActive(true);

        while (!operation.isDone)
        {
            // Unity reports load progress only up to 0.9 until the scene activates, so dividing by
            // 0.9 maps it onto 0 to 1; a raw 0.45 shows as 0.5.
            float progress = Mathf.Clamp01(operation.progress / 0.9f);
            m_loadingScreenRef.SetProgress(progress);
            yield return null;
        }

        if (operation.isDone)
        {
            Destroy(loadingScreen);
        }
    }

    public void RestartLevel()
    {
        // Reloads the current scene synchronously by build index, with no loading screen.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
