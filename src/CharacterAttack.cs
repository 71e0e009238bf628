/*
 * Handles the player's attack and health. A left click, when attackReady allows it, shows the
 * attack sprite, tests a circle at AttackPos against enemyLayer and passes damage to EnemyHit on a
 * collider named Enemy or Phase1; AttackCooldown then hides the sprite and rearms the attack.
 * GetHit lowers HP unless invincible and starts a blinking invincibility window, and at zero it
 * calls Die, which freezes gameplay through DialogueManager, shows the game-over sprite and
 * reloads the active scene. CharacterMovement also sets the public invincible flag during a dash.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class CharacterAttack : MonoBehaviour
{

    public Color invincibleColor;
    public Color baseColor;
    public SpriteRenderer spriteRenderer;





    /// <summary>
    /// With 30 HP and GetHit(5), the sixth hit brings HP to 0, and because the test is &lt;= 0 that
    /// hit calls Die.
    /// </summary>
    private int HP = 30;
    public float attackRange = 5f; // Defines the radius of the attack
    public Collider2D hit; // Collider to store the hit object
    public LayerMask enemyLayer; // Layer mask to filter enemies
    private int damage = 5; // Damage dealt to the enemy
    public GameObject attackPos; // Position where the attack is centered
    public bool attackReady = true; // Flag to check if the attack is ready
    public float attackCooldown = 1f; // Cooldown time for the attack
    public bool invincible = false;
    public float invincibilityDuration = 2f;
    public int blips = 4;
    public GameObject attackShowed;
    public float attackShowedDuration = 0.5f;
    public int attackShowedLayer = -4;
    public int attackNotShowedLayer = -50;
    public AudioSource audioSource;
    public AudioClip getHitSound;
    public AudioClip freeSlash;
    public AudioClip deathSound;
    public SpriteRenderer attackShowedSpriteRenderer;

    public Sprite deadSprite;
    public GameObject gameOver;
    private int waitOnDie = 3;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        audioSource = Camera.main.GetComponent<AudioSource>();
        attackShowed = GameObject.Find("AttackShowed");
        attackPos = GameObject.Find("AttackPos");
        attackShowedSpriteRenderer = attackShowed.GetComponent<SpriteRenderer>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        gameOver = GameObject.Find("Gameover");
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && attackReady)
        {
            
                Debug.Log("Attack!");
                attackShowedSpriteRenderer.sortingOrder = attackShowedLayer;
                attackReady = false;
                // OverlapCircle returns a single collider, so one click damages at most one enemy
                // even when several are in range.
                hit = Physics2D.OverlapCircle(attackPos.transform.position, attackRange, enemyLayer);
                StartCoroutine(AttackCooldown());

                if (hit != null)
                {
                    // Damage is routed by GameObject name; a collider on enemyLayer with any other
                    // name is found but takes no damage.
                    if (hit.name == "Enemy")
                    {
                        hit.gameObject.GetComponent<EnemyAi>().EnemyHit(damage);
                    }

                    if (hit.name == "Phase1")
                    {
                        hit.gameObject.GetComponent<Phase1>().EnemyHit(damage);
                    }
                }
            
            
        }
    }

    void OnDrawGizmos()
    {
        // Draws a wireframe sphere in the editor to visualize the attack range
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(attackPos.transform.position, attackRange);
    }

    /// <summary>
    /// With the defaults the attack sprite shows for 0.5 s and the next attack is ready 1 s later,
    /// 1.5 s after the click.
    /// </summary>
    IEnumerator AttackCooldown()
    {
        yield return new WaitForSeconds(attackShowedDuration);
        attackShowedSpriteRenderer.sortingOrder = attackNotShowedLayer;
        yield return new WaitForSeconds(attackCooldown);
        attackReady = true;
    }

    public void GetHit(int damage)
    {
        if (!invincible)
        {
            HP = HP - damage;
            StartCoroutine(InvincibilityFrames());
            if (HP <= 0)
            {
                Die();
            }
            else
            {
                audioSource.PlayOneShot(getHitSound);
            }
        }
        
    }

    IEnumerator InvincibilityFrames()
    {
        invincible = true;

        for (int i = 0; i < blips; i++)
        {
            spriteRenderer.color = invincibleColor;
            // Each blip is a colored half and a base half; with 2 s and 4 blips each wait is 2 / 8
            // = 0.25 s, and the loop ends on baseColor.
            yield return new WaitForSeconds(invincibilityDuration/(blips*2));
            spriteRenderer.color = baseColor;
            yield return new WaitForSeconds(invincibilityDuration / (blips * 2));
        }

        invincible = false;
        Debug.Log("Player is no longer invincible.");
    }

    public void Die()
    {

        GameObject.Find("DialogueManager").GetComponent<DialogueManager>().EnableGameplay(false);

        // EnableGameplay disables the movement script, which then stops writing velocity, so the
        // body's last horizontal speed is zeroed here.
        gameObject.GetComponent<Rigidbody2D>().linearVelocityX = 0;

        gameOver.GetComponent<SpriteRenderer>().enabled = true;

        audioSource.PlayOneShot(deathSound);
        Debug.Log("Player died!");
        spriteRenderer.sprite = deadSprite;
        // Disabling this component does not stop coroutines it already started, so WaitOnDie still
        // reloads the scene.
        StartCoroutine(WaitOnDie());
    }

    /// <summary>
    /// Does the same as Die but without WaitOnDie, so the scene is not reloaded.
    /// </summary>
    public void DieFinal()
    {

        GameObject.Find("DialogueManager").GetComponent<DialogueManager>().EnableGameplay(false);

        gameObject.GetComponent<Rigidbody2D>().linearVelocityX = 0;

        gameOver.GetComponent<SpriteRenderer>().enabled = true;

        audioSource.PlayOneShot(deathSound);
        Debug.Log("Player died!");
        spriteRenderer.sprite = deadSprite;
    }

    IEnumerator WaitOnDie()
    {
        GameObject.Find("DialogueManager").GetComponent<DialogueManager>().EnableGameplay(false);
        yield return new WaitForSeconds(waitOnDie);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
