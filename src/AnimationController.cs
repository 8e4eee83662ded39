/*
 * Each frame reads the state strings from the PlayerController and WeaponController on the same
 * object and cross-fades the Animator to the state with that name. Any weapon state other than
 * "None" wins over the player state.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour
{
    private PlayerController playerController;
    private WeaponController weaponController;

    private string CurrentState; 
    private string PlayerState;
    private string WeaponState;

    public Animator animator;

    void Start()
    {
        playerController = GetComponent<PlayerController>();
        weaponController = GetComponent<WeaponController>();
        PlayerState = playerController.PlayerState;
        WeaponState = weaponController.WeaponState;
        CurrentState = "Idle";
    }

    // Update is called once per frame
    void Update()
    {
        PlayerState = playerController.PlayerState;
        WeaponState = weaponController.WeaponState;
        
        if (WeaponState == "None")
        {
            ChangeAnimationState(PlayerState);
        }
        else
        {
            animator.StopPlayback();
            ChangeAnimationState(WeaponState);
        }
    }

    public void ChangeAnimationState(string newState)
    {
        // Returning on an unchanged state keeps CrossFade from restarting the same animation every
        // frame.
        if (CurrentState == newState) return; 

        // The string must match an Animator state name. 0.025 is a normalized transition duration,
        // a fraction of the state's length, not seconds.
        animator.CrossFade(newState, 0.025f);

        CurrentState = newState;
    }
}
