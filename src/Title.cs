using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Waits for a key, then loads NextScene.
/// </summary>
public class Title : MonoBehaviour
{
    public int NextScene;
    public InputAction EnterAction;
    float deltaTime;
    // Start is called before the first frame update
    void Start()
    {
        EnterAction.Enable();
        deltaTime = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        // Ignores input for the first half second, so a key still held from the previous scene
        // does not skip this one.
        if (deltaTime < 0.5f)
        {
            deltaTime += Time.deltaTime;
            return;
        }
        if (EnterAction.IsPressed())
        {
            SceneManager.LoadSceneAsync(NextScene);
            // Stops listening, so a held key starts the load once.
            EnterAction.Disable();
        }
    }
}
