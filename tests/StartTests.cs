/*
 * Checks that Play starts a run with zero score and stars, where one swipe up leaves the player
 * resting near -3.28 while the river keeps rising.
 */
using UnityEngine;
using Xunit;

public class StartTests : Game
{
    [Fact]
    public void PlayStartsARunWhereASwipeFliesThePlayerToAWallAndTheRiverRises()
    {
        Start("MainMenu");
        Tap("Play");
        Assert.Equal("0", Text("Score"));
        Assert.Equal("0", Text("Star"));

        Swipes("up");
        Vector3 stopped = PlayerAt;
        float river = Find("River").transform.position.y;
        Engine.Run(4);
        Assert.Equal(-3.28f, stopped.y, 1);
        Assert.Equal(stopped, PlayerAt);
        Assert.True(Find("River").transform.position.y > river);
    }
}
