using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// End screen that shows the final score carried over from the game scene.
/// </summary>
public class EndGame : MonoBehaviour
{
    public InputAction EnterAction;
    public TMPro.TMP_Text Score;
    // Start is called before the first frame update
    void Start()
    {
        EnterAction.Enable();

        Score.text = "Score: " + GameData.Score.ToString();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        EnterAction.Disable();
    }
}
