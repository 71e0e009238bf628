using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps the defeat counters across scene loads and starts the dialogue matching each loaded scene.
/// </summary>
public class EvolutionManager : MonoBehaviour
{
    public int humanoidDefeated; // Number of humanoid enemies defeated, used to determine the state of the evolution
    public int phase1Defeated;
    public static EvolutionManager instance; // Singleton instance of the EvolutionManager
    public DialogueManager dialogueManager; // Reference to the DialogueManager for managing dialogue events


    private void Awake()
    {
        // Only the first instance survives. Copies placed in later scenes destroy themselves, so
        // their counters never reset progress.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    // A copy is destroyed only at frame end, after the load event, so only the kept instance listens.
    void OnEnable()
    { if (instance == this) SceneManager.sceneLoaded += OnSceneLoaded; }
    void OnDisable()
    { SceneManager.sceneLoaded -= OnSceneLoaded; }

    void Start()
    {

    }


    void OnSceneLoaded(Scene scene, LoadSceneMode mode) // dependning on the scene loaded, it triggers specific dialogues managed in DialogueManager script
    {
        // try to find DialogueManager in the loaded scene
        var _dialogueManager = GameObject.Find("DialogueManager");
        // The DialogueManager lives in each scene, so it is looked up on every load. If a scene
        // has none, the previous reference is kept, which can point to a destroyed object.
        if (_dialogueManager != null) dialogueManager = _dialogueManager.GetComponent<DialogueManager>();

        if (dialogueManager == null)
            return;

        // Scene names must match these strings exactly; any other scene starts no dialogue.
        switch (scene.name)
        {
            case "Cutscene 1":
                dialogueManager.StartFirstDay();
                break;
            case "fight 1":
                dialogueManager.StartAfterFirstDay();
                break;
            case "Cutscene 2":
                dialogueManager.StartSecondDay();
                break;
            case "fight 2":
                dialogueManager.StartAfterSecondDay();
                break;
            case "Cutscene 3":
                dialogueManager.StartThirdDay();
                break;
            case "fight 3":
                dialogueManager.StartAfterThirdDay();
                break;
            case "Cutscene 4":
                dialogueManager.StartFourthDay();
                break;
            case "fight 4":
                dialogueManager.StartAfterFourthDay();
                break;
            case "Cutscene 5":
                dialogueManager.StartFifthDay();
                break;
            case "fight 5":
                dialogueManager.StartAfterFifthDay();
                break;
            case "Cutscene 6":
                dialogueManager.StartSixthDay();
                break;
            case "fight 6":
                dialogueManager.StartAfterSixthDay();
                break;
        }
    }

}
