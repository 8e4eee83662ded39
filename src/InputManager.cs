/*
 * A single shared input layer over the generated PlayerControls. Other scripts reach it through
 * Instance and poll it each frame. Movement starts from the Move action's vector. When W/S or A/D
 * are used, each axis is overridden by whichever opposing key was pressed most recently, with
 * diagonals scaled down. Hand attacks expose both a one-frame press and a held flag kept up to
 * date by action callbacks.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class InputManager : MonoBehaviour
{
    private static InputManager _instance;
    private PlayerControls playerControls;

    /// <summary>
    /// Index 0 is W or A, index 1 is S or D. Each array holds the key states from the last change
    /// seen.
    /// </summary>
    private bool[] VerticalState, HorizontalState;
    /// <summary>
    /// Index of the key that currently wins on each axis, or -99 when none does.
    /// </summary>
    private int VertLastPressed, HorizLastPressed;

    private bool rightContextHeld = false, leftContextHeld = false; 

    public static InputManager Instance{ get { return _instance; } }

    private void Awake()
    {
        if (_instance != null && _instance != this) {
            Destroy(gameObject);
        }
        else   _instance = this;        
        
        playerControls = new PlayerControls();
        VerticalState = new bool[2] { false, false};
        HorizontalState = new bool[2] { false, false };
        VertLastPressed = -99;
        HorizLastPressed = -99; 
        rightContextHeld = false; 

        // The cursor is hidden and locked as soon as this object wakes.
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }

    void OnEnable() 
    {
        playerControls.Enable();
        // Subscribing to both performed and canceled lets the held flag turn on at press and off
        // at release.
        playerControls.Player.RightHandAttack.performed += RightHand;
        playerControls.Player.RightHandAttack.canceled += RightHand; 
        playerControls.Player.LeftHandAttack.performed += LeftHand;
        playerControls.Player.LeftHandAttack.canceled += LeftHand; 
    }

    void OnDisable()
    {
        playerControls.Disable();
        playerControls.Player.RightHandAttack.performed -= RightHand;
        playerControls.Player.RightHandAttack.canceled -= RightHand; 
        playerControls.Player.LeftHandAttack.performed -= LeftHand; 
        playerControls.Player.LeftHandAttack.canceled -= LeftHand; 
    }


    public Vector2 GetPlayerMovement()
    {
        bool[] VerticalInput = new bool[2] {playerControls.WASD.W.IsPressed(),playerControls.WASD.S.IsPressed()};
        bool[] HorizontalInput = new bool[2] { playerControls.WASD.A.IsPressed(), playerControls.WASD.D.IsPressed() };

        // Move's reading is the fallback. Keyboard resolution below overwrites only the axes it
        // decides.
        Vector2 movement = playerControls.Player.Move.ReadValue<Vector2>();

        // The axis value is passed so that, when a key is released, the code can tell whether the
        // opposite key is still held.
        GetLatestButton(ref VertLastPressed, ref VerticalState, VerticalInput, playerControls.Player.Move.ReadValue<Vector2>().y);
        GetLatestButton(ref HorizLastPressed, ref HorizontalState, HorizontalInput, playerControls.Player.Move.ReadValue<Vector2>().x);

        if (VertLastPressed != -99 || HorizLastPressed != -99) {
            ParseMovement(VertLastPressed, HorizLastPressed, ref movement); 
        }

        return movement; 
    }

    public bool PlayerSprinting() {
        return playerControls.Player.Sprint.IsPressed(); 
    }


    private void RightHand(InputAction.CallbackContext context) {
        // Each hand keeps its own held flag.
        rightContextHeld = context.performed; 
    }

    /// <summary>
    /// triggered is true only in the frame the action fires, whereas RightHandHeld stays true until
    /// the action is canceled.
    /// </summary>
    public bool RightHandPressed() {
        return playerControls.Player.RightHandAttack.triggered; 
    }

    public bool RightHandHeld() {
        return rightContextHeld; 
    }
    
    private void LeftHand(InputAction.CallbackContext context) {
        leftContextHeld = context.performed; 
    }

    public bool LeftHandPressed() {
        return playerControls.Player.LeftHandAttack.triggered; 
    }

    public bool LeftHandHeld() {
        return leftContextHeld; 
    }

    // function to get the look axis from the new input system
    public Vector2 GetMouseDelta() {
        return playerControls.Player.Look.ReadValue<Vector2>();
    }

    public bool PlayerJumped() {
        return playerControls.Player.Jump.triggered; 
    }

    public bool PlayerCancelled() {
        return playerControls.Player.Cancel.triggered; 
    }

    public bool PlayerPaused() {
        return playerControls.Player.Pause.triggered;
    }


    // Function to react to the latest pressed button (W/S or A/D)
    private void GetLatestButton(ref int lastPressed, ref bool[] lastState, bool[] newState, float vectorAxis)
    {
        // Trace: W alone gives state [T,F] and lastPressed 0. Adding S flips index 1 from false,
        // so lastPressed becomes 1 and S wins. Releasing S flips index 1 from true while the axis
        // is still nonzero from W, so lastPressed returns to 0. Releasing the last key leaves the
        // axis at 0, which gives -99.
        for (int i = 0; i <= 1; i ++)
        {
            if (newState[i] != lastState[i])
            {
                if (!lastState[i])
                {
                    lastPressed = i; 
                }
                else if (lastState[i] == true && vectorAxis != 0) 
                {
                    if (i == 0) {lastPressed = 1;}
                    else if (i == 1) {lastPressed = 0;}
                }
                else
                {
                    lastPressed = -99; 
                }
                // Stores the new readings so the next call compares against them.
                lastState = newState; 
            }
        }
    }

    // Function that alters final vector dependent on the previous function
    private void ParseMovement(int _VertLastPressed, int _HorizLastPressed, ref Vector2 _movementVector)
    {
        float strength;

        // Ensures maintained speed when walking diagonally
        if (_VertLastPressed != -99 && _HorizLastPressed != -99) {
            // 0.7 is about 1/√2, keeping a diagonal's length near 1 (0.7² + 0.7² ≈ 0.98).
            strength = 0.7f; 
        }
        else {
            strength = 1; 
        }

        // Vert Input: Up - Down. Horiz Input: Left - Right
        if (_VertLastPressed == 0) {
            _movementVector.y = strength;
        }
        else if (_VertLastPressed == 1) {
            _movementVector.y = -strength;
        }
        
        // An axis whose index is -99 keeps the Move value it came in with.
        if (_HorizLastPressed == 0) {
            _movementVector.x = -strength;
        }
        else if (_HorizLastPressed == 1) {
            _movementVector.x = strength; 
        }
    }
}
