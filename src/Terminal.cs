/*
 * Ends a level. When the SinglePlayer enters, fades the Mask image to opaque over one second, then
 * loads LevelName asynchronously and resets SavedLevelPos to 0.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Terminal : MonoBehaviour
{
    public string LevelName;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("SinglePlayer"))
        {
            GameObject.FindGameObjectWithTag("Mask").GetComponent<Image>().DOFade(1, 1).OnComplete(LoadNextScene);
        }
    }

    private void LoadNextScene()
    {
        SceneManager.LoadSceneAsync(LevelName);
        PlayerPrefs.SetInt("SavedLevelPos",0);
    }
}
