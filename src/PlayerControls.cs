/*
 * Declares the game's input actions in two groups, Player and WASD, each made with its binding
 * path; the PlayerActions constructor gives Move a WASD composite. Enable and Disable walk all
 * twelve actions through All.
 */
using UnityEngine.InputSystem;

// The project's input actions, in plain code: the bindings are set where the actions are made.
public class PlayerControls
{
    public class PlayerActions
    {
        /// <summary>
        /// Move has no binding of its own; its value comes only from the composite added in the
        /// constructor.
        /// </summary>
        public readonly InputAction Move = new InputAction("Move", InputActionType.Value);
        public readonly InputAction Look = new InputAction("Look", InputActionType.Value, "<Mouse>/delta");
        public readonly InputAction Jump = new InputAction("Jump", InputActionType.Button, "<Keyboard>/space");
        public readonly InputAction Sprint = new InputAction("Sprint", InputActionType.Button, "<Keyboard>/leftShift");
        public readonly InputAction RightHandAttack = new InputAction("RightHandAttack", InputActionType.Button, "<Mouse>/leftButton");
        public readonly InputAction LeftHandAttack = new InputAction("LeftHandAttack", InputActionType.Button, "<Mouse>/rightButton");
        public readonly InputAction Cancel = new InputAction("Cancel", InputActionType.Button, "<Keyboard>/q");
        public readonly InputAction Pause = new InputAction("Pause", InputActionType.Button, "<Keyboard>/escape");

        public PlayerActions()
        {
            // W and S drive y, and A and D drive x.
            Move.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w").With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/a").With("Right", "<Keyboard>/d");
        }
    }

    /// <summary>
    /// These keys are also Move's composite parts, so one keypress reaches both Move and a WASD
    /// action.
    /// </summary>
    public class WASDActions
    {
        public readonly InputAction W = new InputAction("W", InputActionType.Button, "<Keyboard>/w");
        public readonly InputAction A = new InputAction("A", InputActionType.Button, "<Keyboard>/a");
        public readonly InputAction S = new InputAction("S", InputActionType.Button, "<Keyboard>/s");
        public readonly InputAction D = new InputAction("D", InputActionType.Button, "<Keyboard>/d");
    }

    public readonly PlayerActions Player = new PlayerActions();
    public readonly WASDActions WASD = new WASDActions();

    /// <summary>
    /// All builds a new array on each use, and an action left out of this list is never enabled by
    /// Enable.
    /// </summary>
    InputAction[] All => new[]
    {
        Player.Move, Player.Look, Player.Jump, Player.Sprint, Player.RightHandAttack, Player.LeftHandAttack,
        Player.Cancel, Player.Pause, WASD.W, WASD.A, WASD.S, WASD.D,
    };

    public void Enable()
    {
        foreach (var action in All) action.Enable();
    }

    public void Disable()
    {
        foreach (var action in All) action.Disable();
    }
}
