/*
 * Controls a networked bottle that only its owning client may move. Dragging on the bottle aims a
 * Power gauge, and releasing the drag pushes the bottle at the release point. Space launches the
 * cap once. A hard enough hit, or any contact with a Stab object, sends RPC_StartBreak to every
 * client. That RPC swaps the solid body for fragments, and the owner later destroys the bottle
 * over the network. Checkpoint triggers save progress to PlayerPrefs, and FixInteract nudges the
 * object along z during its first seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;
using TMPro;

public class MultiplayerControll : MonoBehaviourPunCallbacks
{
    Rigidbody2D rg, capRg;
    BoxCollider2D capCd;
    Vector3 pressPos, upPos, velocity2, capLocalPos;
    Quaternion capQua;
    float distance, force;
    GameObject Power;
    public float minForce, maxBearForce, maxAngularVelocity = 600, capGravity = 1, capForce = 200;
    public bool Level3, Level2, isInteractivity, isInWater;
    /// <summary>
    /// allowLaunch goes false after the first launch or a break, so the cap can launch only once.
    /// </summary>
    bool allowLaunch = true, isMouseAway = true;
    public GameObject cap, mainCamera;
    public PolygonCollider2D[] polygonColliders;
    public Rigidbody2D[] rigidbody2Ds;
    public PlatformEffector2D platformEff;
    public Transform bottom, top;
    PhotonView PV, capPV;
    PhotonTransformViewClassic capPVTR;
    PhotonRigidbody2DView capPVRG;
    private bool syncChild_Cap = false;

    private void Awake()
    {
        rg = GetComponent<Rigidbody2D>();
        capRg = cap.GetComponent<Rigidbody2D>();
        capCd = cap.GetComponent<BoxCollider2D>();
        Power = GameObject.Find("Power");
        capLocalPos = cap.transform.localPosition;
        PV = GetComponent<PhotonView>();
        capPV = GetComponent<PhotonView>();
        capPVTR = GetComponent<PhotonTransformViewClassic>();
        capPVRG = GetComponent<PhotonRigidbody2DView>();
        capQua = cap.transform.localRotation;
        // Sets the send rate of the whole Photon client, not only this bottle.
        PhotonNetwork.SerializationRate = 30;
    }

    void Start()
    {
        // FixInteract runs every second from the start until FixInteractStop cancels it after 2 s,
        // each call shifting z by 0.01.
        InvokeRepeating("FixInteract", 0, 1);
        StartCoroutine(FixInteractStop());
    }
    void Update()
    {
        if (!PV.IsMine)
        {
            return;
        }
        if (!isInteractivity)
        {
            return;
        }
        if (allowLaunch && Input.GetKeyDown(KeyCode.Space))
        {
            allowLaunch = false;
            // The launch direction runs along the bottle's axis from bottom to top, so the cap
            // flies where the neck points.
            Vector2 Axis = top.position - bottom.position;
            capCd.isTrigger = false;
            if (Level2)
            {
                capRg.gravityScale = 0;
            }
            else
            {
                capRg.gravityScale = capGravity;
            }
            capRg.bodyType = RigidbodyType2D.Dynamic;
            if (Level2)
            {
                // Level2 runs with zero gravity, so the cap gets only 30% of the force.
                capRg.AddForce(Axis * capForce * 0.3f);
            }
            else
            {
                capRg.AddForce(Axis * capForce);
            }
        }
        if (Input.GetKey(KeyCode.Mouse1) == true && Level2 == true)
        {
            // While the right mouse button is held in Level2, the spin is pushed toward zero by 5
            // every frame.
            if (rg.angularVelocity < 0)
            {
                rg.angularVelocity += 5;
            }
            else
            {
                rg.angularVelocity -= 5;
            }
        }
        if (isMouseAway == false && Input.GetMouseButtonDown(1))
        {
            Debug.Log("按下鼠标右键了");
            platformEff.rotationalOffset = 180;
        }
        // Clamps the spin to ±maxAngularVelocity; this runs after the damping, so it also caps
        // spin that comes from collisions.
        if (rg.angularVelocity > maxAngularVelocity)
        {
            rg.angularVelocity = maxAngularVelocity;
        }
        else if (rg.angularVelocity < -maxAngularVelocity)
        {
            rg.angularVelocity = -maxAngularVelocity;
        }
    }
    private void OnMouseDown()
    {
        if (!PV.IsMine)
        {
            return;
        }
        if (!isInteractivity)
        {
            return;
        }
        // pressPos is kept in world space, while Power, a UI element, is placed at the raw screen
        // position.
        pressPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Power.transform.position = Input.mousePosition;
        StartCoroutine(WaitTeleport());
    }
    IEnumerator WaitTeleport()
    {
        yield return new WaitForSeconds(0.1f);
        Power.SetActive(true);
    }
    private void OnMouseDrag()
    {
        if (!PV.IsMine)
        {
            return;
        }
        if (!isInteractivity)
        {
            return;
        }
        // dragVector points from the cursor back to the press point, which is the direction of the
        // push on release.
        Vector3 dragVector = pressPos - Camera.main.ScreenToWorldPoint(Input.mousePosition);
        distance = Vector3.Distance(pressPos, Camera.main.ScreenToWorldPoint(Input.mousePosition));
        // Vector3.Angle returns 0–180 degrees only, so the sign of the cross product picks the
        // side and gives a full signed rotation.
        float angle = Vector3.Angle(dragVector, Vector3.right);
        if (Vector3.Cross(dragVector, Vector3.right).z > 0)
        {
            Power.transform.rotation = Quaternion.AngleAxis(-angle, Vector3.forward);
        }
        else
        {
            Power.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
        if (distance <= 2)
        {
            // The gauge fills linearly up to a drag of 2 world units; for example, a drag of 1
            // gives fillAmount 0.5.
            Power.GetComponent<Image>().fillAmount = distance / 2;
        }
        else
        {
            Power.GetComponent<Image>().fillAmount = 1;
        }
    }
    private void OnMouseEnter()
    {
        isMouseAway = false;
    }
    private void OnMouseExit()
    {
        isMouseAway = true;
    }
    IEnumerator WaitForSpeed()
    {
        yield return new WaitForSeconds(Time.fixedDeltaTime);
        velocity2 = rg.velocity;
    }
    private void OnMouseUp()
    {
        if (!PV.IsMine)
        {
            return;
        }
        if (!isInteractivity)
        {
            return;
        }
        Power.SetActive(false);
        upPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // The force grows with drag length up to 1 unit and stays at minForce beyond it; for
        // example, a drag of 0.5 gives half of minForce. distance holds the value from the last
        // OnMouseDrag call.
        if (distance <= 1)
        {
            rg.AddForceAtPosition((pressPos - upPos).normalized * minForce * distance, upPos);
        }
        else
        {
            rg.AddForceAtPosition((pressPos - upPos).normalized * minForce, upPos);
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (PV.IsMine)
        {
            force = collision.relativeVelocity.magnitude;
            // && binds tighter than ||, so a Stab contact breaks the bottle at any speed. Any
            // other tag breaks it only above maxBearForce, and Cap or Soft tags never do.
            if (force > maxBearForce && !collision.gameObject.CompareTag("Cap") && !collision.gameObject.CompareTag("Soft") || collision.gameObject.CompareTag("Stab"))
            {
                GetComponent<PhotonView>().RPC("RPC_StartBreak", RpcTarget.All);
                GameObject.FindGameObjectWithTag("MainCamera").GetComponent<dg_simpleCamFollow>().enabled = false;
                // Only a Stab contact reaches this branch, because a Cap contact never passes the
                // outer test.
                if (collision.gameObject.CompareTag("Cap") || collision.gameObject.CompareTag("Stab"))
                {
                    Debug.Log("被刺破了");
                }
                else
                {
                    Debug.Log("force:" + force);
                    Debug.Log("力气太大了");
                }
            }
        }
    }
    /// <summary>
    /// Runs on every client, so each copy of the bottle breaks the same way in its own scene.
    /// </summary>
    [PunRPC]
    private void RPC_StartBreak()
    {
        if (isInteractivity)
        {
            transform.tag = "Untagged";
        }
        allowLaunch = false;
        capCd.isTrigger = false;
        capRg.bodyType = RigidbodyType2D.Dynamic;
        GetComponent<PolygonCollider2D>().isTrigger = true;// 生成碎片
        foreach (PolygonCollider2D polygonCollider in polygonColliders)
        {
            polygonCollider.isTrigger = false;
            StartCoroutine(DelayBreakAndDestroy(polygonCollider));
        }
        foreach (Rigidbody2D rigidbody2d in rigidbody2Ds)
        {
            rigidbody2d.bodyType = RigidbodyType2D.Dynamic;
            // Level3 is tested first, so when both level flags are set the heavier Level3 break is
            // used.
            if (Level3)
            {
                rigidbody2d.mass = 4;
                capRg.mass = 4;
                rigidbody2d.AddForce(new Vector2(10, 10));
            }
            else if (Level2)
            {
                rigidbody2d.gravityScale = 0;
                capRg.gravityScale = 0;
                rigidbody2d.AddForce(new Vector2(10, 10));
            }
            else
            {
                rigidbody2d.AddForce(new Vector2(5, 5));
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (PV.IsMine && collision.gameObject.CompareTag("CheckPoint"))
        {
            // Reads the checkpoint's name: characters 0–2 are the level and character 4 must be a
            // digit. A name shorter than 5 characters, or without a digit there, throws.
            string savedLevel = collision.gameObject.name.Substring(0, 3);
            string savedLevelPos = collision.gameObject.name.Substring(4, 1);
            PlayerPrefs.SetString("SavedLevel", savedLevel);
            PlayerPrefs.SetInt("SavedLevelPos", int.Parse(savedLevelPos));
        }
    }
    // 延迟碎片消失时间并销毁整个瓶子
    IEnumerator DelayBreakAndDestroy(PolygonCollider2D collider)
    {
        // Fragments collide for 0.3 s, then turn into triggers. After 3 more seconds the owner
        // destroys the whole bottle across the network, once, from the first collider's coroutine.
        yield return new WaitForSeconds(0.3f);
        collider.isTrigger = true;
        yield return new WaitForSeconds(3);
        if (PV.IsMine == true && collider == polygonColliders[0])
        {
            Debug.Log("isMine");
            PhotonNetwork.Destroy(gameObject);
        }
    }

    public void FixInteract()
    {
        transform.position -= new Vector3(0, 0, 0.01f);
    }

    IEnumerator FixInteractStop()
    {
        yield return new WaitForSeconds(2f);
        CancelInvoke("FixInteract");
    }
}
