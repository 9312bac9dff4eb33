/*
 * Checks daily missions. Each mission type completes from the player's actions in a run and saves
 * its completion under its ID. The complete banner shows only once. A completed mission can be
 * claimed once into the saved coin total, while an incomplete one gives nothing. A skip needs
 * confirmation and a rewarded ad and replaces only its own slot.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionTests : GameTest
{
    [Fact]
    public void EachMissionTypeTakesItsValueFromThePlayerAndCompletesOnce()
    {
        MissionManager manager = Get<MissionManager>();
        Play();
        // Making every available mission active lets one run cover every mission type.
        manager.activeMissions = manager.availableMissions;
        Run("fly 20 0 3", "press", "release", "fly 20 0 1.1", "press", "touch Circle", "touch Coin", "touch Coin", "touch Coin", "touch Coin", "touch Coin");
        Run("touch Lava Surface", "wait 2.1");
        Player.ActivateShield();
        Run("touch Rainbow", "touch Jelly");
        Assert.All(manager.activeMissions, m => Assert.True(m.missionComplete, m.missionType.ToString()));
        // Completion is saved under the mission's ID, here 10.
        Assert.Equal(1, PlayerPrefs.GetInt("Mission10Complete"));
        Assert.Equal("BOUNCE ON JELLY 1 TIME(S)", Text("Mission Complete Text"));

        Animator completeAnimator = manager.missionCompleteBox.animator;
        // Clearing the recorded animator parameters makes any new trigger visible. None appears,
        // so a finished mission does not fire the banner again.
        completeAnimator.parameters.Clear();
        Run("touch Jelly");
        Assert.Empty(completeAnimator.parameters);

        Die();
        Run("click No Thanks", "wait 1.2");
        Play();
        // The coin mission's count restarts at 0 with each new run.
        Assert.Equal(0, manager.activeMissions.Single(m => m.missionType == MissionType.COLLECTEDCOINS).currentValue);
    }

    [Fact]
    public void ACompletedMissionIsClaimedOnceIntoTheTotalAndAnIncompleteOneNot()
    {
        LaunchWithMissions(1, 2, 3);
        Play();
        Run("fly 20 0 3");
        Die();
        Run("click No Thanks", "wait 1.2", "click Missions", "click Claim 2", "wait 2");
        // Mission 2 was not completed by this run, so claiming it adds nothing.
        Assert.Equal("0", Text("Total Coins"));
        Assert.True(Find("Claims Indicator").activeSelf);
        Run("click Skip 1");
        // A completed mission can't be skipped; the Run command logs the refused click.
        Assert.Contains("'Skip 1' can't be clicked", output.ToString());

        Run("click Claim 1", "wait 0.3");
        // Claimed coins first count into Current Coins, then move to the total after the wait: 10
        // for mission 1.
        Assert.NotEqual("0", Text("Current Coins"));
        Run("wait 2");
        Assert.Equal(("0", "10"), (Text("Current Coins"), Text("Total Coins")));
        Assert.Equal((10, 1), (PlayerPrefs.GetInt("coinsCollected"), PlayerPrefs.GetInt("Mission1Claimed")));
        Assert.True(Find("Mission 1").GetComponent<Animator>().GetBool("Claimed"));
        Assert.False(Find("Skip 1").GetComponent<Button>().interactable);
        // Once nothing is left to claim, the indicator is gone.
        Assert.Null(Find("Claims Indicator"));
    }

    [Fact]
    public void ASkipNeedsConfirmationAndAnAdAndReplacesOnlyItsSlot()
    {
        int[] before = Get<MissionManager>().activeMissions.Select(m => m.ID).ToArray();
        Animator confirmation = Get<MissionManager>().skipMissionConfirmationAnimator;
        Run("click Missions", "click Skip 2");
        Assert.True(confirmation.GetBool("Enabled"));
        Run("click Cancel Skip");
        Assert.False(confirmation.GetBool("Enabled"));
        // Cancelling leaves the saved ID of slot 2 unchanged.
        Assert.Equal(before[1], PlayerPrefs.GetInt("Mission2ID"));

        Run("click Skip 2", "click Confirm Skip");
        Assert.Contains("[ads] playing ad rewardedVideo", output.ToString());
        Assert.False(confirmation.GetBool("Enabled"));
        int[] ids = Get<MissionManager>().activeMissions.Select(m => m.ID).ToArray();
        Assert.Equal((before[0], before[2]), (ids[0], ids[2]));
        // The new mission is none of the three that were active before, and its ID is saved in
        // slot 2.
        Assert.DoesNotContain(ids[1], before);
        Assert.Equal(ids[1], PlayerPrefs.GetInt("Mission2ID"));
    }
}
