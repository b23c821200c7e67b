/*
 * Plays the example's scenes through the stub engine and checks the game's rules through
 * positions, scales, animator states, object counts and the scene index. Every test loads its own
 * scene, which empties Engine.objects, so no objects carry over between tests. The constructor
 * does not reset GameData.Score, Time.time or the seeded random sequence. Play runs whole 0.02 s
 * frames, so each timing rule is checked with one call just short of its edge and one just past
 * it.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Each test plays the example's scenes frame by frame, with keys and mouse held.
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test.
    /// </summary>
    public GameTests()
    {
        Scenes.Register();
        // (960, 540) is the centre of the stub's 1920 x 1080 screen.
        Input.mousePosition = new Vector3(960, 540, 0);
    }

    /// <summary>
    /// Engine.objects includes inactive objects, unlike GameObject.Find. First throws when no
    /// object has the name.
    /// </summary>
    static Transform Find(string name) => Engine.objects.First(o => o.name == name).transform;

    static string State(string name) => Find(name).GetComponent<Animator>().state;

    static int Count(string name) => Engine.objects.Count(o => o.name == name);

    // The arena after its first frame, with the first goblin moved out of the way.
    static Transform Arena(float x = 20, float y = 20)
    {
        // The first frame runs every Start. Moving the first goblin to (20, 20) keeps it far from
        // the player.
        SceneManager.LoadScene(1);
        Scenes.Play(0.02f);
        Find("Goblin(Clone)").position = new Vector3(x, y, 0);
        return Find("Player");
    }

    [Fact]
    public void TitleIgnoresReturnForHalfASecondThenLoadsNextScene()
    {
        SceneManager.LoadScene(0);
        // 20 frames stay under the half-second wait, and 10 more frames cross it.
        Scenes.Play(0.4f, KeyCode.Return);
        Assert.Equal(0, SceneManager.sceneIndex);
        Scenes.Play(0.2f, KeyCode.Return);
        Assert.Equal(1, SceneManager.sceneIndex);
    }

    [Fact]
    public void TitleCameraMovesWithTheArrowsAndStopsPastAClamp()
    {
        SceneManager.LoadScene(0);
        var camera = Find("Main Camera");
        Scenes.Play(1, KeyCode.RightArrow);
        // Speed 2 for 50 frames gives x = 2.
        Assert.Equal(2, camera.position.x, 3);
        Scenes.Play(3, KeyCode.RightArrow);
        // The range allows for one frame's step of 0.04 past the clamp.
        Assert.InRange(camera.position.x, 5, 5.05);
        Scenes.Play(6, KeyCode.LeftArrow);
        Assert.InRange(camera.position.x, -5.05, -5);
    }

    [Fact]
    public void PlayerWalksFacingHisWayAndStandsStillWhileAttacking()
    {
        var player = Arena();
        Scenes.Play(0.5f, KeyCode.W, KeyCode.A);
        // W and A together are normalised, so 2.5 units split evenly gives about 1.77 on each
        // axis.
        Assert.True(player.position.y > 1.6f && player.position.x < -1.6f);
        Assert.Equal(-5, player.localScale.x);
        Scenes.Play(0.5f, KeyCode.S, KeyCode.D);
        Assert.True(player.position.y < 0.1f && player.position.x > -0.1f);
        Assert.Equal(5, player.localScale.x);
        // Two frames of Mouse0 start an attack. D moves nothing for the next 20 frames, and the
        // player walks again once 30 frames have passed.
        Scenes.Play(0.04f, KeyCode.Mouse0, KeyCode.D);
        float x = player.position.x;
        Scenes.Play(0.4f, KeyCode.D);
        Assert.Equal(x, player.position.x);
        Scenes.Play(0.2f, KeyCode.D);
        Assert.True(player.position.x > x);
    }

    [Fact]
    public void PlayerShootsTowardTheMouseOnceASecond()
    {
        Arena();
        // This is the top-right screen corner.
        Input.mousePosition = new Vector3(1920, 1080, 0);
        Scenes.Play(0.02f, KeyCode.Mouse0);
        var arrow = Find("Arrow(Clone)");
        Assert.Equal(1.6f, arrow.position.y, 3);
        Scenes.Play(0.5f, KeyCode.Mouse0);
        // After 26 frames of holding Mouse0 there is one arrow, and after 56 frames there are two,
        // so the cooldown lies between 0.52 and 1.12 s.
        Assert.Equal(1, Count("Arrow(Clone)"));
        // The top right corner of the view around (0, 1.72).
        var aim = (new Vector2(8.889f, 6.72f) - new Vector2(0, 1.6f)).normalized;
        // Only the direction is compared, on x, to three decimals.
        var flown = ((Vector2)arrow.position - new Vector2(0, 1.6f)).normalized;
        Assert.Equal(aim.x, flown.x, 3);
        Scenes.Play(0.6f, KeyCode.Mouse0);
        Assert.Equal(2, Count("Arrow(Clone)"));
    }

    [Fact]
    public void ArrowLeavesTheSceneOutsideFifty()
    {
        Arena();
        Scenes.Play(0.02f, KeyCode.Mouse0);
        Scenes.Play(2.3f);
        // The arrow is still present just inside 50 and is gone within 10 more frames.
        Assert.InRange(Find("Arrow(Clone)").position.y, 45, 50);
        Scenes.Play(0.2f);
        Assert.Equal(0, Count("Arrow(Clone)"));
    }

    [Fact]
    public void GoblinsSpawnFromTheFirstFrameOnACooldownThatShrinksWithScore()
    {
        SceneManager.LoadScene(1);
        Scenes.Play(0.02f);
        var goblin = Find("Goblin(Clone)");
        Assert.Equal(7, ((Vector2)goblin.position - new Vector2(0, 1.72f)).magnitude, 3);
        // At score 0 there is still one goblin after 9.92 s and a second by 10.12 s.
        Scenes.Play(9.9f);
        Assert.Equal(1, Count("Goblin(Clone)"));
        Scenes.Play(0.2f);
        Assert.Equal(2, Count("Goblin(Clone)"));
        // 10 x 0.9^10 is about 3.49 s; from score 22 the floor of 1 s holds.
        GameData.Score = 10;
        // 3.4 s stays short of 3.49 s and 3.6 s passes it. The later 0.7 s and 0.9 s bracket the 1
        // s floor.
        Scenes.Play(3.4f);
        Assert.Equal(2, Count("Goblin(Clone)"));
        Scenes.Play(0.2f);
        Assert.Equal(3, Count("Goblin(Clone)"));
        GameData.Score = 50;
        Scenes.Play(0.7f);
        Assert.Equal(3, Count("Goblin(Clone)"));
        Scenes.Play(0.2f);
        Assert.Equal(4, Count("Goblin(Clone)"));
    }

    [Fact]
    public void GoblinRunsAtThePlayerAndHitsHimOncePerCooldown()
    {
        Arena(3, 0);
        var goblin = Find("Goblin(Clone)");
        var bar = Find("HealthBar");
        Scenes.Play(0.3f);
        // The goblin starts at x = 3 and has covered about one unit in 0.3 s. A negative scale
        // shows it facing left, toward the player.
        Assert.InRange(goblin.position.x, 2, 2.2f);
        Assert.Equal(-5, goblin.localScale.x);
        Scenes.Play(0.5f);
        // One hit out of MaxHealth 10 leaves the bar at 0.9.
        Assert.Equal(0.9f, bar.localScale.x, 3);
        Assert.Equal("Attack", State("Goblin(Clone)"));
        Scenes.Play(1.8f);
        // There is no second hit by 2.6 s and one by 3.0 s.
        Assert.Equal(0.9f, bar.localScale.x, 3);
        Scenes.Play(0.4f);
        Assert.Equal(0.8f, bar.localScale.x, 3);
    }

    [Fact]
    public void ArrowThroughTheHitboxKillsTheGoblinOnceAndFliesOn()
    {
        // The goblin is straight above the player, in the arrow's path.
        Arena(0, 4);
        var goblin = Find("Goblin(Clone)");
        Scenes.Play(0.02f, KeyCode.Mouse0);
        Scenes.Play(0.3f);
        Assert.Equal(1, GameData.Score);
        Assert.Equal("Hurt", State("Goblin(Clone)"));
        // The arrow is more than 2 units past the goblin, so the hit did not stop it.
        Assert.True(Find("Arrow(Clone)").position.y > goblin.position.y + 2);
        Scenes.Play(2.5f);
        // Hurt leads to Die through the Animator.next entry set in the arena scene.
        Assert.Equal("Die", State("Goblin(Clone)"));
        Scenes.Play(0.4f);
        Assert.Equal(0, Count("Goblin(Clone)"));
        // The score is still 1, so the kill counted once.
        Assert.Equal(1, GameData.Score);
    }

    [Fact]
    public void EachHitShrinksTheBarAndTheTenthKillsThePlayer()
    {
        var player = Arena();
        var bar = Find("HealthBar");
        for (int i = 0; i < 3; i++)
        {
            // Calling Hurt directly skips the goblins' timing.
            player.GetComponent<Player>().Hurt();
        }
        Assert.Equal(0.7f, bar.localScale.x, 3);
        for (int i = 0; i < 7; i++)
        {
            player.GetComponent<Player>().Hurt();
        }
        Scenes.Play(0.5f, KeyCode.D);
        Assert.Equal("Die", State("Player"));
        // The player is dead, so D no longer moves him.
        Assert.Equal(0, player.position.x);
        Assert.Equal(0, bar.localScale.x);
        Scenes.Play(1.8f);
        // Scene 2 loads between 2.3 and 2.7 s after the fatal hit.
        Assert.Equal(1, SceneManager.sceneIndex);
        Scenes.Play(0.4f);
        Assert.Equal(2, SceneManager.sceneIndex);
    }

    [Fact]
    public void CameraFollowsThePlayerWithinBoundsAndShowsTheScore()
    {
        var player = Arena(-20, -20);
        var camera = Find("Main Camera");
        Scenes.Play(0.5f, KeyCode.D);
        Assert.Equal(player.position.x, camera.position.x);
        Assert.Equal(1.72f, camera.position.y, 3);
        Scenes.Play(1, KeyCode.D);
        // After 1.5 s of D the player is well past 3.3, so the camera rests at its right bound.
        Assert.Equal(3.3f, camera.position.x);
        Scenes.Play(1.5f, KeyCode.S);
        Assert.Equal(-4.4f, camera.position.y);
        GameData.Score = 7;
        Scenes.Play(0.02f);
        Assert.Equal("Score: 7", Find("Score").GetComponent<TMP_Text>().text);
    }

    [Fact]
    public void AtScoreHundredTheWinLineOpensTheGoblinsDieAndSceneNineLoads()
    {
        Arena();
        GameData.Score = 100;
        Scenes.Play(0.02f);
        Assert.True(Find("DialogueContainer").gameObject.activeSelf);
        Assert.Equal("太棒了，我要做你女朋友！", Find("Dialogue").GetComponent<TMP_Text>().text);
        // The score reads 101 after one frame at 100.
        Assert.Equal(101, GameData.Score);
        Scenes.Play(3.8f);
        Assert.Equal(0, Count("Goblin(Clone)"));
        Assert.Equal(1, SceneManager.sceneIndex);
        Scenes.Play(0.4f);
        Assert.Equal(9, SceneManager.sceneIndex);
    }

    [Fact]
    public void NpcDialogueOpensOnEInsideAndClosesOnLeavingBelowHundred()
    {
        Arena();
        var dialogue = Find("DialogueContainer").gameObject;
        // After A the player is at x = -2, at distance 1 from the NPC at -3. That is inside 1 +
        // 0.5, so the pair touches.
        Scenes.Play(0.4f, KeyCode.A);
        Assert.False(dialogue.activeSelf);
        Scenes.Play(0.1f, KeyCode.E);
        Assert.True(dialogue.activeSelf);
        // D moves the player to x = 0.5, at distance 3.5, so the stub sends OnTriggerExit2D and
        // the dialogue hides.
        Scenes.Play(0.5f, KeyCode.D);
        Assert.False(dialogue.activeSelf);
        GameData.Score = 100;
        Scenes.Play(0.6f, KeyCode.A);
        Scenes.Play(0.6f, KeyCode.D);
        // At score 100, leaving the NPC no longer hides the dialogue.
        Assert.True(dialogue.activeSelf);
    }

    [Fact]
    public void EndScreenShowsTheScoreAndReturnStartsANewRunAtZero()
    {
        GameData.Score = 42;
        SceneManager.LoadScene(2);
        Scenes.Play(0.02f);
        Assert.Equal("Score: 42", Find("Score").GetComponent<TMP_Text>().text);
        Scenes.Play(0.6f, KeyCode.Return);
        // Return in the end scene leads to the title.
        Assert.Equal(0, SceneManager.sceneIndex);
        Scenes.Play(0.6f, KeyCode.Return);
        // A second Return loads the arena, whose score text reads 0.
        Assert.Equal("Score: 0", Find("Score").GetComponent<TMP_Text>().text);
    }
}
