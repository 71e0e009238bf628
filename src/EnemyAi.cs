using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Boss that walks toward the player, punches at close range and fires a laser when the player is
/// at least distanceToLaser away. Every attack scales with evolutionManager.humanoidDefeated, so it
/// depends on the EvolutionManager object.
/// </summary>
public class EnemyAi : MonoBehaviour
{
    CharacterAttack characterAttack;
    public GameObject enemy;
    public Rigidbody2D enemyRb;

    public float distanceToAttack = 2f;
    public float attackCooldown = 1f;
    public float speed = 5f;
    public GameObject player;
    public Transform playerTransform;
    public SpriteRenderer enemySpriteRenderer;
    public Animator enemyAnimator;
    public float distanceToPlayer;
    public int directionToPlayer;

    public bool attackReady = true;
    public int attackPrepareTime = 1;
    public float attackTimer;
    public bool isAttacking;
    public float hitColorDuration = 0.1f;
    public Color baseColor;
    public Color colorOnHit;

    public LineRenderer Line;
    public GameObject laserOrig;
    public float width;
    public float laserRange = 1000f, laserCooldown = 7f, laserStartCooldown = 20f, laserTimer = 5f;
    public bool laserReady;
    public float distanceToLaser = 10f;
    public int rayCastNumber = 10;
    public LayerMask playerLayer;
    public int laserPrepareTime = 2;
    public TextMeshProUGUI WarningText;
    public AudioSource audioSource;

    public int HP = 100;

    public AudioClip laserSound;
    public AudioClip getStruck;
    public AudioClip finalStrike;
    public AudioClip fistSound;
    public int laserDamage = 20;
    public int fistDamage = 10;

    public EvolutionManager evolutionManager;

    public GameObject cadaver;

    private int timeBeforeEnd = 2;

    public DialogueManager dialogueManager; // Reference to the DialogueManager

    public float fistWidth = 0.5f;
    public float fistLength = 1f;

    public CharacterMovement characterMovement; // Reference to the CharacterMovement script

    private void Start()
    {
        characterMovement = GameObject.Find("Player").GetComponent<CharacterMovement>(); // Find the CharacterMovement script on the player
        dialogueManager = GameObject.Find("DialogueManager").GetComponent<DialogueManager>(); // Find the DialogueManager script
        characterAttack = GameObject.Find("Player").GetComponent<CharacterAttack>(); // Find the CharacterAttack script on the player
        Line = GetComponent<LineRenderer>();
        laserOrig = GameObject.Find("LaserOrig");
        Line.enabled = false;
        enemy = gameObject;
        player = GameObject.Find("Player"); // Find "Player" in the hierarchy
        playerTransform = player.transform; // Get the player's transform
        enemyRb = enemy.GetComponent<Rigidbody2D>(); // Get the Rigidbody2D component of the enemy
        enemySpriteRenderer = enemy.GetComponent<SpriteRenderer>(); // Get the SpriteRenderer component of the enemy
        baseColor = enemySpriteRenderer.color; // Get the base color of the enemy's sprite
        WarningText = GameObject.Find("WarningText").GetComponent<TextMeshProUGUI>(); // Get the TextMeshProUGUI component for warning text
        audioSource = Camera.main.GetComponent<AudioSource>(); // Get the AudioSource component of the main camera
    }

