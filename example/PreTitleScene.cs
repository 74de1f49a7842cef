// The PreTitle scene as the engine would load it: the GameManager object, kept across scenes, with
// its managers, the camera, every canvas, text and button that GameManager names (each button wired
// to the handler the scene calls), the terms canvas and the fade.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using static Build;

static class PreTitleScene
{
    /// <summary>The leaderboard server the start points the game at.</summary>
    public static string LeaderboardUrl;

    /// <summary>
    /// Every object built here is placed under root, which carries DDOL, so the whole UI moves with
    /// the GameManager object.
    /// </summary>
    public static void Build()
    {
        GameObject root = Make("GameManager");
        root.Add<DDOL>();
        GameManager gm = root.Add<GameManager>();
        Transform t = root.transform;
        for (int i = 0; i < 35; i++) root.Add<AudioSource>();
        SoundManager sound = root.Add<SoundManager>();
        TenjinManager tenjin = root.Add<TenjinManager>();
        // The AdsManager component gets gm through its own field, while gm.adsManager below is
        // given the root GameObject that holds it.
        AdsManager ads = root.Add<AdsManager>(a => a.gameManager = gm);
        Leaderboard board = root.Add<Leaderboard>();
        // The component's own mainUrl is kept when the host gave no URL.
        if (LeaderboardUrl != null) board.mainUrl = LeaderboardUrl;
        board.keysFile = Resources.Load<TextAsset>("LeaderboardKeys");
        board.highlightedColor = new Color(1, 0.8f, 0);
        // The four arrays are parallel and match size 4: index 1, for example, is type
        // jumps_training, goal 250, reward 50 and title Practice: 250 jumps.
        AchievementManager achievements = root.Add<AchievementManager>(a =>
        {
            a.size = 4;
            a.types = new[] { "jumps_training", "jumps_training", "jumps_arcade", "jumps_arcade" };
            a.goals = new[] { 50, 250, 10, 100 };
            a.rewards = new[] { 10, 50, 20, 100 };
            a.titles = new[] { "Practice: 50 jumps", "Practice: 250 jumps", "Arcade: 10 jumps", "Arcade: 100 jumps" };
        });
        gm.soundManager = sound;
        gm.tenjinManager = tenjin;
        gm.adsManager = root;
        gm.arcadeModeBackgroundColor = Color.black;
        gm.practiceModeBackgroundColor = Color.white;
        gm.bossBackgroundColor = new Color(0.5f, 0, 0);

        // The camera sits at y = 4 under root and is tagged MainCamera, so Camera.main finds it;
        // Host.Screen reads its background color that way.
        gm.mainCamera = Make("Main Camera", t, 0, 4).Tagged("MainCamera").Add<Camera>();

        // Start screen, with the practice and arcade layers
        GameObject start = Canvas("StartScreenCanvas", t, true);
        gm.startScreenCanvas = start;
        gm.titleTextObject = Label(start.transform, "TitleText", "SQUARE", "title").gameObject;
        gm.coinsTextTitle = Label(start.transform, "CoinsTextTitle", "0");
        // Both coin fields point at one Text, so updating either one changes the same label.
        gm.startMenuCoinsText = gm.coinsTextTitle;
        Make("CoinIcon", start.transform).Add<UIRotate>();
        Make("PublisherLogo", start.transform).Add<HideIfNotForPublisher>();
        // Play does not start the game directly: it opens the confirm popup built further down.
        Click(start.transform, "PlayButton", gm.ShowConfirmPopup);
        gm.shopButton = Click(start.transform, "ShopButton", gm.ShowShopMenu).gameObject;
        // The shop button carries an UnlockableObject keyed shop, and the arcade button below one
        // keyed arcadeMode.
        gm.shopButton.Add<UnlockableObject>(u => u.key = "shop");
        Click(start.transform, "LeaderboardButton", gm.ShowLeaderboard);
        Click(start.transform, "AchievementsButton", gm.ShowAchievementsListMenu);
        Click(start.transform, "OptionsButton", gm.ShowOptionsMenu);
        Click(start.transform, "CoinsButton", gm.ShowPurchasesCanvas);
        // The two mode layers sit side by side under the start canvas, each with its own ModeText
        // and a button that switches to the other mode.
        gm.trainingModeLayer = Make("TrainingModeLayer", start.transform);
        Label(gm.trainingModeLayer.transform, "ModeText", "Practice", "practice_mode");
        gm.goToArcadeModeButton = Click(gm.trainingModeLayer.transform, "GoToArcadeModeButton", () => gm.SwitchToArcadeMode()).gameObject;
        gm.goToArcadeModeButton.Add<UnlockableObject>(u => u.key = "arcadeMode");
        // Both arcade-button fields hold the same GameObject.
        gm.switchToArcadeButton = gm.goToArcadeModeButton;
        gm.arcadeModeLayer = Make("ArcadeModeLayer", start.transform);
        Label(gm.arcadeModeLayer.transform, "ModeText", "Arcade", "arcade_mode");
        gm.switchToTrainingButton = Click(gm.arcadeModeLayer.transform, "SwitchToTrainingButton", () => gm.SwitchToTrainingMode()).gameObject;
        // The same arcade rewarded-ad handler also serves the purchases and arcade-rules canvases.
        Click(gm.arcadeModeLayer.transform, "FreeCoinsButton", ads.ShowRewardedAdArcadeMode);

        // In-game canvas
        GameObject main = Canvas("MainGameCanvas", t);
        gm.mainGameCanvas = main;
        gm.coinsText = Label(main.transform, "CoinsText", "0");
        Click(main.transform, "PauseButton", gm.PauseGame);
        gm.changeLevelButton = Click(main.transform, "SkipLevelButton", gm.ShowWatchAdCanvas).gameObject;
        GameObject bar = Make("ProgressBar", main.transform);
        // Fill is a child of the bar; Host reads its localScale.x as the progress value.
        gm.progressBar = bar.Add<ProgressBar>(p => p.fill = Make("Fill", bar.transform));
        gm.tutorialText1 = Label(main.transform, "TutorialText", "Tap to jump", "tutorial");
        gm.tutorialText1.gameObject.Add<AnimatedEntry>();
        gm.bossFightText = Label(main.transform, "BossFightText", "BOSS FIGHT", "boss_fight");
        // The boss text is set to start hidden, and the three result texts get an AnimatedEntry
        // each.
        gm.bossFightText.gameObject.Add<BlinkingText>(b => b.startAsHidden = true);
        gm.bossDefeatedText = Label(main.transform, "BossDefeatedText", "BOSS DEFEATED", "boss_defeated");
        gm.bossDefeatedText.gameObject.Add<AnimatedEntry>();
        gm.bonusModeCompletedText = Label(main.transform, "BonusCompletedText", "BONUS COMPLETED", "bonus_completed");
        gm.bonusModeCompletedText.gameObject.Add<AnimatedEntry>();
        gm.touchControls = Make("TouchControls", main.transform).Add<TouchControls>();

        GameObject watchAd = Canvas("WatchAdCanvas", t);
        gm.watchAdCanvas = watchAd;
        Label(watchAd.transform, "Text", "Watch a video to skip this level", "watch_ad_skip");
        Click(watchAd.transform, "WatchVideoButton", ads.ShowRewardedAdTrainingMode);
        Click(watchAd.transform, "CloseButton", gm.HideWatchAdCanvasWithAnimation);

        GameObject pause = Canvas("PauseMenuCanvas", t);
        gm.pauseMenuCanvas = pause;
        Label(pause.transform, "Text", "Paused", "paused");
        Click(pause.transform, "ResumeButton", gm.ResumeGame);
        Click(pause.transform, "ExitButton", gm.ExitMainGame);
        Click(pause.transform, "EffectsButton", gm.ToggleBackgroundEffects);

        GameObject options = Canvas("OptionsMenuCanvas", t);
        gm.optionsMenuCanvas = options;
        Toggle(options.transform, "MusicButton", "Music", gm);
        Toggle(options.transform, "SoundsButton", "Sounds", gm);
        Click(options.transform, "DeleteDataButton", gm.DeleteGameData);
        Click(options.transform, "CreditsButton", gm.ShowCreditsCanvas);
        Click(options.transform, "PurchasesButton", gm.ShowPurchasesCanvas);
        Click(options.transform, "RateUsButton", gm.RateUs);
        // Made with no click handler because the UrlButton does not exist yet; its OpenUrl is
        // added to the same Button once the component is on the object.
        UrlButton website = Click(options.transform, "WebsiteButton", null).gameObject.Add<UrlButton>(u => u.url = "https://example.com/");
        website.GetComponent<Button>().onClick.AddListener(website.OpenUrl);
        Click(options.transform, "UnlockEverythingButton", gm.UnlockEverything);
        Click(options.transform, "RemoveBannerButton", ads.DestroyIronSrcBanner);
        Click(options.transform, "DefaultAdButton", ads.ShowDefaultAd);
        Click(options.transform, "BackButton", gm.HideOptionsMenu);

        GameObject credits = Canvas("CreditsCanvas", t);
        gm.creditsCanvas = credits;
        // The ScrollRect is added to the credits canvas itself inside the lambda, so CreditsMenu
        // holds a component on its own object.
        credits.Add<CreditsMenu>(c => c.scrollRect = credits.Add<ScrollRect>());
        Label(credits.transform, "Text", "Made with care", "credits");
        Click(credits.transform, "BackButton", gm.HideCreditsCanvas);

        GameObject purchases = Canvas("PurchasesCanvas", t);
        gm.purchasesCanvas = purchases;
        gm.coinsTextPurchases = Label(purchases.transform, "CoinsText", "0");
        // Pack buttons get no click listener: each grant runs through the IAPButton's
        // purchase-complete event for its product id.
        Pack(purchases.transform, "Pack500Button", "500coins", gm.GrantCoins500);
        Pack(purchases.transform, "Pack1500Button", "1500coins", gm.GrantCoins1500);
        Pack(purchases.transform, "Pack3000Button", "3000coins", gm.GrantCoins3000);
        Click(purchases.transform, "FreeCoinsButton", ads.ShowRewardedAdArcadeMode);
        Click(purchases.transform, "BackButton", gm.HidePurchasesCanvas);

        GameObject shop = Canvas("ShopMenuCanvas", t);
        gm.shopMenuCanvas = shop;
        gm.coinsTextShop = Label(shop.transform, "CoinsText", "0");
        Make("ShopCoinIcon", shop.transform).Add<UIRotateY>(r => r.speed = 90);
        GameObject shopScroll = Make("Scroll", shop.transform);
        shopScroll.Add<ScrollRect>();
        // The six prices line up with size 6, and the first item costs 0. scrollRect here is the
        // Scroll GameObject, while the items go under its Items child.
        shop.Add<ShopTab>(s =>
        {
            s.size = 6;
            s.prices = new[] { 0, 50, 100, 150, 250, 500 };
            s.itemsContainer = Make("Items", shopScroll.transform);
            s.scrollRect = shopScroll;
        });
        Click(shop.transform, "BackButton", gm.HideShopMenu);

        GameObject gameOver = Canvas("GameOverMenuCanvas", t);
        gm.gameOverMenuCanvas = gameOver;
        gm.arcadeFinalScoreText = Label(gameOver.transform, "FinalScoreText", "0");
        gm.arcadeBestScoreText = Label(gameOver.transform, "BestScoreText", "Best: _sc_, reached by _pe_ people");
        // The best-score fields share one Text, as the coin fields do.
        gm.bestScoresText = gm.arcadeBestScoreText;
        // Play again uses the same ResetProgress handler as the confirm popup's NewGameButton.
        Click(gameOver.transform, "PlayAgainButton", gm.ResetProgress);
        Click(gameOver.transform, "LeaderboardButton", gm.ShowLeaderboard);
        Click(gameOver.transform, "BackToTitleButton", gm.BackToTitleScreenWithArcadeModeOn);

        GameObject leaderboard = Canvas("LeaderboardCanvas", t);
        gm.leaderboardCanvas = leaderboard;
        GameObject boardScroll = Make("Scroll", leaderboard.transform);
        // Unlike the shop, the leaderboard's scrollRect is the ScrollRect component itself, and
        // the entries go under its Content child.
        board.scrollRect = boardScroll.Add<ScrollRect>();
        board.leaderboardContent = Make("Content", boardScroll.transform);
        board.waitIcon = Make("WaitIcon", leaderboard.transform);
        board.waitIcon.Add<Text>(x => x.text = "loading...");
        // The wait icon starts active and the no-network icon starts hidden.
        board.noWifiIcon = Make("NoWifiIcon", leaderboard.transform).Inactive();
        board.noWifiIcon.Add<Text>(x => x.text = "no network");
        board.numberOfUsersText = Label(leaderboard.transform, "NumberOfUsersText", "").gameObject;
        Click(leaderboard.transform, "BackButton", gm.HideLeaderboard);

        GameObject popups = Canvas("AchievementsPopupsCanvas", t);
        gm.achievementsPopupsCanvas = popups;
        Label(popups.transform, "Text", "");
        GameObject list = Canvas("AchievementsListCanvas", t);
        gm.achievementsListCanvas = list;
        achievements.listContainer = Make("List", list.transform);
        // This back button returns through ShowStartMenu rather than a hide method of its own.
        Click(list.transform, "BackButton", gm.ShowStartMenu);

        GameObject chooser = Canvas("ChooseTrainingLevelCanvas", t);
        gm.chooseTrainingLevelCanvas = chooser;
        GameObject levelScroll = Make("Scroll", chooser.transform);
        levelScroll.Add<ScrollRect>();
        // The chooser's scrollRect is the Scroll GameObject, and its level items go under a Levels
        // child.
        chooser.Add<ChooseLevelMenu>(c => { c.scrollRect = levelScroll; c.itemsContainer = Make("Levels", levelScroll.transform); });
        Click(chooser.transform, "BackButton", gm.HideTrainingLevelsMenu);

        GameObject extraLife = Canvas("ArcadeModeExtraLifeCanvas", t);
        gm.arcadeModeExtraLifeCanvas = extraLife;
        Label(extraLife.transform, "Text", "Watch a video for an extra life?", "extra_life");
        Click(extraLife.transform, "WatchVideoButton", gm.PlayExtraLifeVideo);
        Click(extraLife.transform, "NoThanksButton", gm.HideArcadeModeExtraLifeCanvas);

        GameObject rules = Canvas("ArcadeModeRulesCanvas", t);
        gm.arcadeModeRulesCanvas = rules;
        Label(rules.transform, "Text", "Arcade costs 25 coins", "arcade_rules");
        gm.coinsArcadeModePopup = Label(rules.transform, "CoinsText", "0");
        gm.playArcadeButton = Click(rules.transform, "PlayArcadeButton", gm.StartArcadeMode).gameObject;
        Click(rules.transform, "FreeCoinsButton", ads.ShowRewardedAdArcadeMode);
        Click(rules.transform, "CloseButton", gm.HideArcadeModePopupWithAnimation);

        // The continue popup is a popup of the start screen: it goes when the start screen goes.
        GameObject confirm = Canvas("ConfirmPlayPopup", start.transform);
        gm.confirmPlayPopup = confirm;
        Label(confirm.transform, "Text", "Continue where you left off?", "continue");
        Click(confirm.transform, "ContinueButton", gm.StartGame);
        Click(confirm.transform, "NewGameButton", gm.ResetProgress);
        Click(confirm.transform, "CloseButton", gm.HideConfirmPopup);

        gm.unlockCanvas1 = Unlock(t, "UnlockCanvas1", "Shop unlocked!", "shop_unlocked", gm.HideUnlockCanvas1);
        gm.unlockCanvas2 = Unlock(t, "UnlockCanvas2", "Arcade unlocked!", "arcade_unlocked", gm.HideUnlockCanvas2);
        gm.unlockCanvas3 = Unlock(t, "UnlockCanvas3", "Enjoying the game? Rate us!", "rate_us", gm.HideUnlockCanvas3);
        // Unlock canvases 3 and 4 get an extra RateUsButton after Unlock has built them; it shows
        // the prompt with its own number before calling RateUs.
        Click(gm.unlockCanvas3.transform, "RateUsButton", () => { gm.ShowIOSRatePrompt(3); gm.RateUs(); });
        gm.unlockCanvas4 = Unlock(t, "UnlockCanvas4", "Still enjoying it? Rate us!", "rate_us_again", gm.HideUnlockCanvas4);
        Click(gm.unlockCanvas4.transform, "RateUsButton", () => { gm.ShowIOSRatePrompt(4); gm.RateUs(); });

        // Built last among the canvases and active from the start, next to the start screen.
        GameObject terms = Canvas("TermsOfServicesCanvas", t, true);
        gm.termsOfServicesCanvas = terms;
        // TermsOfService gets its managers inside the lambda so that AcceptTOS, wired below, can
        // reach them.
        TermsOfService tos = terms.Add<TermsOfService>(x => { x.tenjinManager = tenjin; x.gameManager = gm; });
        Label(terms.transform, "Text", "Please accept the terms of service", "terms");
        Click(terms.transform, "AcceptButton", tos.AcceptTOS);

        // Both the fade canvas and its rect start inactive, and the rect's Animator states default
        // to 0.5 s.
        GameObject fade = Make("TransitionCanvas", t).Inactive();
        fade.Add<Canvas>();
        GameObject rect = Make("TransitionRect", fade.transform).Inactive();
        rect.Add<Animator>(a => a.defaultStateLength = 0.5f);
        gm.transitionRect = rect.Add<TransitionRect>();
    }

