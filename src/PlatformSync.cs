/*
 * Lets the player or Glass objects ride along by parenting them to this object on contact. On exit
 * they are unparented to the scene root, which keeps their world position.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlatformSync : MonoBehaviour
{
    List<GameObject> objectsOnPlatform = new List<GameObject>();
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == ("SinglePlayer")|| collision.gameObject.tag == ("Glass"))
        {
            collision.gameObject.transform.parent = gameObject.transform;
        }
    }
    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == ("SinglePlayer") || collision.gameObject.tag == ("Glass"))
        {
            collision.gameObject.transform.parent = null;
        }
        
    }
}
