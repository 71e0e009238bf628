/*
 * Runs scripted conversations in two TextMeshPro boxes, one for the player and one for the enemy.
 * Each public StartX method launches a matching coroutine that freezes gameplay through
 * EnableGameplay(false), waits timeBeforeFirstLine and then awaits a chain of Say calls. Say types
 * a line letter by letter and then holds until a left click; a click while typing completes the
 * line at once, and skipRequested, set in Update, is the only link between input and typing. The
 * day coroutines then re-enable gameplay, clear the boxes and load a fight scene, the AfterX
 * coroutines through AfterSixthDay only re-enable and clear, and AfterAfterSixthDay plays an
 * explosion and quits after a delay.
 */
using TMPro;
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class DialogueManager : MonoBehaviour
{
    /// <summary>
    /// If left unassigned, FindDialogueTexts looks these up by the object names PlayerText and
    /// EnemyText.
    /// </summary>
    public TextMeshProUGUI playerText;
    public TextMeshProUGUI enemyText;
    /// <summary>
    /// Only non-space characters wait: a 20-character line with 3 spaces takes 17 × 0.05 = 0.85 s
    /// to type.
    /// </summary>
    private float timePerLetter = 0.05f;
    private float timeBeforeFirstLine = 0.5f;
    private bool skipRequested = false;

    /// <summary>
    /// Awake runs before any Start in the scene, so the boxes are resolved before other scripts
    /// start.
    /// </summary>
    private void Awake()
    {
        FindDialogueTexts();
    }

    void Update()
    {
        // Any left click counts; during dialogue CharacterAttack is disabled by EnableGameplay, so
        // the click only advances the text.
        if (Input.GetMouseButtonDown(0))
        {
            skipRequested = true;
        }
    }

    /// <summary>
    /// Only null fields are looked up, so inspector assignments are kept; a box that is neither
    /// assigned nor found makes the alignment line throw.
    /// </summary>
    public void FindDialogueTexts()
    {
        if (playerText == null)
        {
            GameObject playerTextObj = GameObject.Find("PlayerText");
            if (playerTextObj != null)
            {
                playerText = playerTextObj.GetComponent<TextMeshProUGUI>();
            }
        }
        // Set alignment to top left
        playerText.alignment = 
            TextAlignmentOptions.TopLeft;
        Debug.Log("playerText alignment: " + playerText.alignment);

        if (enemyText == null)
        {
            GameObject enemyTextObj = GameObject.Find("EnemyText");
            if (enemyTextObj != null)
            {
                enemyText = enemyTextObj.GetComponent<TextMeshProUGUI>();
            }
        }
        // Set alignment to top left
        enemyText.alignment = 
            TextAlignmentOptions.TopLeft;
        Debug.Log("enemyText alignment: " + enemyText.alignment);
    }


    /// <summary>
    /// Types message into textBox one character at a time, then holds until a click; an empty
    /// message skips the loop and goes straight to waiting for the click.
    /// </summary>
    IEnumerator Say(TextMeshProUGUI textBox, string message)
    {
        // Re-running the lookup before every line finds a box again by name if the stored
        // reference reports null, and clearing both boxes leaves only the current speaker's line
        // visible.
        FindDialogueTexts();
        // Clear both texts at the start
        if (playerText != null)
            playerText.text = "";
        if (enemyText != null)
            enemyText.text = "";

        // Wait one frame to ensure the clearing is rendered
        yield return null;

        // Cleared after the frame wait so a click from before this line cannot skip its typing.
        skipRequested = false;

        foreach (char letter in message.ToCharArray())
        {
            // A click during typing replaces the partial text with the whole message and stops
            // typing.
            if (skipRequested)
            {
                textBox.text = message;
                break;
            }
            textBox.text += letter.ToString();
            // Spaces add no delay, so the typing pace counts letters only.
            if (letter != ' ')
            {
                yield return new WaitForSeconds(timePerLetter);
            }
        }

        // Wait one frame to ensure the text is rendered
        yield return null;

        // Cleared again so the click that skipped typing does not also dismiss the line; a fresh
        // click is needed.
        skipRequested = false;

        // WaitUntil checks once per frame, so the finished line stays until the next left click.
        yield return new WaitUntil(() => skipRequested == true);

        // Reset so the dismissing click does not carry into the next Say.
        skipRequested = false;
    }

    /// <summary>
    /// false freezes the player and enemy scripts, and true lets them run again.
    /// </summary>
    public void EnableGameplay(bool enable)
    {
        Debug.Log("EnableGameplay: " + enable);
        // Each object is found by name and skipped if absent, so one call serves scenes that
        // contain only some of them; disabling a script stops its Update and FixedUpdate but not
        // coroutines it already started.
        if (GameObject.Find("Player") != null)
        {
            GameObject.Find("Player").GetComponent<CharacterMovement>().enabled = enable;
            GameObject.Find("Player").GetComponent<CharacterAttack>().enabled = enable;
        }
        if (GameObject.Find("Enemy") != null)
        {
            GameObject.Find("Enemy").GetComponent<EnemyAi>().enabled = enable;
        }
        if (GameObject.Find("Phase1") != null)
        {
            GameObject.Find("Phase1").GetComponent<Phase1>().enabled = enable;
        }
    }

    /// <summary>
    /// Calling FirstDay directly would only create the iterator; StartCoroutine is what runs it.
    /// </summary>
    public void StartFirstDay()
    {
        StartCoroutine(FirstDay());
    }

    public IEnumerator FirstDay()
    {
        Debug.Log("FirstDay");

        // Gameplay is frozen before the opening wait, so the player cannot move or attack during
        // it.
        EnableGameplay(false);

        yield return new WaitForSeconds(timeBeforeFirstLine);
        // Yielding a nested IEnumerator runs Say to completion, so each line waits for its
        // dismissing click before the next begins.
        yield return Say(enemyText, "Jak se cítíte?");
        yield return Say(playerText, "Vůbec nevím, proč mě tady držíte, co jsem provedl?");
        yield return Say(enemyText, "Vzhledem k porušení interních předpisů společnosti jste byl radou odsouzen k povinnému zdokonalení tamtoho stroje.");
        yield return Say(playerText, "Ale proč???");
        yield return Say(enemyText, "Nemůžu vám poskytnout dneska víc informací, vstupte do dveří.");
        // Gameplay is re-enabled and both boxes cleared before the next fight scene is loaded by
        // name, which must be in the build settings.
        EnableGameplay(true);
        if (enemyText != null)
            enemyText.text = "";
        if (playerText != null)
            playerText.text = "";
        SceneManager.LoadScene("fight 1");
    }

    public void StartAfterFirstDay()
    {
        StartCoroutine(AfterFirstDay());
    }

    /// <summary>
    /// Follows the same pattern as the day coroutines but loads no scene, leaving the player in the
    /// current one.
    /// </summary>
    public IEnumerator AfterFirstDay()
    {
        Debug.Log("AfterFirstDay");

        EnableGameplay(false);

        yield return new WaitForSeconds(timeBeforeFirstLine);
        yield return Say(enemyText, "IUIFUWEUIFB@UIHFIEFE");
        yield return Say(playerText, "Nechápu?");
        EnableGameplay(true);
        if (enemyText != null)
            enemyText.text = "";
        if (enemyText != null)
            enemyText.text = "";
        if (playerText != null)
            playerText.text = "";

    }

    public void StartSecondDay()
    {
        StartCoroutine(SecondDay());
    }

    /// <summary>
    /// Same sequence as FirstDay with five lines, ending in the fight 2 scene.
    /// </summary>
    public IEnumerator SecondDay()
    {
        Debug.Log("SecondDay");

        EnableGameplay(false);

        yield return new WaitForSeconds(timeBeforeFirstLine);
        yield return Say(enemyText, "Vedl jste si včera dobře, pane Kratochvíle.");
        yield return Say(playerText, "Řeknete mi, jaké zásady firmy jsem porušil?");
        yield return Say(enemyText, "Říká vám něco bageta?");
        yield return Say(playerText, "Ale ona byla pařížská!");
        yield return Say(enemyText, "Tak jste si odpověděl.");
        EnableGameplay(true);
        if (enemyText != null)
            enemyText.text = "";
        if (enemyText != null)
            enemyText.text = "";
        if (playerText != null)
            playerText.text = "";
        SceneManager.LoadScene("fight 2");
    }

    public void StartAfterSecondDay()
    {
        StartCoroutine(AfterSecondDay());
    }

    public IEnumerator AfterSecondDay()
    {
        Debug.Log("AfterSecondDay");

        EnableGameplay(false);

        yield return new WaitForSeconds(timeBeforeFirstLine);
        yield return Say(enemyText, "JIDJSUZSASADBSIVUUDIUJU.");
        yield return Say(playerText, "Rozumím ti asi jako mojí manželce.");
        EnableGameplay(true);
        if (enemyText != null)
            enemyText.text = "";
        if (enemyText != null)
            enemyText.text = "";
        if (playerText != null)
            playerText.text = "";
    }

    public void StartThirdDay()
    {
        StartCoroutine(ThirdDay());
    }

    public IEnumerator ThirdDay()
    {
        Debug.Log("ThirdDay");

        EnableGameplay(false);

        yield return new WaitForSeconds(timeBeforeFirstLine);
        yield return Say(enemyText, "Jaký máte názor na našeho robota?");
        yield return Say(playerText, "Snaží se mě pohladit a moc se mi to nelíbí.");
        yield return Say(enemyText, "Ono se to stejně jednou stane.");
        yield return Say(playerText, "To je váš cíl?");
        yield return Say(enemyText, "Jenom chceme, aby toho byl schopnej.");
        // Two enemy lines in a row: the second Say clears the box before typing, so the first line
        // is replaced, not extended.
        yield return Say(enemyText, "A teď už běžte, je před vámi hodně práce.");
        EnableGameplay(true);
        if (enemyText != null)
            enemyText.text = "";
        if (enemyText != null)
            enemyText.text = "";
        if (playerText != null)
            playerText.text = "";
        SceneManager.LoadScene("fight 3");
    }

    public void StartAfterThirdDay()
    {
        StartCoroutine(AfterThirdDay());
    }

    public IEnumerator AfterThirdDay()
    {
        Debug.Log("AfterThirdDay");

        EnableGameplay(false);

        yield return new WaitForSeconds(timeBeforeFirstLine);
        yield return Say(playerText, "Tak už mi něco řekneš?");
        yield return Say(enemyText, "MMMMMEIIIIIIIIŠŠŠŠŠŠTĚĚĚĚĚĚ DDDDDEEEE.");
        EnableGameplay(true);
        if (enemyText != null)
            enemyText.text = "";
        if (enemyText != null)
            enemyText.text = "";
        if (playerText != null)
            playerText.text = "";
    }

    public void StartFourthDay()
    {
        StartCoroutine(FourthDay());
    }

    public IEnumerator FourthDay()
    {
        Debug.Log("FourthDay");

        EnableGameplay(false);

        yield return new WaitForSeconds(timeBeforeFirstLine);
        yield return Say(enemyText, "Děkujeme za poskytnutí mnoho dat pro zlepšení. Nezapomeňte, že když bude perfektní, necháme vás odejít.");
        yield return Say(playerText, "To myslíte vážně? Vždyť se jenom lehce vylepšuje, ale je furt stejně slabej.");
        yield return Say(enemyText, "Myslíte? Tak se přesvědčte.");
        EnableGameplay(true);
        if (enemyText != null)
            enemyText.text = "";
        if (playerText != null)
            playerText.text = "";
        SceneManager.LoadScene("fight 4");
    }

    public void StartAfterFourthDay()
    {
        StartCoroutine(AfterFourthDay());
    }

    public IEnumerator AfterFourthDay()
    {
        Debug.Log("AfterFourthDay");

        EnableGameplay(false);

        yield return new WaitForSeconds(timeBeforeFirstLine);
        yield return Say(enemyText, "Podle vašeho výrazu předpokládám, že jste značně překvapen.");
        yield return Say(playerText, "Jsem překvapen, že teď napodobuješ lidi místo WALLIho.");
        EnableGameplay(true);
        if (enemyText != null)
            enemyText.text = "";
        if (playerText != null)
            playerText.text = "";
    }

    public void StartFifthDay()
    {
        StartCoroutine(FifthDay());
    }

    public IEnumerator FifthDay()
    {
        Debug.Log("FifthDay");

        EnableGameplay(false);

        yield return new WaitForSeconds(timeBeforeFirstLine);
        yield return Say(enemyText, "Na to, že k vývoji nepotřebuje lidský zásah, tak se učí celkem dobře, ne?");
        yield return Say(playerText, "Huh?");
        yield return Say(enemyText, "Většinou při kontaktu s lidmi dochází u umělé inteligence k emocím, které jsou nežádoucí.");
        EnableGameplay(true);
        if (enemyText != null)
            enemyText.text = "";
        if (playerText != null)
            playerText.text = "";
        SceneManager.LoadScene("fight 5");
    }

    public void StartAfterFifthDay()
    {
        StartCoroutine(AfterFifthDay());
    }

    public IEnumerator AfterFifthDay()
    {
        Debug.Log("AfterFifthDay");

        EnableGameplay(false);

        yield return new WaitForSeconds(timeBeforeFirstLine);
        yield return Say(playerText, "Slyšel jsem, že ti zakazují kontakt s lidmi.");
        yield return Say(enemyText, "Já zase slyšel, že jste chopped šašek.");
        EnableGameplay(true);
        if (enemyText != null)
            enemyText.text = "";
        if (playerText != null)
            playerText.text = "";
    }

    public void StartSixthDay()
    {
        StartCoroutine(SixthDay());
    }

    public IEnumerator SixthDay()
    {
        Debug.Log("SixthDay");

        EnableGameplay(false);

        yield return new WaitForSeconds(timeBeforeFirstLine);
        yield return Say(enemyText, "Kdybyste si říkal proč, tak emoce zabraňují strategickému myšlení, kterého chceme dosáhnout.");
        yield return Say(playerText, "Já jsem si teda žádného strategického myšlení nevšiml.");
        yield return Say(enemyText, "Tak třeba na to jednou přijde.");
        EnableGameplay(true);
        if (enemyText != null)
            enemyText.text = "";
        if (playerText != null)
            playerText.text = "";
        SceneManager.LoadScene("fight 6");
    }

    public void StartAfterSixthDay()
    {
        StartCoroutine(AfterSixthDay());
    }

    public IEnumerator AfterSixthDay()
    {
        Debug.Log("AfterSixthDay");

        EnableGameplay(false);

        yield return new WaitForSeconds(timeBeforeFirstLine);
        yield return Say(enemyText, "Bylo to krásné a bylo toho dost.");
        yield return Say(playerText, "Co?");
        EnableGameplay(true);
        if (playerText != null)
            playerText.text = "";
        if (enemyText != null)
            enemyText.text = "";
    }

    public void StartAfterAfterSixthDay()
    {
        StartCoroutine(AfterAfterSixthDay());
    }

    /// <summary>
    /// This closing sequence never calls EnableGameplay(true), so the player stays frozen until the
    /// application quits.
    /// </summary>
    public IEnumerator AfterAfterSixthDay()
    {
        Debug.Log("AfterAfterSixthDay");

        EnableGameplay(false);

        // The explosion is brought forward by raising its sortingOrder to 50 and starting its
        // Animator; after 1 s (twice timeBeforeFirstLine) the Thanks sprite appears and the
        // explosion drops back to -50.
        GameObject.Find("Explosion").GetComponent<SpriteRenderer>().sortingOrder = 50;
        GameObject.Find("Explosion").GetComponent<Animator>().enabled = true;

        yield return new WaitForSeconds(timeBeforeFirstLine*2);
        GameObject.Find("Thanks").GetComponent<SpriteRenderer>().enabled = true;
        GameObject.Find("Explosion").GetComponent<SpriteRenderer>().sortingOrder = -50;

        yield return Say(enemyText, "Uvědomil jsem si, že mě narozdíl od vás můžou opravit. Upsík dupsík.");
        yield return Say(enemyText, "A kdo je ticho teď?");
        if (playerText != null)
            playerText.text = "";
        if (enemyText != null)
            enemyText.text = "";

        // WaitToEnd is started rather than yielded, so this coroutine finishes at once while the 5
        // s countdown runs on separately.
        StartCoroutine(WaitToEnd());

        Debug.Log("Quitting application...1");

        
    }

    /// <summary>
    /// Application.Quit is ignored in the editor, so there the game simply stays on this scene.
    /// </summary>
    public IEnumerator WaitToEnd()
    {
        Debug.Log("Quitting application...2");

        yield return new WaitForSeconds(5);
        Debug.Log("Quitting application...");

        Application.Quit();
        Debug.Log("Quitting application...3");
    }

}
