using System.Linq;
using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
    [Fact]
    public void LaunchLoadsTheScenesAndShowsTheSavedState()
    {
        PlayerPrefs.SetInt("coinsCollected", 42);
        PlayerPrefs.SetFloat("highscore", 12.5f);
        PlayerPrefs.Save();
        Engine.NewWorld();
        Scenes.Launch();

        Assert.Contains("[ads] initialised", output.ToString());
        Assert.NotNull(Get<OptionsMenu>());
        Assert.NotNull(Get<StoreMenu>());
        Assert.NotNull(Get<AchievementsMenu>());
        Assert.Equal("42", Text("Total Coins"));
        Assert.Contains("12.5", Text("Best"));
        Assert.Equal(3, Get<MissionManager>().activeMissions.Select(m => m.ID).Distinct().Count());
        Assert.NotEqual(0, PlayerPrefs.GetInt("Mission3ID"));
        Assert.Matches(@"^\d\d:\d\d:\d\d$", Text("Next Missions"));
        Assert.Contains(Text("Tip").Substring(5), Get<Tips>().tips);
    }
}
