/*
 * Composes every scene in code and wires the references between components by hand. Launch pairs
 * each scene name with its builder, loads Main and runs two frames. The object names chosen here
 * are the vocabulary that Commands matches, so renaming an object changes which command line
 * reaches it. BuildMain makes the services, coin panel, menus and missions; BuildGame looks up the
 * CoinsUI made there, so Main must be built first. One-shot bursts, the coin, the bank and the
 * level pieces are handed to Engine.Prefab and wired into the components that spawn them.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using DigitalRuby.SimpleLUT;
using Object = UnityEngine.Object;

// The engine's part: the game's five scenes, composed here and nowhere else. Art is left out.
public static class Scenes
{
    public static void Launch()
    {
        Engine.RegisterScene("Main", BuildMain);
        Engine.RegisterScene("gameScene", BuildGame);
        Engine.RegisterScene("Options", BuildOptions);
        Engine.RegisterScene("Store", BuildStore);
        Engine.RegisterScene("Achievements", BuildAchievements);
        Engine.LoadScene("Main");
        Engine.Frame();
        Engine.Frame();
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        GameObject gameObject = new GameObject(name);
        // A null parent leaves the object at the root; x and y are local to the parent and z is
        // always 0.
        gameObject.transform.parent = parent == null ? null : parent.transform;
        gameObject.transform.localPosition = new Vector3(x, y, 0);
        return gameObject;
    }

    static Text MakeText(string name, GameObject parent, string text = "")
    {
        Text component = Make(name, parent).AddComponent<Text>();
        component.text = text;
        return component;
    }

    static Button MakeButton(string name, GameObject parent, Action onClick)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// The tag goes on the whole object and defaults to Untagged, so each call overwrites whatever
    /// tag the object had; the lava and its surface are separate objects so each keeps its own tag.
    /// </summary>
    static BoxCollider2D MakeBox(GameObject gameObject, float width, float height, bool trigger, string tag = "Untagged")
    {
        BoxCollider2D box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        gameObject.tag = tag;
        return box;
    }

    static ParticleSystem MakeParticles(GameObject gameObject, bool loop, bool playOnAwake)
    {
        ParticleSystem particles = gameObject.AddComponent<ParticleSystem>();
        // MainModule is a struct whose setters write through to the system, so changing this local
        // copy is enough.
        ParticleSystem.MainModule main = particles.main;
        main.loop = loop;
        main.playOnAwake = playOnAwake;
        return particles;
    }

    /// <summary>
    /// A non-looping, play-on-awake system with KillParticles added, registered as a template.
    /// </summary>
    static GameObject MakeBurst(string name)
    {
        GameObject burst = Make(name);
        MakeParticles(burst, false, true);
        burst.AddComponent<KillParticles>();
        Engine.Prefab(burst);
        return burst;
    }

    static void BuildMain()
    {
        // GameServices, its StoreManager and the BGM low-pass filter share one object.
        GameObject services = Make("GameServices");
        GameServices gameServices = services.AddComponent<GameServices>();
        gameServices.storeManager = services.AddComponent<StoreManager>();
        gameServices.bgmLowPassFilter = services.AddComponent<AudioLowPassFilter>();

        GameObject coins = Make("Coins");
        CoinsUI coinsUI = coins.AddComponent<CoinsUI>();
        coinsUI.currentCoinsText = MakeText("Current Coins", coins, "0");
        coinsUI.totalCoinsText = MakeText("Total Coins", coins, "0");
        coinsUI.animator = coins.AddComponent<Animator>();
        // CoinsClip reads this same animator's Gameplay and ClaimNumber values to send the coin
        // panel's transfer and claim messages.
        coins.AddComponent<CoinsClip>();

        GameObject tip = Make("Tip");
        tip.AddComponent<Text>();
        Tips tips = tip.AddComponent<Tips>();
        tips.tips = new[] { "HOLD TO SWING, LET GO TO FLY", "SWIPE TO GET A PUSH", "RAINBOW COINS GIVE POWER-UPS" };

        GameObject menu = Make("Main Menu");
        StartMenu startMenu = menu.AddComponent<StartMenu>();
        startMenu.mainMenuAnimator = menu.AddComponent<Animator>();
        // The menu starts open, and MainMenuClip also starts as if it were open, so no tip is
        // changed on launch, only when the menu opens again later.
        startMenu.mainMenuAnimator.SetBool("Enabled", true);
        startMenu.mainMenuCanvasGroup = menu.AddComponent<CanvasGroup>();
        menu.AddComponent<MainMenuClip>().tips = tips;
        MakeButton("Play", menu, startMenu.Play);
        MakeButton("Missions", menu, startMenu.Missions);
        MakeButton("Options", menu, startMenu.Options);
        MakeButton("Store", menu, startMenu.Store);
        MakeButton("Achievements", menu, startMenu.Achievements);
        MakeButton("Back", menu, startMenu.Back);
        startMenu.claimsIndicator = Make("Claims Indicator", menu);

        GameObject retry = Make("Retry Menu", menu);
        startMenu.retryMenu = retry.AddComponent<RetryMenu>();
        startMenu.retryMenu.CanvasGroup = retry.AddComponent<CanvasGroup>();
        // The retry menu starts hidden at alpha 0.
        startMenu.retryMenu.CanvasGroup.alpha = 0;
        startMenu.retryMenu.continueText = MakeText("Continue Text", retry);
        startMenu.retryMenu.noThanksText = MakeText("No Thanks Text", retry);
        MakeButton("Continue", retry, startMenu.Retry);
        MakeButton("No Thanks", retry, startMenu.CancelContinue);

        GameObject missions = Make("Missions Menu");
        MissionManager missionManager = missions.AddComponent<MissionManager>();
        missions.AddComponent<Animator>();
        // Manager and start menu reference each other, so both links are set here.
        missionManager.startMenu = startMenu;
        startMenu.missionManager = missionManager;
        // Ten missions, one per MissionType value in order: mission i+1 gets targets[i] and a
        // reward of 10 times (i+1), so ID 1 needs 50 for 10 coins and ID 10 needs 1 for 100.
        float[] targets = { 50, 1, 1, 1, 5, 2, 20, 1, 1, 1 };
        for (int i = 0; i < targets.Length; i++)
        {
            missionManager.availableMissions.Add(new Mission { ID = i + 1, missionType = (MissionType)i, targetValue = targets[i], missionReward = 10 * (i + 1) });
        }
        // Three boxes; their buttons are named Claim 1 to 3 and Skip 1 to 3, which is how click
        // commands reach them.
        for (int i = 1; i <= 3; i++)
        {
            GameObject boxObject = Make("Mission " + i, missions);
            MissionBox box = boxObject.AddComponent<MissionBox>();
            box.missionManager = missionManager;
            box.missionText = MakeText("Mission Text " + i, boxObject);
            box.rewardNumberText = MakeText("Reward " + i, boxObject);
            box.claimText = MakeText("Claim Text " + i, boxObject);
            box.animator = boxObject.AddComponent<Animator>();
            box.claimSound = boxObject.AddComponent<AudioSource>();
            MakeButton("Claim " + i, boxObject, box.OnClaim);
            box.skipMissionButton = MakeButton("Skip " + i, boxObject, box.SkipMission);
            missionManager.missionBoxes.Add(box);
        }
        GameObject confirmation = Make("Skip Confirmation", missions);
        missionManager.skipMissionConfirmationAnimator = confirmation.AddComponent<Animator>();
        MakeButton("Confirm Skip", confirmation, missionManager.ConfirmSkipMission);
        MakeButton("Cancel Skip", confirmation, missionManager.CancelSkipMission);
        // The Next Missions text object also carries NextMissionCounter.
        MakeText("Next Missions", missions).gameObject.AddComponent<NextMissionCounter>();

        GameObject complete = Make("Mission Complete");
        missionManager.missionCompleteBox = complete.AddComponent<MissionCompleteBox>();
        missionManager.missionCompleteBox.missionManager = missionManager;
        missionManager.missionCompleteBox.missionText = MakeText("Mission Complete Text", complete);
        missionManager.missionCompleteBox.animator = complete.AddComponent<Animator>();
        missionManager.missionCompleteBox.sound = complete.AddComponent<AudioSource>();
    }

    static void BuildGame()
    {
        // The shake curve falls from 0.3 to 0 and the slow-motion curve rises from 0.2 to 1, each
        // over one unit of curve time.
        AnimationCurve shake = new AnimationCurve(new Keyframe(0, 0.3f), new Keyframe(1, 0));
        AnimationCurve slowMotion = new AnimationCurve(new Keyframe(0, 0.2f), new Keyframe(1, 1));

        GameObject coinBurst = MakeBurst("Coin Burst");
        // Relies on the CoinsUI from BuildMain still being present; if the lookup gives null, this
        // line throws.
        coinBurst.AddComponent<particleAttractorMove>().target = Object.FindObjectOfType<CoinsUI>().currentCoinsText.transform;
        GameObject breakBurst = MakeBurst("Break Burst");
        breakBurst.AddComponent<CameraShake>().shakeCurve = shake;
        GameObject deathBurst = MakeBurst("Death Burst");
        deathBurst.AddComponent<CameraShake>().shakeCurve = shake;
        GameObject shieldBreak = MakeBurst("Shield Break");
        shieldBreak.AddComponent<SlowmoEffect>().timeCurve = slowMotion;

        GameObject coin = Make("Coin");
        MakeBox(coin, 0.5f, 0.5f, true);
        coin.AddComponent<Rigidbody2D>();
        coin.AddComponent<Coin>().pickUpEffect = coinBurst;
        Engine.Prefab(coin);
        GameObject bank = Make("Bank");
        bank.AddComponent<CoinbankPickup>().coin = coin;
        Engine.Prefab(bank);

        // The camera is a child of a rig placed at z -10; CameraMovement sits on the rig and
        // follows the player, and the camera moves with it.
        GameObject camera = Make("Main Camera", Make("Camera Rig"));
        camera.transform.parent.localPosition = new Vector3(0, 0, -10);
        CameraMovement cameraMovement = camera.transform.parent.gameObject.AddComponent<CameraMovement>();
        camera.AddComponent<Camera>();
        camera.AddComponent<SimpleLUT>();
        camera.AddComponent<CameraHueShift>();
        GameObject speedLines = Make("Speed Lines", camera);
        MakeParticles(speedLines, true, false);
        speedLines.AddComponent<SpeedLinesEffect>();

        GameObject playerObject = Make("Player", null, -7, 3);
        // Physics is off and the hinge disabled at start, so fly reports the player as not in play
        // until something turns simulation on.
        playerObject.AddComponent<Rigidbody2D>().simulated = false;
        playerObject.AddComponent<HingeJoint2D>().enabled = false;
        playerObject.AddComponent<LineRenderer>();
        playerObject.AddComponent<AudioSource>();
        MakeBox(playerObject, 1, 1, false);
        Player player = playerObject.AddComponent<Player>();
        // The anchor is a separate root object, not a child of the player.
        player.hingeAncor = Make("Anchor");
        player.fireEffect = MakeParticles(Make("Fire", playerObject), true, false);
        player.swipeEffect = MakeParticles(Make("Swipe", playerObject), false, false);
        player.swipeSound = player.swipeEffect.gameObject.AddComponent<AudioSource>();
        player.shieldEffect = Make("Shield", playerObject);
        player.shieldEffect.SetActive(false);
        player.deathEffect = deathBurst;
        player.shieldBreakEffect = shieldBreak;
        player.slowMotionCurve = slowMotion;
        cameraMovement.target = playerObject;
        // A solid ceiling 40 wide at y 8.
        MakeBox(Make("Ceiling", null, 0, 8), 40, 1, false);

        LevelGenerator levelGenerator = Make("Level Generator").AddComponent<LevelGenerator>();
        // Each difficulty pool gets one piece of the same layout, differing only in name.
        levelGenerator.easyLevelPieces.Add(MakePiece("Easy", coin, bank, breakBurst, coinBurst));
        levelGenerator.mediumLevelPieces.Add(MakePiece("Medium", coin, bank, breakBurst, coinBurst));
        levelGenerator.hardLevelPieces.Add(MakePiece("Hard", coin, bank, breakBurst, coinBurst));

        GameObject lava = Make("Lava", null, 0, -6);
        // The lava at y -6 is a solid box 100000 wide tagged lava death zone; its child surface at
        // local y 1, world y -5, is a trigger tagged lava touching zone.
        MakeBox(lava, 100000, 1, false, "lava death zone");
        lava.AddComponent<AudioSource>();
        lava.AddComponent<LavaSound>();
        MakeBox(Make("Lava Surface", lava, 0, 1), 100000, 1, true, "lava touching zone");
        GameObject splash = Make("Splash", null, 0, -5);
        MakeParticles(splash, true, true);
        splash.AddComponent<SplashEffect>();
        // The jelly sits at y -5, level with the lava surface, with a solid box as wide as the
        // lava.
        GameObject jellyObject = Make("Jelly", null, 0, -5);
        jellyObject.AddComponent<AudioSource>();
        JellyPowerUp jelly = jellyObject.AddComponent<JellyPowerUp>();
        jelly.lava = lava;
        jelly.splashEffect = splash;
        jelly.jellyRenderer = jellyObject.AddComponent<SpriteRenderer>();
        jelly.jellyRenderer.color = new Color(0.2f, 0.9f, 0.3f);
        jelly.jellyCollider = MakeBox(jellyObject, 100000, 1, false);
        jelly.lavaColor = new Color(1, 0.4f, 0);

        GameObject ui = Make("Gameplay UI");
        GameplayUIManager gameplayUI = ui.AddComponent<GameplayUIManager>();
        gameplayUI.DistanceTXT = MakeText("Distance", ui);
        gameplayUI.HighScoreDistanceTXT = MakeText("Best", ui);
        GameObject counterObject = Make("Counter", ui);
        gameplayUI.counter = counterObject.AddComponent<Counter>();
        gameplayUI.counter.animator = counterObject.AddComponent<Animator>();
        gameplayUI.counter.sound = counterObject.AddComponent<AudioSource>();
        gameplayUI.counter.numberText = MakeText("Counter Number", counterObject);
        // CounterClip watches this animator's Enabled value and sends the counter's Tap,
        // LowerNumber and CounterFinished messages.
        counterObject.AddComponent<CounterClip>();

        GameManager gameManager = Make("GameManager").AddComponent<GameManager>();
        gameManager.player = player;
        gameManager.GameCamera = camera;
        gameManager.gameplayUI = gameplayUI;
        gameManager.jelly = jelly;
        gameManager.LvlGenerator = levelGenerator;
    }

    // A level piece is 20 wide: a ceiling to swing from, a coin, a breakable circle, a rainbow coin and spikes.
    static GameObject MakePiece(string name, GameObject coin, GameObject bank, GameObject breakBurst, GameObject coinBurst)
    {
        GameObject piece = Make(name);
        // The piece's own box is its ceiling: 20 wide, offset 8 above the piece's origin.
        MakeBox(piece, 20, 1, false).offset = new Vector2(0, 8);
        // The spawner has no collider, so touch can't reach it.
        Make("Spawner", piece, -6, 2).AddComponent<SpawnThing>().thing = coin;
        GameObject circle = Make("Circle", piece, 0, 4);
        MakeBox(circle, 1.5f, 1.5f, true);
        BrakeableBlocks brakeableBlocks = circle.AddComponent<BrakeableBlocks>();
        brakeableBlocks.brakeEffect = breakBurst;
        brakeableBlocks.pickUp = bank;
        GameObject rainbow = Make("Rainbow", piece, 5, 2);
        MakeBox(rainbow, 0.5f, 0.5f, true);
        rainbow.AddComponent<SpecialPickUp>().PickUpEffect = coinBurst;
        // Spikes are solid, so touch sends collision enter rather than trigger messages; their tag
        // is death zone.
        MakeBox(Make("Spikes", piece, 8, -3), 1, 1, false, "death zone");
        Engine.Prefab(piece);
        return piece;
    }

    static void BuildOptions()
    {
        GameObject menu = Make("Options Menu");
        OptionsMenu optionsMenu = menu.AddComponent<OptionsMenu>();
        menu.AddComponent<Animator>();
        // Given a name because find prints Unity objects by name.
        optionsMenu.audioMixer = new AudioMixer("SFX_Volume", "BGM_Volume") { name = "Mixer" };
        optionsMenu.sfxSlider = Make("SFX", menu).AddComponent<Slider>();
        optionsMenu.sfxSlider.onValueChanged.AddListener(optionsMenu.ChangeSFX);
        optionsMenu.bgmSlider = Make("BGM", menu).AddComponent<Slider>();
        optionsMenu.bgmSlider.onValueChanged.AddListener(optionsMenu.ChangeBGM);
        MakeButton("Close Options", menu, optionsMenu.CloseOptionsMenu);
    }

    static void BuildStore()
    {
        GameObject menu = Make("Store Menu");
        StoreMenu storeMenu = menu.AddComponent<StoreMenu>();
        menu.AddComponent<Animator>();
        storeMenu.storePanel = Make("Store Panel", menu);
        storeMenu.thankYouPanel = Make("Thank You Panel", menu);
        MakeText("Thank You Text", storeMenu.thankYouPanel, "THANK YOU FOR YOUR SUPPORT");
        MakeButton("Remove Ads", storeMenu.storePanel, storeMenu.RemoveAds);
        // A lambda, so GameServices.Instance is read at click time; the store scene builds no
        // GameServices of its own.
        MakeButton("Restore", storeMenu.storePanel, () => GameServices.Instance.storeManager.RestorePurchases());
        MakeButton("Close Store", menu, storeMenu.CloseStoreMenu);
    }

    static void BuildAchievements()
    {
        GameObject menu = Make("Achievements Menu");
        AchievementsMenu achievementsMenu = menu.AddComponent<AchievementsMenu>();
        menu.AddComponent<Animator>();
        MakeButton("Close Achievements", menu, achievementsMenu.CloseAchievementsMenu);
    }
}
