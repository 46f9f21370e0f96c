/*
 * Checks the menu screens through the Game helpers: the main menu's records, its ad request and
 * buttons, the pause layer freezing every transform until Continue, Restart or Menu is tapped, and
 * the lose screen with its score, a blinking New only for a new best, and the records kept after a
 * reload. Records live in Engine.prefsFile, which each test gets fresh, so a test that writes it
 * first starts from those values.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Game
{
    [Fact]
    public void MainMenuShowsTheRecordsAsksForAnAdSharesAndPlays()
    {
        Start("MainMenu");
        Assert.Equal("0", Text("Star"));
        Assert.Equal("0", Text("Best"));
        Assert.Contains("ad visibility True True", output.ToString());

        // The two unused buttons must write nothing at all, so the whole captured output is
        // compared before and after them.
        string before = output.ToString();
        Tap("Unused1");
        Tap("Unused3");
        Assert.Equal(before, output.ToString());
        Tap("Share");
        Assert.Equal(before + "share\n", output.ToString());
        Tap("Play");
        Assert.NotNull(Find("GameScreen"));
    }

    [Fact]
    public void PauseStopsTimeAndItsButtonsContinueRestartOrLeave()
    {
        Start("GameScreen");
        Swipe(0, 200);
        Tap("Pause");
        Assert.NotNull(Find("PauseLayer"));
        List<Vector3> still = Object.FindObjectsOfType<Transform>().Select(t => t.position).ToList();
        Engine.Run(3);
        // Three seconds of frames leave every transform where it was, which is what shows that the
        // pause stopped time.
        Assert.Equal(still, Object.FindObjectsOfType<Transform>().Select(t => t.position));

        Tap("Continue");
        Assert.Null(Find("PauseLayer"));
        Engine.Run(1);
        Assert.Equal(-3.28f, PlayerAt.y, 1);
        Assert.Equal("1", Text("Score"));

        Tap("Pause");
        Tap("Restart");
        Assert.Equal("0", Text("Score"));
        Assert.Equal(-5.68f, PlayerAt.y, 2);
        Assert.Equal(1f, Time.timeScale);

        Tap("Pause");
        Tap("Menu");
        Assert.NotNull(Find("MainMenu"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void GameOverShowsTheScoreAndKeepsANewBestAndTheCoins()
    {
        Start("MainMenu", 2);
        Tap("Play");
        Swipes("up left");
        Assert.True(Died);
        Assert.Null(Find("LoseLayer"));
        Engine.Run(1.5f);
        Assert.Equal("1", Text("LoseScore"));
        HashSet<bool> blinks = new HashSet<bool>();
        // Each of the 30 frames advances one Engine.Step, and the sampled frames must see New both
        // present and absent, which is the blink.
        for (int i = 0; i < 30; i++, Engine.Run(Engine.Step))
            blinks.Add(Find("New") != null);
        Assert.Equal(2, blinks.Count);

        Tap("Menu");
        Assert.Equal("1", Text("Best"));
        Assert.Equal("1", Text("Star"));
        // Starting MainMenu again rebuilds it from the prefs file, so equal values here prove the
        // records were stored and not only shown.
        Start("MainMenu");
        Assert.Equal("1", Text("Best"));
        Assert.Equal("1", Text("Star"));
    }

    [Fact]
    public void GameOverBelowTheBestLeavesItAndShowsNoNew()
    {
        // Prefs are KEY=value lines: a best of 5 beats this run's score of 1, so Best stays 5,
        // while the coin from the run lifts Star from 2 to 3.
        File.WriteAllLines(Engine.prefsFile, new[] { "SCORE=5", "STAR=2" });
        Start("GameScreen", 2);
        Swipes("up left");
        Engine.Run(1.5f);
        Assert.Equal("1", Text("LoseScore"));
        for (int i = 0; i < 30; i++, Engine.Run(Engine.Step))
            Assert.Null(Find("New"));

        Tap("Restart");
        Assert.Equal("0", Text("Score"));
        Start("MainMenu");
        Assert.Equal("5", Text("Best"));
        Assert.Equal("3", Text("Star"));
    }
}
