/*
 * Drives the game through the death flow with command strings and checks the retry and main menus,
 * the log written to Console and the saved coin total. The first test shows that a run gets a
 * single continue: it plays a rewarded ad and revives the player on a level piece, and the next
 * death goes straight to the menu. No Thanks moves the run's coins into the saved total. Every
 * fifth death plays a video ad.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class DeathTests : GameTest
{
    [Fact]
    public void TheFirstDeathOffersTheContinueAndTheSecondReturnsToTheMenu()
    {
        // Fixed mission IDs let the test know that slot 3's mission completes from the lava touch
        // checked at 291.
        LaunchWithMissions(1, 2, 3);
        Play();
        Run("fly 20 0 5");
        Die();
        Assert.NotNull(Find("Death Burst"));
        // A camera offset from its rest position shows the death shake.
        Assert.NotEqual(new Vector3(0, 0, 0), GameManager.Instance.GameCamera.transform.localPosition);
        // The tuples compare both alphas in one assert: the retry menu is shown and the main menu
        // is hidden.
        Assert.Equal((1f, 0f), (Get<RetryMenu>().CanvasGroup.alpha, Get<StartMenu>().mainMenuCanvasGroup.alpha));

        Run("click Continue", "wait 0.5");
        Assert.Contains("[ads] playing ad rewardedVideo", output.ToString());
        Assert.True(Player.isActiveAndEnabled);
        // The revived player stands at the x of one of the current level pieces.
        Assert.Contains(Get<LevelGenerator>().currentLevelPieces, p => p.transform.position.x == Player.transform.position.x);
        Run("wait 2.6");
        Assert.Equal((10f, 4f), (Player.rb2D.velocity.x, Player.rb2D.velocity.y));
        Run("fly 20 0 6", "touch Lava Surface", "wait 1.1");
        Assert.True(Get<MissionManager>().activeMissions[2].missionComplete);
        // Five pieces at once is the cap that PlayTests also checks.
        Assert.Equal(5, Commands.Named("Easy").Count() + Commands.Named("Medium").Count());

        Die();
        // Once the continue is used, the second death skips the retry menu and shows the main
        // menu.
        Assert.Equal((0f, 1f), (Get<RetryMenu>().CanvasGroup.alpha, Get<StartMenu>().mainMenuCanvasGroup.alpha));
        Assert.True(Get<StartMenu>().mainMenuAnimator.GetBool("Enabled"));
    }

    [Fact]
    public void NoThanksReturnsToTheMenuAndMovesTheRunsCoinsIntoTheSavedTotal()
    {
        Play();
        Run("fly 20 0 1", "touch Coin", "fly 20 0 1", "touch Coin");
        Die();
        Run("click No Thanks", "wait 1.2");
        Assert.Equal((0f, 1f), (Get<RetryMenu>().CanvasGroup.alpha, Get<StartMenu>().mainMenuCanvasGroup.alpha));
        Assert.Equal(("0", "2"), (Text("Current Coins"), Text("Total Coins")));
        Assert.Equal(2, PlayerPrefs.GetInt("coinsCollected"));

        Play();
        // A coin taken in a run that is never ended by No Thanks is not saved: after the relaunch
        // the total is still 2.
        Run("touch Coin");
        Relaunch();
        Assert.Equal("2", Text("Total Coins"));
    }

    [Fact]
    public void EveryFifthDeathPlaysAVideoAd()
    {
        for (int death = 1; death <= 10; death++)
        {
            Play();
            Die();
            Run("click No Thanks");
            // Integer division counts the ads expected so far across the whole log: deaths 1 to 4
            // give 0, 5 to 9 give 1, and death 10 gives 2.
            Assert.Equal(death / 5, Regex.Matches(output.ToString(), "playing ad video").Count);
        }
    }
}
