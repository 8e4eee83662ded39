using UnityEngine;
using UnityEngine.InputSystem;

// Input System Version
public class CameraLook : MonoBehaviour
{
    private InputManager inputManager;
    public Transform playerBody;
    private Vector2 mouseLook;
    private float clampAngle = 85.0f;
    public float horizontalSpeed = 10;
    public float verticalSpeed = 10;

    // Start is called before the first frame update
    void Start()
    {
        inputManager = InputManager.Instance;
    }

    // Update is called once per frame
    void Update()
    {

        Vector2 delta = inputManager.GetMouseDelta();
        mouseLook.x += delta.x * horizontalSpeed * Time.deltaTime;
        mouseLook.y += delta.y * verticalSpeed * Time.deltaTime;

        // Pitch stays within ±85 degrees so the view cannot flip over; yaw is unbounded.
        mouseLook.y = Mathf.Clamp(mouseLook.y, -clampAngle, clampAngle);

        // Pitch is negated because a positive Euler x tilts down, while moving the mouse up gives
        // a positive y.
        transform.localRotation = Quaternion.Euler(-mouseLook.y, mouseLook.x, 0f).normalized;

    }
}
