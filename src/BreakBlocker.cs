/*
 * Drives a physics body that the mouse flings like a slingshot, that right-click spins down, and
 * that can shoot off and take back a separate cap object. isInteractivity gates every input
 * handler, and allowLaunch allows one cap launch until the cap comes back. A hard enough impact,
 * or any Stab contact, breaks the body into fragment rigidbodies. Touching a CheckPoint trigger
 * writes the level name and position index that LoadManager and SaveManager read.
 */
using Photon.Pun;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class BreakBlocker : MonoBehaviourPunCallbacks
{
    private Vector3 pressPos;
    private Vector3 upPos;
    private Vector3 velocity2;
    private Vector3 capLocalPos;
    private Rigidbody2D rg;
    private Rigidbody2D capRg;
    private BoxCollider2D capCd;
    private float distance;
    private float force;
    private GameObject Power;
    public float minForce;
    public bool isInteractivity;
    public GameObject cap;
    public GameObject mainCamera;
    public PolygonCollider2D[] polygonColliders;
    public Rigidbody2D[] rigidbody2Ds;
    public PlatformEffector2D platformEff;
    public Transform bottom;
    public Transform top;
    private bool allowLaunch = true;
    public float maxAngularVelocity = 600f;
    private bool isMouseAway = true;
    public float capGravity = 1f;
    public float capForce = 200f;

    void Awake()
    {
        rg = GetComponent<Rigidbody2D>();
        capRg = cap.GetComponent<Rigidbody2D>();
        capCd = cap.GetComponent<BoxCollider2D>();
        Power = GameObject.Find("Power");
        // This local position is stored so the cap can be put back in the same place when it
        // returns.
        capLocalPos = cap.transform.localPosition;
    }
    void Start()
    {
        
        // FixInteract runs at 0s and 1s and is cancelled at 2s, so z shifts back by a few
        // hundredths.
        InvokeRepeating("FixInteract", 0, 1.0f);
        StartCoroutine(FixInteractStop());
        
    }
    
    void Update()
    {
        if (!isInteractivity)
        {
            return;
        }
        if (allowLaunch && Input.GetKeyDown(KeyCode.Space))
        {
            allowLaunch = false;
            // The bottom-to-top vector is not normalized, so the launch strength also grows with
            // the distance between those two transforms.
            Vector2 forceDir = top.position - bottom.position;
            capCd.isTrigger = false;
            capRg.gravityScale = capGravity;
            capRg.bodyType = RigidbodyType2D.Dynamic;
            capRg.AddForce(forceDir * capForce);
            cap.transform.SetParent(null);
        }
        // Holding right-click moves the angular velocity 5 toward zero each frame, e.g. 20 goes to
        // 15.
        if (Input.GetKey(KeyCode.Mouse1))
        {
            if (rg.angularVelocity < 0)
            {
                rg.angularVelocity += 5.0f;
            }
            else
            {
                rg.angularVelocity -= 5.0f;
            }
        }
        if (!isMouseAway && Input.GetMouseButtonDown(1))
        {
            Debug.Log("按下鼠标右键了");
            // This offset goes back to 0 on OnMouseUp.
            platformEff.rotationalOffset=180;
        }
        
        // This clamps the spin to plus or minus maxAngularVelocity, e.g. 700 becomes 600.
        if(rg.angularVelocity > maxAngularVelocity)
        {
            rg.angularVelocity = maxAngularVelocity;
        }
        else if(rg.angularVelocity < -maxAngularVelocity)
        {
            rg.angularVelocity = - maxAngularVelocity;
        }
    }
    private void OnMouseDown()
    {
        if (!isInteractivity)
        {
            return;
        }
        pressPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Power.transform.position = Input.mousePosition;
        // The power indicator shows up 0.1s after the press.
        StartCoroutine("WaitTeleport");
    }
    private void OnMouseDrag()
    {
        if (!isInteractivity)
        {
            return;
        }
        Vector3 dragVector = pressPos - Camera.main.ScreenToWorldPoint(Input.mousePosition);
        distance = Vector3.Distance(pressPos, Camera.main.ScreenToWorldPoint(Input.mousePosition));

        float degree = Vector3.Angle(dragVector, Vector3.right);

        // Angle only returns 0 to 180; the cross z equals minus dragVector.y, so a downward drag,
        // e.g. (0,-1), gives -90 degrees.
        if (Vector3.Cross(dragVector, Vector3.right).z > 0)
            Power.transform.rotation = Quaternion.AngleAxis(-degree, Vector3.forward);
        else
            Power.transform.rotation = Quaternion.AngleAxis(degree, Vector3.forward);

        // The fill follows drag distance over 2 and is capped at 1, e.g. a drag of 1.5 fills 0.75.
        if (distance <= 2f)
        {
            Power.GetComponent<Image>().fillAmount = distance / 2f;
        }
        else
        {
            Power.GetComponent<Image>().fillAmount = 1f;
        }
    }
    private void OnMouseEnter()
    {
        Debug.Log("In");
        isMouseAway = false;
    }
    private void OnMouseExit()
    {
        Debug.Log("Out");
        isMouseAway = true;
    }
    private void OnMouseUp()
    {
        if (!isInteractivity)
        {
            return;
        }
        platformEff.rotationalOffset = 0;
        Power.SetActive(false);
        
        upPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // The force points from release to press and is applied at the release point. It scales
        // with distance up to 1, then stays at minForce, so it saturates before the fill does at
        // 2.
        if (distance <= 1f)
        {
            rg.AddForceAtPosition((pressPos - upPos).normalized * minForce * distance,upPos);
        }
        else
        {
            rg.AddForceAtPosition((pressPos - upPos).normalized * minForce, upPos);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        force = collision.relativeVelocity.magnitude;
        // && binds tighter than ||, so a Stab contact breaks at any speed. Other contacts need a
        // relative speed above 10 and a tag other than Cap or Soft.
        if (force >10f && collision.gameObject.tag !="Cap" && collision.gameObject.tag != "Soft" || collision.gameObject.tag =="Stab")
        {
            StartBreak();
            Debug.Log("开始破碎1");
        }
        // The returned cap becomes a kinematic trigger child again at its stored pose, and a new
        // launch is allowed.
        if (collision.gameObject.tag == "Cap")
        {
            capRg.bodyType = RigidbodyType2D.Static;
            capRg.bodyType = RigidbodyType2D.Kinematic;
            capCd.isTrigger = true;
            cap.transform.SetParent(gameObject.transform);
            cap.transform.localPosition = capLocalPos;
            cap.transform.rotation = Quaternion.identity;
            allowLaunch = true;
        }
        // While the cap is launched, touching a CapClone swaps their positions and rotations.
        if (collision.gameObject.tag == "CapClone" && !allowLaunch)
        {
            GameObject obj = collision.gameObject;
            Vector3 clonePos = obj.transform.position;
            Vector3 capPos = cap.transform.position;
            Quaternion cloneRotation = obj.transform.rotation;
            Quaternion capRotation = cap.transform.rotation;
            cap.transform.position = clonePos;
            cap.transform.rotation = cloneRotation;
            obj.transform.position = capPos;
            obj.transform.rotation = capRotation;
        }

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "CheckPoint")
        {
            // The name must have at least 5 characters with a digit at index 4. For example
            // "1_1_2" saves level "1_1" and position 2, which LoadManager turns into scene
            // "Level1_1".
            string levelName = collision.gameObject.name.Substring(0, 3);
            string levelPos;
            levelPos = collision.gameObject.name.Substring(4,1);
            PlayerPrefs.SetString("SavedLevel", levelName);
            PlayerPrefs.SetInt("SavedLevelPos", int.Parse(levelPos));
        }
    }
    public void FixInteract()
    {
        
        transform.position -= new Vector3(0f, 0f, 0.01f);
    }
    IEnumerator WaitTeleport()
    {
        yield return new WaitForSeconds(0.1f);
        Power.SetActive(true);
    }
    
    IEnumerator WaitForSpeed()
    {
        yield return new WaitForSeconds(Time.fixedDeltaTime);
        velocity2 = rg.velocity;
    }
    IEnumerator FixInteractStop()
    {
        yield return new WaitForSeconds(2.0f);
        CancelInvoke("FixInteract");
    }

    /// <summary>
    /// Breaking stops launches, frees the cap, and turns the main collider into a trigger. The
    /// listed fragments become solid, gravity-free dynamic bodies, each pushed by a random force
    /// with each axis in -1 to 1.
    /// </summary>
    public void StartBreak()
    {
        allowLaunch = false;
        capCd.isTrigger = false;
        capRg.bodyType = RigidbodyType2D.Dynamic;
        GetComponent<PolygonCollider2D>().isTrigger = true;
        gameObject.tag = "Untagged";
        foreach (PolygonCollider2D PG in polygonColliders)
        {
            PG.isTrigger = false;
        }
        foreach (Rigidbody2D RB in rigidbody2Ds)
        {
            RB.bodyType = RigidbodyType2D.Dynamic;
            RB.gravityScale = 0;
            RB.AddForce(new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f)));
        }
    }
}
