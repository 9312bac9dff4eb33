/*
 * Drives the main menu. On start it additively loads the game, options, store and achievements
 * scenes, and it sets up ads once the game scene has loaded. The four sub-menus open by toggling
 * an "Enabled" bool on their animators, which are found lazily, and the other menus are forced
 * closed. Play resets the run and starts mission tracking. PlayerDied stops tracking, submits the
 * score, shows a video ad on every fifth death and offers one retry per run. Retry resumes either
 * directly or after a rewarded ad, and the ad's result decides between resuming and returning to
 * the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class StartMenu : MonoBehaviour
{
    public Animator mainMenuAnimator;
    public CanvasGroup mainMenuCanvasGroup;
    public RetryMenu retryMenu;
    public MissionManager missionManager;

    public GameObject claimsIndicator;

    /// <summary>
    /// Counts deaths since the last resume. PlayerDied raises it and ResumeGameplay sets it back to
    /// zero.
    /// </summary>
    int playerDeaths;

    private Animator _missionMenuAnimator;
    /// <summary>
    /// Looked up on first use because this menu lives in an asynchronously loaded additive scene;
    /// reading it before that scene exists finds no object and throws. The three animators below
    /// follow the same pattern.
    /// </summary>
    public Animator missionMenuAnimator
    {
        get
        {
            if (_missionMenuAnimator != null)
            {
                return _missionMenuAnimator;
            }
            return _missionMenuAnimator = FindObjectOfType<MissionManager>().GetComponent<Animator>();
        }
    }

    private Animator _optionsMenuAnimator;
    public Animator optionsMenuAnimator
    {
        get
        {
            if (_optionsMenuAnimator != null)
            {
                return _optionsMenuAnimator;
            }
            return _optionsMenuAnimator = FindObjectOfType<OptionsMenu>().GetComponent<Animator>();
        }
    }

    private Animator _storeMenuAnimator;
    public Animator storeMenuAnimator
    {
        get
        {
            if (_storeMenuAnimator != null)
            {
                return _storeMenuAnimator;
            }
            return _storeMenuAnimator = FindObjectOfType<StoreMenu>().GetComponent<Animator>();
        }

    }

    private Animator _achievementsAnimator;
    public Animator achievementsAnimator
    {
        get
        {
            if (_achievementsAnimator != null)
            {
                return _achievementsAnimator;
            }
            return _achievementsAnimator = FindObjectOfType<AchievementsMenu>().GetComponent<Animator>();
        }

    }

    void Start()
    {
        SceneManager.LoadSceneAsync("gameScene", LoadSceneMode.Additive);
        SceneManager.LoadSceneAsync("Options", LoadSceneMode.Additive);
        SceneManager.LoadSceneAsync("Store", LoadSceneMode.Additive);
        SceneManager.LoadSceneAsync("Achievements", LoadSceneMode.Additive);

        UpdateClaimIndicator();

        // The loads finish on later frames, so this handler, subscribed after them, still sees
        // gameScene arrive. Every additive load raises it, but only gameScene sets up ads.
        SceneManager.sceneLoaded += LoadedScene;

    }

    void LoadedScene(Scene scene, LoadSceneMode mode)
    {
        if(scene.name == "gameScene")
        {
            InitializeAdvertisements();
        }
    }

    /// <summary>
    /// Fades the retry menu out and the main menu in over 0.2 s; each fade gets a callback that
    /// switches its group's interaction. It also takes the coins UI out of its gameplay state.
    /// </summary>
    private void ReturnedToMainMenu()
    {
        retryMenu.CanvasGroup.FadeAlphaTo(0, 0.2f, 0f, () => retryMenu.CanvasGroup.EnableInteraction(false));
        mainMenuCanvasGroup.FadeAlphaTo(1, 0.2f, 0f, () => mainMenuCanvasGroup.EnableInteraction(true));
        GameManager.Instance.coinsUI.animator.SetBool("Gameplay", false);
        UpdateClaimIndicator();
    }

    /// <summary>
    /// Hides the indicator, then shows it if any active mission is complete but unclaimed. With no
    /// active missions it stays hidden.
    /// </summary>
    public void UpdateClaimIndicator()
    {
        claimsIndicator.SetActive(false);
        foreach (var m in missionManager.activeMissions)
        {
            if (m.missionComplete && !m.missionClaimed)
            {
                claimsIndicator.SetActive(true);
            }
        }
    }

    public void PlayerDied()
    {
        missionManager.StopTrackingMissions();

        GameManager.Instance.gameplayUI.SubmitHighScore();

        playerDeaths++;
        // Checked after the increment, so deaths 5, 10 and 15 show an ad while deaths 1 to 4 do
        // not.
        if (playerDeaths >= 5 && playerDeaths % 5 == 0)
        {
            ShowVideoAd();
        }

        mainMenuAnimator.SetBool("Enabled", true);
        // The first death in a run offers the retry menu and sets hasRetried. A second death goes
        // straight back to the main menu until Play clears the flag.
        if (!GameManager.Instance.hasRetried)
        {
            GameManager.Instance.hasRetried = true;

            retryMenu.CanvasGroup.FadeAlphaTo(1, 0.2f, 0f, () => retryMenu.CanvasGroup.EnableInteraction(true));
            mainMenuCanvasGroup.FadeAlphaTo(0, 0.2f, 0f, () => mainMenuCanvasGroup.EnableInteraction(false));
        }
        else
        {
            ReturnedToMainMenu();
        }
    }

    /// <summary>
    /// Each menu handler toggles its own Enabled flag and forces the other three off, so at most
    /// one sub-menu is open. Back closes all four.
    /// </summary>
    public void Achievements()
    {
        achievementsAnimator.SetBool("Enabled", !achievementsAnimator.GetBool("Enabled"));
        missionMenuAnimator.SetBool("Enabled", false);
        optionsMenuAnimator.SetBool("Enabled", false);
        storeMenuAnimator.SetBool("Enabled", false);
    }

    public void Missions()
    {
        achievementsAnimator.SetBool("Enabled", false);
        missionMenuAnimator.SetBool("Enabled", !missionMenuAnimator.GetBool("Enabled"));
        optionsMenuAnimator.SetBool("Enabled", false);
        storeMenuAnimator.SetBool("Enabled", false);

        missionManager.UpdateMissionBoxes();
    }

    public void Options()
    {
        achievementsAnimator.SetBool("Enabled", false);
        missionMenuAnimator.SetBool("Enabled", false);
        optionsMenuAnimator.SetBool("Enabled", !optionsMenuAnimator.GetBool("Enabled"));
        storeMenuAnimator.SetBool("Enabled", false);
    }

    public void Store()
    {
        achievementsAnimator.SetBool("Enabled", false);
        missionMenuAnimator.SetBool("Enabled", false);
        optionsMenuAnimator.SetBool("Enabled", false);
        storeMenuAnimator.SetBool("Enabled", !storeMenuAnimator.GetBool("Enabled"));
    }

    public void Back()
    {
        achievementsAnimator.SetBool("Enabled", false);
        missionMenuAnimator.SetBool("Enabled", false);
        optionsMenuAnimator.SetBool("Enabled", false);
        storeMenuAnimator.SetBool("Enabled", false);
    }

    public void Play()
    {
        achievementsAnimator.SetBool("Enabled", false);
        missionMenuAnimator.SetBool("Enabled", false);
        optionsMenuAnimator.SetBool("Enabled", false);
        storeMenuAnimator.SetBool("Enabled", false);

        mainMenuAnimator.SetBool("Enabled", false);

        GameManager.Instance.hasRetried = false;

        GameManager.Instance.player.ResetLevel();
        GameManager.Instance.coinsUI.animator.SetBool("Gameplay", true);

        missionManager.player = GameManager.Instance.player;
        missionManager.ResetMissionsCurrentValue();
        missionManager.StartTrackingMissions();

        retryMenu.UpdateTexts();
    }

    public void CancelContinue()
    {
        ReturnedToMainMenu();
    }

    /// <summary>
    /// With ads removed the run resumes at once. Otherwise a rewarded ad runs and AdsCallback picks
    /// the outcome. If the placement is not ready, nothing happens.
    /// </summary>
    public void Retry()
    {
        if (GameManager.Instance.HasRemovedAds)
        {
            ResumeGameplay();
            return;
        }

        ShowRewardedVideoAd();
    }

    private void InitializeAdvertisements()
    {
        if (GameManager.Instance.HasRemovedAds)
        {
            return;
        }
        Advertisement.Initialize("YOUR_ADS_GAME_ID");
    }

    void ShowRewardedVideoAd()
    {
        if(GameManager.Instance.HasRemovedAds)
        {
            return;
        }

        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions
            {
                resultCallback = AdsCallback
            };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    void ShowVideoAd()
    {
        if (GameManager.Instance.HasRemovedAds)
        {
            return;
        }

        if (Advertisement.IsReady("video"))
        {
            Advertisement.Show("video");
        }
    }

    /// <summary>
    /// Only a fully watched ad resumes the run. Skipped and failed ads both end it, as Cancel does.
    /// </summary>
    private void AdsCallback(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                ResumeGameplay();
                break;
            case ShowResult.Skipped:
                ReturnedToMainMenu();
                break;
            case ShowResult.Failed:
                ReturnedToMainMenu();
                break;
        }
    }

    /// <summary>
    /// Undoes PlayerDied: the death count restarts, the main and mission menus close, and mission
    /// tracking starts again.
    /// </summary>
    void ResumeGameplay()
    {
        playerDeaths = 0;
        GameManager.Instance.player.ResumeGameplay();
        mainMenuAnimator.SetBool("Enabled", false);
        missionMenuAnimator.SetBool("Enabled", false);
        missionManager.StartTrackingMissions();
    }
}
