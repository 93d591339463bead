/*
 * Plays the game through Program.Run command strings and checks the screen line it returns, or the
 * console output captured in a StringWriter. The engine's state is static, so the constructor
 * tears down what survives a reload and resets the flags before calling Program.Start, and test
 * parallelization is turned off so that tests do not share that state. Helpers chain commands and
 * keep only the last screen, and ToFork walks the player from the intro to the fork. Some tests
 * change fields on the scene's ForkTrigger or MusicTrigger before playing on.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the scenes through the start's command runner.
public class GameTests
{
    /// <summary>
    /// This collects the sound, music and log lines written by the stubs, for the tests that search
    /// them.
    /// </summary>
    private readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        // The engine's state is static: the kept music goes and the flags reset before a new start.
        Console.SetOut(log);
        foreach (MusicManager music in Object.FindObjectsOfType<MusicManager>())
        {
            Object.Destroy(music.gameObject);
        }
        // Destroying the object leaves the static Instance set, so it is cleared by hand.
        MusicManager.Instance = null;
        RestartManager.restart = false;
        Application.quit = false;
        Time.timeScale = 1f;
        // Start already runs one frame, so each test begins on an awake intro.
        Program.Start();
    }

    /// <summary>
    /// The commands run in order, and only the screen after the last one is returned.
    /// </summary>
    private static string Play(params string[] commands) => commands.Select(Program.Run).ToList().Last();

    /// <summary>
    /// Walking covers 5 × 0.02 = 0.1 units per frame toward −z, so 85 frames would reach −8.5. The
    /// fork stops the player just inside its box, whose edge is at z = −8.
    /// </summary>
    private static string ToFork() => Play("key Space", "click Start", "wait 80", "hold W 85");

    private static ForkTrigger Fork => Object.FindObjectOfType<ForkTrigger>();

    private static MusicTrigger Zone => Object.FindObjectOfType<MusicTrigger>();

    [Fact]
    public void IntroLoadsMainSceneOnClick() => Assert.StartsWith("MainScene | Menu", Play("click"));

    [Fact]
    public void StartTurnsPlayerThenGivesControl()
    {
        Assert.Contains("Menu: Start, Quit, Music off, Music on | player (0.0, 0.0, 0.0) facing 0 pitch 0 | cursor None", Play("key Space"));
        Assert.Matches("^MainScene \\| player .* facing (?!180)\\d+ pitch 0 \\| cursor None", Play("click Start", "wait 60"));
        Assert.Contains("facing 180 pitch 0 | cursor Locked", Play("wait 20"));
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        Play("key Space", "click Quit");
        Assert.True(Application.quit);
    }

    [Fact]
    public void KeysAndMouseMoveOnlyWithControl()
    {
        Assert.Contains("player (0.0, 0.0, 0.0) facing 0 pitch 0", Play("key Space", "hold W 10", "mouse 45 10"));
        // Facing 180, W moves 1 unit toward −z and D moves 1 unit toward −x; the mouse then adds
        // 90 degrees of yaw, giving 270, and a pitch of −20.
        Assert.Contains("player (-1.0, 0.0, -1.0) facing 270 pitch -20", Play("click Start", "wait 80", "hold W 10", "hold D 10", "mouse 45 10"));
    }

    [Fact]
    public void ForkStopsPlayerAndRightMovesItOn()
    {
        Assert.Contains("Choices: Left, Right, Обернуться | player (0.0, 0.0, -8.1)", Play("key Space", "click Start", "wait 80", "hold W 95"));
        // Right places the player at (10, 0, −10) facing +x, and 10 frames of W add 1 unit.
        Assert.StartsWith("MainScene | player (11.0, 0.0, -10.0) facing 90", Play("click Right", "hold W 10"));
    }

    [Theory]
    [InlineData(new[] { 1, 2 }, "MainScene | player (0.0, 0.0, -7.1) facing 0")]
    [InlineData(new[] { 1 }, "MainScene | Screamer: Back face | player (0.0, 0.0, -8.1) facing 0")]
    public void TurnAroundGivesControlOrScreams(int[] correctIndices, string screen)
    {
        ToFork();
        Fork.correctIndices = correctIndices;
        // With index 2 counted as correct, the player faces +z and walks from −8.1 to −7.1.
        // Without it, the back screamer shows and the player stays put.
        Assert.StartsWith(screen, Play("click Обернуться", "wait 50", "hold W 10"));
    }

    [Fact]
    public void LeftShowsScreamerThenDeathMenu()
    {
        ToFork();
        Assert.StartsWith("MainScene | Screamer: Left face | player (-10.0, 0.0, -10.0) facing 270", Play("click Left"));
        Assert.Contains("[sound] Left scream", log.ToString());
        Assert.Contains("| Death: Restart | player (-10.0, 0.0, -10.0) facing 270 pitch 0 | cursor None", Play("wait 100"));
    }

    [Fact]
    public void RestartSkipsMenuAndKeepsOneMusic()
    {
        Play("key Space", "click Music off", "click Start", "wait 80", "hold W 85", "click Left", "wait 100");
        // The muted volume and the skipped menu both survive the reload, and only one MusicManager
        // remains.
        Assert.Contains("| player (0.0, 0.0, 0.0) facing 180 pitch 0 | cursor Locked hidden | music Theme 0.00", Play("click Restart", "wait 80"));
        Assert.Single(Object.FindObjectsOfType<MusicManager>());
    }

    [Fact]
    public void GameOverZoneStopsPlayer()
    {
        ToFork();
        // 200 frames would cover 20 units, but the game-over box stops the player at its near
        // edge, x = 28.
        Assert.StartsWith("MainScene | Game over | player (28.0, 0.0, -10.0)", Play("click Right", "hold W 200"));
    }

    [Fact]
    public void MusicZoneFadesToTrackAndBack()
    {
        ToFork();
        // After 85 frames the player is at x = 18.5, inside the music zone. 50 more frames reach
        // 23.5, outside it, and the theme comes back.
        Assert.Matches("music Zone [AB] 0.50", Play("click Right", "hold W 85", "wait 160"));
        Assert.Contains("music Theme 0.50", Play("hold W 50", "wait 160"));
    }

    [Fact]
    public void MusicOffAndOnFadeTheVolume()
    {
        Assert.Contains("music Theme 0.00", Play("key Space", "click Music off", "wait 80"));
        Assert.Contains("music Theme 0.50", Play("click Music on", "wait 80"));
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        Play("key Space", "click Start", "wait 80");
        // With the time scale at 0, W moves nothing. After resuming, 10 frames move the player 1
        // unit.
        Assert.Matches("Pause: Resume, Exit, Test \\| player \\(0.0, 0.0, 0.0\\).* cursor None .* time 0", Play("key Escape", "hold W 10"));
        Assert.Matches("e \\| player \\(0.0, 0.0, -1.0\\).* Locked .* time 1", Play("key Escape", "hold W 10"));
        Assert.DoesNotContain("Pause", Play("key Escape", "click Test", "click Resume"));
        Assert.Contains("[log] Кнопка нажалась", log.ToString());
        Assert.Matches("^MainScene \\| Menu.* time 1", Play("key Escape", "click Exit"));
    }

    [Fact]
    public void PickAfterLeavingForkIsIgnored()
    {
        ToFork();
        Object.FindObjectOfType<SimpleFirstPersonController>().transform.position = new Vector3(0f, 0f, 0f);
        // The extra frame lets the trigger see the player leave before the pick.
        Assert.StartsWith("MainScene | player (0.0, 0.0, 0.0)", Play("wait 1", "click Left"));
    }

    [Fact]
    public void WithoutCorrectIndicesRightScreamsWithoutSpriteOrSound()
    {
        ToFork();
        Fork.correctIndices = null;
        Assert.StartsWith("MainScene | Screamer | player (10.0, 0.0, -10.0)", Play("click Right"));
        Assert.StartsWith("MainScene | Death: Restart", Play("wait 100"));
        Assert.DoesNotContain("[sound]", log.ToString());
    }

    [Fact]
    public void PickOutsideOptionPointsMovesNobody()
    {
        ToFork();
        Fork.enableTurnAround = false;
        // The position stays at −8.1 after W, so the pick left the player where it was.
        Assert.StartsWith("MainScene | player (0.0, 0.0, -8.1) facing 180", Play("click Обернуться", "hold W 10"));
    }

    // A zone with no tracks warns, and the clip already playing asked again changes nothing.
    [Theory]
    [InlineData(false, "[warning] MusicTrigger: no audio clips assigned!")]
    [InlineData(true, "music Theme 0.50 | time 1")]
    public void ZoneWithoutNewTrackKeepsMusic(bool playingClip, string seen)
    {
        ToFork();
        Zone.musicVariants = playingClip ? new[] { MusicManager.Instance.GetComponent<AudioSource>().clip } : new AudioClip[0];
        // The log is appended so that a match can come from either the screen or the console.
        Assert.Contains(seen, Play("click Right", "hold W 85", "wait 10") + log);
        Assert.DoesNotContain("[music]", log.ToString());
    }

    [Fact]
    public void ZoneWithoutRevertPlaysOnce()
    {
        ToFork();
        Zone.revertOnExit = false;
        Assert.Matches("music Zone [AB] 0.50", Play("click Right", "hold W 85", "wait 160", "hold W 50", "wait 160"));
        Zone.musicVariants = new[] { new AudioClip { name = "Other" } };
        // Walking back into the zone keeps the track it chose before instead of picking the new
        // variant.
        Assert.Matches("music Zone [AB] 0.50", Play("hold S 50", "wait 160"));
    }
}
