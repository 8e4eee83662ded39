/*
 * Drives the player's two throwing knives from input each frame. A short tap swings, holding past
 * 0.25 s aims along the camera view up to 20 units with a trajectory marker, and releasing throws.
 * Update sends input to RightHand or LeftHand, and sends a knife in flight to
 * ThrowRightKnifeUpdate or ThrowLeftKnifeUpdate. Only one hand may aim at a time, because both
 * share TrajectoryMarker and GroundMarker. A thrown knife flies to the aimed point and hovers, or
 * it sticks where it hits, or it comes back through KnifeBounce and a return coroutine. Pressing
 * right again recalls the right knife, while pressing left teleports the player to the left knife.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponController : MonoBehaviour
{
    private InputManager inputManager;
    private Transform cameraTransform;
    private PlayerController playerController;
    private BladeMarker bladeMarker;

    public GameObject RightIndicator;
    public GameObject LeftIndicator;
    /// <summary>
    /// Shared by both hands. It is created on the first aiming frame and destroyed on release or
    /// cancel. Its position at release becomes the throw's target.
    /// </summary>
    private GameObject TrajectoryMarker;
    public GameObject GroundIndicator;
    /// <summary>
    /// Marks the aimed surface. It is shared with the left hand in the same way as
    /// TrajectoryMarker.
    /// </summary>
    private GameObject GroundMarker;

    public GameObject RightKnife;
    private GameObject ThrownRightKnife;
    /// <summary>
    /// True from the press that starts a right-hand action until release or cancel. While it is
    /// set, Update skips LeftHand; LeftHandFlag blocks RightHand the same way.
    /// </summary>
    private bool RightHandFlag;
    private bool RightHandThrown;
    /// <summary>
    /// Seconds the right button has been held. Above 0.25 the release throws; otherwise it swings.
    /// The value is kept after a throw and cleared by KnifeBounce.
    /// </summary>
    private float RightHandHeldTime;
    public Transform RightSpawn;
    private RaycastHit rightRay;

    /// <summary>
    /// When false, the left knife is hidden with its light off, and LeftHand and
    /// ThrowLeftKnifeUpdate are skipped. Cancel can still recall a left knife already thrown.
    /// </summary>
    public bool LeftActive;
    public GameObject LeftKnife;
    private GameObject ThrownLeftKnife;
    private bool LeftHandFlag;
    private bool LeftHandThrown;
    /// <summary>
    /// Still read during flight: if it reached MaxHoldTime, the flying knife teleports the player.
    /// Teleport and KnifeBounce reset it.
    /// </summary>
    private float LeftHandHeldTime;
    public Transform LeftSpawn;
    private RaycastHit leftRay;
    private RaycastHit groundRay;
    public Transform Hitbox;
    public LayerMask GroundLayers;

    /// <summary>
    /// Range in world units of the aim raycast, and the marker's distance when the ray hits
    /// nothing.
    /// </summary>
    private const float MaxTravelDistance = 20;
    /// <summary>
    /// These four and KnifeTTL are the right blade's; the left blade keeps its own, prefixed Left,
    /// so both blades can be out at once.
    /// </summary>
    private bool MaxTravelDistanceReached;
    private float TimeAtMaxDistanceDelta;
    private Vector3 ThrownMax;
    private Vector3 Trajectory;
    private bool LeftMaxTravelDistanceReached;
    private float LeftTimeAtMaxDistanceDelta, LeftKnifeTTL;
    private Vector3 LeftThrownMax, LeftTrajectory;
    /// <summary>
    /// While false, right presses are ignored; LeftThrowable does the same for the left hand.
    /// </summary>
    private bool RightThrowable = true;
    public bool LeftThrowable = true;

    public GameObject RightKnifeVisual, LeftKnifeVisual;
    /// <summary>
    /// Holds one of the nine strings below and is updated at each phase change.
    /// </summary>
    public string WeaponState;
    private float KnifeTTL;
    string NONE = "None";
    string RIGHTAIM = "Right Aim";
    string LEFTAIM = "Left Aim";
    string RIGHTTHROW = "Right Throw";
    string LEFTTHROW = "Left Throw";
    string RIGHTRETURN = "Right Return";
    string LEFTRETURN = "Left Return";
    string RIGHTSWING = "Right Swing";
    string LEFTSWING = "Left Swing";
    private float MaxHoldTime = 2; // Left knife teleports the player to its maximum distance when held >= this time
    /// <summary>
    /// Clears both hands' flags and counters. The Hitbox sphere collider is turned off because
    /// swings find hits with Physics.OverlapSphere instead. The scale (0.025, 0.075, 0.375) is the
    /// in-hand size that every return restores; zero scale hides a knife while it is out.
    /// </summary>
    void Start()
    {
        inputManager = InputManager.Instance;
        cameraTransform = Camera.main.transform;
        bladeMarker = Camera.main.GetComponent<BladeMarker>();
        playerController = GetComponent<PlayerController>();
        RightHandFlag = false;
        RightHandThrown = false;
        RightHandHeldTime = 0;
        LeftHandFlag = false;
        LeftHandThrown = false;
        LeftHandHeldTime = 0;
        MaxTravelDistanceReached = false;
        ThrownMax = Vector3.zero;
        Trajectory = Vector3.zero;
        Hitbox.GetComponent<SphereCollider>().enabled = false;
        RightKnifeVisual.transform.localScale = new Vector3(0.025f, 0.075f, 0.375f);
        WeaponState = NONE;
    }

    void Update()
    {
        // Right-hand input is skipped while the left hand holds, keeping the shared markers to one
        // hand.
        if (!LeftHandFlag)
        {
            RightHand();
        }

        // Flight updates run every frame until KnifeBounce or a teleport clears RightHandThrown.
        if (RightHandThrown)
        {
            ThrowRightKnifeUpdate();
        }

        if (LeftActive)
        {
            LeftKnifeVisual.GetComponent<Light>().enabled = true;
            LeftKnifeVisual.transform.localScale = new Vector3(0.025f, 0.075f, 0.375f);

            if (!RightHandFlag)
            {
                LeftHand();
            }

            if (LeftHandThrown)
            {
                ThrowLeftKnifeUpdate();
            }
        }
        else
        {
            LeftKnifeVisual.GetComponent<Light>().enabled = false;
            LeftKnifeVisual.transform.localScale = new Vector3(0, 0, 0);
        }

        // Cancel recalls a thrown left knife even when LeftActive is false. If the right hand is
        // aiming, RightHand has already read the same press and dropped that aim. Unity's null
        // check treats a destroyed knife as null, so this stops once it is gone.
        if (ThrownLeftKnife != null &&inputManager.PlayerCancelled())
        {
            KnifeBounce(ThrownLeftKnife);
        }
    }

    private void RightHand()
    {
        // A press either recalls the knife in flight or starts a new hold, so no second throw
        // begins while one knife is out. Either way the right waypoint is removed.
        if (inputManager.RightHandPressed() && !LeftHandFlag && RightThrowable)
        {
            if (RightHandThrown)
            {
                // Passing the prefab works because KnifeBounce only reads its tag and then moves
                // ThrownRightKnife.
                KnifeBounce(RightKnife);
                RightHandThrown = false;
                MaxTravelDistanceReached = false;
            }
            else
            {
                RightHandFlag = true;
            }
            bladeMarker.RemoveRightWaypoint();
        }

        if (RightHandFlag)
        {
            if (inputManager.RightHandHeld())
            {
                RightHandHeldTime += Time.deltaTime;

                // Holds up to 0.25 s show no marker, so a quick tap stays a swing.
                if (RightHandHeldTime > 0.25f)
                {
                    WeaponState = RIGHTAIM;
                    if (TrajectoryMarker == null)
                    {
                        // Created once per hold; the next line moves it every frame.
                        TrajectoryMarker = Instantiate(RightIndicator, cameraTransform.position + cameraTransform.forward, cameraTransform.rotation);

                    }
                    TrajectoryMarker.transform.position = cameraTransform.position + cameraTransform.forward * MaxTravelDistance;

                    // On a hit within 20 units, the target becomes the hit point with a ground
                    // marker on it. On a miss, the target stays 20 units out and any ground marker
                    // is removed.
                    if (Physics.Raycast(cameraTransform.position, cameraTransform.forward, out rightRay, MaxTravelDistance))
                    {
                        TrajectoryMarker.transform.position = rightRay.point;
                        if (GroundMarker == null)
                        {
                            GroundMarker = Instantiate(GroundIndicator, TrajectoryMarker.transform.position, cameraTransform.transform.rotation);
                        }
                        else
                        {
                            GroundMarker.transform.position = TrajectoryMarker.transform.position;
                        }
                    }
                    else
                    {
                        if (GroundMarker != null)
                        {
                            Destroy(GroundMarker);
                        }
                    }
                }
                // Cancel is read only while the button is held. It drops the aim with no throw or
                // swing.
                if (inputManager.PlayerCancelled())
                {
                    WeaponState = NONE;
                    if (GroundMarker != null)
                    {
                        Destroy(GroundMarker);
                    }
                    Debug.Log("Cancel Aim");
                    Destroy(TrajectoryMarker);
                    RightHandFlag = false;
                    RightHandHeldTime = 0.0f;
                    RightHandThrown = false;
                    return;
                }
            }
            else
            {
                RightHandFlag = false;
                // Unity defers Destroy until after the current Update loop, so the marker's
                // position can still be read in the throw branch below.
                Destroy(TrajectoryMarker);
                if (GroundMarker != null)
                {
                    Destroy(GroundMarker);
                }

                if (RightHandHeldTime > 0.25f)
                {
                    WeaponState = RIGHTTHROW;
                    FindObjectOfType<AudioManager>().Play("KnifeThrow");
                    RightKnifeVisual.transform.localScale = Vector3.zero;
                    // Target and direction are fixed at release, so later camera turns don't steer
                    // the knife.
                    ThrownMax = TrajectoryMarker.transform.position;
                    Trajectory = cameraTransform.forward;
                    ThrownRightKnife = Instantiate(RightKnife, RightSpawn.transform.position, cameraTransform.rotation);
                    RightHandThrown = true;
                }
                else
                {
                    FindObjectOfType<AudioManager>().Play("KnifeSwing");
                    Debug.Log("Swing Right Blade");
                    WeaponState = RIGHTSWING;
                    // Held time is cleared here because no KnifeBounce follows a swing.
                    StartCoroutine(KnifeSwing());
                    RightHandHeldTime = 0;
                }
            }
        }
    }

    /// <summary>
    /// Runs each frame while RightHandThrown. With no hit, or a hit on the player, the knife speeds
    /// toward ThrownMax, snaps there on arrival or timeout, hovers 0.4 s and returns. Any other hit
    /// either ends the flight or sticks the knife.
    /// </summary>
    private void ThrowRightKnifeUpdate()
    {
        // Frozen every frame so collisions can't spin the knife away from its throw direction.
        ThrownRightKnife.GetComponent<Rigidbody>().freezeRotation = true;
        if (ThrownRightKnife.GetComponent<HitDetection>().Object == null || ThrownRightKnife.GetComponent<HitDetection>().Object.tag == "Player")
        {
            // Timeout: at a steady 60 fps KnifeTTL passes 0.18 after 11 frames (11 × 0.0167 ≈
            // 0.183). The knife is then placed on the target at the twelfth call, even if it has
            // not reached it.
            if (KnifeTTL > 0.18f && !MaxTravelDistanceReached)
            {
                ThrownRightKnife.GetComponent<Rigidbody>().velocity = Vector3.zero;
                ThrownRightKnife.transform.position = ThrownMax;
                MaxTravelDistanceReached = true;
                return;
            }
            KnifeTTL += Time.deltaTime;
            if (!MaxTravelDistanceReached)
            {
                // VelocityChange adds 5 units/s every frame whatever the mass, so the knife keeps
                // accelerating; after 10 frames it has gained 50 units/s.
                ThrownRightKnife.GetComponent<Rigidbody>().AddForce(Trajectory * 5, ForceMode.VelocityChange);
            }
            else
            {
                ThrownRightKnife.GetComponent<Rigidbody>().velocity = Vector3.zero;

                // The knife hovers at the target for 0.4 s of accumulated frame time, then flies
                // back.
                if (TimeAtMaxDistanceDelta >= 0.4f)
                {
                    WeaponState = RIGHTRETURN;
                    KnifeBounce(RightKnife);
                }
                else
                {
                    TimeAtMaxDistanceDelta += Time.deltaTime;
                }
            }

            // Within about 1.41 units (squared distance 2.0), the knife is set exactly on the
            // target and stopped, and the hover count starts on the next call.
            if ((ThrownRightKnife.transform.position - ThrownMax).sqrMagnitude <= 2.0f && !MaxTravelDistanceReached)
            {
                ThrownRightKnife.GetComponent<Rigidbody>().velocity = Vector3.zero;
                ThrownRightKnife.transform.position = ThrownMax;
                MaxTravelDistanceReached = true;
                return;
            }

        }
        else
        {
            if (ThrownRightKnife.GetComponent<HitDetection>().Object.GetComponent<Rigidbody>() != null || ThrownRightKnife.GetComponent<HitDetection>().Object.tag == "Knife Bounce")
            {
                ThrownRightKnife.GetComponent<Rigidbody>().velocity = Vector3.zero;
                // 0.45 is already past the 0.4 hover limit. When the no-hit branch next runs with
                // the knife marked as arrived, it returns at once without hovering.
                TimeAtMaxDistanceDelta = 0.45f;
                MaxTravelDistanceReached = true;



            }
            else if (ThrownRightKnife.GetComponent<HitDetection>().Object.GetComponent<Rigidbody>() == null || ThrownRightKnife.GetComponent<HitDetection>().Object.tag == "Knife Stick")
            {
                // Reached for every other hit: any object that has no Rigidbody and is not tagged
                // Knife Bounce passes this test whatever its tag. The knife stays stuck with a
                // waypoint until a right press recalls it.
                WeaponState = NONE;
                ThrownRightKnife.GetComponent<Rigidbody>().velocity = Vector3.zero;
                // The knife is placed where its collider touched.
                ThrownRightKnife.transform.position = ThrownRightKnife.GetComponent<HitDetection>().Point;
                bladeMarker.DisplayRightWaypoint(ThrownRightKnife.transform);
            }

        }
    }

    /// <summary>
    /// Mirrors RightHand with two differences. A press while the knife is out teleports the player
    /// instead of recalling the knife. An aim that misses still drops a ground marker on the
    /// surface below the aim point.
    /// </summary>
    private void LeftHand()
    {
        if (inputManager.LeftHandPressed() && !RightHandFlag && LeftThrowable)
        {
            if (LeftHandThrown)
            {
                // A squared distance of 3.0 means the knife is within about 1.73 units of
                // LeftThrownMax.
                if ((ThrownLeftKnife.transform.position - LeftThrownMax).sqrMagnitude <= 3.0f)
                {
                    // A knife near its target sends the player to the exact target. Otherwise the
                    // player goes wherever the knife lies. For example, a knife 1.5 units off
                    // gives 2.25 ≤ 3.0 and uses the target.
                    StartCoroutine(Teleport(LeftThrownMax));
                }
                else
                {
                    StartCoroutine(Teleport(ThrownLeftKnife.transform.position));
                }
                LeftHandThrown = false;
                LeftMaxTravelDistanceReached = false;
                // The knife is destroyed at once, so no return animation plays after a teleport.
                Destroy(ThrownLeftKnife);
            }
            else
            {
                LeftHandFlag = true;
            }
            bladeMarker.RemoveLeftWaypoint();
        }

        if (LeftHandFlag)
        {
            if (inputManager.LeftHandHeld())
            {
                LeftHandHeldTime += Time.deltaTime;

                if (LeftHandHeldTime > 0.25f)
                {
                    WeaponState = LEFTAIM;
                    if (TrajectoryMarker == null)
                    {
                        // This marker takes the player's rotation, unlike the right one; the miss
                        // raycast below uses its up axis as the downward direction.
                        TrajectoryMarker = Instantiate(LeftIndicator, cameraTransform.position + cameraTransform.forward, this.transform.rotation);
                    }

                    TrajectoryMarker.transform.position = cameraTransform.position + cameraTransform.forward * MaxTravelDistance;

                    if (Physics.Raycast(cameraTransform.position, cameraTransform.forward, out leftRay, MaxTravelDistance))
                    {
                        TrajectoryMarker.transform.position = leftRay.point;
                        if (GroundMarker == null)
                        {
                            GroundMarker = Instantiate(GroundIndicator, TrajectoryMarker.transform.position, cameraTransform.transform.rotation);
                        }
                        else
                        {
                            GroundMarker.transform.position = TrajectoryMarker.transform.position;
                        }
                    }
                    else
                    {
                        // On a miss, a second ray with no length limit goes down from the aim
                        // point along the marker's -up to find the ground beneath it.
                        Physics.Raycast(TrajectoryMarker.transform.position, -TrajectoryMarker.transform.up, out groundRay);
                        if (GroundMarker == null)
                        {
                            GroundMarker = Instantiate(GroundIndicator, groundRay.point, TrajectoryMarker.transform.rotation);
                        }
                        else
                        {
                            GroundMarker.transform.position = groundRay.point;
                        }
                    }
                }

                if (inputManager.PlayerCancelled())
                {
                    WeaponState = NONE;
                    Debug.Log("Cancel Aim");
                    Destroy(TrajectoryMarker);
                    if (GroundMarker != null)
                    {
                        Destroy(GroundMarker);
                    }
                    LeftHandFlag = false;
                    LeftHandHeldTime = 0.0f;
                    LeftHandThrown = false;
                    return;
                }

            }
            else
            {
                LeftHandFlag = false;
                Destroy(TrajectoryMarker);
                if (GroundMarker != null)
                {
                    Destroy(GroundMarker);
                }

                // LeftHandHeldTime is left unchanged after a throw, because ThrowLeftKnifeUpdate
                // compares it with MaxHoldTime. A 2.3 s hold teleports the player once the knife
                // arrives or sticks.
                if (LeftHandHeldTime > 0.25f)
                {
                    WeaponState = LEFTTHROW;
                    FindObjectOfType<AudioManager>().Play("KnifeThrow");
                    LeftKnifeVisual.transform.localScale = Vector3.zero;
                    LeftThrownMax = TrajectoryMarker.transform.position;
                    LeftTrajectory = cameraTransform.forward;
                    ThrownLeftKnife = Instantiate(LeftKnife, LeftSpawn.transform.position, cameraTransform.rotation);
                    LeftHandThrown = true;
                }
                else
                {
                    WeaponState = LEFTSWING;
                    FindObjectOfType<AudioManager>().Play("KnifeSwing");
                    Debug.Log("Swing Left Knife");
                    StartCoroutine(KnifeSwing());
                    LeftHandHeldTime = 0;
                }
            }
        }
    }

    /// <summary>
    /// Same flight as the right knife, with one added rule. If the aiming hold lasted at least
    /// MaxHoldTime, arrival or a sticking hit teleports the player to LeftThrownMax and destroys
    /// the knife instead of hovering or sticking.
    /// </summary>
    private void ThrowLeftKnifeUpdate()
    {
        ThrownLeftKnife.GetComponent<Rigidbody>().freezeRotation = true;
        if (ThrownLeftKnife.GetComponent<HitDetection>().Object == null || ThrownLeftKnife.GetComponent<HitDetection>().Object.tag == "Player")
        {
            if (LeftKnifeTTL > 0.18f && !LeftMaxTravelDistanceReached)
            {
                ThrownLeftKnife.GetComponent<Rigidbody>().velocity = Vector3.zero;
                ThrownLeftKnife.transform.position = LeftThrownMax;
                LeftMaxTravelDistanceReached = true;
                return;
            }
            LeftKnifeTTL += Time.deltaTime;
            if (!LeftMaxTravelDistanceReached)
            {
                ThrownLeftKnife.GetComponent<Rigidbody>().AddForce(LeftTrajectory * 5, ForceMode.VelocityChange);
            }
            else
            {
                // Checked on each arrived frame. A 1.5 s hold fails the test and falls through to
                // the normal hover and return.
                if (LeftHandHeldTime >= MaxHoldTime)
                {
                    ThrownLeftKnife.GetComponent<Rigidbody>().AddForce(LeftTrajectory * 10f, ForceMode.VelocityChange);
                    WeaponState = LEFTRETURN;
                    StartCoroutine(Teleport(LeftThrownMax));
                    LeftHandThrown = false;
                    LeftMaxTravelDistanceReached = false;
                    Destroy(ThrownLeftKnife);
                    return;
                }
                ThrownLeftKnife.GetComponent<Rigidbody>().velocity = Vector3.zero;

                if (LeftTimeAtMaxDistanceDelta >= 0.4f)
                {
                    WeaponState = LEFTRETURN;
                    KnifeBounce(LeftKnife);
                }
                else
                {
                    LeftTimeAtMaxDistanceDelta += Time.deltaTime;
                }
            }

            // A squared distance of 2.0 means the knife is within about 1.41 units of
            // LeftThrownMax.
            if ((ThrownLeftKnife.transform.position - LeftThrownMax).sqrMagnitude <= 2.0f && !LeftMaxTravelDistanceReached)
            {
                ThrownLeftKnife.GetComponent<Rigidbody>().velocity = Vector3.zero;
                ThrownLeftKnife.transform.position = LeftThrownMax;
                LeftMaxTravelDistanceReached = true;
                return;
            }

        }
        else
        {
            // Unlike the right knife, this does not preset LeftTimeAtMaxDistanceDelta, so a later
            // pass through the no-hit branch still waits out the 0.4 s hover.
            if (ThrownLeftKnife.GetComponent<HitDetection>().Object.GetComponent<Rigidbody>() != null || ThrownLeftKnife.GetComponent<HitDetection>().Object.tag == "Knife Bounce")
            {
                ThrownLeftKnife.GetComponent<Rigidbody>().velocity = Vector3.zero;
                LeftMaxTravelDistanceReached = true;



            }
            else if (ThrownLeftKnife.GetComponent<HitDetection>().Object.GetComponent<Rigidbody>() == null || ThrownLeftKnife.GetComponent<HitDetection>().Object.tag == "Knife Stick")
            {
                // A long hold sends the player to the aimed point LeftThrownMax, not to the hit
                // point.
                if (LeftHandHeldTime >= MaxHoldTime)
                {
                    ThrownLeftKnife.GetComponent<Rigidbody>().AddForce(LeftTrajectory * 10f, ForceMode.VelocityChange);
                    WeaponState = LEFTRETURN;
                    StartCoroutine(Teleport(LeftThrownMax));
                    LeftHandThrown = false;
                    LeftMaxTravelDistanceReached = false;
                    Destroy(ThrownLeftKnife);
                    return;
                }
                WeaponState = NONE;
                ThrownLeftKnife.GetComponent<Rigidbody>().velocity = Vector3.zero;
                // The knife is placed where its collider touched.
                ThrownLeftKnife.transform.position = ThrownLeftKnife.GetComponent<HitDetection>().Point;
                // Sleep lets the stuck knife's rigidbody rest instead of being simulated.
                ThrownLeftKnife.GetComponent<Rigidbody>().Sleep();
                bladeMarker.DisplayLeftWaypoint(ThrownLeftKnife.transform);
            }

        }
    }

    /// <summary>
    /// Moves the player to knifePosition in 0.2 s with controls disabled, after first lifting them
    /// 5.5 units. The left counters are cleared at the start so the next throw begins fresh.
    /// Callers clear LeftHandThrown and destroy the knife themselves.
    /// </summary>
    IEnumerator Teleport(Vector3 knifePosition)
    {
        FindObjectOfType<AudioManager>().Play("KnifeTeleport");
        LeftTimeAtMaxDistanceDelta = 0f;
        LeftMaxTravelDistanceReached = false;
        LeftHandHeldTime = 0;
        LeftKnifeTTL = 0;
        float elapsedTime = 0;
        float waitTime = 0.2f;
        transform.position += new Vector3(0, 5.5f, 0); // have player jump up a bit first
        Vector3 currentPos = transform.position;

        playerController.ControllerDisabled = true; // disable controls while teleporting
        WeaponState = LEFTRETURN;

        while (elapsedTime < waitTime)
        {
            // The fraction runs from 0 toward 1: at elapsedTime 0.1 it is 0.5, halfway from the
            // raised start. The last frame stays below 1, so the line after the loop sets the
            // exact end point.
            transform.position = Vector3.Lerp(currentPos, knifePosition, (elapsedTime / waitTime));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        transform.position = knifePosition;
        playerController.ControllerDisabled = false; // re-enable controls
        // Shows the left knife in hand again.
        LeftKnifeVisual.transform.localScale = new Vector3(0.025f, 0.075f, 0.375f);
        WeaponState = NONE;

        yield return null;
    }

    /// <summary>
    /// Starts the matching return coroutine and clears that blade's thrown flag, so its flight
    /// update stops touching the knife and only the coroutine moves it. The counters are reset for
    /// the next throw.
    /// </summary>
    private void KnifeBounce(GameObject Knife)
    {
        FindObjectOfType<AudioManager>().Play("KnifeReturn");
        // The blade is identified by its prefab's tag. A knife with neither tag only gets the
        // sound.
        if (Knife.CompareTag("Left Blade"))
        {
            LeftHandHeldTime = 0;
            LeftTimeAtMaxDistanceDelta = 0;
            LeftKnifeTTL = 0;

            StartCoroutine(LeftKnifeReturn());
            LeftHandThrown = false;
            LeftMaxTravelDistanceReached = false;

        }
        else if (Knife.CompareTag("Right Blade"))
        {
            RightHandHeldTime = 0;
            TimeAtMaxDistanceDelta = 0;
            KnifeTTL = 0;

            StartCoroutine(RightKnifeReturn());
            RightHandThrown = false;
            MaxTravelDistanceReached = false;
        }

        return;
    }




    /// <summary>
    /// Flies ThrownRightKnife back to RightSpawn over 0.19 s while it faces the camera. It then
    /// destroys the knife, clears the flight state, restores the hand visual and removes the
    /// waypoint.
    /// </summary>
    IEnumerator RightKnifeReturn()
    {
        float elapsedTime = 0;
        float waitTime = 0.19f;
        Vector3 currentPos = ThrownRightKnife.transform.position;
        WeaponState = RIGHTRETURN;
        while (elapsedTime < waitTime)
        {
            ThrownRightKnife.transform.LookAt(cameraTransform);
            // The start point is fixed, but RightSpawn is read every frame so the knife follows a
            // moving player.
            ThrownRightKnife.transform.position = Vector3.Lerp(currentPos, RightSpawn.position, (elapsedTime / waitTime));
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // Placed exactly at the hand, because the last lerp fraction stays below 1.
        ThrownRightKnife.transform.position = RightSpawn.position;

        Destroy(ThrownRightKnife);
        RightHandThrown = false;
        MaxTravelDistanceReached = false;
        TimeAtMaxDistanceDelta = 0;
        WeaponState = NONE;
        RightKnifeVisual.transform.localScale = new Vector3(0.025f, 0.075f, 0.375f);
        bladeMarker.RemoveRightWaypoint();
        yield return null;
    }
    /// <summary>
    /// Same as RightKnifeReturn for the left blade, but completes in 0.09 s.
    /// </summary>
    IEnumerator LeftKnifeReturn()
    {
        float elapsedTime = 0;
        float waitTime = 0.09f;
        Vector3 currentPos = ThrownLeftKnife.transform.position;
        WeaponState = LEFTRETURN;
        while (elapsedTime < waitTime)
        {
            ThrownLeftKnife.transform.LookAt(cameraTransform);
            ThrownLeftKnife.transform.position = Vector3.Lerp(currentPos, LeftSpawn.position, (elapsedTime / waitTime));
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        ThrownLeftKnife.transform.position = LeftSpawn.position;
        Destroy(ThrownLeftKnife);
        LeftHandThrown = false;
        LeftMaxTravelDistanceReached = false;
        LeftTimeAtMaxDistanceDelta = 0;
        WeaponState = NONE;
        LeftKnifeVisual.transform.localScale = new Vector3(0.025f, 0.075f, 0.375f);
        bladeMarker.RemoveLeftWaypoint();
        yield return null;
    }


    /// <summary>
    /// Hits only on its first frame: every non-player object with a Rigidbody within 0.2 units of
    /// Hitbox gets an impulse of 7000 along the camera's forward. The swing state then lasts 0.2 s
    /// before returning to None, and objects entering during that time are not hit.
    /// </summary>
    IEnumerator KnifeSwing()
    {
        Collider[] hit = Physics.OverlapSphere(Hitbox.transform.position, 0.2f);

        foreach (Collider hitObject in hit)
        {
            if (!hitObject.gameObject.CompareTag("Player"))
            {
                if (hitObject.gameObject.GetComponent<Rigidbody>() != null)
                {
                    hitObject.gameObject.GetComponent<Rigidbody>().AddForce(cameraTransform.forward * 7000f, ForceMode.Impulse);
                }
            }

        }
        float elapsedTime = 0;
        float waitTime = 0.2f;
        while (elapsedTime < waitTime)
        {

            elapsedTime += Time.deltaTime;
            yield return null;
        }
        WeaponState = NONE;
        yield return null;
    }

    /// <summary>
    /// In the editor, when this object is selected, draws a translucent green sphere of radius 0.4
    /// at Hitbox.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(0, 1, 0, 0.35f);
        Gizmos.DrawSphere(Hitbox.transform.position, 0.4f);
    }
}
