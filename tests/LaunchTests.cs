/*
 * Checks what a launch builds and restores. The additional menus load, the saved coins and best
 * distance appear, and three distinct missions are chosen and saved. Missions saved on the same
 * day keep their flags, while those from an earlier day are replaced. Volume sliders drive the
 * mixer and are restored after a relaunch. Menu panels close one another.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
    [Fact]
    public void LaunchLoadsTheScenesAndShowsTheSavedState()
    {
        // These prefs are set before LaunchWithMissions() with no IDs, which relaunches without
        // clearing them.
        PlayerPrefs.SetInt("coinsCollected", 42);
        PlayerPrefs.SetFloat("highscore", 12.5f);
        LaunchWithMissions();

        Assert.Contains("[ads] initialised", output.ToString());
        Assert.NotNull(Get<OptionsMenu>());
        Assert.NotNull(Get<StoreMenu>());
        Assert.NotNull(Get<AchievementsMenu>());
        Assert.Equal("42", Text("Total Coins"));
        Assert.Contains("12.5", Text("Best"));
        Assert.Equal(3, Get<MissionManager>().activeMissions.Select(m => m.ID).Distinct().Count());
        // With no missions saved, the launch picks its own and saves a nonzero ID in slot 3.
        Assert.NotEqual(0, PlayerPrefs.GetInt("Mission3ID"));
        // Next Missions shows a countdown in hh:mm:ss form.
        Assert.Matches(@"^\d\d:\d\d:\d\d$", Text("Next Missions"));
        // Past the first five characters, the Tip text must be one of the entries in Tips.tips.
        Assert.Contains(Text("Tip").Substring(5), Get<Tips>().tips);
    }

    [Fact]
    public void MissionsOfTheSameDayAreKeptWithTheirStateAndThoseOfAnEarlierDayReplaced()
    {
        PlayerPrefs.SetInt("Mission1Complete", 1);
        PlayerPrefs.SetInt("Mission1Claimed", 1);
        LaunchWithMissions(4, 5, 6);
        Mission kept = Get<MissionManager>().activeMissions[0];
        Assert.Equal(new[] { 4, 5, 6 }, Get<MissionManager>().activeMissions.Select(m => m.ID));
        // The same-day launch keeps both flags that were set for slot 1.
        Assert.True(kept.missionComplete && kept.missionClaimed);
        Assert.True(Find("Mission 1").GetComponent<Animator>().GetBool("Claimed"));

        // Dating the last load to yesterday, in the yyyyMMdd form that 452 checks, makes the next
        // launch treat the saved missions as old.
        PlayerPrefs.SetString("LastLoadedDate", DateTime.Now.AddDays(-1).ToString("yyyyMMdd"));
        LaunchWithMissions();
        Assert.Equal(0, PlayerPrefs.GetInt("Mission1Complete"));
        Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), PlayerPrefs.GetString("LastLoadedDate"));
        // All three replacement missions start incomplete.
        Assert.Equal(3, Get<MissionManager>().activeMissions.Count(m => !m.missionComplete));
    }

    [Fact]
    public void OptionsSetTheMixerAndAreRestoredAfterQuit()
    {
        Run("click Options", "slide SFX 0.5", "slide BGM 0.25");
        OptionsMenu options = Get<OptionsMenu>();
        options.audioMixer.GetFloat("SFX_Volume", out float sfx);
        options.audioMixer.GetFloat("BGM_Volume", out float bgm);
        // A slider value of 0.5 sets -40 on the mixer, and 0.25 sets -60.
        Assert.Equal((-40f, -60f), (sfx, bgm));

        Relaunch();
        options = Get<OptionsMenu>();
        options.audioMixer.GetFloat("BGM_Volume", out bgm);
        // After the relaunch, the saved slider values are back and the mixer again holds -60 for
        // BGM, so the launch reapplies them.
        Assert.Equal((0.5f, 0.25f, -60f), (options.sfxSlider.value, options.bgmSlider.value, bgm));
    }

    [Fact]
    public void MenuPanelsToggleAndCloseTheOthers()
    {
        StartMenu menu = Get<StartMenu>();
        // Blanking the text shows that opening Missions refreshes the mission boxes.
        Get<MissionManager>().missionBoxes[0].missionText.text = "";
        Run("click Missions");
        Assert.True(menu.missionMenuAnimator.GetBool("Enabled"));
        Assert.NotEqual("", Get<MissionManager>().missionBoxes[0].missionText.text);

        Run("click Options");
        Assert.False(menu.missionMenuAnimator.GetBool("Enabled"));
        Assert.True(menu.optionsMenuAnimator.GetBool("Enabled"));
        // Opening Achievements closes the Store.
        Run("click Store", "click Achievements");
        Assert.False(menu.storeMenuAnimator.GetBool("Enabled"));
        Assert.True(menu.achievementsAnimator.GetBool("Enabled"));
        Run("click Close Achievements");
        Assert.False(menu.achievementsAnimator.GetBool("Enabled"));

        // Each panel is also closed by its own close or back button.
        Run("click Store", "click Close Store", "click Options", "click Close Options", "click Missions", "click Back");
        Assert.DoesNotContain(new[] { menu.storeMenuAnimator, menu.optionsMenuAnimator, menu.missionMenuAnimator }, a => a.GetBool("Enabled"));

        Run("click Achievements", "click Play");
        // Starting a run closes any open panel.
        Assert.False(menu.achievementsAnimator.GetBool("Enabled"));
    }
}
