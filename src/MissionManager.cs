/*
 * Keeps three daily missions saved in PlayerPrefs under keys "Mission1" to "Mission3" and checks
 * their progress against the player's run statistics. LoadMissions restores the saved slots and
 * fills any slot whose ID is 0 with a random mission from a pool. On a new local date it first
 * wipes all three slots. While tracking is on, Update copies one Player statistic into each
 * mission every frame and raises OnMissionComplete once the target is reached. Skipping a mission
 * resets its slot either at once or after a finished rewarded video, and every reset reloads the
 * missions and refreshes the boxes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;

public class MissionManager : MonoBehaviour
{
    public StartMenu startMenu;

    /// <summary>
    /// Catalogue to draw from; its Mission objects are the same instances placed in activeMissions,
    /// so loading writes progress and flags straight into these entries.
    /// </summary>
    public List<Mission> availableMissions;
    public List<MissionBox> missionBoxes;
    /// <summary>
    /// Rebuilt by LoadMissions and sorted by saveSlot, so a mission's index plus one gives the
    /// number in its PlayerPrefs keys.
    /// </summary>
    [HideInInspector] public List<Mission> activeMissions;

    public MissionCompleteBox missionCompleteBox;
    [HideInInspector] public Player player;

    private List<int> listOfFreeMissionSlots;
    /// <summary>
    /// Missions not yet handed out; it survives between LoadMissions calls and is refilled only
    /// when null or empty.
    /// </summary>
    private List<Mission> missionPool;

    private bool isTrackingMissions = false;

    private Mission missionToSkip;
    public Animator skipMissionConfirmationAnimator;

    void Start ()
    {
        // Loading must come first because UpdateMissionBoxes reads activeMissions.
        LoadMissions();
        UpdateMissionBoxes();
    }

    public void StartTrackingMissions ()
    {
        isTrackingMissions = true;
    }

    public void StopTrackingMissions()
    {
        isTrackingMissions = false;
    }

    public void ResetMissionsCurrentValue()
    {
        foreach(Mission tempMission in activeMissions)
        {
            if (tempMission.singleRun)
            {
                tempMission.currentValue = 0;
            }
        }
    }

    /// <summary>
    /// With ads removed the slot is reset at once; otherwise only the confirmation panel opens, and
    /// the reset waits for ConfirmSkipMission and a finished ad.
    /// </summary>
    public void SkipMission(Mission _missionToSkip)
    {
        missionToSkip = _missionToSkip;
        if (GameManager.Instance.HasRemovedAds)
        {
            ResetMission(missionToSkip);
            missionToSkip = null;
        }
        else
        {
            skipMissionConfirmationAnimator.SetBool("Enabled", true);
        }
    }

    public void ConfirmSkipMission ()
    {
        ShowRewardedVideoAd();
    }

    public void CancelSkipMission()
    {
        missionToSkip = null;
        skipMissionConfirmationAnimator.SetBool("Enabled", false);
    }

    private void ShowRewardedVideoAd()
    {
        if (GameManager.Instance.HasRemovedAds) { return; }
        // If the "rewardedVideo" placement isn't ready, nothing is shown and no callback arrives,
        // so the panel stays open and missionToSkip is kept.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = AdsCallback };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void AdsCallback(ShowResult result)
    {
        // A finished video resets the chosen mission and closes the panel; a skipped or failed one
        // drops the choice through CancelSkipMission and leaves the mission as it was.
        switch (result)
        {
            case ShowResult.Finished:
                ResetMission(missionToSkip);
                skipMissionConfirmationAnimator.SetBool("Enabled", false);
                break;
            case ShowResult.Skipped:
                CancelSkipMission();
                break;
            case ShowResult.Failed:
                CancelSkipMission();
                break;
        }
    }

    public void ResetMission(Mission missionToReset)
    {
        // Writing ID 0 makes the following LoadMissions treat the slot as free and draw a new
        // mission; for the second entry of activeMissions the keys are "Mission2ID" and
        // "Mission2CurrentValue".
        string missionNumberString = (activeMissions.IndexOf(missionToReset) + 1).ToString();
        PlayerPrefs.SetInt("Mission" + missionNumberString + "ID", 0);
        PlayerPrefs.SetFloat("Mission" + missionNumberString + "CurrentValue", 0);
        LoadMissions();
        UpdateMissionBoxes();
    }

    void Update ()
    {
        if (isTrackingMissions)
        {
            // Each value is overwritten rather than added to, so progress mirrors the current
            // run's statistic.
            foreach(Mission tempMission in activeMissions)
            {
                switch (tempMission.missionType)
                {
                    case MissionType.DISTANCE:
                        OnTrackingDistance(tempMission);
                        break;
                    case MissionType.AIRTIME:
                        OnTrackingAirtime(tempMission);
                        break;
                    case MissionType.LAVATIME:
                        OnTrackingLava(tempMission);
                        break;
                    case MissionType.BROKENCIRCLES:
                        OnTrackingBreakingCircles(tempMission);
                        break;
                    case MissionType.COLLECTEDCOINS:
                        OnTrackingCoins(tempMission);
                        break;
                    case MissionType.FIRETIME:
                        OnTrackingFire(tempMission);
                        break;
                    case MissionType.MAXVELOCITY:
                        OnTrackingVelocity(tempMission);
                        break;
                    case MissionType.SPECIALPICKUP:
                        OnTrackingSpecialPickUp(tempMission);
                        break;
                    case MissionType.HIGHSPEED:
                        OnTrackingHighSpeedTime(tempMission);
                        break;
                    case MissionType.BOUNCEONJELLY:
                        OnTrackingBounceOnJelly(tempMission);
                        break;
                }
                if (tempMission.currentValue >= tempMission.targetValue)
                {
                    // The flag makes completion fire once per mission; because it is also loaded
                    // from PlayerPrefs, a mission finished earlier the same day is not announced
                    // again. The clamp makes the box show exactly the target.
                    if (!tempMission.missionComplete)
                    {
                        tempMission.currentValue = tempMission.targetValue;
                        OnMissionComplete(tempMission);
                    }
                }
            }
        }
    }

    private void OnTrackingDistance(Mission mission)
    {
        mission.currentValue = player.distanceCleared;
    }

    private void OnTrackingAirtime(Mission mission)
    {
        mission.currentValue = player.airTime;
    }

    private void OnTrackingLava(Mission mission)
    {
        mission.currentValue = player.inLava;
    }

    private void OnTrackingBreakingCircles(Mission mission)
    {
        mission.currentValue = player.circlesBroken;
    }

    private void OnTrackingCoins(Mission mission)
    {
        mission.currentValue = player.coinsCollected;
    }

    private void OnTrackingFire(Mission mission)
    {
        mission.currentValue = player.onFire;
    }

    private void OnTrackingVelocity(Mission mission)
    {
        mission.currentValue = player.maxVelocity;
    }

    private void OnTrackingSpecialPickUp(Mission mission)
    {
        mission.currentValue = player.SpecialPickUps;
    }

    private void OnTrackingHighSpeedTime(Mission mission)
    {
        mission.currentValue = player.highSpeedTime;
    }

    private void OnTrackingBounceOnJelly(Mission mission)
    {
        mission.currentValue = player.bounceOnJelly;
    }



    private void OnMissionComplete(Mission mission)
    {
        mission.missionComplete = true;
        missionCompleteBox.SetMissionText(mission);
        missionCompleteBox.EnableAnimator();
        string missionNumberString = (activeMissions.IndexOf(mission) + 1).ToString();
        // LoadMissions reads this flag back for the slot.
        PlayerPrefs.SetInt("Mission" + missionNumberString + "Complete", 1);
    }

    public void OnMissionClaimed(Mission mission)
    {
        mission.missionClaimed = true;
        string missionNumberString = (activeMissions.IndexOf(mission) + 1).ToString();
        PlayerPrefs.SetInt("Mission" + missionNumberString + "Claimed", 1);
    }

    public void UpdateMissionBoxes()
    {
        for (int i = 0; i < activeMissions.Count; i++)
        {
            // Box i shows mission i, so missionBoxes needs at least as many entries as
            // activeMissions.
            missionBoxes[i].SetMissionText(activeMissions[i]);
        }
    }

    private void ResetAllMissionSavedData ()
    {
        // Zeroing every ID makes LoadMissions treat all three slots as free; the Complete and
        // Claimed keys are left here because filling a free slot rewrites them to 0.
        for (int i = 0; i < 3; i++)
        {
            string missionNumberString = (i + 1).ToString();
            PlayerPrefs.SetInt("Mission" + missionNumberString + "ID", 0);
            PlayerPrefs.SetFloat("Mission" + missionNumberString + "CurrentValue", 0);
        }
        
    }

    private void RefillMissionPool()
    {
        // A copy of the full catalogue minus the missions in activeMissions at that moment, so a
        // refill doesn't hand out one that already holds a slot.
        missionPool = new List<Mission>(availableMissions);
        foreach(Mission tempMission in activeMissions)
        {
            missionPool.Remove(tempMission);
        }
    }

    private void LoadMissions ()
    {
        string lastLoaded = PlayerPrefs.GetString("LastLoadedDate");
        // Dates are compared as local year-month-day strings, so the first load after local
        // midnight wipes all slots.
        string today = System.DateTime.Now.ToString("yyyyMMdd");
        Debug.Log("Last Loaded: " + lastLoaded + " Now: " + today);

        if (lastLoaded != today)
        {
            ResetAllMissionSavedData();

            PlayerPrefs.SetString("LastLoadedDate", today);
        }

        activeMissions = new List<Mission>();
        listOfFreeMissionSlots = new List<int>();

        for (int i = 0; i < 3; i++)
        {
            string missionNumberString = (i + 1).ToString();

            // GetInt returns 0 for a missing key, so a slot never saved also counts as free.
            if (PlayerPrefs.GetInt("Mission" + missionNumberString + "ID") == 0)
            {
                listOfFreeMissionSlots.Add(i);
            }
            else
            {
                // A saved slot is matched by its stored ID, and its progress and flags are copied
                // onto that shared Mission object.
                Mission tempMission = availableMissions.Find(x => x.ID == PlayerPrefs.GetInt("Mission" + missionNumberString + "ID"));
                tempMission.currentValue = PlayerPrefs.GetFloat("Mission" + missionNumberString + "CurrentValue");
                tempMission.missionComplete = PlayerPrefs.GetInt("Mission" + missionNumberString + "Complete") == 1 ? true : false;
                tempMission.missionClaimed = PlayerPrefs.GetInt("Mission" + missionNumberString + "Claimed") == 1 ? true : false;
                tempMission.saveSlot = i;
                activeMissions.Add(tempMission);
            }
        }

        foreach (int i in listOfFreeMissionSlots)
        {
            Mission tempMission;
            string missionNumberString = (i + 1).ToString();

            // The pool is filled lazily, including on the first load when it is still null.
            if (missionPool == null || missionPool.Count <= 0)
            {
                RefillMissionPool();
            }

            // Random.Range with ints excludes the upper bound; removing the drawn mission gives
            // the next free slot a different one.
            int rnd = Random.Range(0, missionPool.Count);
            tempMission = missionPool[rnd];
            missionPool.Remove(tempMission);

            PlayerPrefs.SetInt("Mission" + missionNumberString + "ID", tempMission.ID);
            PlayerPrefs.SetFloat("Mission" + missionNumberString + "CurrentValue", 0);
            PlayerPrefs.SetInt("Mission" + missionNumberString + "Complete", 0);
            PlayerPrefs.SetInt("Mission" + missionNumberString + "Claimed", 0);
            tempMission.currentValue = 0;
            tempMission.missionComplete = false;
            tempMission.missionClaimed = false;
            tempMission.saveSlot = i;
            activeMissions.Add(tempMission);
        }

        // Free slots are appended after the loaded ones, so sorting restores slot order: with slot
        // 1 free the list is built as 0, 2, 1 and sorted to 0, 1, 2.
        activeMissions = activeMissions.OrderBy(x => x.saveSlot).ToList();
    }
}

/// <summary>
/// Mission definition set in the Inspector; saveSlot and both flags are runtime state written by
/// MissionManager, and currentValue is overwritten by loading and tracking.
/// </summary>
[System.Serializable]
public class Mission
{
    public int ID;
    public MissionType missionType;
    public float targetValue;
    public float currentValue;
    public int missionReward;

    [HideInInspector] public int saveSlot;
    [HideInInspector] public bool missionComplete;
    [HideInInspector] public bool missionClaimed;

    public bool singleRun = true;
}
