/*
 * Keeps one BackgroundMusic object alive across scene loads; a later instance destroys the
 * existing one and takes its place.
 */
using UnityEngine;

public class BackgroundMusic : MonoBehaviour
{
    public static BackgroundMusic _BGM;
    void Start()
    {
        if (_BGM == null) { _BGM = this; } //如果_BGM为空，将this赋值给_BGM
        else if (_BGM != this) //有了_BGM之后，再有BackgroundMusic类型的对象就会对比是否有重复，有则Destroy，避免重复
        {
            Destroy(_BGM.gameObject); //Destroy必须有参数，要删除什么东西
            _BGM = this;
        }

        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {

    }
}
