using UnityEngine;

/// <summary>
/// Empty component, so attaching it has no effect.
/// </summary>
public class FixBGMVolume : MonoBehaviour
{
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
