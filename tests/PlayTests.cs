/*
 * Checks the run itself. Play resets the run and counts down before physics starts. The web
 * attaches at the ceiling, and a swipe pushes the player. Distance is shown, and the best distance
 * is saved. The level keeps at most five pieces and moves from Easy to Medium to Hard pieces. The
 * camera follows the player and shifts its hue. Speed lines appear at high speed.
 */
using System.Collections.Generic;
using System.Linq;
using DigitalRuby.SimpleLUT;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    [Fact]
    public void PlayResetsTheRunAndCountsDownBeforeGameplay()
    {
        // Coins and position are changed first so the asserts below show that Play resets them.
        GameManager.Instance.currentCoinsCollected = 7;
        Player.transform.position = new Vector3(50, 0, 0);
        Run("click Play");
        Assert.False(Get<StartMenu>().mainMenuAnimator.GetBool("Enabled"));
        Assert.Equal("0", Text("Current Coins"));
        Assert.Equal(new Vector3(-7, 3, 0), Player.transform.position);
        // A new run starts with a single level piece, at x 20.
        Assert.Equal(20, Get<LevelGenerator>().currentLevelPieces.Single().transform.position.x);
        Assert.Equal(("3", true), (Text("Counter Number"), Get<Counter>().sound.isPlaying));
        // While ads are still on, the retry menu offers a continue through an ad.
        Assert.Equal("WATCH AD TO CONTINUE", Get<RetryMenu>().continueText.text);

        Run("wait 1");
        Assert.Equal("2", Text("Counter Number"));
        // During the countdown the body is not simulated: the counter shows 3, then 2 after 1 s,
        // then 1 after 2.1 s, and the body is simulated from 3.1 s.
        Assert.False(Player.rb2D.simulated);
        Run("wait 1.1");
        Assert.Equal("1", Text("Counter Number"));
        Run("wait 1");
        Assert.True(Player.rb2D.simulated);
    }

    [Fact]
    public void TheWebAttachesAtTheCeilingAndASwipePushes()
    {
        Play();
        Run("press");
        Assert.True(Player.GetComponent<HingeJoint2D>().enabled);
        // The web's anchor sits at (-2.5, 7.5).
        Assert.Equal(new Vector3(-2.5f, 7.5f, 0), Player.hingeAncor.transform.position);

        Run("release", "fly 5 0 0.5");
        Assert.False(Player.GetComponent<LineRenderer>().enabled);
        // After release the line is hidden, and airtime counts the 0.5 s in flight.
        Assert.True(Player.airtimeCounter > 0.4f);

        Run("swipe 600 300");
        Assert.True(Player.swipeEffect.isPlaying && Player.swipeSound.isPlaying);
        // A swipe plays its effect and sound and pushes the player above a speed of 5.
        Assert.True(Player.rb2D.velocity.magnitude > 5);

        // Neither a space release after that swipe nor a still tap after the camera moved gives a push.
        Run("fly 10 0 1", "press", "release");
        Assert.Equal(new Vector2(10, 0), Player.rb2D.velocity);
        Run("fly 10 0 1", "swipe 0 0");
        Assert.Equal(new Vector2(10, 0), Player.rb2D.velocity);
    }

    [Fact]
    public void DistanceIsShownAndTheBestKeepsTheHigherValueAcrossLaunches()
    {
        Play();
        Run("fly 10 0 4");
        Assert.Equal("0033.00M", Text("Distance"));
        Die();
        // At death the shown distance becomes the best, in the same form.
        Assert.Equal("BEST: 0033.00M", Text("Best"));

        Play();
        Run("fly 10 0 1");
        Die();
        // A shorter run leaves the best unchanged.
        Assert.Equal("BEST: 0033.00M", Text("Best"));
        Relaunch();
        // After a relaunch the best is read back from saved state and reads 32.99..., so only its
        // start is checked.
        Assert.StartsWith("BEST: 32.99", Text("Best"));
    }

    [Fact]
    public void TheLevelKeepsFivePiecesAndGetsHarderWithDistance()
    {
        Play();
        LevelGenerator generator = Get<LevelGenerator>();
        List<string> spawned = new List<string>();
        for (int i = 0; i < 60; i++)
        {
            Run("fly 20 0 1");
            spawned.Add(generator.currentLevelPieces.Last().name);
            // At no point do more than five Easy, Medium or Hard pieces exist.
            Assert.True(Commands.Named("Easy").Concat(Commands.Named("Medium")).Concat(Commands.Named("Hard")).Count() <= 5);
        }
        // The first 10 spawns are Easy.
        Assert.Equal(new[] { "Easy(Clone)" }, spawned.Take(10).Distinct());
        // Spawns 22 to 40 are all Medium.
        Assert.Equal(new[] { "Medium(Clone)" }, spawned.Skip(21).Take(19).Distinct());
        // From spawn 42 on, Hard and Medium both appear; sorting makes their order of appearance
        // irrelevant.
        Assert.Equal(new[] { "Hard(Clone)", "Medium(Clone)" }, spawned.Skip(41).Distinct().OrderBy(n => n));
    }

    [Fact]
    public void TheCameraFollowsAndItsHueShiftsEvery200MetresAndResetsAtTheStart()
    {
        Play();
        Run("fly 30 0 7.5");
        // The camera rig stays within 5 of the player's x.
        Assert.InRange(Find("Camera Rig").transform.position.x, Player.transform.position.x - 5, Player.transform.position.x + 5);
        Run("wait 2.1");
        // The last argument is a precision of 0 decimals, so the hue is compared rounded to a
        // whole number.
        Assert.Equal(45, Get<SimpleLUT>().Hue, 0);

        Die();
        Run("click No Thanks", "click Play", "wait 3.1", "fly 20 0 1", "wait 2.1");
        // A new run puts the hue back to 0.
        Assert.Equal(0, Get<SimpleLUT>().Hue, 0);
    }

    [Fact]
    public void SpeedLinesShowAboveTheHighSpeedThreshold()
    {
        Play();
        ParticleSystem lines = Find("Speed Lines").GetComponent<ParticleSystem>();
        Run("fly 16 0 0.1");
        // Speed lines play at 16 and stop at 10, so the threshold lies between them.
        Assert.True(lines.isPlaying);
        Run("fly 10 0 0.1");
        Assert.False(lines.isPlaying);
    }
}
