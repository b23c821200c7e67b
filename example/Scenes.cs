// The host's part, in place of Unity's scene files and player: builds the game's scenes with the
// values an inspector would hold, then plays frames from input lines and prints the screen as text.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the game without a renderer. Main registers the scene builders, loads scene 0, and then
/// handles each input line in turn: it sets the held keys and an optional mouse position, advances
/// whole frames through Play, and prints the active objects as text. The tests also call Register
/// and Play directly. Each builder creates GameObjects, which join Engine.objects as they are
/// constructed, and fills in the script fields by hand. It uses Engine.KeepOut to take prefabs out
/// of the scene, so that only their copies run. Circle and Text are small factories for collider
/// objects and text objects.
/// </summary>
public static class Scenes
{
    public static void Main()
    {
        // With the invariant culture, float.Parse and the 0.00 formats always use a dot, so input
        // such as 0.5 and the printed positions read the same on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Register must run first, because LoadScene calls scenes[index] and a missing key throws
        // KeyNotFoundException.
        Register();
        SceneManager.LoadScene(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // SECONDS [KEY ...] [@X,Y]
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A blank line plays no frames and prints nothing.
            if (words.Length == 0)
            {
                continue;
            }
            // The @ word may appear anywhere after the seconds. Input.mousePosition is static, so
            // the mouse stays where it was on later lines until another @ word moves it.
            var mouse = words.FirstOrDefault(w => w.StartsWith("@"));
            if (mouse != null)
            {
                var xy = mouse.Substring(1).Split(',');
                Input.mousePosition = new Vector3(float.Parse(xy[0]), float.Parse(xy[1]), 0);
            }
            // Example: "0.5 W A @960,540" holds W and A for 25 frames with the mouse at the screen
            // centre. Enum.Parse throws on a word that is not a KeyCode name.
            Play(float.Parse(words[0]), words.Skip(1).Where(w => w != mouse).Select(Enum.Parse<KeyCode>).ToArray());
            Console.WriteLine(Screen());
        }
    }

    // Registers the scenes under the indexes that the scripts load.
    public static void Register()
    {
        SceneManager.scenes[0] = TitleScene;
        SceneManager.scenes[1] = ArenaScene;
        SceneManager.scenes[2] = EndScene;
        // Index 9 reuses the end-scene builder, so loading 9 or 2 builds the same objects.
        SceneManager.scenes[9] = EndScene;
    }

    // Holds the keys for SECONDS of frames, 50 a second.
    public static void Play(float seconds, params KeyCode[] keys)
    {
        // The held set is replaced, not added to, so a key stays down only for the call that names
        // it.
        Input.keys.Clear();
        Input.keys.UnionWith(keys);
        // The frame count is rounded: 0.5 s gives 25 frames, 0.02 s gives one, and anything under
        // 0.01 s gives none.
        for (int i = 0; i < Math.Round(seconds * 50); i++)
        {
            Engine.Frame();
        }
    }

    static string Screen()
    {
        // Inactive objects and kept-out prefabs are skipped. The animator state and text appear
        // only where those components exist, because the null parts are dropped before joining.
        var lines = Engine.objects.Where(o => o.activeInHierarchy).Select(o => string.Join(" ", new[]
        {
            o.name, $"({o.transform.position.x:0.00}, {o.transform.position.y:0.00})", $"x{o.transform.localScale.x}",
            o.GetComponent<Animator>()?.state, o.GetComponent<TMP_Text>()?.text
        }.Where(part => part != null)));
        return $"scene {SceneManager.sceneIndex}, {Time.time:0.00} s\n" + string.Join("\n", lines) + "\n";
    }

    static void TitleScene()
    {
        var title = new GameObject("Title").AddComponent<Title>();
        // NextScene 1 is the arena.
        title.NextScene = 1;
        title.EnterAction = new InputAction(KeyCode.Return);
        var controller = new GameObject("Main Camera").AddComponent<CamerController>();
        controller.speed = 2;
        controller.clampLeft = -5;
        controller.clampRight = 5;
    }

    static void ArenaScene()
    {
        var player = Circle("Player", 0, 0, 0.5f);
        player.transform.localScale = new Vector3(5, 5, 5);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        var playerScript = player.AddComponent<Player>();
        playerScript.Speed = 5;
        playerScript.MoveAction = new InputAction(KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D);
        playerScript.AttackAction = new InputAction(KeyCode.Mouse0);
        playerScript.MaxHealth = 10;
        playerScript.HealthBar = new GameObject("HealthBar");

        var arrow = Circle("Arrow", 0, 0, 0.2f);
        arrow.AddComponent<Rigidbody2D>();
        arrow.AddComponent<Arrow>();
        // The arrow leaves Engine.objects, so it never updates or collides. The player script gets
        // it as ArrowPrefab and only copies of it run.
        Engine.KeepOut(arrow);
        playerScript.ArrowPrefab = arrow;

        var goblin = Circle("Goblin", 0, 0, 0.6f);
        goblin.transform.localScale = new Vector3(5, 5, 5);
        // When the Hurt clip ends, the goblin goes on to Die instead of Idle or Run.
        goblin.AddComponent<Animator>().next["Hurt"] = "Die";
        goblin.AddComponent<Goblin>();
        var hitbox = Circle("Hitbox", 0, 1, 0.5f);
        // The position was set before the parent, so the local offset stays (0, 1) and the hitbox
        // follows the goblin and is copied with it.
        hitbox.transform.parent = goblin.transform;
        hitbox.AddComponent<GoblinHitbox>();
        Engine.KeepOut(goblin);

        var dialogueContainer = new GameObject("DialogueContainer");
        var dialogue = Text("Dialogue", "勇士，哥布林来了，快用弓箭打败它们！");
        dialogue.transform.parent = dialogueContainer.transform;
        // Hiding the container also makes its Dialogue child inactive in the hierarchy.
        dialogueContainer.SetActive(false);

        var npc = Circle("NPC", -3, 0, 1).AddComponent<NPC>();
        npc.DialogueContainer = dialogueContainer;
        npc.DialogueAction = new InputAction(KeyCode.E);

        var cameraObject = new GameObject("Main Camera");
        var camera = cameraObject.AddComponent<Camera>();
        // The unqualified Camera is a separate script. UnityEngine.Camera is added beside it on
        // the same object, so view conversions centre on this object's position.
        camera.mainCamera = cameraObject.AddComponent<UnityEngine.Camera>();
        camera.Score = Text("Score", "");
        camera.GoblinPrefab = goblin;
        camera.DialogueContainer = dialogueContainer;
        camera.Dialogue = dialogue;
    }

    static void EndScene()
    {
        var end = new GameObject("End");
        var endGame = end.AddComponent<EndGame>();
        endGame.EnterAction = new InputAction(KeyCode.Return);
        endGame.Score = Text("Score", "");
        // EndGame and Title share one object and each reads Return. Title's NextScene 0 leads back
        // to the title scene.
        var title = end.AddComponent<Title>();
        title.NextScene = 0;
        title.EnterAction = new InputAction(KeyCode.Return);
    }

    static GameObject Circle(string name, float x, float y, float radius)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.position = new Vector3(x, y, 0);
        // Overlaps are reported only for pairs in which at least one side has a Rigidbody2D.
        gameObject.AddComponent<Collider2D>().radius = radius;
        return gameObject;
    }

    static TMP_Text Text(string name, string text)
    {
        var component = new GameObject(name).AddComponent<TMP_Text>();
        component.text = text;
        return component;
    }
}
