/*
 * Turns keyboard input into Rigidbody2D velocity for the player. Update records discrete presses
 * (Shift to dash, Space to jump) as flags and starts timers, and FixedUpdate applies them: walking
 * with facing flips, a one-time dash impulse and a pending jump speed. While walking it mirrors
 * the collider offset, AttackPos and AttackShowed to the facing side, and during a dash it holds
 * CharacterAttack's invincible flag.
 */
using UnityEngine;
using System.Collections;

public class CharacterMovement : MonoBehaviour
{

    public CharacterAttack characterAttack;
    public float leftColliderOffset = 0.55f;
    public float rightColliderOffset = -0.75f;
    public GameObject player;
    public Rigidbody2D rb;
    public float speed = 20f;
    public float jumpForce = 10f;
    public float moveHorizontal;
    public float moveVertical;
    public bool onGround = true;
    public bool spacePressed = false;
    public float spaceTime = 0.3f;
    private SpriteRenderer spriteRenderer;
    public BoxCollider2D playerCollider;
    public float deceleration = 2;
    public float dashForce = 20f;
    public bool inDash = false;
    public bool dashPressed = false;
    public bool canDash = true;
    public int looksRight = 1;
    public float dashCooldown = 2f;
    public bool timeDashReady = false;
    public bool notGrounded = false;
    public float notGroundedTime = 0.1f;
    public float timeScale = 1f;
    public AudioSource audioSource;
    public GameObject attackPos;
    public GameObject attackShowed;
    public AudioClip jumpSound;
    public AudioClip dashSound;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        audioSource = Camera.main.GetComponent<AudioSource>();
        characterAttack = GetComponent<CharacterAttack>();
        player = gameObject;
        rb = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        playerCollider = GetComponent<BoxCollider2D>();
        attackPos = GameObject.Find("AttackPos");
        attackShowed = GameObject.Find("AttackShowed");
    }

    // FixedUpdate is called once per physics step
    void FixedUpdate()
    {
        // Time.timeScale is rewritten from this field every physics step, so a value set elsewhere
        // lasts only until the next step.
        Time.timeScale = timeScale;

        if (!inDash)
        {
            // Only A and D count as held; otherwise the smoothed axis is divided by deceleration,
            // e.g. 0.6 / 2 = 0.3, which times speed 20 gives 6 units/s.
            moveHorizontal = Input.GetAxis("Horizontal");
            if (!(Input.GetKey(KeyCode.A) || (Input.GetKey(KeyCode.D))))
            {
                moveHorizontal /= deceleration;
            }
            rb.linearVelocityX = moveHorizontal * speed;

            if (moveHorizontal > 0)
            {
                looksRight = 1;
                spriteRenderer.flipX = true;
                playerCollider.offset = new Vector2(rightColliderOffset, playerCollider.offset.y);
                attackPos.transform.localPosition = new Vector3(Mathf.Abs(attackPos.transform.localPosition.x), attackPos.transform.localPosition.y, 0);
                attackShowed.transform.localPosition = new Vector3(Mathf.Abs(attackShowed.transform.localPosition.x), attackShowed.transform.localPosition.y, 0);
            }
            else if (moveHorizontal < 0)
            {
                looksRight = -1;
                spriteRenderer.flipX = false;
                playerCollider.offset = new Vector2(leftColliderOffset, playerCollider.offset.y);
                attackPos.transform.localPosition = new Vector3(-Mathf.Abs(attackPos.transform.localPosition.x), attackPos.transform.localPosition.y, 0);
                attackShowed.transform.localPosition = new Vector3(-Mathf.Abs(attackShowed.transform.localPosition.x), attackShowed.transform.localPosition.y, 0);
            }
        }
        else if (dashPressed)
        {
            // Reached on the first physics step after Update sets both inDash and dashPressed;
            // clearing dashPressed makes the dash impulse apply only once.
            bool wasInvincible = characterAttack.invincible; // a hit's invincibility is left to run its full time
            characterAttack.invincible = true;
            inDash = true;
            dashPressed = false;
            rb.linearVelocityX = looksRight * dashForce;
            StartCoroutine(WaitForDashEnd(wasInvincible));
        }
        else
        {
            // Later dash steps land here and zero vertical velocity, so the dash stays level while
            // X keeps the dash speed.
            rb.linearVelocityY = 0;
        }

        // moveVertical is a speed, not a force: jumpForce 10 sets vertical velocity to 10 once,
        // and the reset makes it one-shot.
        if (moveVertical > 0)
        {
            rb.linearVelocityY = moveVertical;
            moveVertical = 0;
        }
    }

    void Update()
    {
        // Setting inDash here stops walking input from the next physics step and blocks jumping
        // until the dash ends.
        if (Input.GetKeyDown(KeyCode.LeftShift) && canDash)
        {
            audioSource.PlayOneShot(dashSound);
            canDash = false;
            dashPressed = true;
            inDash = true;
            StartCoroutine(WaitForDashReady());
        }

        // A press stays valid for spaceTime (0.3 s), and the check below runs every frame, so a
        // press made just before onGround turns true still jumps.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            spacePressed = true;
            StartCoroutine(WaitForSpacePress());
        }


        if ((spacePressed == true) && (onGround == true) && (inDash == false))
        {
            notGrounded = true;
            StartCoroutine(NotGrounded());
            audioSource.PlayOneShot(jumpSound);
            moveVertical = jumpForce;
            spacePressed = false;
            onGround = false;
        }
    }

    IEnumerator WaitForSpacePress()
    {
        yield return new WaitForSeconds(spaceTime);
        spacePressed = false;
    }

    IEnumerator WaitForDashReady()
    {
        yield return new WaitForSeconds(dashCooldown);
        timeDashReady = true;
    }

    /// <summary>
    /// The dash lasts 0.2 s; invincibility is cleared only if the dash turned it on, so hit frames
    /// already running end on their own.
    /// </summary>
    IEnumerator WaitForDashEnd(bool wasInvincible)
    {
        yield return new WaitForSeconds(0.2f);
        inDash = false;
        if (!wasInvincible) characterAttack.invincible = false;
        rb.WakeUp();
    }

    IEnumerator NotGrounded()
    {
        yield return new WaitForSeconds(notGroundedTime);
        notGrounded = false;
    }


}
