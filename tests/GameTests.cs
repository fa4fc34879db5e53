/*
 * Plays the game through its text-command host and checks menus, settings, paddle and ball motion,
 * scoring, lives, end windows and level loading. Each test builds a fresh game in the constructor,
 * then drives it with Run, which passes commands such as "click", "key" and "frames" to
 * Program.Command in order. Results are read back from the scene by object name or tag, from
 * PlayerPrefs, and from captured console output. Send, Hit, Win and Drop build on one another to
 * place and launch the ball in set positions.
 */
using System;
using System.IO;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts at the host's menu with no saved PlayerPrefs and plays through its commands.
public class GameTests
{
    /// <summary>
    /// Collects everything the game writes to the console, so tests can check sound and warning
    /// lines with Contains.
    /// </summary>
    private readonly StringWriter output = new StringWriter();

    /// <summary>
    /// Prefs are cleared and the axis zeroed before Program.Start, so startup sees a first run with
    /// no leftover input from an earlier test.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Input.horizontal = 0f;
        Console.SetOut(output);
        Program.Start();
    }

    private static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Command(command);
        }
    }

    private static T Get<T>(string name) where T : Component
    {
        // Throws NullReferenceException when no object of that name is found, so use Shown to test
        // whether an object is present.
        return GameObject.Find(name).GetComponent<T>();
    }

    private static string Text(string name)
    {
        return Get<TextMeshProUGUI>(name).text;
    }

    private static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    private static Vector3 Position(string name)
    {
        return GameObject.Find(name).transform.position;
    }

    // Launches the ball, then sends it from (x, y) with velocity (vx, vy) for a few frames.
    private static void Send(float x, float y, float vx, float vy)
    {
        // The ball is launched before being moved, so it is not pulled back to ride the paddle.
        Run("key Space");
        GameObject.Find("Ball").transform.position = new Vector3(x, y, 0f);
        Get<Rigidbody2D>("Ball").velocity = new Vector2(vx, vy);
        Run("frames 4");
    }

    /// <summary>
    /// Starts the ball 0.8 to the right of the first block with this tag, moving left at 5, so it
    /// reaches that block within the four frames of Send.
    /// </summary>
    private static void Hit(string tag)
    {
        Vector3 block = GameObject.FindGameObjectsWithTag(tag)[0].transform.position;
        Send(block.x + 0.8f, block.y, -5f, 0f);
    }

    /// <summary>
    /// On level 1 the tests treat one hit on each of the three tags as clearing the level.
    /// </summary>
    private static void Win()
    {
        Hit("Block");
        Hit("Block2");
        Hit("Block3");
    }

    // Drops the ball onto the bottom, away from the paddle.
    private static void Drop(int times)
    {
        for (int i = 0; i < times; i++)
        {
            // At x = 3 the paddle, still at its start position, is out of the way, so the ball
            // falls straight onto the bottom edge.
            Send(3f, -4.8f, 0f, -5f);
        }
    }

    [Theory]
    [InlineData("levels", "lvl1")]
    [InlineData("settings", "Control")]
    [InlineData("clue", "Clue")]
    public void MenuButtonOpensAndClosesItsPanelWithClickSound(string button, string panelPart)
    {
        // One click opens the panel and a second click closes it.
        Run("click " + button);
        Assert.True(Shown(panelPart));
        Assert.Contains("Sound ButtonClick", output.ToString());
        Run("click " + button);
        Assert.False(Shown(panelPart));
    }

    [Fact]
    public void ControlToggleSavesAndShowsTheMethod()
    {
        Run("click settings", "toggle off");
        Assert.Equal("Keyboard", PlayerPrefs.GetString("ControlMethod"));
        // Calling Program.Start again acts as a restart, showing that the toggle and text are
        // rebuilt from the saved preference.
        Program.Start();
        Run("click settings");
        Assert.False(Get<Toggle>("Control").isOn);
        Assert.Equal("Управление: Клавиатура", Text("ControlText"));
        Run("toggle on");
        Assert.Equal("Mouse", PlayerPrefs.GetString("ControlMethod"));
        Assert.Equal("Управление: Мышь", Text("ControlText"));
    }

    [Fact]
    public void VolumeSliderShowsPercentAndSetsTheLevelSounds()
    {
        Run("click settings", "slider 0.25");
        Assert.Equal("25%", Text("Percent"));
        // The slider value of 0.25 has to outlast the scene load, because both sounds in the level
        // take it.
        Run("click levels", "click lvl1");
        Assert.Equal(0.25f, Get<AudioSource>("WallHit").volume);
        Assert.Equal(0.25f, Get<AudioSource>("BlockHit").volume);
    }

    [Fact]
    public void LevelButtonLoadsItsLevelWithItsBlocks()
    {
        Run("click levels", "click lvl10");
        Assert.Equal(10, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("Уровень 10", Text("Level"));
        Assert.Equal(10, GameObject.FindGameObjectsWithTag("Block3").Length);
        // There are 10 Block3 objects, but the logged starting count is 30, which counts every
        // block in level 10.
        Assert.Contains("Изначальное количество блоков: 30", output.ToString());
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        // Main reads commands from standard input; "show" comes after "quit", so no "Scene" text
        // in the output means nothing ran after quitting.
        Console.SetIn(new StringReader("click quit\nshow\n"));
        Program.Main();
        Assert.DoesNotContain("Scene", output.ToString());
    }

    [Fact]
    public void PaddleFollowsTheMouseWithinItsLimits()
    {
        // Mouse x 520 puts the paddle at 2.0. Mouse x 0 would put it further left, but it stops at
        // its left limit of -5.5.
        Run("click levels", "click lvl1", "mouse 520");
        Assert.Equal(2.0, Position("Paddle").x, 3);
        Run("mouse 0");
        Assert.Equal(-5.5, Position("Paddle").x, 3);
    }

    [Fact]
    public void KeyboardModeMovesThePaddleWithTheAxisOnly()
    {
        PlayerPrefs.SetString("ControlMethod", "Keyboard");
        // The mouse move to 700 is ignored in keyboard mode. Axis 1 for 5 frames moves the paddle
        // to 1.0, and 60 more frames would go past the right edge, so it stops at the 5.5 limit.
        Run("click levels", "click lvl1", "mouse 700", "axis 1", "frames 5");
        Assert.Equal(1.0, Position("Paddle").x, 3);
        Run("frames 60");
        Assert.Equal(5.5, Position("Paddle").x, 3);
    }

    [Fact]
    public void BallRidesThePaddleUntilLaunched()
    {
        Run("click levels", "click lvl1", "mouse 520", "frames 10");
        Assert.Equal(2.0, Position("Ball").x, 3);
        Assert.Equal(-3.0, Position("Ball").y, 3);
        Run("press");
        Vector2 velocity = Get<Rigidbody2D>("Ball").velocity;
        // Launch speed is 5, and y ≥ |x| keeps the launch direction within 45 degrees of straight
        // up.
        Assert.Equal(5.0, Math.Sqrt(velocity.x * velocity.x + velocity.y * velocity.y), 3);
        Assert.True(velocity.y >= Math.Abs(velocity.x));
    }

    [Fact]
    public void BallBouncesOffWallsAndOffThePaddleByWhereItHits()
    {
        Run("click levels", "click lvl1");
        // Moving left at 5 into the left wall reverses only x, giving +5, and the wall sound plays
        // at the default volume of 0.5.
        Send(-6.2f, 0f, -5f, 0f);
        Assert.Equal(5f, Get<Rigidbody2D>("Ball").velocity.x);
        Assert.Contains("Sound WallHit, volume 0.5", output.ToString());
        // A straight drop at x = 1, right of the paddle's centre, comes back at 45 degrees with
        // the same speed: both components are 5/√2 ≈ 3.536.
        Send(1f, -3.6f, 0f, -5f);
        Assert.Equal(5.0 / Math.Sqrt(2), Get<Rigidbody2D>("Ball").velocity.x, 3);
        Assert.Equal(5.0 / Math.Sqrt(2), Get<Rigidbody2D>("Ball").velocity.y, 3);
    }

    [Theory]
    [InlineData("Block", 10)]
    [InlineData("Block2", 20)]
    [InlineData("Block3", 30)]
    public void BlockHitScoresByTagAndRemovesTheBlock(string tag, int points)
    {
        Run("click levels", "click lvl1");
        Hit(tag);
        Assert.Empty(GameObject.FindGameObjectsWithTag(tag));
        // The popup named ScoreText shows the points gained from this hit, while the total score
        // label, the win total and the game-over total all show the new sum.
        Assert.Equal("+" + points, Text("ScoreText"));
        Assert.Contains("Sound BlockHit", output.ToString());
        ScoreManager score = Get<ScoreManager>("Canvas");
        Assert.Equal(points.ToString(), score.scoreText.text);
        Assert.Equal("Итоговый счет: " + points, score.scoreENDWin.text);
        Assert.Equal("Итоговый счет: " + points, score.scoreENDGameOver.text);
    }

    [Fact]
    public void LastBlockShowsTheWinWindowAndStopsTime()
    {
        Run("click levels", "click lvl1");
        Win();
        Assert.True(Shown("WinWindow"));
        Assert.False(Shown("Paddle"));
        Assert.False(Shown("Ball"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void BottomTakesALifeUntilGameOver()
    {
        Run("click levels", "click lvl1");
        Drop(1);
        // Lives are lost from the right, so the first lost life empties Heart3 and Heart2 stays
        // full.
        Assert.Equal("empty", Get<Image>("Heart3").sprite.name);
        Assert.Equal("full", Get<Image>("Heart2").sprite.name);
        // After a life is lost the ball goes back to x = 0 with no vertical speed, waiting to be
        // launched again.
        Assert.Equal(0f, Position("Ball").x);
        Assert.Equal(0f, Get<Rigidbody2D>("Ball").velocity.y);
        // The second and third drops use up the last of the three lives.
        Drop(2);
        Assert.True(Shown("GameOver"));
        Assert.False(Shown("Ball"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void EndWindowsRestartGoOnOrReturnToTheMenu()
    {
        Run("click levels", "click lvl1");
        Drop(3);
        // Restart reloads the same level with full hearts and sets time running again after the
        // game-over pause.
        Run("click restart");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("full", Get<Image>("Heart3").sprite.name);
        Assert.Equal(1f, Time.timeScale);
        Win();
        Run("click next");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1f, Time.timeScale);
        Drop(3);
        Run("click menu");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void NextAfterTheLastLevelReturnsToTheMenu()
    {
        Run("click levels", "click lvl10");
        // Level 10 is the last level, so NextPlay is called directly instead of clearing it. The
        // extra frame lets the scene change take effect before the check.
        Get<IsWindow>("Canvas").NextPlay();
        Run("frames 1");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void KeyRReloadsTheLevel()
    {
        Run("click levels", "click lvl1");
        Hit("Block");
        Assert.Equal("10", Text("Score"));
        // R followed by one frame reloads level 1, which resets the score to 0 and brings back the
        // block that was hit.
        Run("key R", "frames 1");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("0", Text("Score"));
        Assert.Single(GameObject.FindGameObjectsWithTag("Block"));
    }

    [Fact]
    public void FirstRunDefaultsToMouseAndHalfVolume()
    {
        // Before any click, startup has already saved "Mouse" as the control method on a run with
        // no saved prefs.
        Assert.Equal("Mouse", PlayerPrefs.GetString("ControlMethod"));
        Run("click settings");
        Assert.True(Get<Toggle>("Control").isOn);
        Assert.Equal("Управление: Мышь", Text("ControlText"));
        Assert.Equal("50%", Text("Percent"));
        Run("click levels", "click lvl1");
        Assert.Equal(0.5f, Get<AudioSource>("WallHit").volume);
    }

    [Fact]
    public void UnknownSavedControlMethodLeavesToggleAndText()
    {
        // An unrecognised method matches neither choice, so the toggle is left off and the control
        // text is never set, staying null.
        PlayerPrefs.SetString("ControlMethod", "Gamepad");
        Program.Start();
        Run("click settings");
        Assert.False(Get<Toggle>("Control").isOn);
        Assert.Null(Text("ControlText"));
    }

    [Fact]
    public void LivesStayBetweenZeroAndMax()
    {
        Run("click levels", "click lvl1");
        HealthScript health = Get<HealthScript>("Canvas");
        // Negative damage does not raise lives above the maximum of 3, and damage of 5 stops at 0,
        // which empties the first heart and shows game over.
        health.TakeDamage(-1);
        Assert.Equal(3, health.GetHealth());
        health.TakeDamage(5);
        Assert.Equal(0, health.GetHealth());
        Assert.Equal("empty", Get<Image>("Heart1").sprite.name);
        Assert.True(Shown("GameOver"));
    }

    [Fact]
    public void MissingScoreTextOrPopupWarnsAndTheHitGoesOn()
    {
        Run("click levels", "click lvl1");
        Get<ScoreManager>("Canvas").scoreText = null;
        // BallMove keeps its canvas in a private field, so reflection is used to clear it and
        // cause the popup warning.
        typeof(BallMove).GetField("canvas", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Get<BallMove>("Ball"), null);
        Hit("Block");
        Assert.Contains("Warning: ScoreText не назначен в инспекторе.", output.ToString());
        Assert.Contains("Warning: ScoreTextPrefab или Canvas не назначены в инспекторе.", output.ToString());
        // Even with both warnings, the block is still removed and no popup is created.
        Assert.Empty(GameObject.FindGameObjectsWithTag("Block"));
        Assert.False(Shown("ScoreText"));
    }
}
