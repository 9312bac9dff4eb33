using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : GameTest
{
    [Fact]
    public void RemoveAdsIsAskedOfTheStoreWhichAnswersUnpaid()
    {
        Run("click Store");
        Assert.True(Get<StartMenu>().storeMenuAnimator.GetBool("Enabled"));
        Run("click Remove Ads", "click Restore");
        Assert.Contains("[store] purchase of remove_ads asked: not paid", output.ToString());
        Assert.False(GameManager.Instance.HasRemovedAds);
        Assert.NotNull(Find("Store Panel"));
        // The store panel stays and no Thank You panel appears.
        Assert.Null(Find("Thank You Panel"));
    }

    // The purchase is processed here by test code alone: the store stand-in never pays.
    [Fact]
    public void WithAdsRemovedNoAdIsShownOrInitialised()
    {
        GameServices.Instance.storeManager.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition("remove_ads"))));
        Assert.True(GameManager.Instance.HasRemovedAds);
        Relaunch();
        // Only the log after the last Main scene load is searched, because the first launch did
        // initialise ads.
        Assert.DoesNotContain("[ads] initialised", output.ToString().Substring(output.ToString().LastIndexOf("scene Main loaded")));
        Assert.NotNull(Find("Thank You Panel"));
        Assert.Null(Find("Store Panel"));

        Play();
        // Without ads the retry buttons read CONTINUE and EXIT.
        Assert.Equal(("CONTINUE", "EXIT"), (Get<RetryMenu>().continueText.text, Get<RetryMenu>().noThanksText.text));
        Die();
        Run("click Continue", "wait 3.1");
        // The continue revives the player without an ad.
        Assert.True(Player.rb2D.simulated && Player.isActiveAndEnabled);

        int loads = Regex.Matches(output.ToString(), "Last Loaded").Count;
        Run("click Missions", "click Skip 1");
        Assert.False(Get<MissionManager>().skipMissionConfirmationAnimator.GetBool("Enabled"));
        // With ads removed, the skip asks no confirmation and replaces the mission at once; one
        // more Last Loaded line in the log marks it.
        Assert.Equal(loads + 1, Regex.Matches(output.ToString(), "Last Loaded").Count);
        Assert.DoesNotContain("[ads] playing", output.ToString());
    }
}
