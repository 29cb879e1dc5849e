/*
 * Runs the example host on typed commands and checks the lines it printed. Each call to Play
 * starts a fresh run, because Program.Run resets the engine. The engine's static state, such as
 * its objects and PlayerPrefs, stays readable after Play returns, so a test can inspect the game
 * object or prefs the last run left behind.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each job as a user runs it: typed lines into the example host, then what it printed.
public class GameTests
{
    static string Play(string lines)
    {
        var output = new StringWriter();
        System.Console.SetOut(output);
        Program.Run(new StringReader(lines));
        // TrimEnd drops the final newline so that EndsWith matches the last printed line exactly.
        return output.ToString().TrimEnd();
    }

    [Fact]
    public void SplashFadesToMainMenuAfterFourSeconds()
    {
        Assert.DoesNotContain("scene: MainMenu", Play("wait 3.9"));
        // wait 3.9 feeds 39 frames and wait 4 feeds 40, which places the switch on the fortieth
        // frame.
        Assert.Contains("scene: MainMenu", Play("wait 4"));
    }

    [Fact]
    public void LoadingSwitchesToMainGameAfterTwoSecondsAndOneHeldAtNinetyPercent()
    {
        // The level line only sets prefs. The load adds its own frame, so the two runs differ by
        // one frame, 28 against 29 frames of waiting.
        Assert.DoesNotContain("scene: MainGame", Play("level 1 60\nload Loading\nwait 2.8"));
        Assert.Contains("scene: MainGame", Play("level 1 60\nload Loading\nwait 2.9"));
    }

    [Fact]
    public void LevelStartsWithItsThievesDrivingFromTheirPathsFirstWaypoints()
    {
        Assert.EndsWith("Level 7 Started\nad: interstitial\nscene: MainGame\nmusic off | Time: 1:0 | 0/3 |  Catch 3 Thieves  | shown: Popup", Play("level 7 60\nload MainGame"));
        // FindObjectOfType reads the scene Play left behind, since nothing resets the engine until
        // the next Play.
        var game = Object.FindObjectOfType<ScriptManager>();
        Assert.Equal(new[] { game.path3, game.path2, game.path4 }.Select(p => p.waypoints[0].position), game.Cars.Select(c => c.transform.position));
        Assert.EndsWith("shown:", Play("level 7 60\nload MainGame\nOK\nwait 1"));
        // One frame reaches the first waypoint, eleven drive on at 18 units a second.
        Assert.All(Object.FindObjectOfType<ScriptManager>().Cars, c => Assert.Equal(19.8f, c.transform.position.z, 3));
    }

    [Fact]
    public void EachBustRaisesTheCounterAndTheLastWinsTheLevel()
    {
        // (.|\n)* lets the pattern span lines. Each bust prints one line, so the counter is seen
        // after the first and second, and the third leads to levelComplete.
        Assert.Matches("1/3(.|\n)* 2/3 (.|\n)*scene: levelComplete\nmusic on \\| shown: Next$", Play("level 7 60\nload MainGame\nbust\nbust\nbust"));
        Assert.Equal(8, PlayerPrefs.GetInt("Currentlevel"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level8Lock"));
    }

    [Fact]
    public void CountdownShowsMinutesAndSecondsAndLosesTheLevelAtZero()
    {
        Assert.Matches("Time: 1:15 .*\n.*Time: 1:14 ", Play("level 2 75.4\nload MainGame\nwait 1"));
        // With the load's own frame, wait 0.8 runs 9 frames of 0.1 s and wait 1.1 runs 12.
        Assert.DoesNotContain("LevelFailed", Play("level 2 1\nload MainGame\nwait 0.8"));
        Assert.EndsWith("Level 2 Failed\nad: interstitial\nscene: LevelFailed\nmusic on | shown: Next", Play("level 2 1\nload MainGame\nwait 1.1"));
    }

    [Fact]
    public void EscapeStopsTheCountdownUntilThePauseScreenCloses()
    {
        // One line is printed per command, not per frame, so escape and wait 5 add exactly two
        // lines.
        Assert.Matches("interstitial\n(.* 0:59 .* Popup Paused\n?){2}$", Play("level 2 60\nload MainGame\nescape\nwait 5"));
        // The false is parsed by bool.Parse and passed as the button's only argument.
        Assert.EndsWith("Time: 0:54 | 0/2 |  Catch 2 Thieves  | shown: Popup", Play("level 2 60\nload MainGame\nescape\nwait 5\nTooglePauseScreen false\nwait 5"));
    }

    [Fact]
    public void ReplayGameRestartsTheLevelAndMainMenuLeavesWithTheMusicOn()
    {
        // The rebuilt scene's Text objects start empty, which is why two fields print blank here.
        Assert.EndsWith("scene: MainGame\nmusic off |  |  |  Catch 2 Thieves  | shown: Popup", Play("level 2 60\nload MainGame\nOK\nReplayGame"));
        Assert.EndsWith("cross-promotion icon\nad: interstitial\nscene: MainMenu\nmusic on | shown:", Play("level 2 60\nload MainGame\nMainMenu"));
    }

    [Fact]
    public void ResultScreenHidesNextAfterTheLastLevelAndItsButtonsLeadOn()
    {
        Assert.EndsWith("shown: Next", Play("level 9 60\nload MainGame\nbust\nbust\nbust"));
        Assert.EndsWith("shown:", Play("level 10 60\nload MainGame\nbust\nbust\nbust"));
        // A result scene can be loaded directly, because Build gives it the result screen and its
        // Next object.
        Assert.Contains("scene: Loading", Play("load levelComplete\nNextLevel"));
        Assert.Contains("Next\nevent: Level 7 Started", Play("level 7 60\nload MainGame\nbust\nbust\nbust\nReplay"));
        Assert.Contains("Next\nevent: Level 3 Started", Play("level 3 60\nload LevelFailed\nReplay"));
        Assert.EndsWith("more games\nmusic on | shown: Next", Play("load levelComplete\nMoreGames"));
        Assert.EndsWith("cross-promotion icon\nscene: MainMenu\nmusic on | shown:", Play("load levelComplete\nMainMenu"));
    }

    [Fact]
    public void LevelOutsideOneToTenIsWonAtOnce()
    {
        Assert.Contains("scene: levelComplete", Play("level 11 60\nload MainGame"));
        Assert.Equal(12, PlayerPrefs.GetInt("Currentlevel"));
    }
}
