/*
 * Handles a physics bottle that the player flings by dragging the mouse: a drag on the body aims
 * and sizes a power indicator, and releasing applies a push at the release point. A cap attached
 * to the bottle can be fired along the bottom-to-top axis and is reattached when it hits something
 * tagged "Cap". Hard hits, "Stab" or "Border" contact break the bottle into loose pieces and
 * reload the level three seconds later. The mouse handlers, Update and the shot-sizing state only
 * act while isInteractivity is true, and checkpoint triggers save the reached level to
 * PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerControlSingle : Photon.Pun.MonoBehaviourPunCallbacks
{
    public bool Level3, Level2;
    /// <summary>
    /// Breakage from impact speed alone needs a relative velocity above this value; "Stab" and
    /// "Border" break regardless.
    /// </summary>
    private float maxBearForce = 999999;

    //仅单机为true
    public bool isInteractivity;

    //生成的帽子
    public GameObject cap;
    public bool isInWater;

    //主相机
    public GameObject mainCamera;

    private bool isMouseUp = false;

    /// <summary>
    /// Cleared when the cap is fired or the bottle breaks, and set again only when the cap is
    /// reattached, so at most one cap is in flight.
    /// </summary>
    private bool allowLaunch = true;

    public float minForce;

    public float maxAngularVelocity = 600;

    //按下的坐标
    private Vector3 pressPos;
    private Vector3 upPos;

    private Vector3 velocity2;
    /// <summary>
    /// Cap position relative to the bottle, taken in Awake and used to put the cap back after it
    /// returns.
    /// </summary>
    private Vector3 capLocalPos;
    private Vector3 lastAddedForce;

    private bool isMouseAway = true;
    private Rigidbody2D rg;

    //帽子的刚体
    private Rigidbody2D capRg;

    //帽子的碰撞
    private BoxCollider2D capCd;


    /// <summary>
    /// Drag length in world units, written by WindowsMovement during a drag and read by OnMouseUp
    /// to size the push.
    /// </summary>
    private float distance;
    private float force;

    public Transform bottom;

    //发射帽子的力和重力
    public float capForce = 200;
    public float capGravity = 1;

    public PolygonCollider2D[] polygonColliders;
    public Rigidbody2D[] rigidbody2Ds;
    public PlatformEffector2D platformEff;

    public Transform top;

    private int collisionTime;

    public LoadManager loadManager;
    private void Awake()
    {
        rg = GetComponent<Rigidbody2D>();
        capRg = cap.GetComponent<Rigidbody2D>();
        capCd = cap.GetComponent<BoxCollider2D>();
        capLocalPos = cap.transform.localPosition;
    }

    private void Start()
    {
        // FixInteract runs now and then once a second until FixInteractStop cancels it after two
        // seconds.
        InvokeRepeating("FixInteract", 0, 1);
        StartCoroutine(FixInteractStop());
    }
    private void Update()
    {
        if (!isInteractivity)
            return;
        // Rigidbody2D angular velocity is in degrees per second, so the spin is held within
        // ±maxAngularVelocity.
        if (rg.angularVelocity > maxAngularVelocity)
        {
            Debug.Log("限制速度了");
            rg.angularVelocity = maxAngularVelocity;
        }
        else if (rg.angularVelocity < -maxAngularVelocity)
        {
            Debug.Log("-限制速度了");
            rg.angularVelocity = -maxAngularVelocity;
        }
    }

    public void PlayerFire()
    {
        if (allowLaunch)
        {
            FindObjectOfType<AudioManager>().Play("firecap");
            allowLaunch = false;
            // Not normalized, so the launch force also grows with the distance between the top and
            // bottom transforms.
            var axis = top.position - bottom.position;
            capCd.isTrigger = false;

            // Level2 fires without gravity and with 30% of the force.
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
                capRg.AddForce(axis * capForce * 0.3f);
            }
            else
            {
                capRg.AddForce(axis * capForce);
            }

            // Unparented so the cap flies independently of the bottle.
            cap.transform.SetParent(null);
        }
    }

    private void OnMouseDown()
    {
        if (!isInteractivity)
            return;
        isMouseUp = false;
        pressPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Power is a UI element, so it takes the screen position, not the world one.
        UIManager.Power.transform.position = Input.mousePosition;

        StartCoroutine(WaitTeleport());
    }


    private void OnMouseDrag()
    {
        if (!isInteractivity)
            return;
        WindowsMovement();
    }
    private void OnMouseEnter()
    {
        isMouseAway = false;
    }

    private void OnMouseExit()
    {
        isMouseAway = true;
    }
    private void OnMouseUp()
    {

        if (!isInteractivity)
            return;

        isMouseUp = true;
        UIManager.Power.SetActive(false);
        upPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);


        // The push points from the release point back toward the press point, opposite to the
        // drag, with z dropped.
        var direction = (pressPos - upPos).normalized - new Vector3(0, 0, (pressPos - upPos).normalized.z);
        // Short drags scale the push: a distance of 0.5 gives half of minForce; anything over 1
        // gives the full minForce.
        if (distance <= 1)
        {
            // Applying it at the release point rather than the centre also adds spin.
            rg.AddForceAtPosition(direction * minForce * distance, upPos);
        }
        else
        {
            rg.AddForceAtPosition(direction * minForce, upPos);
            Debug.Log("当前距离大于1，力的大小是：" + direction * minForce);
        }

        StartCoroutine(IgnoreRaycastAWhile());
        StopCoroutine(IgnoreRaycastAWhile());
    }
    public void FixInteract()
    {
        transform.position -= new Vector3(0, 0, 0.01f);
        mainCamera.transform.position -= new Vector3(0, 0, 10f);
    }

    public void WindowsMovement()
    {

        if (Input.GetKey(KeyCode.RightArrow))
            Debug.Log("RightArrow");
        var dragVector = pressPos - Camera.main.ScreenToWorldPoint(Input.mousePosition);
        distance = Vector3.Distance(pressPos, Camera.main.ScreenToWorldPoint(Input.mousePosition));
        // Vector3.Angle is unsigned (0–180), so the cross product's z, which equals -dragVector.y,
        // decides which way to turn the indicator.
        var angle = Vector3.Angle(dragVector, Vector3.right);
        var crossZ = Vector3.Cross(dragVector, Vector3.right).z;
        if (crossZ > 0)
            UIManager.Power.transform.rotation = Quaternion.AngleAxis(-angle, Vector3.forward);
        else
            UIManager.Power.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        // The indicator fills over two units of drag, e.g. 1.5 gives 0.75, although the force
        // stops growing at one unit.
        if (distance <= 2)
        {
            UIManager.Power.GetComponent<Image>().fillAmount = (distance / 2);
        }
        else
        {
            UIManager.Power.GetComponent<Image>().fillAmount = 1;
        }

    }
    public void AndroidMovement()
    {
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (gameObject.CompareTag("SinglePlayer"))
        {
            var manager = FindObjectOfType<AudioManager>();
            if (!manager.GetComponent<AudioSource>().isPlaying)
            {
                manager.Play("hit_wall");
            }
        }
        force = collision.relativeVelocity.magnitude;
        // && binds tighter than ||, so this breaks on a fast hit by anything not tagged "Cap" or
        // "Soft", or on any contact with "Stab" or "Border".
        if (force > maxBearForce && !collision.gameObject.CompareTag("Cap") && !collision.gameObject.CompareTag("Soft") || collision.gameObject.CompareTag("Stab") || collision.gameObject.CompareTag("Border"))
        {
            StartBreak();
            if (collision.gameObject.CompareTag("Cap") || collision.gameObject.CompareTag("Stab"))
            {
                Debug.Log("被刺破了");
            }
        }

        // The returning cap is frozen, made a trigger so it stops colliding, reparented at its
        // saved local position and upright, which re-enables firing.
        if (collision.gameObject.CompareTag("Cap"))
        {
            capRg.bodyType = RigidbodyType2D.Kinematic;
            capRg.bodyType = RigidbodyType2D.Static;
            capRg.velocity = new Vector2(0, 0);

            capCd.isTrigger = true;
            cap.transform.SetParent(gameObject.transform);
            cap.transform.localPosition = capLocalPos;
            cap.transform.rotation = Quaternion.identity;
            allowLaunch = true;
        }
        else if (collision.gameObject.CompareTag("CapClone"))
        {
            // Swaps position and rotation between the flying cap and the clone, but only while the
            // cap is launched.
            if (allowLaunch)
                return;
            var go = collision.gameObject;
            go.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            var tempPos = go.transform.position;
            var selfPos = cap.transform.position;
            var tempRotation = go.transform.rotation;
            var selfRotation = cap.transform.rotation;
            cap.transform.position = tempPos;
            cap.transform.rotation = tempRotation;
            go.transform.position = selfPos;
            go.transform.rotation = selfRotation;
        }
    }

    IEnumerator WaitUntillRespawn()
    {
        yield return new WaitForSeconds(3f);
        loadManager.Load();
        Debug.Log("重新加载");
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("CheckPoint"))
        {
            // The name's first three characters give the level and the fifth character its
            // position digit, e.g. "A12_3" saves "A12" and 3; a shorter name or a non-digit there
            // throws.
            var savedLevel = collision.gameObject.name.Substring(0, 3);
            var savedLevelPos = collision.gameObject.name.Substring(4, 1);
            PlayerPrefs.SetString("SavedLevel",savedLevel);
            PlayerPrefs.SetInt("SavedLevelPos",int.Parse(savedLevelPos));
        }
    }

    IEnumerator IgnoreRaycastAWhile()
    {
        // Layer 2 is Unity's built-in Ignore Raycast layer; after 0.75 seconds the object moves to
        // layer 13.
        gameObject.layer = 2;
        yield return new WaitForSeconds(0.75f);
        gameObject.layer = 13;
    }

    public void StartBreak()
    {
        if (gameObject.CompareTag("SinglePlayer"))
        {
            FindObjectOfType<AudioManager>().Play("bottle_break");
            mainCamera.GetComponent<dg_simpleCamFollow>().enabled = false;
        }
        allowLaunch = false;
        // The cap is released as a loose dynamic body along with the fragments.
        capCd.isTrigger = false;
        capRg.bodyType = RigidbodyType2D.Dynamic;
        // The whole body's collider becomes a trigger while the fragment colliders become solid,
        // so only the pieces collide.
        GetComponent<PolygonCollider2D>().isTrigger = true;
        foreach (var polygonCollider in polygonColliders)
        {
            polygonCollider.isTrigger = false;
        }
        foreach (var rigbidbody2D in rigidbody2Ds)
        {

            rigbidbody2D.bodyType = RigidbodyType2D.Dynamic;
            // Level3 takes precedence over Level2; each sets heavier pieces or zero gravity, and
            // the random push range differs per mode.
            if (Level3)
            {
                rigbidbody2D.mass = 4;
                capRg.mass = 4;
                rigbidbody2D.AddForce(new Vector2(UnityEngine.Random.Range(-50f, 50f), UnityEngine.Random.Range(-50f, 50f)));
            }
            else if (Level2)
            {
                rigbidbody2D.gravityScale = 0;
                capRg.gravityScale = 0;
                rigbidbody2D.AddForce(new Vector2(UnityEngine.Random.Range(-10f, 10f), UnityEngine.Random.Range(-10f, 10f)));
            }
            else
            {
                rigbidbody2D.AddForce(new Vector2(UnityEngine.Random.Range(-20f, 20f), UnityEngine.Random.Range(-20f, 20f)));
            }
        }
        if (gameObject.CompareTag("SinglePlayer"))
        {
            // No reload is scheduled in the "Advertise" scene.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Advertise")
            {
                StartCoroutine(WaitUntillRespawn());
            }
        }

        if (isInteractivity)
        {
            // After untagging, later calls skip the "SinglePlayer" branches, so the sound and the
            // respawn coroutine are not started again.
            transform.tag = "Untagged";
        }
    }

    IEnumerator WaitTeleport()
    {
        yield return new WaitForSeconds(0.1f);
        UIManager.Power.SetActive(true);
    }
    IEnumerator WaitForSpeed()
    {
        yield return new WaitForSeconds(Time.fixedDeltaTime);
        velocity2 = rg.velocity;
    }
    IEnumerator FixInteractStop()
    {
        yield return new WaitForSeconds(2f);
        CancelInvoke("FixInteract");
    }
 
}
