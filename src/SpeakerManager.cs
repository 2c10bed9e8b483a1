/*
 * Each frame, every active speaker past index 0 deactivates the one before it. In a run of active
 * entries, e.g. 1 and 2, only the last one stays on. With 0 and 2 active, entry 0 stays on.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpeakerManager : MonoBehaviour
{
    public List<AudioSource> speaker;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    private void Update()
    {
        for (int i = 0; i < speaker.Count; i++)
        {
            if (speaker[i].gameObject.activeSelf && i != 0)
            {
                speaker[i - 1].gameObject.SetActive(false);
            }
        }
    }
}
