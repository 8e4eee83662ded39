/*
 * Toggles a pause state on each pause input. Pausing shows and unlocks the cursor, shows the menu
 * and sets time scale to zero, and resuming reverses all four. The other public methods quit,
 * reload the scene, or change the camera's field of view and look sensitivity.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    /// <summary>
    /// Static, so any script can read it, and it keeps its value across scene loads.
    /// </summary>
    public static bool GamePaused = false;
    private InputManager inputManager;
    public GameObject PauseMenuUI;
    public Camera MainCamera;
    // Start is called before the first frame update
    void Start()
    {
        inputManager = InputManager.Instance;
        MainCamera = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        if (inputManager.PlayerPaused() == true)
        {
            if (GamePaused == true)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }
    }
    public void Resume()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        PauseMenuUI.SetActive(false);
        Time.timeScale = 1;
        GamePaused = false;
    }
    public void Pause()
    {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        PauseMenuUI.SetActive(true);
        Time.timeScale = 0;
        GamePaused = true;
    }
    public void QuitGame()
    {
        Application.Quit();
    }
    public void ResetScene()
    {
        // Resume runs first so that time scale returns to 1; otherwise it would stay at 0 in the
        // reloaded scene.
        Resume();
        SceneManager.LoadScene("All Models 2");
    }
    public void SetCameraFOV(float FOVVal)
    {
        MainCamera.fieldOfView = FOVVal;
    }
    public void SetCameraSensitivity(float SensitivityVal)
    {
        // One value sets both look axes on the camera's CameraLook.
        MainCamera.GetComponent<CameraLook>().verticalSpeed = MainCamera.GetComponent<CameraLook>().horizontalSpeed = SensitivityVal;
    }
}
