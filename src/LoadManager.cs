/*
 * Loads the saved level scene, which is "Level" plus the name stored by BreakBlocker, or reloads
 * the current scene when no name is stored. It also returns to the scene at build index 0.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class LoadManager : MonoBehaviour
{
    public void Load()
    {
        if (PlayerPrefs.GetString("SavedLevel") == "")
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
        else
        {
            SceneManager.LoadScene("Level" + PlayerPrefs.GetString("SavedLevel"));
        }
    }
    public void ReturnToMenu()
    {
        SceneManager.LoadScene(0);
    }
}
