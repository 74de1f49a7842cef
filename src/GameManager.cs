/*
 * Runs the game's menus, saved progress, coins, scores and switching between arcade and training
 * play, driven by UI button callbacks and by calls from gameplay objects. On Start it loads
 * PlayerData through Persistency, fills in missing lists, fades in and shows the start menu. From
 * then on, each change this class makes to coins, best scores, achievements, skins or level
 * progress is written back at once with Persistency.Save. Moving between title and game goes
 * through transitionRect fades. Popups open and close through AnimatedCanvas and AnimatedEntry
 * components, some with Invoke delays that depend on Time.timeScale.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class GameManager : MonoBehaviour {
    /// <summary>
    /// Main and Story are aliases with the same values as Arcade (1) and Training (2), so comparing
    /// against either name gives the same result. The mode is stored as a plain int, which is why
    /// every check below casts with (int).
    /// </summary>
    public enum GameMode { Arcade = 1, Training = 2, Main = Arcade, Story = Training };

    /// <summary>
    /// Starts as 2 (Training); ShowStartMenu reads it in Start to decide which mode layer to show
    /// first.
    /// </summary>
    public int gameMode = (int)GameMode.Training;
    public bool isGameStarted = false;
    /// <summary>
    /// Stays -1 until LoadTrainingLevel stores the level picked in the training level chooser.
    /// </summary>
    public int chosenLevel = -1;

    // Links between canvases
    public Camera mainCamera;
    public GameObject adsManager;
    public GameObject startScreenCanvas;
    public GameObject mainGameCanvas;
    public GameObject watchAdCanvas;
    public GameObject pauseMenuCanvas;
    public GameObject optionsMenuCanvas;
    public GameObject shopMenuCanvas;
    public GameObject gameOverMenuCanvas;
    public GameObject leaderboardCanvas;
    public GameObject achievementsPopupsCanvas;
    public GameObject achievementsListCanvas;
    public GameObject chooseTrainingLevelCanvas;
    public GameObject arcadeModeExtraLifeCanvas;
    public GameObject creditsCanvas;
    public GameObject purchasesCanvas;
    public GameObject termsOfServicesCanvas;
    public GameObject unlockCanvas1;
    public GameObject unlockCanvas2;
    public GameObject unlockCanvas3;
    public GameObject unlockCanvas4;
    public GameObject changeLevelButton;
    public GameObject switchToArcadeButton;
    public GameObject switchToTrainingButton;
    public GameObject trainingModeLayer;
    public GameObject arcadeModeLayer;
    public GameObject confirmPlayPopup;
    public GameObject arcadeModeRulesCanvas;
    public GameObject shopButton;
    public GameObject goToArcadeModeButton;
    public GameObject playArcadeButton;
    public TouchControls touchControls;
    public TransitionRect transitionRect;
    public ProgressBar progressBar;
    
    // Texts
    public Text scoreText;
    public Text bestScoresText;
    public Text coinsText;
    public Text coinsTextTitle;
    public Text coinsTextShop;
    public Text coinsTextPurchases;
    public Text coinsArcadeModePopup;
    public Text arcadeBestScoreText;
    public Text arcadeFinalScoreText;
    public Text tutorialText1;
    public Text bossFightText;
    public Text bossDefeatedText;
    public Text bonusModeCompletedText;
    public GameObject titleTextObject;
    public Text startMenuCoinsText;
    /// <summary>
    /// Loaded in Start and replaced in DeleteGameData; every method that reads or saves progress
    /// goes through this one object.
    /// </summary>
    public PlayerData playerSavedData;

    // Colours
    public Color arcadeModeBackgroundColor;
    public Color practiceModeBackgroundColor;
    public Color bossBackgroundColor;

    // Variables
    public int score = 0;
    public int arcadeBestScore = 0;
    public int trainingBestScore = 0;
    /// <summary>
    /// A loose copy of the saved coin count: AddCoins adds to it, UpdateArcadeModeButtonStatus
    /// copies it back from playerSavedData, and UpdateSavedData sets it to 0.
    /// </summary>
    public int inGameCoins = 0;
    public bool tutorialPassed = false;
    /// <summary>
    /// IncreaseScore only counts while this is true; ResetScore turns it on.
    /// </summary>
    public bool isEnemyMoving = false;
    public PlayerController player = null;
    public SoundManager soundManager;
    public TenjinManager tenjinManager;

    // Others
    string bestScoreStringStart;

    void Awake(){
        // Frame rate is capped at 30 before any other setup runs.
        Application.targetFrameRate = 30;
        // The terms of service canvas is dealt with in Awake, so it is handled before Start shows
        // any menu.
        termsOfServicesCanvas.GetComponent<TermsOfService>().HandleCanvas();
    }

    void Start(){
        // The transition rectangle and its parent are switched on first, because the FadeOut call
        // below needs them active.
        transitionRect.gameObject.transform.parent.gameObject.SetActive(true);
        transitionRect.gameObject.SetActive(true);

        confirmPlayPopup.SetActive(false);
        // Everything below reads playerSavedData, so loading has to come first.
        playerSavedData = Persistency.Load();
        inGameCoins = playerSavedData.coins;

        arcadeBestScore = playerSavedData.arcadeBestScore;
        trainingBestScore = playerSavedData.trainingBestScore;

        // Runs before PrintBoughtItems and any skin or achievement lookup, because those loop over
        // lists that an older save may hold as null.
        ResetupLists();

        transitionRect.FadeOut("");

        // ShowStartMenu passes fromStart = true to the mode switch, so no sound is played; this
        // matters because soundManager is only assigned a few lines further down.
        ShowStartMenu();
        
        GetComponent<Leaderboard>().GetLeaderboard();

        soundManager = GetComponent<SoundManager>();

        PrintBoughtItems();

        // Captured only once, before UpdateBestScoreTexts can overwrite the text, so later calls
        // always start from the placeholder version.
        bestScoreStringStart = arcadeBestScoreText.GetComponent<Text>().text;
        UpdateCoinsText();
    }

    // Public functions

    // Core
    public void StartGame(){
        // Fades toward the "Game" target; the progress bar is shown straight away at zero.
        transitionRect.FadeIn("Game");
        adsManager.GetComponent<AdsManager>().LoadIronSrcBanner();
        progressBar.Show();
        UpdateProgressBar(0, 10.0f, false);
    }

    public void ExitMainGame(){
        // Order matters: the level is disabled and sounds stopped, then AE_ExitGame reads the
        // current level, tries and timers from GameplayManager before BackToTitleScreen changes
        // anything.
        FindObjectOfType<GameplayManager>().GetComponent<GameplayManager>().DisableCurrentLevel();
        soundManager.StopAllSounds();
        soundManager.PlayGUISound2();
        AE_ExitGame();
        BackToTitleScreen();
    }

    public void BackToTitleScreen(){
        adsManager.GetComponent<AdsManager>().HideIronSrcBanner();
        // Cleared before ResumeGame, so the ResumeMusic call inside it does nothing here.
        isGameStarted = false;
        confirmPlayPopup.SetActive(false);
        // Brings Time.timeScale back to 1 in case the player left from the pause menu, and hides
        // that menu if it is open.
        ResumeGame();
        transitionRect.FadeIn("Title");
        // A player object may not exist at this point, hence the null check before re-equipping
        // the saved skin.
        player = FindObjectOfType<PlayerController>();
        if(player != null){
            player.EquipSkin();
        }
        // Both unlockable buttons re-check their state each time the title screen comes back.
        shopButton.GetComponent<UnlockableObject>().CheckStatus();
        goToArcadeModeButton.GetComponent<UnlockableObject>().CheckStatus();
    }

    public void BackToTitleScreenWithArcadeModeOn(){
        BackToTitleScreen();
        // Called with fromStart = false, so the lights-off sound plays.
        SwitchToArcadeMode(false);
    }

    public void SaveLastReachedLevel(int levelIndex){
        // Arcade progress is overwritten, so it can go down; for example, ResetProgress saves 0.
        // Training keeps only the highest level reached: saving 3 when the maximum is 7 leaves 7.
        if(gameMode == (int)GameMode.Arcade){ //Arcade mode
            playerSavedData.lastArcadeLevelReached = levelIndex;
        }
        else{
            if(levelIndex > playerSavedData.maxLevelTrainingReached){
                playerSavedData.maxLevelTrainingReached = levelIndex;
            }
        }
        Persistency.Save(playerSavedData);
    }

    public void StartGameMode(int newMode){
        // The int is stored as given; values other than 1 or 2 fall through every mode check in
        // this class.
        gameMode = newMode;
        StartGame();
    }

    public void GameOver(){
        // Best scores and the play count are saved before going back to the title.
        UpdateSavedData();
        BackToTitleScreen();
    }

    public void PauseGame(){

        // A timeScale of 0 also freezes Invoke delays, so no timed hide in this class fires while
        // the game is paused.
        Time.timeScale = 0;
        pauseMenuCanvas.SetActive(true);
        pauseMenuCanvas.GetComponent<AnimatedCanvas>().Show();
        soundManager.PlayGUISound1();
        soundManager.PlayPauseSound();
        PauseMusic();
    }

    public void ResumeGame(){

        Time.timeScale = 1;
        // Null check because BackToTitleScreen, which calls this method, can run before
        // soundManager has been assigned.
        if(soundManager != null){
            soundManager.PlayGUISound2();
        }
        // Hide is only asked for when the pause menu is actually showing.
        if(pauseMenuCanvas.activeInHierarchy){
            pauseMenuCanvas.GetComponent<AnimatedCanvas>().Hide();
        }
        ResumeMusic();

    }

    public void PauseMusic(){
        // The music manager is only looked up while a game is running.
        if(isGameStarted){
            FindObjectOfType<BackgroundMusicManager>().GetComponent<BackgroundMusicManager>().PauseMusic();
        }
    }

    public void ResumeMusic(){
        if(isGameStarted){
            FindObjectOfType<BackgroundMusicManager>().GetComponent<BackgroundMusicManager>().ResumeMusic();
        }
    }

    public void IncreaseScore(){
        // Points only count while enemies move; otherwise the call is ignored.
        if(isEnemyMoving){
            score += 1;
            UpdateScoreTexts();
            if(scoreText != null){
                scoreText.gameObject.GetComponent<Animator>().Play("ScorePositive");
            }
        }
    }

    public void SetScore(int newScore, bool playNegativeAnimation){

        // The negative animation only plays when asked for; the score is set either way, so
        // SetScore(0, false) resets without any effect.
        if(scoreText != null && playNegativeAnimation){
            scoreText.gameObject.GetComponent<Animator>().Play("ScoreNegative");
        }
        score = newScore;
        UpdateScoreTexts();
    }

    public void UpdateProgressBar(int internalCounter, float changeObstacleNumber, bool reset){
        // Float division because the divisor is a float. For example, 3 and 10.0f give 0.3, and
        // StartGame's 0 and 10.0f give an empty bar.
        progressBar.UpdateBar(internalCounter/changeObstacleNumber, reset);
    }

    public void HideProgressBar(){
        progressBar.Hide();
    }

    public void ResetProgress(){
        // In training mode this save cannot lower the stored maximum; in arcade mode it sets the
        // last level to 0.
        SaveLastReachedLevel(0);
        SetScore(0, false);
        // Undoes any freeze left by a pause or by the watch-ad popup.
        Time.timeScale = 1;
        if(gameMode == (int)GameMode.Training){
            StartGame();
        }
        else{
            // Arcade play has to go through the rules popup and its coin cost again instead of
            // starting directly.
            ShowArcadeModePopup();
        }
    }

    public void SetupBackgrounds(){
        // Modes other than arcade and training leave the camera colour as it was.
        if(gameMode == (int)GameMode.Arcade){
            mainCamera.backgroundColor = arcadeModeBackgroundColor;
        }
        else if(gameMode == (int)GameMode.Training){
            mainCamera.backgroundColor = practiceModeBackgroundColor;
        }
    }

    public void SetupBossBackground(){
        // This colour stays until SetupBackgrounds is called again.
        mainCamera.backgroundColor = bossBackgroundColor;
    }

    public void ToggleBackgroundEffects(){
        FindObjectOfType<GameplayManager>().GetComponent<GameplayManager>().ToggleBackgroundSFX();
    }

    public void ShowConfirmPopup(){

        // Branch order: arcade with saved progress asks for confirmation, and training with
        // progress opens the level chooser. With no progress, training starts at once and arcade
        // shows its rules popup.
        if(gameMode == (int)GameMode.Arcade && playerSavedData.lastArcadeLevelReached > 0){
            soundManager.PlayGUISound1();
            confirmPlayPopup.SetActive(true);
            confirmPlayPopup.GetComponent<AnimatedCanvas>().Show();
        }
        else if(gameMode == (int)GameMode.Training && playerSavedData.maxLevelTrainingReached > 0){
            soundManager.PlayGUISound1();
            chooseTrainingLevelCanvas.SetActive(true);
            chooseTrainingLevelCanvas.GetComponent<AnimatedCanvas>().Show();
            // The chooser gets the highest training level reached; for example, 4 lets it build
            // items up to that level.
            int i = playerSavedData.maxLevelTrainingReached;
            chooseTrainingLevelCanvas.GetComponent<ChooseLevelMenu>().GenerateItems(i);
        }
        else if(gameMode == (int)GameMode.Training){
            StartGame();
        }
        else if(gameMode == (int)GameMode.Arcade){
            ShowArcadeModePopup();
        }

    }

    public void StartArcadeMode(){
        // Arcade play costs 25 coins; with fewer, nothing happens. For example, 30 coins leave 5.
        // UpdateArcadeModeButtonStatus uses the same limit to grey out the button.
        if(playerSavedData.coins >= 25){
            soundManager.PlayBuySound();
            playerSavedData.coins -= 25;
            // The payment is saved before the game starts, so it holds even if the run is left
            // early.
            Persistency.Save(playerSavedData);
            UpdateCoinsText();
            StartGame();
        }
    }

    public void HideConfirmPopup(){
        soundManager.PlayGUISound2();
        confirmPlayPopup.GetComponent<AnimatedCanvas>().Hide();
    }

    public void ShowChangeLevelButton(){
        if(!changeLevelButton.activeInHierarchy){
            changeLevelButton.SetActive(true);
        }
    }

    /// <summary>
    /// The button is switched off at once whatever withAnimation is.
    /// </summary>
    public void HideChangeLevelButton(bool withAnimation = true){
        changeLevelButton.SetActive(false);
    }

    public void ShowTutorialText1(){
        // Both the object and the Text component are turned on, because hiding without animation
        // only disables the component.
        tutorialText1.gameObject.SetActive(true);
        tutorialText1.enabled = true;
        tutorialText1.GetComponent<AnimatedEntry>().Show();
    }

    public void HideTutorialText1(bool withAnimation = true){
        if(withAnimation){
            tutorialText1.GetComponent<AnimatedEntry>().Hide();
        }
        else{
            tutorialText1.enabled = false;
        }
    }

    public void ShowBossFightText(){
        bossFightText.gameObject.SetActive(true);
        bossFightText.enabled = true;
        bossFightText.GetComponent<BlinkingText>().Show();
    }

    public void HideBossFightText(bool withAnimation = true){
        if(withAnimation){
            bossFightText.GetComponent<BlinkingText>().Hide();
        }
        else{
            // Unlike the tutorial text, the boss text is hidden without animation by deactivating
            // the whole object.
            bossFightText.gameObject.SetActive(false);
        }
    }

    public void ShowBossDefeatedText(){
        bossDefeatedText.gameObject.SetActive(true);
        bossDefeatedText.GetComponent<AnimatedEntry>().Show();
        // After 1.5 seconds of scaled time the text is hidden through the wrapper below, because
        // Invoke can only call a method with no parameters.
        Invoke("HideBossDefeatedTextWithAnimation", 1.5f);
    }

    public void HideBossDefeatedTextWithAnimation(){
        // Uses the default withAnimation = true.
        HideBossDefeatedText();
    }

    public void HideBossDefeatedText(bool withAnimation = true){
        if(withAnimation){
            bossDefeatedText.GetComponent<AnimatedEntry>().Hide();
        }
        else{
            bossDefeatedText.gameObject.SetActive(false);
        }
    }

    public void ShowBonusCompletedText(){
        bonusModeCompletedText.gameObject.SetActive(true);
        bonusModeCompletedText.GetComponent<AnimatedEntry>().Show();
        // Same pattern as the boss defeated text, with a 2-second delay.
        Invoke("HideBonusCompletedTextWithAnimation", 2.0f);
    }

    public void HideBonusCompletedTextWithAnimation(){
        HideBonusCompletedText();
    }

    public void HideBonusCompletedText(bool withAnimation = true){
        if(withAnimation){
            bonusModeCompletedText.GetComponent<AnimatedEntry>().Hide();
        }
        else{
            bonusModeCompletedText.gameObject.SetActive(false);
        }
    }

    public void SetupMenus(){
        // Every canvas in HideAllCanvases is closed so only the main game canvas stays active.
        HideAllCanvases();
        mainGameCanvas.SetActive(true);
    }

    public void ResetScore(){
        score = 0;
        Time.timeScale = 1;
        UpdateScoreTexts();
        // Score counting is switched back on along with the reset.
        isEnemyMoving = true;
    }

    public void GrantCoins500(){
        // Each pack passes its coin amount, a product id and a price to GrantCoins.
        GrantCoins(500, "500coins", 1.0);
    }

    public void GrantCoins1500(){
        GrantCoins(1500, "1500coins", 2.0);
    }

    public void GrantCoins3000(){
        GrantCoins(3000, "3000coins", 3.0);
    }

    public void GrantCoins(int coinsToAdd, string productId, double price){
        AddCoins(coinsToAdd);
        // The last argument is the price per coin. For example, 1500 coins at 2.0 give 2.0 / 1500
        // ≈ 0.00133, in double precision.
        tenjinManager.CompletedPurchase(productId, "EUR", coinsToAdd, price/coinsToAdd);
    }

    public void AddCoins(int toAdd){
        inGameCoins += toAdd;
        // Both the loose copy and the saved count rise by the same amount, and the result is saved
        // at once.
        playerSavedData.coins += toAdd;
        Persistency.Save(playerSavedData);
        UpdateCoinsText();
        // The arcade button is refreshed because the coins may now reach the 25 it costs.
        UpdateArcadeModeButtonStatus();
    }

    public void ChangeArcadeLives(int newValue){
        playerSavedData.arcadeLives = newValue;
        Persistency.Save(playerSavedData);
    }

    public void ChangeExtraLifePopupShown(bool newValue){
        playerSavedData.isExtraLifePopupAlreadyShown = newValue;
        Persistency.Save(playerSavedData);
    }

    public void UpdateScoreTexts(){
        if(scoreText != null){
            // Concatenating with an empty string turns the int into its text.
            scoreText.text = score + "";
        }
    }

    public void UpdateBestScoreTexts(){
        arcadeFinalScoreText.text = score + "";
        // The placeholder template is restored first, so _sc_ and _pe_ are there to replace on
        // every call.
        arcadeBestScoreText.text = bestScoreStringStart;
        arcadeBestScoreText.text = arcadeBestScoreText.text.Replace("_sc_", arcadeBestScore + "");

        // The leaderboard's scores dictionary is keyed by score value. When the best score is a
        // key, _pe_ gets the count from CountHowManyUsersGotSoFar; otherwise it becomes "0".
        if(GetComponent<Leaderboard>().scores.ContainsKey(arcadeBestScore)){
            arcadeBestScoreText.text = arcadeBestScoreText.text.Replace("_pe_", GetComponent<Leaderboard>().CountHowManyUsersGotSoFar(arcadeBestScore) + "");
        }
        else{
            arcadeBestScoreText.text = arcadeBestScoreText.text.Replace("_pe_", "0");
        }
    }

    public void UpdateCoinsText(){
        // All five coin labels show the saved count, not inGameCoins.
        coinsText.text = playerSavedData.coins + "";
        coinsTextTitle.text = playerSavedData.coins + "";
        coinsTextShop.text = playerSavedData.coins + "";
        coinsTextPurchases.text = playerSavedData.coins + "";
        coinsArcadeModePopup.text = playerSavedData.coins + "";
    }

    public void UpdateTexts(){
        UpdateBestScoreTexts();
        UpdateCoinsText();
    }

    public void UpdateArcadeModeButtonStatus(){
        // Takes the saved coin count, then enables the play button only at 25 or more. For
        // example, 24 disables it and 25 enables it.
        inGameCoins = playerSavedData.coins;
        if(inGameCoins < 25){
            playArcadeButton.GetComponent<Button>().interactable = false;
        }
        else{
            playArcadeButton.GetComponent<Button>().interactable = true;
        }
    }

    public int GetCurrentEquipped(){
        return playerSavedData.equippedSkin;
    }

    public bool IsAchievementCompleted(int achievementIndex){
        // Linear search that returns on the first match, so an index listed more than once still
        // gives true.
        foreach(int index in playerSavedData.completedAchievements){
            if(achievementIndex == index){
                return true;
            }
        }

        return false;
    }

    public bool IsAchievementCollected(int achievementIndex){
        foreach(int index in playerSavedData.collectedAchievements){
            if(achievementIndex == index){
                return true;
            }
        }

        return false;
    }

    public void SetAchievementAsCollected(int achievementIndex, int coinsValue){
        // The index is added without checking the list, and the coins are added in the same save.
        playerSavedData.collectedAchievements.Add(achievementIndex);
        playerSavedData.coins += coinsValue;
        Persistency.Save(playerSavedData);
        UpdateCoinsText();
    }

    public void SetAchievementAsCompleted(int achievementIndex){
        playerSavedData.completedAchievements.Add(achievementIndex);
        Persistency.Save(playerSavedData);
    }

    public string SetItemAsBought(int index, int price){

        // Starts empty and always becomes "bought" or "equipped" through the branches below.
        string toReturn = "";

        // Buying and equipping share one action. An item not yet owned is paid for and added but
        // not equipped. An item already owned is equipped free of charge. It returns
        // "bought" or "equipped".
        if(!ItemIsAlreadyBought(index)){
            //not bought, so we buy it, with a positive sound
            playerSavedData.coins -= price;
            // An index is only added when not yet owned, so boughtSkins holds no duplicates from
            // this method.
            playerSavedData.boughtSkins.Add(index);
            toReturn = "bought";
            soundManager.PlayBuySound();
        }
        else{
            //Already bought, so we wear/equip it
            playerSavedData.equippedSkin = index;
            toReturn = "equipped";
            soundManager.PlayGUISound1();
        }

        // Either branch is saved before the coin labels are refreshed.
        Persistency.Save(playerSavedData);

        UpdateCoinsText();

        return toReturn;
    }

    public bool ItemIsAlreadyBought(int index){
        // Returns on the first match; an empty list gives false.
        foreach(int boughtIndex in playerSavedData.boughtSkins){
            if(boughtIndex == index){
                return true;
            }
        }

        return false;
    }

    public void PrintBoughtItems(){

        string whichOnes = "";

        // Loops over boughtSkins, which ResetupLists has made non-null by the time Start calls
        // this.
        foreach(int boughtIndex in playerSavedData.boughtSkins){
            whichOnes += boughtIndex + ",";
        }
    }

    public void UpdateSavedData(){

        // Only a higher score replaces a best. For example, 12 against a stored 15 leaves 15.
        // Training also keeps its last score whatever it was.
        if(gameMode == (int)GameMode.Arcade){
            if(score > playerSavedData.arcadeBestScore){
                playerSavedData.arcadeBestScore = score;
                arcadeBestScore = score;
            }
        }
        else if(gameMode == (int)GameMode.Training){
            if(score > playerSavedData.trainingBestScore){
                playerSavedData.trainingBestScore = score;
                trainingBestScore = score;
            }
            playerSavedData.trainingLastScore = score;
        }

        // Counted for every finished game in either mode.
        playerSavedData.timesPlayed += 1;

        Persistency.Save(playerSavedData);

        // The loose coin copy is cleared here; UpdateCoinsText reads the saved count, so the
        // labels are not affected.
        inGameCoins = 0;
        
        UpdateTexts();
    }

    void ResetupLists(){

        // A save without skins starts with skin 0 owned and equipped; equippedSkin is only reset
        // in this case.
        if(playerSavedData.boughtSkins == null){
            playerSavedData.boughtSkins = new List<int>();
            playerSavedData.boughtSkins.Add(0);
            playerSavedData.equippedSkin = 0;
        }
        if(playerSavedData.collectedAchievements == null){
            playerSavedData.collectedAchievements = new List<int>();
        }
        if(playerSavedData.completedAchievements == null){
            playerSavedData.completedAchievements = new List<int>();
        }
    }

    public void DeleteGameData(){
        // The stored file is deleted and replaced by a fresh PlayerData, and the cached best
        // scores and coins are reset to match.
        Persistency.Delete();
        playerSavedData = new PlayerData();
        arcadeBestScore = 0;
        trainingBestScore = 0;
        inGameCoins = 0;

        // Player Prefs
        PlayerPrefs.DeleteAll();
        // PlayerPrefs.DeleteAll also clears the sound and music flags, so both are set back to 1
        // straight after.
        PlayerPrefs.SetInt("SoundsOn", 1);
        PlayerPrefs.SetInt("MusicOn", 1);

        // The fresh PlayerData needs its lists filled in before UpdateTexts, the save and any shop
        // lookup.
        ResetupLists();

        // Reset files and values
        UpdateTexts();
        Persistency.Save(playerSavedData);

        BackToTitleScreen();
    }

    public void ShowLeaderboard(){
        soundManager.PlayGUISound1();
        leaderboardCanvas.SetActive(true);
        leaderboardCanvas.GetComponent<AnimatedCanvas>().Show();
        // The leaderboard is fetched again on every open, after the canvas starts showing.
        GetComponent<Leaderboard>().GetLeaderboard();
        AE_OpenMenu("leaderboard");
    }

    public void HideLeaderboard(){
        soundManager.PlayGUISound2();
        leaderboardCanvas.GetComponent<AnimatedCanvas>().Hide();
    }

    public void ShowWatchAdCanvas(){
        // Freezes the game and its music while the popup is up; both hide methods undo this.
        Time.timeScale = 0;
        soundManager.PlayGUISound1();
        PauseMusic();
        watchAdCanvas.SetActive(true);
        watchAdCanvas.GetComponent<AnimatedCanvas>().Show();
        AE_ShowPopup("watch_ad_to_skip_popup");
    }

    public void HideWatchAdCanvas(){
        Time.timeScale = 1;
        soundManager.PlayGUISound2();
        ResumeMusic();
        watchAdCanvas.SetActive(false);
    }

    public void ShowArcadeModePopup(){
        soundManager.PlayGUISound1();
        arcadeModeRulesCanvas.SetActive(true);
        // The play button is updated before the popup appears, so it reflects the current coin
        // count.
        UpdateArcadeModeButtonStatus();
        arcadeModeRulesCanvas.GetComponent<AnimatedCanvas>().Show();
        AE_ShowPopup("arcade_mode_popup");
    }

    public void HideArcadeModePopup(){
        arcadeModeRulesCanvas.SetActive(false);
    }

    public void HideArcadeModePopupWithAnimation(){
        soundManager.PlayGUISound2();
        arcadeModeRulesCanvas.GetComponent<AnimatedCanvas>().Hide();
    }

    public void HideWatchAdCanvasWithAnimation(){
        // timeScale goes back to 1 before Invoke is scheduled; at 0 the delayed deactivation would
        // never fire.
        Time.timeScale = 1;
        soundManager.PlayGUISound2();
        ResumeMusic();
        watchAdCanvas.GetComponent<AnimatedCanvas>().Hide();
        // The canvas is deactivated once the hide effect's duration, read from its AnimatedEntry,
        // has passed.
        Invoke("_HideWatchAdCanvas", watchAdCanvas.GetComponent<AnimatedEntry>().effectTime);
    }

    public void _HideWatchAdCanvas(){
        watchAdCanvas.SetActive(false);
    }

    public void ShowOptionsMenu(){
        // The start screen is switched off here and only comes back through ShowStartMenu after
        // the hide effect.
        startScreenCanvas.SetActive(false);
        soundManager.PlayGUISound1();
        optionsMenuCanvas.SetActive(true);
        optionsMenuCanvas.GetComponent<AnimatedCanvas>().Show();
        AE_OpenMenu("options");
    }

    public void HideOptionsMenu(){
        soundManager.PlayGUISound2();
        optionsMenuCanvas.GetComponent<AnimatedCanvas>().Hide();
        // The start menu is rebuilt after the options canvas's effect time, which also hides all
        // canvases again.
        Invoke("ShowStartMenu", optionsMenuCanvas.GetComponent<AnimatedEntry>().effectTime);
    }

    public void ShowShopMenu(){
        soundManager.PlayGUISound1();
        shopMenuCanvas.SetActive(true);
        // The items are generated before the canvas animates in.
        shopMenuCanvas.GetComponent<ShopTab>().GenerateItems();
        shopMenuCanvas.GetComponent<AnimatedCanvas>().Show();
        AE_OpenMenu("shop");
    }

    public void LoadTrainingLevel(int index){
        // The picked index is stored before the fade to the game starts.
        chosenLevel = index;
        StartGame();
        chooseTrainingLevelCanvas.GetComponent<AnimatedCanvas>().Hide();
    }

    public void HideShopMenu(){
        soundManager.PlayGUISound2();
        // Expects a PlayerController in the scene. The skin is re-equipped so the player shows
        // what was chosen in the shop.
        player = FindObjectOfType<PlayerController>();
        player.EquipSkin();
        // Scroll inertia is stopped before the hide animation.
        shopMenuCanvas.GetComponent<ShopTab>().StopScrollRectInertia();
        shopMenuCanvas.GetComponent<AnimatedCanvas>().Hide();
    }

    public void HideTrainingLevelsMenu(){
        soundManager.PlayGUISound2();
        chooseTrainingLevelCanvas.GetComponent<AnimatedCanvas>().Hide();
    }

    public void ArcadeGameOver(){

        // The score is submitted before UpdateSavedData, which may raise the arcade best score.
        GetComponent<Leaderboard>().SubmitScore(score);

        isGameStarted = false;
        // This already refreshes the texts; UpdateTexts below runs again after isGameStarted is
        // cleared.
        UpdateSavedData();

        UpdateTexts();
        ShowGameOverMenu();
        AE_ShowPopup("game_over");
        // Only arcade runs are checked against the "jumps_arcade" achievements, with the final
        // score as the value.
        if(gameMode == (int)GameMode.Arcade){
            CheckAchievements("jumps_arcade", score);
        }
    }

    public void CheckAchievements(string type, int value){
        GetComponent<AchievementManager>().CheckAchievements(type, value);
    }

    public void ShowArcadeModeExtraLifeCanvas(){

        arcadeModeExtraLifeCanvas.SetActive(true);
        arcadeModeExtraLifeCanvas.GetComponent<AnimatedCanvas>().Show();
    }

    public void PlayExtraLifeVideo(){
        adsManager.GetComponent<AdsManager>().ShowVideoToGetExtraLife();
    }

    public void HideArcadeModeExtraLifeCanvas(){
        // Declining the extra life ends the run: GameplayManager's arcade game over runs, then the
        // player dies. The WithoutDying variant below only closes the canvas.
        arcadeModeExtraLifeCanvas.GetComponent<AnimatedCanvas>().Hide();
        GameplayManager gameplayManager = FindObjectOfType<GameplayManager>(); 
        gameplayManager.ArcadeGameOver();
        PlayerController player = FindObjectOfType<PlayerController>(); 
        player.ArcadeDie(null);
        
    }

    public void HideArcadeModeExtraLifeCanvasWithoutDying(){
        arcadeModeExtraLifeCanvas.GetComponent<AnimatedCanvas>().Hide();
    }

    public void ShowUnlockCanvas1(){
        unlockCanvas1.SetActive(true);
        unlockCanvas1.GetComponent<AnimatedCanvas>().Show();
        // Only the first two unlock popups send an analytics event.
        AE_ShowPopup("shop_unlocked");
    }

    public void HideUnlockCanvas1(){
        unlockCanvas1.GetComponent<AnimatedCanvas>().Hide();
        GameplayManager gameplayManager = FindObjectOfType<GameplayManager>(); 
        // Closing an unlock popup continues by loading the level through GameplayManager.
        gameplayManager._LoadLevel();
    }

    public void ShowUnlockCanvas2(){
        unlockCanvas2.SetActive(true);
        unlockCanvas2.GetComponent<AnimatedCanvas>().Show();
        AE_ShowPopup("arcade_mode_unlocked");
    }

    public void HideUnlockCanvas2(){
        unlockCanvas2.GetComponent<AnimatedCanvas>().Hide();
        GameplayManager gameplayManager = FindObjectOfType<GameplayManager>(); 
        gameplayManager._LoadLevel();
    }

    public void ShowUnlockCanvas3(){
        unlockCanvas3.SetActive(true);
        unlockCanvas3.GetComponent<AnimatedCanvas>().Show();
    }

    public void ShowIOSRatePrompt(int unlockCanvasIndex){
    }

    public void LoadLevelDelayed(){
        GameplayManager gameplayManager = FindObjectOfType<GameplayManager>(); 
        gameplayManager._LoadLevel();
    }

    public void HideUnlockCanvas3(){
        unlockCanvas3.GetComponent<AnimatedCanvas>().Hide();
        GameplayManager gameplayManager = FindObjectOfType<GameplayManager>(); 
        gameplayManager._LoadLevel();
    }

    public void ShowUnlockCanvas4(){
        unlockCanvas4.SetActive(true);
        unlockCanvas4.GetComponent<AnimatedCanvas>().Show();
    }

    public void HideUnlockCanvas4(){
        unlockCanvas4.GetComponent<AnimatedCanvas>().Hide();
        GameplayManager gameplayManager = FindObjectOfType<GameplayManager>(); 
        gameplayManager._LoadLevel();
    }

    public void ShowCreditsCanvas(){
        soundManager.PlayGUISound1();
        creditsCanvas.SetActive(true);
        creditsCanvas.GetComponent<AnimatedCanvas>().Show();
    }

    public void HideCreditsCanvas(){
        soundManager.PlayGUISound2();
        creditsCanvas.GetComponent<AnimatedCanvas>().Hide();
    }

    public void ShowPurchasesCanvas(){
        soundManager.PlayGUISound1();
        purchasesCanvas.SetActive(true);
        purchasesCanvas.GetComponent<AnimatedCanvas>().Show();
    }

    public void HidePurchasesCanvas(){
        soundManager.PlayGUISound2();
        purchasesCanvas.GetComponent<AnimatedCanvas>().Hide();
    }

    public void RateUs(){
        string url = null;
        string appBundleId = "com.prilaro.shadesofjump";

        url = "market://details?id=" + appBundleId;

        if(url != null){
            Application.OpenURL(url);
        }
        else {
            print("url not valid");
        }
    }

    public void ShowGameOverMenu(){
        mainGameCanvas.SetActive(false);
        gameOverMenuCanvas.SetActive(true);
        AE_ShowPopup("game_over");
    }

    public void ShowStartMenu(){

        // hide all canvases and show only the desired one, to be safe
        HideAllCanvases();

        // Resets any freeze left by a pause or popup.
        Time.timeScale = 1;
        startScreenCanvas.SetActive(true);
        trainingModeLayer.SetActive(false);
        arcadeModeLayer.SetActive(false);

        if(gameMode == (int)GameMode.Arcade){
            // fromStart = true skips the switch sound.
            SwitchToArcadeMode(true);
        }
        else if(gameMode == (int)GameMode.Training){
            SwitchToTrainingMode(true);
        }

        AE_OpenMenu("start");
    }

    public void ShowAchievementsListMenu(){
        HideAllCanvases();
        achievementsListCanvas.SetActive(true);
        // The list is filled after every other canvas has been hidden.
        GetComponent<AchievementManager>().PopulateList();
    }

    public void SwitchToArcadeMode(bool fromStart = false){
        if(!fromStart){
            // Sound only plays when the player switches by hand.
            soundManager.PlayLightsOffSound();
        }
        gameMode = (int)GameMode.Arcade;
        trainingModeLayer.SetActive(false);
        arcadeModeLayer.SetActive(true);
        // The camera colour follows the new mode.
        SetupBackgrounds();
    }

    public void SwitchToTrainingMode(bool fromStart = false){
        if(!fromStart){
            soundManager.PlayLightsOnSound();
        }
        gameMode = (int)GameMode.Training;
        trainingModeLayer.SetActive(true);
        arcadeModeLayer.SetActive(false);
        SetupBackgrounds();
    }

    public void HideAllCanvases(){
        // hide all canvases, to be safe
        startScreenCanvas.SetActive(false);
        optionsMenuCanvas.SetActive(false);
        mainGameCanvas.SetActive(false);
        watchAdCanvas.SetActive(false);
        pauseMenuCanvas.SetActive(false);
        shopMenuCanvas.SetActive(false);
        gameOverMenuCanvas.SetActive(false);
        leaderboardCanvas.SetActive(false);
        achievementsListCanvas.SetActive(false);
        unlockCanvas1.SetActive(false);
        unlockCanvas2.SetActive(false);
        arcadeModeRulesCanvas.SetActive(false);
        chooseTrainingLevelCanvas.SetActive(false);
        arcadeModeExtraLifeCanvas.SetActive(false);
        creditsCanvas.SetActive(false);
        purchasesCanvas.SetActive(false);
    }

    // Analytics
    void AE_ExitGame(){
        GameplayManager gameplayManager = FindObjectOfType<GameplayManager>();
        // Sends "exit_button" with the current level index, lives lost in it, and time since the
        // game and since the level started, all read from GameplayManager.
        AnalyticsEvent.Custom("exit_button", new Dictionary<string, object>{
            { "level",  gameplayManager.levelIndex },
            { "tries",  gameplayManager.livesLostInCurrentLevel },
            { "time_since_when_game_started",  gameplayManager.TimeSinceWhenGameStarted() },
            { "time_since_when_level_started",  gameplayManager.TimeSinceWhenLevelStarted() }
        });
    }

    void AE_OpenMenu(string menu_type){
        // The menu name is appended; for example, "shop" sends "open_menu_shop".
        AnalyticsEvent.Custom("open_menu_" + menu_type);
    }

    void AE_ShowPopup(string popup_type){
        // Same pattern, for example "show_popup_game_over".
        AnalyticsEvent.Custom("show_popup_" + popup_type);
    }

    public void UnlockEverything(){
        PlayerPrefs.SetInt("shop", 1);
        PlayerPrefs.SetInt("arcadeMode", 1);

        // Which progress this sets depends on gameMode: the last arcade level, or the training
        // maximum if 49 is higher.
        SaveLastReachedLevel(49);

        // Price 0 means buying costs nothing. Owned items get equipped instead, so the equipped
        // skin ends as the highest index already owned before the call. For example, owning only 0
        // with size 5 buys 1 to 4 and keeps 0 equipped.
        for(int i = 0; i < shopMenuCanvas.GetComponent<ShopTab>().size; i++){
            SetItemAsBought(i, 0);
        }

        AddCoins(1256);

        // Reloading the active scene makes every object start again from the saved data.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
