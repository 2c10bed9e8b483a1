/*
 * Keeps one PlayerInfo per scene, the newest winning, with the chosen character index. Start
 * restores the index from PlayerPrefs "MyCharacter". On a first run it writes 0 there, so
 * MenuController and later loads always find a stored value.
 */
using UnityEngine;

public class PlayerInfo : MonoBehaviour
{
    public static PlayerInfo PI;
    public int mySellectedCharacter;
    public GameObject[] allCharacters;
    void OnEnable()
    {
        if (PI == null)
        {
            PI = this;
        }
        else
        {
            if (PI != this)
            {
                Destroy(PI.gameObject); // 防止在进入场景时Photon重复生成多余的预制体，保持一个场景中只有一个此对象
                PI = this;
            }
        }
    }
    void Start()
    {
        if (PlayerPrefs.HasKey("MyCharacter"))
        {
            mySellectedCharacter = PlayerPrefs.GetInt("MyCharacter");
        }
        else
        {
            mySellectedCharacter = 0;
            PlayerPrefs.SetInt("MyCharacter", mySellectedCharacter);
        }
    }

    void Update()
    {
        
    }
}
