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
        // Once the score reaches 100, the win dialogue stays open when the trigger is left.
        if (GameData.Score < 100)
        {
            DialogueContainer.SetActive(false);
        }        
    }
}
