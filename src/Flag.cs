using Photon.Pun;
using UnityEngine;

/// <summary>
/// Finish flag. The first bottle with a colour tag to touch it wins, and the winner is applied on
/// every client.
/// </summary>
public class Flag : MonoBehaviourPun
{
    public static Flag _flag;
    private string winner;

    public Sprite[] sprites;
    // Start is called before the first frame update
    void Start()
    {
        // A newer flag destroys the older one and takes over _flag.
        if (_flag == null)
        {
            _flag = this;
        }
        else
        {
            Destroy(_flag.gameObject);
            _flag = this;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Tags must match the colour names exactly, and any other tag is ignored. Each client that
    /// sees the contact sends the RPC; through the server every client gets them in the same
    /// order, and the first one wins.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Orange"))
        {
            photonView.RPC("RPC_DeclareWinnerOrange", RpcTarget.AllViaServer);
        }
        else if (collision.gameObject.CompareTag("Purple"))
        {
            photonView.RPC("RPC_DeclareWinnerPurple", RpcTarget.AllViaServer);
        }
        else if (collision.gameObject.CompareTag("Blue"))
        {
            photonView.RPC("RPC_DeclareWinnerBlue", RpcTarget.AllViaServer);
        }
        else if (collision.gameObject.CompareTag("Yellow"))
        {
            photonView.RPC("RPC_DeclareWinnerYellow", RpcTarget.AllViaServer);
        }
    }
    /// <summary>
    /// Sprites 1 to 4 match Orange, Purple, Blue and Yellow, so the array needs at least 5 entries.
    /// Disabling the collider stops later touches on this client.
    /// </summary>
    [PunRPC]
    private void RPC_DeclareWinnerOrange()
    {
        if (winner != null) return;
        winner = "Orange";
        GetComponent<SpriteRenderer>().sprite = sprites[1];
        GetComponent<BoxCollider2D>().enabled = false;
        Debug.Log("Winner is " + winner);
    }
    [PunRPC]
    private void RPC_DeclareWinnerPurple()
    {
        if (winner != null) return;
        winner = "Purple";
        GetComponent<SpriteRenderer>().sprite = sprites[2];
        GetComponent<BoxCollider2D>().enabled = false;
        Debug.Log("Winner is " + winner);
    }
    [PunRPC]
    private void RPC_DeclareWinnerBlue()
    {
        if (winner != null) return;
        winner = "Blue";
        GetComponent<SpriteRenderer>().sprite = sprites[3];
        GetComponent<BoxCollider2D>().enabled = false;
        Debug.Log("Winner is " + winner);
    }
    [PunRPC]
    private void RPC_DeclareWinnerYellow()
    {
        if (winner != null) return;
        winner = "Yellow";
        GetComponent<SpriteRenderer>().sprite = sprites[4];
        GetComponent<BoxCollider2D>().enabled = false;
        Debug.Log("Winner is " + winner);
    }
}
