/*
 * When the SinglePlayer enters, turns disableObject's AudioSource down to 0.25 if isAudio is set
 * and otherwise deactivates disableObject, then plays audioClipName through the AudioManager at
 * most once.
 */
using UnityEngine;

public class ObjectDisable : MonoBehaviour
{
    public GameObject disableObject;
    private bool isAllowPlayMusic = true;
    public bool isAudio;
    public string audioClipName;


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("SinglePlayer"))
        {
            // An object that is already inactive is left untouched.
            if (disableObject.activeSelf == true)
            {
                if (isAudio == true)
                {
                    disableObject.GetComponent<AudioSource>().volume = 0.25f;
                }
                else
                {
                    disableObject.SetActive(false);
                }
            }
            // An empty name means no sound is played.
            if (audioClipName != "" && isAllowPlayMusic==true)
            {
                FindObjectOfType<AudioManager>().Play(audioClipName);
                isAllowPlayMusic = false;
            }
        }
    }
}