    private void OnEnable()
    {
        // The laser stays locked for laserStartCooldown seconds (20 by default) after each enable,
        // so the first seconds of a fight are punches only.
        StartCoroutine(LaserReadyFirst());
        evolutionManager = EvolutionManager.instance; // The EvolutionManager kept across scenes, not this scene's copy that is destroyed at frame end
        // HP grows by 30 per humanoid already defeated: 0 defeated gives 30, 2 defeated gives 90.
        // It is reset on every enable, not only once.
        HP = 30 * (evolutionManager.humanoidDefeated + 1); // Set the enemy's HP based on how many humanoids have been defeated
    }
    void FixedUpdate()
    {
        // Measured from the collider's bounds centre, not the transform, so the pivot position of
        // the sprite does not change the attack ranges.
        distanceToPlayer = Vector2.Distance(enemy.GetComponent<Collider2D>().bounds.center, playerTransform.position); // Calculate the distance between the enemy and the player

        // Facing is frozen while an attack runs, so a punch or laser keeps the direction it
        // started with even if the player jumps over.
        if (!isAttacking) // If the enemy is not attacking, it will move towards the player
        {

            if (playerTransform.position.x > enemy.transform.position.x) // If the player is to the right of the enemy, flip the enemy sprite to face right
            {

                directionToPlayer = 1;
                enemySpriteRenderer.flipX = true;
                // The laser origin is mirrored by sign only; its magnitude is kept, so it always
                // sits in front of the sprite on the facing side.
                laserOrig.transform.localPosition = new Vector3(Mathf.Abs(laserOrig.transform.localPosition.x), laserOrig.transform.localPosition.y, 0);
            }
            else
            {
                directionToPlayer = -1;
                enemySpriteRenderer.flipX = false;
                laserOrig.transform.localPosition = new Vector3(-Mathf.Abs(laserOrig.transform.localPosition.x), laserOrig.transform.localPosition.y, 0);

            }
        }
        // The laser check comes first, so a far player triggers the laser rather than more walking
        // whenever it is ready.
        if (distanceToLaser <= distanceToPlayer && !isAttacking && laserReady) // If the player is far enough away, the enemy will start the laser to attack the player

        {
            laserReady = false;
            isAttacking = true;
            enemyRb.linearVelocity = new Vector2(0, enemyRb.linearVelocity.y);
            StartCoroutine(Laser());

        }
        else if (distanceToAttack < distanceToPlayer && !isAttacking) // If the player is far away, the enemy will keep moving towards the player
        {
            enemyRb.linearVelocity = new Vector2(directionToPlayer * speed, enemyRb.linearVelocity.y);
        }
        else if (!isAttacking && attackReady)  // if the player is in range and the enemy is not attacking, it will start the attack
        {
            enemyRb.linearVelocity = new Vector2(0, enemyRb.linearVelocity.y);
            StartCoroutine(EnemyAttack());
        }
    }

    private void Update()
    {

    }

    /// <summary>
    /// Punch: countdown, then rayCastNumber hit checks spread over attackTimer seconds, then
    /// attackCooldown before the next punch.
    /// </summary>
    public IEnumerator EnemyAttack() // Coroutine for the enemy's attack
    {
        attackReady = false;
        isAttacking = true;
        // Countdown shortens by 0.5 s per humanoid defeated. With attackPrepareTime 1 and one
        // defeat, it runs once; from two defeats on there is no warning at all.
        for (float i = 0; i < attackPrepareTime - evolutionManager.humanoidDefeated * 0.5; i += 0.5f)
        {
            WarningText.text = "Pozor! Pěst příchází za  " + (attackPrepareTime - evolutionManager.humanoidDefeated * .5 - i) + " sekund!";
            yield return new WaitForSeconds(0.5f); // Wait for 0.5 seconds
        }
        audioSource.PlayOneShot(fistSound);
        WarningText.text = "";
        Line.enabled = true;
        Line.endWidth = fistWidth;
        Line.startWidth = fistWidth;
        Line.startColor = Color.mediumVioletRed;
        Line.endColor = Color.mediumVioletRed;
        Line.positionCount = 2;
        Line.SetPosition(0, laserOrig.transform.position);
        Line.SetPosition(1, new Vector2(laserOrig.transform.position.x + fistLength * directionToPlayer, laserOrig.transform.position.y));
        // Two rays at the top and bottom edges of the fist give it fistWidth of height. Each of
        // the rayCastNumber ticks can hit again, so one punch can deal damage up to rayCastNumber
        // times.
        for (int i = 0; i < rayCastNumber; i++) // Raycast to a certain distance away from the enemy to check if the player is in destance to make the fist a litle wider and easier to hit the player
        {
            if (Physics2D.Raycast(laserOrig.transform.position - new Vector3(0, fistWidth / 2, 0), transform.right * directionToPlayer, fistLength, playerLayer) || Physics2D.Raycast(laserOrig.transform.position + new Vector3(0, fistWidth / 2, 0), transform.right * directionToPlayer, fistLength, playerLayer))
            // if the player is hit by the fist, the player takes damage
            {
                Debug.Log("Laser hit player!");
                // Damage scales as fistDamage times (1 + defeated): 10, 20, 30 and so on.
                characterAttack.GetHit(fistDamage * (1 + evolutionManager.humanoidDefeated));
            }
            // With attackTimer at zero the ticks all run with zero-length waits.
            yield return new WaitForSeconds(attackTimer / rayCastNumber);
        }
        isAttacking = false;
        Line.enabled = false;
        yield return new WaitForSeconds(attackCooldown); // Wait for the attack cooldown
        attackReady = true;
    }


    /// <summary>
    /// Called by the player's attack. A hit that takes HP to zero or below kills at once; overkill
    /// damage is ignored.
    /// </summary>
    public void EnemyHit(int damage) // Method to handle the enemy being hit by the player
    {
        enemySpriteRenderer.color = colorOnHit;
        StartCoroutine(ResetColor());
        HP -= damage;
        if (HP <= 0)
        {
            Die();
        }
        else
        {
            audioSource.PlayOneShot(getStruck);
        }
    }

