/*
 * Erases every PlayerPrefs key, including saved progress such as SavedLevelPos.
 */
using UnityEngine;

public class DeleteSavedFile : MonoBehaviour
{
    public void Delete()
    {
        PlayerPrefs.DeleteAll();//删除存档文件
    }
}
