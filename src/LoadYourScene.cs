/*
 * Loads the named scene, replacing all scenes currently loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadYourScene : MonoBehaviour
{
    public void LoadThisScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
