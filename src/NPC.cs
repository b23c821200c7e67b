using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

/// <summary>
/// Opens dialogue while someone stands in the trigger and presses the action key.
/// </summary>
public class NPC : MonoBehaviour
{
    public GameObject DialogueContainer;
    public InputAction DialogueAction;
    // Start is called before the first frame update
    void Start()
    {
        DialogueAction.Enable();     
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (DialogueAction.IsPressed())
        {
            DialogueContainer.SetActive(true);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        // Closes when the player leaves; once the score reaches 100, the win dialogue stays open.
        if (GameData.Score < 100 && other.GetComponent<Player>())
        {
            DialogueContainer.SetActive(false);
        }        
    }

    void OnDestroy()
    {
        DialogueAction.Disable();
    }
}
