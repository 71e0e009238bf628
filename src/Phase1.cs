using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Rushing boss for fights 1–3. It walks toward the player and charges at random when the rush is
/// ready.
/// </summary>
public class Phase1 : MonoBehaviour
{
    public CharacterAttack characterAttack;
    public GameObject enemy;
    public Rigidbody2D enemyRb;

    public float distanceToAttack = 2f;
    public float speed = 5f;
    public GameObject player;
    public Transform playerTransform;
    public SpriteRenderer enemySpriteRenderer;
    public Animator enemyAnimator;
    public float distanceToPlayer;
    public int directionToPlayer;
    public bool isAttacking;
    public float hitColorDuration = 0.1f;
    public Color baseColor;
    public Color colorOnHit;
    public Vector3 middlePoint;
    public LayerMask rushLayerMask;
    public float squareX = 5f;
    public float squareY = 5f;
    public TextMeshProUGUI WarningText;
    public AudioSource audioSource;

    public int HP = 100;

    public AudioClip getStruck;
    public AudioClip finalStrike;


    public EvolutionManager evolutionManager;

    public Sprite rushSprite;
    public Sprite normalSprite;
    SpriteRenderer spriteRenderer;
    public Sprite cadaverSprite;

    public GameObject cadaver;

    public int rushDamage = 15;
    public float rushPrepareTime = 2;
    public float rushCooldown = 5f;
    public float rushSpeed = 10;
    public bool rushReady = true;
    public int rushDistance = 5;
    public float rushTimer = 1;
    int timeBeforeEnd = 2;
    Coroutine rushCoroutine;

    private void Start()
    {
        middlePoint = new Vector3(transform.position.x, transform.position.y, 0); // Initialize the middle point of the enemy's position to that of the object
        characterAttack = GameObject.Find("Player").GetComponent<CharacterAttack>(); // Find the CharacterAttack script on the player

        enemy = gameObject;
        player = GameObject.Find("Player"); // Find "Player" in the hierarchy
        playerTransform = player.transform; // Get the player's transform
        enemyRb = enemy.GetComponent<Rigidbody2D>(); // Get the Rigidbody2D component of the enemy
        enemySpriteRenderer = enemy.GetComponent<SpriteRenderer>(); // Get the SpriteRenderer component of the enemy
        baseColor = enemySpriteRenderer.color; // Get the base color of the enemy's sprite
        WarningText = GameObject.Find("WarningText").GetComponent<TextMeshProUGUI>(); // Find and get the TextMeshProUGUI component for warning text
        audioSource = Camera.main.GetComponent<AudioSource>(); // Get the AudioSource component of the main camera
        spriteRenderer = enemy.GetComponent<SpriteRenderer>(); // Get the SpriteRenderer component of the enemy for sprite changes
    }

    private void OnEnable()
    {
        evolutionManager = EvolutionManager.instance; // The EvolutionManager kept across scenes, not this scene's copy that is destroyed at frame end
        // HP grows by 40 per humanoid defeated: 0 defeated gives 40, 1 defeated gives 80.
        HP = 40 * (evolutionManager.humanoidDefeated + 1); // Set the enemy's HP based on the number of humanoids defeated plus 1, so it scales with the evolution
    }
    void FixedUpdate()
    {
        distanceToPlayer = Vector2.Distance(enemy.GetComponent<Collider2D>().bounds.center, playerTransform.position); // Calculate the distance to the player

        if (!isAttacking) // If the enemy is not attacking, it will move towards the player
        {
            if (playerTransform.position.x > enemy.transform.position.x) // If the player is to the right of the enemy, flip the sprite
            {
                directionToPlayer = 1;
                enemySpriteRenderer.flipX = true;
            }
            else
            {
                directionToPlayer = -1;
                enemySpriteRenderer.flipX = false;
            }
        }
        // Range(0, 10) returns an integer from 0 to 9, so a ready rush starts on about 1 in 10
        // physics steps.
        if (UnityEngine.Random.Range(0, 10) == 5 && !isAttacking && rushReady)
        {
            isAttacking = true;
            enemyRb.linearVelocity = new Vector2(0, enemyRb.linearVelocity.y);
            rushCoroutine = StartCoroutine(Rush());
        }
        else if (distanceToAttack < distanceToPlayer && !isAttacking)
        {
            enemyRb.linearVelocity = new Vector2(directionToPlayer * speed, enemyRb.linearVelocity.y);
        }
    }

    private void Update()
    {

    }

    public void EnemyHit(int damage) // Method to handle the enemy being hit by the player
    {
        enemySpriteRenderer.color = colorOnHit;
        StartCoroutine(ResetColor());
        HP -= damage;
        if (HP <= 0)
        {
            Die(); // Call the Die method if the enemy's HP is zero or less
        }
        else
        {
            audioSource.PlayOneShot(getStruck);
        }
    }

