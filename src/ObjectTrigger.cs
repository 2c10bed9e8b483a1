/*
 * When the SinglePlayer enters, activates interactObject if it is inactive and plays audioClipName
 * once through the AudioManager.
 */
using UnityEngine;

public class ObjectTrigger : MonoBehaviour
{
    public GameObject interactObject;
    private bool isAllowPlayMusic = true;
    public string audioClipName;

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("SinglePlayer"))
        {
            if (interactObject.activeSelf == false)
            {
                interactObject.SetActive(true);
            }
            // isAllowPlayMusic is never reset, so later entries stay silent; an empty name skips
            // the sound.
            if (audioClipName!=""&&isAllowPlayMusic == true)
            {
                FindObjectOfType<AudioManager>().Play(audioClipName);
                isAllowPlayMusic = false;
            }
        }
    }
}
