/*
 * Drives a first-person character through a CharacterController. Each frame, unless
 * ControllerDisabled is set, it applies jump and gravity to a vertical velocity, tests for ground
 * with a sphere below the body, then moves along the camera's flattened forward and right axes. On
 * the ground, speed eases toward a target taken from input. In the air, the take-off direction
 * drifts only slowly toward current input. Pushing forward against a ledge while airborne starts a
 * coroutine that lifts the body onto it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class PlayerController : MonoBehaviour
{
    public float JumpHeight = 1.2f, GravityValue = -15f;
    /// <summary>
    /// Setting ControllerDisabled skips every step of Update; Clamber and OutofBoundsZone set it.
    /// </summary>
    public bool Grounded = true, ControllerDisabled;
    public float GroundedRadius = .5f;
    private InputManager inputManager;
    private Transform cameraTransform;
    private CharacterController Controller;
    /// <summary>
    /// Set while a clamber runs, so DetectObject cannot start a second one.
    /// </summary>
    private bool ClamberFlag;
    public GameObject ClamberCheckBottom, ClamberCheckTop, BottomCheck, RaySource;
    public const float RUNSPEED = 5f, SPRINTSPEED = 7f, CROUCHSPEED = 3f;
    private Vector2 InitialAirMovement;
    private Vector3 SavedAirDirection, AirDirection;
    private float PlayerSpeed;
    public LayerMask GroundLayers;
    private Vector3 PlayerVelocity;
    private Vector2 LastMovement;

#region States
    private bool LastGrounded;

    //INDEPENDENT STATES
    public string PlayerState;
    private string IDLE = "Idle", RUNNING = "Running", SPRINTING = "Sprinting", JUMP = "Jump", INAIR = "In Air";
    #endregion
    // Start is called before the first frame update
    void Start()
    {
        Controller = GetComponent<CharacterController>();
        inputManager = InputManager.Instance;
        cameraTransform = Camera.main.transform;
        LastMovement = Vector2.zero;
        InitialAirMovement = Vector2.zero;
        SavedAirDirection = AirDirection = Vector3.zero;
        PlayerSpeed = 0;
        LastGrounded = Grounded;
    }

    // Update is called once per frame
    void Update()
    {
        if (!ControllerDisabled)
        {
            // Jump and Gravity read Grounded from the previous frame's check, because
            // GroundedCheck runs after them.
            Jump();
            Gravity();
            GroundedCheck();
            Move();
            DetectObject();
        }
    }
    private void Move()
    {
        Vector2 Movement = inputManager.GetPlayerMovement();
        Vector3 move = new Vector3(Movement.x, 0f, Movement.y);
        move = cameraTransform.forward * move.z + cameraTransform.right * move.x;
        move.y = 0f;
        float ActualSpeed = DetermineSpeed();

        if (Grounded == true)
        {
            // When input is exactly reversed from the last grounded frame, such as (0,1) then
            // (0,-1), speed drops to zero so the turn starts from rest. This is skipped when input
            // is zero or either axis has magnitude exactly 0.7.
            if (LastMovement == -Movement && Mathf.Abs(Movement.x) != 0.7f && Mathf.Abs(Movement.y) != 0.7f && Movement != Vector2.zero)
            {
                PlayerSpeed = 0f;
            }
            LastMovement = Movement;
            // Closes 5% of the gap each frame: from 0 toward RUNSPEED 5 it gives 0.25, then about
            // 0.49.
            PlayerSpeed = Mathf.Lerp(PlayerSpeed, ActualSpeed, 0.05f);
            Controller.Move(move.normalized * (Time.deltaTime * PlayerSpeed) + PlayerVelocity * Time.deltaTime);
        }
        else
        {
            // Direction (1%) and speed (0.1%) change far more slowly than on the ground, so most
            // of the take-off momentum is kept.
            AirDirection = Vector3.Lerp(AirDirection, move, 0.01f);
            PlayerSpeed = Mathf.Lerp(PlayerSpeed, ActualSpeed, 0.001f);
            SavedAirDirection = AirDirection;
            Controller.Move(AirDirection.normalized * (Time.deltaTime * PlayerSpeed) + PlayerVelocity * Time.deltaTime);
        }
    }
    private void Jump()
    {
        if (Grounded == true)
        {
            if (inputManager.PlayerJumped() == true)
            {
                PlayerState = JUMP;
                // With the defaults, sqrt(1.2 × -3 × -15) = sqrt(54) ≈ 7.35 upward.
                PlayerVelocity.y += Mathf.Sqrt(JumpHeight * -3.0f * GravityValue);
            }
        }
        else
        {
            PlayerState = INAIR;
        }
    }
    private void Gravity()
    {
        if (Grounded == true && PlayerVelocity.y < 0)
        {
            // While grounded and moving down, vertical velocity resets to a small constant (-2
            // with GravityValue -15) before gravity is added, so it does not grow between frames
            // on the ground.
            PlayerVelocity.y = GravityValue / 7.5f;
        }
        PlayerVelocity.y += GravityValue * Time.deltaTime;
    }
    private void GroundedCheck()
    {
        Vector3 spherePosition = new Vector3(transform.position.x, transform.position.y - .7f, transform.position.z);
        Grounded = Physics.CheckSphere(spherePosition, GroundedRadius, GroundLayers);
        if (LastGrounded != Grounded)
        {
            // On the frame the character leaves the ground, the current input, turned into camera
            // space, becomes the starting air direction.
            if (Grounded == false)
            {
                AirDirection = new Vector3(inputManager.GetPlayerMovement().x, 0f, inputManager.GetPlayerMovement().y);
                AirDirection = cameraTransform.forward * AirDirection.z + cameraTransform.right * AirDirection.x;
                AirDirection.y = 0f;
                InitialAirMovement = new Vector2(inputManager.GetPlayerMovement().x, inputManager.GetPlayerMovement().y);
            }
        }
        LastGrounded = Grounded;
    }
    private float DetermineSpeed()
    {
        // Sprint needs forward input that is not negative. PlayerState is relabelled only while
        // grounded, so Jump's in-air label survives.
        if (inputManager.PlayerSprinting() == true && inputManager.GetPlayerMovement().y >= 0)
        {
            if (Grounded == true)
            {
                PlayerState = SPRINTING;
            }

            return SPRINTSPEED;
        }
        else if (inputManager.GetPlayerMovement() == Vector2.zero)
        {
            if (Grounded == true)
            {
                PlayerState = IDLE;
            }
            return 0f;
        }
        else
        {
            if (Grounded == true)
            {
                PlayerState = RUNNING;
            }

            return RUNSPEED;
        }
    }

    void DetectObject()
    {
        // Both clamber checks follow only the camera's yaw, so they face where the player looks
        // without tilting.
        ClamberCheckTop.transform.rotation = ClamberCheckBottom.transform.rotation = Quaternion.Euler(0f, cameraTransform.eulerAngles.y, 0f);
        RaycastHit Hit;
        // A clamber needs all of these: airborne, no clamber running, forward input, the tall box
        // at BottomCheck touching ground layers, the small sphere at RaySource clear, and a
        // downward ray from RaySource landing more than 0.6 above BottomCheck.
        if (Grounded == false && ClamberFlag == false && inputManager.GetPlayerMovement().y > 0f)
        {
            if (Physics.CheckBox(BottomCheck.transform.position, new Vector3(.075f, .7f, .075f), BottomCheck.transform.rotation, GroundLayers) == true)
            {
                if (Physics.CheckSphere(RaySource.transform.position, .03f, GroundLayers) == false)
                {
                    Physics.Raycast(RaySource.transform.position, -RaySource.transform.up, out Hit);
                    if (Hit.point.y - BottomCheck.transform.position.y > .6f)
                    {
                        ClamberFlag = true;
                        // The offset's y is the hit height minus a point 1 below the pivot. For
                        // example, pivot y 2 and hit y 2.5 give 1.5, which is the rise Clamber
                        // adds.
                        StartCoroutine(Clamber(Hit.point - (transform.position - new Vector3(0f, 1f, 0f))));
                    }
                }
            }
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(0f, 1.0f, 0f, 0.35f);
        Gizmos.DrawSphere(new Vector3(transform.position.x, transform.position.y - .7f, transform.position.z), GroundedRadius);
        Gizmos.DrawSphere(BottomCheck.transform.position, .03f);
        Gizmos.DrawSphere(RaySource.transform.position, .03f);
        Gizmos.DrawCube(BottomCheck.transform.position, new Vector3(.15f, 1.4f, .15f));
    }
    IEnumerator Clamber(Vector3 objectTop)
    {
        ControllerDisabled = true;
        float elapsedTime = 0f, waitTime = .15f;
        // Only the vertical rise is applied, plus 0.02 of clearance; the horizontal position stays
        // the same.
        Vector3 currentPos = this.transform.position, clamberHeight = new Vector3(0f, objectTop.y + .02f, 0f);

        while (elapsedTime < waitTime)
        {
            this.transform.position = Vector3.Lerp(currentPos, currentPos + clamberHeight, (elapsedTime / waitTime));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        // The loop stops before t reaches 1, so this sets the final height exactly.
        this.transform.position = currentPos + clamberHeight;
        ClamberFlag = false;
        ControllerDisabled = false;
        yield return new WaitForSeconds(.2f);
    }
}