    private void Die()
    {
        evolutionManager.phase1Defeated++; // Increment the number of Phase1 enemies defeated
        audioSource.PlayOneShot(finalStrike);
        Debug.Log("Enemy died!");
        cadaver.SetActive(true); // Activate the cadaver object to indicate the enemy has died
        // rushCoroutine is null until the first rush has started.
        if (rushCoroutine != null) StopCoroutine(rushCoroutine); // Stop the rush coroutine
        WarningText.text = ""; // Clear the warning text
        // Clearing the sprite hides the enemy but keeps the renderer, so the hit flash coroutine
        // still has a target.
        spriteRenderer.GetComponent<SpriteRenderer>().sprite = null; // Set the sprite renderer's sprite to null to hide the enemy sprite
        gameObject.GetComponent<Phase1>().enabled = false; // Disable the Phase1 script component for this game object
        Debug.Log("Phase 1 defeated");
        StartCoroutine(WaitForEnd());
    }

    IEnumerator WaitForEnd()
    {
        yield return new WaitForSeconds(timeBeforeEnd); // Wait for a specified time before loading the next scene
        // The scene change waits timeBeforeEnd seconds after death so the final sound and the
        // cadaver can be seen.
        if (SceneManager.GetActiveScene().name == "fight 1")
        {
            SceneManager.LoadScene("Cutscene 2");
        }
        if (SceneManager.GetActiveScene().name == "fight 2")
        {
            SceneManager.LoadScene("Cutscene 3");
        }
        if (SceneManager.GetActiveScene().name == "fight 3")
        {
            SceneManager.LoadScene("Cutscene 4");
        }

    }
    private IEnumerator ResetColor() // Coroutine to reset the enemy's color after a hit
    {
        yield return new WaitForSeconds(hitColorDuration);
        enemySpriteRenderer.color = baseColor; // Reset the color to the base color
    }


    private IEnumerator Rush() // Coroutine for the enemy rush the player
    {
        spriteRenderer.sprite = rushSprite; // Change the enemy's sprite to the rush sprite
        rushReady = false;
        isAttacking = true;
        // Warning steps are 0.25 s, and the loop is cut by 0.75 s per humanoid defeated; with
        // rushPrepareTime 2 it gives eight warnings at 0 defeats and none from three defeats on.
        for (float i = 0; i < rushPrepareTime - evolutionManager.humanoidDefeated * .75; i += .25f) // Show warning text before the rush
        {
            WarningText.text = "Pozor bude přejíždět " + (rushPrepareTime - evolutionManager.humanoidDefeated * .75 - i) + " sekund!";
            yield return new WaitForSeconds(.25f);
        }
        WarningText.text = ""; // Clear the warning text
        // Initial burst speed scales with humanoidDefeated, but the loop below overrides it on the
        // first tick.
        enemyRb.linearVelocity = new Vector2(directionToPlayer * rushSpeed * (evolutionManager.humanoidDefeated + 1), enemyRb.linearVelocity.y);
        // Rush length is rushTimer times (phase1Defeated + 1) in 0.1 s ticks: 1 s, then 2 s, then
        // 3 s.
        for (float i = 0; i < rushTimer * (evolutionManager.phase1Defeated + 1); i += .1f)
        {
            // phase1Defeated / 3 is integer division, so speed only rises after every third Phase1
            // defeat.
            enemyRb.linearVelocity = new Vector2(directionToPlayer * rushSpeed * (evolutionManager.phase1Defeated / 3 + 1), enemyRb.linearVelocity.y); // Move the enemy horizontally at a speed based on the direction to the player and the number of phases defeated

            // The box is centred on the transform and is the same box the gizmo shows. The player
            // takes damage on every 0.1 s tick it stays inside.
            Collider2D[] colliders = Physics2D.OverlapBoxAll(this.gameObject.transform.position, new Vector2(squareX, squareY), 0); // Check for collisions with the player or walls

            foreach (Collider2D collider in colliders)
            {
                if (collider.gameObject.name == "Player")
                {
                    characterAttack.GetHit(rushDamage * (1 + evolutionManager.phase1Defeated));
                }


                // Touching a wall turns the rush back toward the player, at rushSpeed times
                // (phase1Defeated + 1), and the rush continues.
                if (collider.gameObject.tag == "Wall")
                {
                    {
                        if (playerTransform.position.x > enemy.transform.position.x)
                        {
                            directionToPlayer = 1;
                            enemySpriteRenderer.flipX = true;
                        }
                        else
                        {
                            directionToPlayer = -1;
                            enemySpriteRenderer.flipX = false;
                        }
                        Debug.Log("Wall hit! Stopping rush.");
                        enemyRb.linearVelocity = new Vector2(directionToPlayer * rushSpeed * (evolutionManager.phase1Defeated + 1), enemyRb.linearVelocity.y);
                    }

                }
            }
            yield return new WaitForSeconds(.1f);
        }
        enemyRb.linearVelocity = new Vector2(0, enemyRb.linearVelocity.y); // Stop the enemy's horizontal movement
        isAttacking = false;
        spriteRenderer.sprite = normalSprite; // Change the enemy's sprite back to the normal sprite
        // Sprite and movement return to normal before the cooldown, so the enemy walks again while
        // the rush recharges.
        yield return new WaitForSeconds(rushCooldown); // Wait for the rush cooldown before allowing another rush
        rushReady = true;
    }
    void OnDrawGizmos() // Method to draw the rush range gizmo in the scene view
    {
        // Set the color of the rush hitbox
        Gizmos.color = new Color(1, 0, 0, 0.4f);
        // Draw the rush hitbox
        Gizmos.DrawCube(transform.position, new Vector3(squareX, squareY, 1));
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(transform.position, new Vector3(squareX, squareY, 1));
    }
}
