/*
 * Plays runs on GameScreen through the Game helpers and checks the rules of play: swipes are read
 * on their dominant axis and ignored in flight, and the tests cover pickups, the timed shield,
 * magnet and freeze, the changer, each way to die, springs, bats and cannons, chained maps and the
 * river's rising speed. Each test seeds UnityEngine.Random, so the first item met and the order of
 * maps repeat from run to run. Positions are compared to a fixed number of decimals or within a
 * tolerance.
 */
using System;
using Object = UnityEngine.Object;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Seeds pick the first item the player meets: 0 ItemShi, 1 ItemFre, 2 ItemCoi, 4 ItemMag.
public class PlayTests : Game
{
    [Fact]
    public void ASwipeIsNotTakenInFlightAndLeavesFadingAfterimages()
    {
        Start("GameScreen");
        Swipe(0, 200);
        Assert.True(Find("River").GetComponent<River>().isRunning);
        Assert.Contains("sound Jump", output.ToString());
        SpriteRenderer shadow = Object.FindObjectsOfType<Shadow>()[0].GetComponent<SpriteRenderer>();
        float alpha = shadow.color.a;
        // This swipe comes while the player is still flying from the first one; the x of -0.24 a
        // second later shows it was not taken.
        Swipe(200, 0);
        Assert.True(shadow.color.a < alpha);
        Engine.Run(1);
        Assert.Equal(-0.24f, PlayerAt.x, 2);
        Assert.Equal(-3.28f, PlayerAt.y, 1);
        Assert.Empty(Object.FindObjectsOfType<Shadow>());
    }

    [Theory]
    [InlineData(0, 39, false, -5.68f)]
    [InlineData(30, 41, true, -3.28f)]
    [InlineData(41, 41, true, -5.68f)]
    public void SwipesGoTheDominantAxisTiesHorizontalAboveFourTenths(float dx, float dy, bool taken, float y)
    {
        // A tie such as 41 by 41 counts as horizontal, so the run starts but y stays at the start
        // height of -5.68; 0 by 39 is too short to start the run at all.
        Start("GameScreen");
        Swipe(dx, dy);
        Engine.Run(1);
        Assert.Equal(taken, Find("River").GetComponent<River>().isRunning);
        Assert.Equal(y, PlayerAt.y, 1);
    }

    [Fact]
    public void CoinsPointsAndBoxesArePickedUpOnTheWay()
    {
        Start("GameScreen");
        Swipes("up");
        Assert.Equal("1", Text("Star"));
        Assert.Equal("1", Text("Score"));
        Assert.Contains("sound Coin", output.ToString());
        Assert.Null(Find("Box"));
    }

    [Theory]
    [InlineData(7, false)]
    [InlineData(9, true)]
    public void AShieldAbsorbsABatForEightSeconds(float wait, bool dies)
    {
        Start("GameScreen", 0);
        Swipes("up");
        // The left swipe into the bat is sent wait seconds after the up swipe: at 7 the shield
        // still holds and the bat is removed, while at 9 it has run out, so the player dies and
        // the bat remains.
        Engine.Run(wait - 1);
        Swipes("left");
        Assert.Equal(dies, Died);
        Assert.Equal(dies, Find("Bat") != null);
    }

    [Fact]
    public void AMagnetPullsPointsToThePlayerForThreeSeconds()
    {
        Start("GameScreen", 4);
        Swipes("up");
        // Seed 4 makes the first item a magnet, and a score of 2 counts the points it pulled in;
        // it is gone 2.5 seconds after the flight's second.
        Assert.Equal("2", Text("Score"));
        Assert.NotNull(Find("Magnet"));
        Engine.Run(2.5f);
        Assert.Null(Find("Magnet"));
    }

    [Fact]
    public void AFreezeStopsBatsBlinkingInTheirColourAndCannonsForFourSeconds()
    {
        Start("GameScreen", 1);
        Swipes("up");
        Bat bat = Find("Bat").GetComponent<Bat>();
        Vector3 at = bat.transform.position;
        HashSet<Color> colours = new HashSet<Color>();
        // For 150 frames the bat must not move and no arrow may exist, while the colours it takes
        // must include the dark yellow shade of the freeze blink.
        for (int i = 0; i < 150; i++, Engine.Run(Engine.Step))
        {
            colours.Add(bat.GetComponent<SpriteRenderer>().color);
            Assert.Empty(Object.FindObjectsOfType<Arrow>());
        }
        Assert.Equal(at, bat.transform.position);
        Assert.Contains(new Color(15f / 255f, 15f / 255f, 0, 1), colours);
        Engine.Run(1.5f);
        Assert.True(bat.IsFlying);
        Assert.NotEqual(at, bat.transform.position);
    }