    /// <summary>
    /// Made with no click handler, and the toggle's method is added only after the TogglePrefButton
    /// exists; type passes on the Music or Sounds string the caller gives.
    /// </summary>
    static void Toggle(Transform parent, string name, string type, GameManager gm)
    {
        Button b = Click(parent, name, null);
        Make("Image", b.transform).Add<Image>();
        TogglePrefButton toggle = b.gameObject.Add<TogglePrefButton>(x => { x.type = type; x.gameManager = gm; });
        b.onClick.AddListener(toggle.Toggle);
    }

    static void Pack(Transform parent, string name, string productId, UnityEngine.Events.UnityAction grant)
    {
        Button b = Click(parent, name, null);
        b.gameObject.Add<IAPButton>(x => { x.productId = productId; x.onPurchaseComplete.AddListener(grant); });
    }

    /// <summary>
    /// The canvas returned starts inactive, with its text and a ContinueButton wired to the given
    /// close handler; callers may add more buttons to it.
    /// </summary>
    static GameObject Unlock(Transform parent, string name, string text, string key, UnityEngine.Events.UnityAction close)
    {
        GameObject canvas = Canvas(name, parent);
        Label(canvas.transform, "Text", text, key);
        Click(canvas.transform, "ContinueButton", close);
        return canvas;
    }
}
