/*
 * Starts loading a scene by name. The circle variant first activates m_LoadingCircle, which must
 * be assigned.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SaveLoadController : BehaviourSingleton<SaveLoadController>
{
    public GameObject m_LoadingCircle;

    public void LoadSceneAsync(string scene)
    {
        SceneManager.LoadSceneAsync(scene);
    }

    public void LoadSceneCircleAsync(string scene)
    {
        m_LoadingCircle.SetActive(true);
        LoadSceneAsync(scene);
    }
}