    [Fact]
    public void AChangerTurnsEveryPointIntoACoin()
    {
        Start("GameScreen", 2);
        Swipes("up right");
        // No Point object remains, and Star rather than Score grows, because the remaining points
        // were turned into coins.
        Assert.Empty(Object.FindObjectsOfType<Point>());
        Assert.Equal("1", Text("Score"));
        Assert.Equal("2", Text("Star"));
    }

    [Theory]
    [InlineData("up right down")]
    [InlineData("up left")]
    [InlineData("up right up down")]
    [InlineData("down")]
    public void SpikesBatsArrowsAndTheRiverKill(string ways)
    {
        Start("GameScreen", 2);
        Swipes(ways);
        // Frames run until the death shows in the output, capped at 300, so a route that never
        // dies fails on the checks below instead of looping forever.
        for (int i = 0; i < 300 && !Died; i++)
            Engine.Run(Engine.Step);
        Assert.Contains("sound Death", output.ToString());
        Assert.NotNull(Find("Render").GetComponent<BlinkBox>());
        Vector3 at = PlayerAt;
        // After death a swipe must leave the player where they are.
        Swipe(0, 200);
        Assert.Equal(at, PlayerAt);
        Engine.Run(2);
        Assert.NotNull(Find("LoseLayer"));
    }

    [Fact]
    public void ASpringTurnsThePlayerAtTheNextWallAndPlaysItsAnimation()
    {
        Start("GameScreen");
        GameObject spring = Find("Loxobl");
        Assert.Equal(180, spring.transform.rotation.eulerAngles.z);
        // The route up, right, up meets this spring, which starts at 180 degrees; it turns the
        // player, who ends near (-3.12, -0.4).
        Swipes("up right up");
        Assert.Equal(-3.12f, PlayerAt.x, 0.1f);
        Assert.Equal(-0.4f, PlayerAt.y, 0.1f);
        Assert.Equal("Springs", spring.GetComponent<Animator>().state);
    }

    [Theory]
    [InlineData("Loxotl", Player.D_Bottom, 270)]
    [InlineData("Loxotl", Player.D_Right, 180)]
    [InlineData("Loxotr", Player.D_Bottom, 90)]
    [InlineData("Loxotr", Player.D_Left, 180)]
    [InlineData("Loxobl", Player.D_Top, 270)]
    [InlineData("Loxobl", Player.D_Right, 0)]
    [InlineData("Loxobr", Player.D_Top, 90)]
    [InlineData("Loxobr", Player.D_Left, 0)]
    [InlineData("Loxotl", Player.D_Top, 180)]
    public void SpringsTurnByTheirTable(string name, int way, float angle)
    {
        Start("GameScreen");
        Player player = Find("Player").GetComponent<Player>();
        player.setMove(way);
        // A trigger named like a spring is dropped on the player's position and a single frame
        // runs, so the renderer's z rotation shows the turn that this name and way give.
        GameObject spring = new GameObject(name);
        spring.transform.position = PlayerAt;
        spring.AddComponent<BoxCollider2D>().isTrigger = true;
        Engine.Run(Engine.Step);
        player.setMove(Player.D_None);
        Assert.Equal(angle, player.renderTransform.rotation.eulerAngles.z);
    }

