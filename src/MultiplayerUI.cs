using UnityEngine;
using UnityEngine.SceneManagement;

public class MultiplayerUI : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Goes to build index 0, so the scene order in build settings must keep that scene first.
    /// </summary>
    public void OnClick_SomeModel()
    {
        SceneManager.LoadScene(0);
    }

}
