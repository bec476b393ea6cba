using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a scene in the background; a held scene switches in only when ActivateScene is called.
/// </summary>
public class LoadSceneAsync : MonoBehaviour
{
    private static AsyncOperation loading = null;

    /// <summary>
    /// Starts loading the scene; with waitForActivation it is held until ActivateScene.
    /// </summary>
    public void StartLoading(string scene, bool waitForActivation)
    {
        loading = SceneManager.LoadSceneAsync(scene);
        loading.allowSceneActivation = !waitForActivation;
    }

    /// <summary>
    /// Lets the held scene switch in.
    /// </summary>
    public static void ActivateScene()
    {
        if (loading != null)
        {
            loading.allowSceneActivation = true;
        }
    }
}