    [Fact]
    public void BatsFlyBetweenTheirMarkersAndCannonsShootArrowsThatWallsStop()
    {
        Start("GameScreen");
        Transform bat = Find("Bat").transform;
        List<float> xs = new List<float>();
        HashSet<float> facings = new HashSet<float>();
        for (int i = 0; i < 240; i++, Engine.Run(Engine.Step))
        {
            xs.Add(bat.position.x);
            facings.Add(bat.localScale.x);
        }
        // Across 240 frames the bat's x must span exactly its markers, -2.64 to -1.2, and the sign
        // of localScale.x must flip once to face each way.
        Assert.Equal(-2.64f, xs.Min(), 2);
        Assert.Equal(-1.2f, xs.Max(), 2);
        Assert.Equal(2, facings.Count);

        Arrow arrow;
        // Frames run until a cannon has fired; the arrow must then move left and be gone within a
        // second, stopped by a wall.
        while ((arrow = Object.FindObjectsOfType<Arrow>().FirstOrDefault()) == null)
            Engine.Run(Engine.Step);
        float x = arrow.transform.position.x;
        Engine.Run(0.1f);
        Assert.True(arrow.transform.position.x < x);
        Engine.Run(1);
        Assert.True(arrow == null);
    }

    [Fact]
    public void FinishingAMapLocksTheCameraAndBuildsTheNextAboveThePassage()
    {
        Start("GameScreen");
        Swipes("up right up up right");
        MapCreator first = Object.FindObjectsOfType<MapCreator>().Single();
        Swipe(0, 200);
        Engine.Run(0.4f);
        // At 0.4 seconds into the last flight the camera sits at exactly the player's height,
        // which is the lock.
        Assert.Equal(PlayerAt.y, Camera.main.transform.position.y);
        Engine.Run(0.8f);
        Assert.True(first == null);
        // The finished map is destroyed and one new map stands at 40.64, above the passage.
        Assert.Equal(40.64f, Object.FindObjectsOfType<MapCreator>().Single().transform.position.y, 2);
        Engine.Run(0.5f);
        Assert.True(Camera.main.transform.position.y < PlayerAt.y - 0.5f);
        Assert.Equal(32.3f, PlayerAt.y, 1);
        Assert.True(Find("Railage").GetComponent<Railage>().railageObject.activeSelf);
        Assert.InRange(Find("River").transform.position.y, 16.7f, 17.1f);
        Assert.Equal("4", Text("Score"));
        Assert.Equal("3", Text("Star"));
    }

    [Fact]
    public void NoMapRepeatsBeforeAllTwelveAreUsed()
    {
        Start("GameScreen");
        GameScreen game = Find("GameScreen").GetComponent<GameScreen>();
        List<string> maps = new List<string>();
        // Each pass records the single map present, ends it by calling Player_FinishMap directly
        // and waits 1.1 seconds for the next one; 24 passes give two rounds of 12 with no repeat
        // inside either round.
        for (int i = 0; i < 24; i++, game.Player_FinishMap(), Engine.Run(1.1f))
            maps.Add(Object.FindObjectsOfType<MapCreator>().Single().gameObject.name);
        Assert.Equal(12, maps.Take(12).Distinct().Count());
        Assert.Equal(12, maps.Skip(12).Distinct().Count());
    }

    [Fact]
    public void TheRiverRisesFasterEveryThreeSecondsChangingColourAndStopsAtGameOver()
    {
        Start("GameScreen");
        Transform river = Find("River").transform;
        Engine.Run(1);
        Assert.Equal(-14f, river.position.y);
        Swipes("up");
        // Moving the river down to -100 keeps it away from the player for all 36 × 60 frames, so
        // only its speed is measured.
        river.position = new Vector3(0, -100);
        List<double> speeds = new List<double>();
        HashSet<Color> colours = new HashSet<Color>();
        for (int i = 0; i < 36 * 60; i++)
        {
            float y = river.position.y;
            Engine.Run(Engine.Step);
            speeds.Add(Math.Round((river.position.y - y) / Engine.Step, 1));
            colours.Add(river.GetComponent<SpriteRenderer>().color);
        }
        // Each speed is one step's rise divided by Engine.Step, rounded to one decimal; Distinct
        // keeps the order met, so the speed must climb from 0 to 2 in steps of 0.2.
        Assert.Equal(new[] { 0, 0.2, 0.4, 0.6, 0.8, 1, 1.2, 1.4, 1.6, 1.8, 2 }, speeds.Distinct());
        Assert.True(colours.Count > 3);

        // Placing the river 7 below the player lets it reach them within a second; after the death
        // its height must stay fixed.
        river.position = PlayerAt - new Vector3(0, 7);
        Engine.Run(1);
        Assert.True(Died);
        float stopped = river.position.y;
        Engine.Run(1);
        Assert.Equal(stopped, river.position.y);
    }
}
