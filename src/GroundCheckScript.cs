using UnityEngine;

/// <summary>
/// Marks the player grounded while touching the Ground layer, and restores the dash after landing.
/// </summary>
public class GroundCheckScript : MonoBehaviour
{
    private GameObject Player;
    private CharacterMovement characterMovement;

    private void Start()
    {
        Player = GameObject.Find("Player");
        characterMovement = Player.GetComponent<CharacterMovement>();
    }

    void Update()
    {

    }
    void OnTriggerStay2D(Collider2D collision) // Method to handle the player staying grounded
    {
        // Ground contact is ignored while notGrounded is set, so touching a ledge mid-jump does
        // not count as landing.
        if (!characterMovement.notGrounded) // Check if the player is not in the air
        {
            if (collision.gameObject.layer == LayerMask.NameToLayer("Ground")) // Check if the collided object is on the ground layer
            {
                characterMovement.onGround = true;
                // Dash comes back only when its timer has finished and the player is on the
                // ground; the flag is cleared, so one landing grants one dash.
                if (characterMovement.timeDashReady) // Check if the player's dash is ready
                {
                    characterMovement.canDash = true; // Allow the player to dash again
                    characterMovement.timeDashReady = false; // Reset the dash cooldown
                }
            }
        }
    }
}