    /// <summary>
    /// Order matters: the defeat count is raised before the next scene loads, so the next boss
    /// reads the higher value in OnEnable.
    /// </summary>
    private void Die()
    {
        evolutionManager.humanoidDefeated++; // Increment the number of humanoids defeated in the EvolutionManager
        audioSource.PlayOneShot(finalStrike);
        Debug.Log("Enemy died!");
        cadaver.SetActive(true); // Activate the cadaver object to indicate the enemy has been defeated
        enemySpriteRenderer.enabled = false;
        // Disabling the script stops FixedUpdate, and StopAllCoroutines ends any running attack.
        // Coroutines started after this line are started on a disabled behaviour.
        gameObject.GetComponent<EnemyAi>().enabled = false;
        StopAllCoroutines();
        // The fight 6 finale stays in the scene and hands over to dialogue; fights 4 and 5 load
        // the next cutscene straight away.
        if (SceneManager.GetActiveScene().name == "fight 6")
        {
            characterMovement.rb.linearVelocityX = 0; // Stop the character movement
            characterAttack.spriteRenderer.sprite = characterAttack.deadSprite; // Change the character's sprite to the dead sprite
            WarningText.text = ""; // Clear the warning text
            dialogueManager.EnableGameplay(false); // Block gameplay through the DialogueManager
            dialogueManager.StartAfterAfterSixthDay(); // Start the dialogue for after the sixth day
        }
        StartCoroutine(WaitForEnd());
        if (SceneManager.GetActiveScene().name == "fight 4")
        {
            SceneManager.LoadScene("Cutscene 5");
        }
        else if (SceneManager.GetActiveScene().name == "fight 5")
        {
            SceneManager.LoadScene("Cutscene 6");
        }
    }
    private IEnumerator ResetColor() // Coroutine to reset the enemy's color after being hit
    {
        yield return new WaitForSeconds(hitColorDuration);
        enemySpriteRenderer.color = baseColor; // Reset the sprite color to the original color
    }

    IEnumerator WaitForEnd()
    {
        yield return new WaitForSeconds(timeBeforeEnd); // Wait before ending the fight

    }

    /// <summary>
    /// Laser: same flow as the punch, but with laserRange reach, laserTimer duration, laserCooldown
    /// and laserDamage scaled by (1 + defeated).
    /// </summary>
    IEnumerator Laser() // Coroutine for the laser attack
    {
        Debug.Log("Laser 2");
        // Countdown is laserPrepareTime minus 0.5 s per defeat. The default of 2 gives four
        // warnings at 0 defeats and none from four defeats on.
        for (float i = 0; i < laserPrepareTime - evolutionManager.humanoidDefeated * .5; i += 0.5f) //display the warning text for laser preparation
        {
            WarningText.text = "Pozor! lejzr přichází za " + (laserPrepareTime - evolutionManager.humanoidDefeated * .5f - i) + " sekund!";
            yield return new WaitForSeconds(0.5f); // Wait for 0.5 seconds
        }
        WarningText.text = "";
        // Set again here because the flags were already raised in FixedUpdate before this
        // coroutine started.
        isAttacking = true;
        laserReady = false;
        Line.enabled = true;
        Line.endWidth = width;
        Line.startWidth = width;
        audioSource.PlayOneShot(laserSound);
        Line.startColor = Color.blue;
        Line.endColor = Color.blue;
        Line.positionCount = 2;
        Line.SetPosition(0, laserOrig.transform.position);

        Line.SetPosition(1, new Vector2(laserOrig.transform.position.x + laserRange * directionToPlayer, laserOrig.transform.position.y));
        for (int i = 0; i < rayCastNumber; i++) // Raycast to a certain distance away from the enemy to check if the player is in destance to make laser a litle wider and easier to hit the player
        {
            if (Physics2D.Raycast(laserOrig.transform.position - new Vector3(0, width / 2, 0), transform.right * directionToPlayer, laserRange, playerLayer) || Physics2D.Raycast(laserOrig.transform.position + new Vector3(0, width / 2, 0), transform.right * directionToPlayer, laserRange, playerLayer))
                // if the player is hit by the laser, the player takes damage
            {
                Debug.Log("Laser hit player!");
                characterAttack.GetHit(laserDamage * (1 + evolutionManager.humanoidDefeated));
            }
            yield return new WaitForSeconds(laserTimer / rayCastNumber);
        }
        isAttacking = false;
        Line.enabled = false;
        yield return new WaitForSeconds(laserCooldown); // Wait for the laser cooldown
        laserReady = true;
    }
    private IEnumerator LaserReadyFirst() // Coroutine to handle the first laser attack cooldown
    {
        yield return new WaitForSeconds(laserStartCooldown); // Wait for the initial laser cooldown
        laserReady = true;
    }
}
