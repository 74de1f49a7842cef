/*
 * Runs the level sequence of a jump-and-avoid game. It collects the children of levelsContainer as
 * levels and activates one level at a time, moving levelIndex through normal levels, boss levels
 * and a timed bonus phase between them. Collisions reported from outside reach
 * HandlePlayerAndEnemyCollision. In training it undoes the attempt's points and counts lives lost;
 * in arcade it ends the run when lives are gone. A beaten boss leads through StartBonusMode and
 * EndBonusMode back into LoadNextLevel with fromBonusMode set. Many timed steps are scheduled with
 * Invoke by method name, so renaming those methods silently breaks the transitions.
 */
using Facebook.Unity;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class GameplayManager : MonoBehaviour
{
    public enum EnemyDisappearType { TryAgain, GoToNextLevel };

    public GameManager gameManager;
    public PlayerController player;

    public GameObject levelsContainer;
    /// <summary>
    /// Set from the container's child count in _SetupLevels; _DisableAllLevels loops up to this
    /// value.
    /// </summary>
    private int numberOfLevels;
    public GameObject[] levels;
    /// <summary>
    /// Index into levels of the level in play. 49 is handled as the last boss, and LoadEnding sets
    /// 50.
    /// </summary>
    public int levelIndex;

    /// <summary>
    /// Obstacles passed in the current attempt, incremented by IncreaseScoreObject. A training
    /// collision subtracts it from the score and zeroes it.
    /// </summary>
    public int internalCounter;

    /// <summary>
    /// Serves as the progress bar total and as the score per level: LoadNextLevel sets the score to
    /// levelIndex * 10, e.g. 60 on reaching level 6.
    /// </summary>
    public int changeObstacleNumber = 10;

    public BonusManager bonusManager;

    public Color[] colors;

    public GameObject[,] categorizedLevels;
    public int[] categorizedLevelIndexes;

    public bool isInBossMode;
    public bool isInBonusMode;
    /// <summary>
    /// AreAllCoinsCollectedOrDisappeared compares the sum of these two with bonusCoinsToCollect, so
    /// each coin must be counted once, in exactly one of them.
    /// </summary>
    public int bonusCoinsDisappeared;
    public int bonusCoinsToCollect;
    public int bonusCoinsCollected;

    /// <summary>
    /// Collisions in the current training level, zeroed by LoadNextLevel; it drives the
    /// change-level button and the interstitial cadence.
    /// </summary>
    public int livesLostInCurrentLevel;

    public BackgroundMusicManager backgroundMusicManager;
    public SFXManager sfxManager;
    public GameObject bossFloorLine;
    public SpriteRenderer floorSprite;
   
    public bool isFirstJumpDone;

    public GameObject bossEye; 

    /// <summary>
    /// Session copies of the PlayerPrefs flags read in Start. ShowUnlockCanvas1 and
    /// ShowUnlockCanvas2 set them to 1 so their popups are not scheduled again this session.
    /// </summary>
    private int isShopUnlocked;
    private int isArcadeModeUnlocked;

    /// <summary>
    /// Boss level indexes for unlocks and popups. The popup itself is scheduled on arriving at the
    /// following index (4 + 1 = 5) after that boss's bonus phase.
    /// </summary>
    private int indexShowPopup1 = 4;
    private int indexShowPopup2 = 9;
    private int indexShowPopup3 = 14;
    private int indexShowPopup4 = 39;

    /// <summary>
    /// Starts at 1 for a fresh run; GoToLastSavedLevel replaces it with the saved count when
    /// resuming.
    /// </summary>
    public int arcadeLives = 1;

    //Analytics events
    float timeGameStart;
    float timeLevelStart;

    //Multimedia ads
    float lastInterstitialAdTime;
    /// <summary>
    /// Minimum gap in Time.time seconds between timed interstitials in ShowInterstitial.
    /// </summary>
    float secondsForNextInterstitial = 60f;

    //Arcade player extra life 
    public bool isExtraLifePopupAlreadyShown;

    //Use this for initialization
    void Start()
    {
        // Later methods dereference both without null checks, except PlayBossAppearSound.
        gameManager = FindObjectOfType<GameManager>();
        player = FindObjectOfType<PlayerController>();

        timeGameStart = Time.time;
        // Starting the ad clock here makes the first timed interstitial wait a full interval from
        // launch.
        lastInterstitialAdTime = Time.time;

        // Must run before GoToLastSavedLevel, which indexes into levels.
        _SetupLevels();

        gameManager.HideBossFightText(false);
        gameManager.HideBossDefeatedText(false);
        gameManager.HideChangeLevelButton(false);
        gameManager.HideBonusCompletedText(false);
        gameManager.HideTutorialText1(false);

        bossFloorLine.SetActive(false);

        isShopUnlocked = PlayerPrefs.GetInt("shop");
        isArcadeModeUnlocked = PlayerPrefs.GetInt("arcadeMode");

        bossEye.SetActive(false);

        GoToLastSavedLevel();
    }

    void Update() {
        //next level shortcut
        if (Input.GetKeyDown(KeyCode.N))
        {
            isInBonusMode = false; 
            SkipLevel(); 
        }      
    }

    //Go to last level in case of arcade mode / last chosen level in case of training mode
    void GoToLastSavedLevel()
    {
        // -1 means nothing to resume. Only a positive value loads a level, so a saved level 0
        // counts as a fresh start.
        int levelToLoad = -1;

        if (gameManager.gameMode == (int)GameManager.GameMode.Arcade && gameManager.playerSavedData.lastArcadeLevelReached > 0)
        {
            levelToLoad = gameManager.playerSavedData.lastArcadeLevelReached;
            arcadeLives = gameManager.playerSavedData.arcadeLives;
        }
        else if (gameManager.gameMode == (int)GameManager.GameMode.Training && gameManager.chosenLevel != -1)
        {
            levelToLoad = gameManager.chosenLevel;
        }

        if (levelToLoad > 0)
        {
            gameManager.tutorialPassed = true;
            isFirstJumpDone = true;
            // Passing an explicit index jumps straight to it without sending a level-passed event;
            // LoadNextLevel still rebuilds the score and saves the index.
            LoadNextLevel(false, levelToLoad);

            AE_GameResumed();
            AE_LevelChosen();
        }
        else if(gameManager.gameMode == (int)GameManager.GameMode.Training)
        {
            AE_GameStarted();
            ShowTutorial();
        }
        else if(gameManager.gameMode == (int)GameManager.GameMode.Arcade)
        {
            AE_GameStarted();
            _LoadLevel();
            // A fresh arcade run clears the saved extra-life flag so the popup can be offered
            // again.
            gameManager.ChangeExtraLifePopupShown(false);
        }
    }

    void ShowTutorial()
    {
        gameManager.tutorialPassed = false;
        isFirstJumpDone = false;

        Invoke("ShowTutorialText1", 0f);
    }

    void ShowTutorialText1()
    {
        gameManager.ShowTutorialText1();
    }

    public void IncreaseArcadeLives()
    {
        arcadeLives++;
        gameManager.ChangeArcadeLives(arcadeLives);
    }

    public void DecreaseArcadeLives()
    {
        // Lives drop only while the enemy is moving, so a call after the enemy has been stopped
        // leaves the count unchanged.
        if (gameManager.isEnemyMoving)
        {  
            arcadeLives--;
            gameManager.ChangeArcadeLives(arcadeLives);
        }

        // The extra-life popup is offered once per saved state. After that, a loss while the enemy
        // is moving ends the game, through the player's death.
        if(gameManager.playerSavedData.isExtraLifePopupAlreadyShown == false)
        {
            // With isEnemyMoving cleared, HandlePlayerAndEnemyCollision ignores further hits until
            // it is set again.
            gameManager.isEnemyMoving = false;
            gameManager.ShowArcadeModeExtraLifeCanvas();
            isExtraLifePopupAlreadyShown = true;
            gameManager.ChangeExtraLifePopupShown(true);
            gameManager.soundManager.PlayArcadeCollisionPreviewSound();
        }
        else
        {
            if (gameManager.isEnemyMoving)
            {
                // The game over follows from the player's death (ArcadeDie), which runs it once.
                gameManager.ChangeExtraLifePopupShown(false);
            }
        }
    }

    /// <summary>
    /// Clearing isEnemyMoving first makes one hit produce one reaction. This method never changes
    /// arcadeLives; it only ends the arcade run when the count is already zero or less.
    /// </summary>
    public void HandlePlayerAndEnemyCollision()
    {
        if (gameManager.isEnemyMoving && gameManager.isGameStarted)
        {
            gameManager.isEnemyMoving = false;

            if (isInBossMode)
            {
                //boss eye effect
                bossEye.GetComponent<BossEye>().OpenEye(0.5f);
            }

            //Arcade mode
            if (gameManager.gameMode == (int)GameManager.GameMode.Arcade)
            {
                if(arcadeLives <= 0)
                {
                   ArcadeGameOver();   
                }                
            }
            //Training mode
            else if (gameManager.gameMode == (int)GameManager.GameMode.Training)
            {
                if (isInBossMode)
                {
                    gameManager.soundManager.PlayBossHitSound();     
                }
                else
                {
                    PlayTrainingDieSound();
                }

                // E.g. a score of 47 with internalCounter 7 returns to 40, undoing the points from
                // this attempt before the level restarts.
                gameManager.SetScore(gameManager.score - internalCounter, true);
                internalCounter = 0;

                gameManager.UpdateProgressBar(internalCounter, changeObstacleNumber, false);
                levels[levelIndex].GetComponent<LevelController>().BackToStartPosition();

                livesLostInCurrentLevel++;

                // After five losses a skip button is offered, but not from index 49 onward.
                if (livesLostInCurrentLevel >= 5 && levelIndex < 49)
                {
                    gameManager.ShowChangeLevelButton();
                }

                // Every 15th loss preloads an interstitial, and every 30th also shows one without
                // the time gate. For example, losses 15 and 45 only preload, while 30 and 60
                // preload and then show.
                if (livesLostInCurrentLevel > 0)
                {
                    if (livesLostInCurrentLevel % 15 == 0)
                    {
                        gameManager.adsManager.GetComponent<AdsManager>().LoadInterstitialVideo();
                    }

                    if (livesLostInCurrentLevel % 30 == 0)
                    {
                        ShowInterstitial(false);
                    }
                }
            }
        }
    }

    public void ArcadeGameOver()
    {
        // Sent before Die and the save, so it reports the level the run ended on.
        AE_LevelFailed();

        PlayArcadeDieSound();
        gameManager.PauseMusic();
        gameManager.soundManager.StopCurrentBossSoundscape();
            
        levels[levelIndex].GetComponent<LevelController>().Die();
        // Saving 0 makes the next arcade launch start fresh, since GoToLastSavedLevel resumes only
        // above 0.
        gameManager.SaveLastReachedLevel(0);
            
        // The 2 s delay lets the death and sounds play before the game-over screen.
        Invoke("_ShowGameOverScreen", 2f);              
    }

    public void SkipLevel()
    {
        AE_LevelSkipped();
        LoadNextLevel(false, -1, true);
    }

    //NewIndex = -1 is level is in progress, != -1 when level has been chosen
    public void LoadNextLevel(bool fromBonusMode = false, int newIndex = -1, bool fromLevelSkipped = false)
    {
        // Leaving a boss level outside bonus mode does not change levelIndex. It writes the unlock
        // prefs at the popup bosses, saves levelIndex + 1, and hands off to BossDefeated. The
        // bonus phase later calls back here with fromBonusMode true, which takes the else branch
        // and advances.
        if (!fromBonusMode && levels[levelIndex].GetComponent<LevelController>().levelType == LevelController.LevelType.Boss)
        {
            if (levelIndex == indexShowPopup1)
            {
                AE_Unlocked("shop");
                PlayerPrefs.SetInt("shop", 1);
            }

            if (levelIndex == indexShowPopup2)
            {
                AE_Unlocked("arcade_mode");
                PlayerPrefs.SetInt("arcadeMode", 1);
            }

            // E.g. beating boss 9 saves 10, so a resume starts after the bonus phase.
            gameManager.SaveLastReachedLevel(levelIndex + 1);

            if (levelIndex == 49)
            {
                BossDefeated(false);
            }
            else
            {
                BossDefeated(true);
            }
        }
        else
        {
            // The current level is found by index, so it must be switched off before levelIndex
            // changes.
            DisableCurrentLevel();
           
            if(newIndex != -1)
            {
                levelIndex = newIndex;
            }
            else
            {
                AE_LevelPassed();
                levelIndex++;
            }

            // The score is rebuilt from the index rather than accumulated, so skipped or chosen
            // levels still get a consistent score.
            gameManager.SetScore(levelIndex * changeObstacleNumber, false);
            gameManager.SaveLastReachedLevel(levelIndex);
           
            // After a bonus phase, the first matching popup wins, e.g. training with the shop
            // locked at levelIndex 5. When a popup is scheduled, this method does not schedule
            // _LoadLevel.
            if (fromBonusMode)
            {
                BonusModeEnded();

                if(gameManager.gameMode == (int)GameManager.GameMode.Training && isShopUnlocked == 0 && levelIndex == indexShowPopup1 + 1)
                {
                    Invoke("ShowUnlockCanvas1", 1f);   
                }
                else if (gameManager.gameMode == (int)GameManager.GameMode.Training && isArcadeModeUnlocked == 0 && levelIndex == indexShowPopup2 + 1)
                {
                    Invoke("ShowUnlockCanvas2", 1f);
                }
                else if(PlayerPrefs.HasKey("rateUsPopupShown") == false && gameManager.gameMode == (int)GameManager.GameMode.Training && levelIndex == indexShowPopup3 + 1)
                {
                    Invoke("ShowUnlockCanvas3", 1f);
                }
                else if (PlayerPrefs.HasKey("rateUsPopupShown2") == false && gameManager.gameMode == (int)GameManager.GameMode.Training && levelIndex == indexShowPopup4 + 1)
                {
                    Invoke("ShowUnlockCanvas4", 1f);
                }
                else
                {
                    Invoke("_LoadLevel", 3f);   
                }
            }
            else if (levels[levelIndex].GetComponent<LevelController>().levelType == LevelController.LevelType.Boss)
            {
                StartBossMode();
                Invoke("_StartBossMode", 2.5f);
            }
            else
            {
                _LoadLevel();
            }    

            // Skips never trigger an interstitial; other advances go through the timed check.
            if(fromLevelSkipped == false)
            {
                ShowInterstitial(true);   
            }       

            // Reset after the branches, so the new level starts with an empty progress bar and
            // loss count.
            internalCounter = 0;
            livesLostInCurrentLevel = 0;

            gameManager.UpdateProgressBar(internalCounter, changeObstacleNumber, true);
            gameManager.HideChangeLevelButton(false);
        }
    }

    public void StartBossMode()
    {
        backgroundMusicManager.FadeOutMusic();

        PlaySwitchOffSound();

        bossEye.SetActive(true);
        bossEye.GetComponent<BossEye>().MakeEyeVisible();

        bossFloorLine.SetActive(true);
        floorSprite.enabled = false;

        gameManager.SetupBossBackground();
        sfxManager.ShowBossFX();

        // Also set again in _StartBossMode when the delayed load runs.
        isInBossMode = true;
    }

    void _StartBossMode()
    {      
        isInBossMode = true;

        bossEye.GetComponent<BossEye>().OpenEye(2f);

        _LoadLevel();
    }

    /// <summary>
    /// loadBonusMode false is used after the last boss: the eye explodes and every level is
    /// switched off, with no bonus phase and no level loaded here.
    /// </summary>
    public void BossDefeated(bool loadBonusMode = true)
    {       
        bossEye.GetComponent<BossEye>().CloseEye();

        if (gameManager.gameMode == (int)GameManager.GameMode.Training)
        {
            gameManager.CheckAchievements("jumps_training", gameManager.score);
        }
            
        backgroundMusicManager.FadeOutMusic();

        isInBossMode = false;

        if (loadBonusMode)
        {
            bossFloorLine.SetActive(false);
            floorSprite.enabled = true;

            gameManager.SetupBackgrounds();

            StartBonusMode();
        }
        else
        {
            bossEye.GetComponent<BossEye>().Explode();
            _DisableAllLevels();
        }        
    }

    public void LoadEnding()
    {
        AE_LevelPassed();

        bossFloorLine.SetActive(false);
        floorSprite.enabled = true;

        gameManager.SetupBackgrounds();

        // Requires levels to hold at least 51 children, index 50 being the ending.
        levelIndex = 50;
        _LoadLevel();
        backgroundMusicManager.PlayEndMusic();
    }

    public void StartBonusMode()
    {     
        PlaySwitchOnSound();

        // All levels stay off during the bonus phase; the text follows at 1 s and the coins at 2.5
        // s.
        _DisableAllLevels();

        isInBonusMode = true;

        bossEye.SetActive(false);

        Invoke("_ShowBonusModeText", 1f);
        Invoke("_StartBonusMode", 2.5f);            
    }

    void _ShowBonusModeText()
    {
        sfxManager.ShowBonusFX();
        backgroundMusicManager.PlayBonusMusic();

        gameManager.ShowBossDefeatedText();     
    }

    void _StartBonusMode()
    {        
        bonusManager.SpawnGroupOfCoins();
      
        // The counters are zeroed when the coins spawn, 2.5 s after bonus mode starts.
        bonusCoinsDisappeared = 0;
        bonusCoinsCollected = 0;     
    }

    public void BonusModeEnded()
    {
        backgroundMusicManager.StopBonusMusic();

        PlayGoodVoiceSound();
       
        gameManager.ShowBonusCompletedText();

        isInBonusMode = false;    

        Invoke("_ReplayBackgroundMusic", 1.5f);   
    }

    void ShowUnlockCanvas1()
    {
        isShopUnlocked = 1;
        gameManager.ShowUnlockCanvas1();
    }

    void ShowUnlockCanvas2()
    {
        isArcadeModeUnlocked = 1;
        gameManager.ShowUnlockCanvas2();
    }

    void ShowUnlockCanvas3()
    {
        PlayerPrefs.SetInt("rateUsPopupShown", 1);
        gameManager.ShowUnlockCanvas3();
    }

    void ShowUnlockCanvas4()
    {
        PlayerPrefs.SetInt("rateUsPopupShown2", 1);
        gameManager.ShowUnlockCanvas4();
    }

    public void _ReplayBackgroundMusic()
    {
        // Even indexes start the next track; odd ones resume the current track and its effects.
        // E.g. after the bonus for boss 4, levelIndex 5 resumes.
        if (levelIndex % 2 == 0)
        {
            backgroundMusicManager.StartNextTrack(false);
        }
        else
        {
            backgroundMusicManager.ResumeCurrentTrack();         
            sfxManager.ShowCurrentFX();
        }
    }

    public void ToggleBackgroundSFX()
    {
        sfxManager.gameObject.SetActive(!sfxManager.gameObject.activeInHierarchy);
    }

    public bool AreAllCoinsCollectedOrDisappeared()
    {
        // True only on exact equality, so a sum that overshoots bonusCoinsToCollect never ends the
        // phase.
        if (bonusCoinsDisappeared + bonusCoinsCollected == bonusCoinsToCollect)
        {
            return true;
        }

        return false;
    }

    public void EndBonusMode()
    {
        // The isInBonusMode guard makes repeated calls harmless. Counters and coins are cleared
        // before LoadNextLevel(true) advances the level.
        if (isInBonusMode)
        {
            bonusCoinsDisappeared = 0;
            bonusCoinsCollected = 0;
            bonusCoinsToCollect = 0;

            isInBonusMode = false;

            bonusManager.RemoveAllCoins();
       
            LoadNextLevel(true);
        }
    }

    #region Misc
    //BossEye
    public void UpdateBossEye()
    {
        if (isInBossMode)
        {
            // The eye grows with obstacles passed in the current boss attempt.
            bossEye.GetComponent<BossEye>().UpdateSize(internalCounter);
        }
    }

    #endregion

    #region Sounds

    public void PlayBossMusic()
    {
        backgroundMusicManager.PlayBossMusic();
    }

    public void PlayTrainingDieSound()
    {
        gameManager.soundManager.PlayTrainingCollisionSound();
    }

    public void PlayArcadeDieSound()
    {
    }

    public void PlayBossAppearSound()
    {
        // Lets this sound be requested before Start has assigned gameManager.
        if (gameManager == null)
        {
            gameManager = FindObjectOfType<GameManager>();
        }

        if (gameManager.isGameStarted)
        {
            gameManager.soundManager.PlayBossAppearSound(1f, 1f);
        }
    }

    public void PlayBossSound()
    {
        if (gameManager.isGameStarted)
        {
            gameManager.soundManager.PlayBossWheelSound();
        }
    }

    public void PlaySwitchOnSound()
    {
        gameManager.soundManager.PlayBossSwitchOnSound();
    }

    public void PlaySwitchOffSound()
    {
        gameManager.soundManager.PlayBossSwitchOffSound();
    }

    public void PlayGoodVoiceSound()
    {
        gameManager.soundManager.PlayBonusModeEndedSound();
    }

    #endregion

    void _ShowGameOverScreen()
    {
        gameManager.soundManager.PlayGUISound2();
        gameManager.ArcadeGameOver();
    }

    public void DisableCurrentLevel()
    {
        levels[levelIndex].SetActive(false);
    }

    public void _LoadLevel()
    {
        _DisableAllLevels();
        // Disabling everything first guarantees only this level is active, whatever state the
        // bonus or boss flow left behind.
        levels[levelIndex].SetActive(true);

        // Restarts the timer behind the time_since_when_level_started analytics value.
        timeLevelStart = Time.time;
    }

    void _SetupLevels()
    {
        categorizedLevelIndexes = new int[6];
      
		// Every child is activated once before the levels are collected and switched off again.
		foreach(Transform t in levelsContainer.transform)
		{
			t.gameObject.SetActive(true);
		}

        categorizedLevels = new GameObject[6, numberOfLevels];
        // The level array length comes from the container's children at startup, so levels added
        // later are not included.
        numberOfLevels = levelsContainer.transform.childCount;
        levels = new GameObject[numberOfLevels];

        for (int i = 0; i < numberOfLevels; i++)
        {
            levels[i] = levelsContainer.transform.GetChild(i).gameObject;
        }

        _DisableAllLevels();
    }

    void _DisableAllLevels()
    {
        for (int i = 0; i < numberOfLevels; i++)
        {
            levels[i].SetActive(false);
        }
    }

    void _UpdateProgressBar(bool reset)
    {        
        gameManager.UpdateProgressBar(internalCounter, changeObstacleNumber, reset);
    }

    #region Ads

    public void ShowInterstitial(bool checkTime = true)
    {
        float currentTime = Time.time;
        float difference = currentTime - lastInterstitialAdTime;

        // Interstitials start only after index 5. With checkTime, one is shown only if more than
        // 60 s have passed since the last; otherwise one is just preloaded.
        if(levelIndex > 5)
        {
            if (checkTime)
            {
                if (difference > secondsForNextInterstitial)
                {
                    gameManager.adsManager.GetComponent<AdsManager>().ShowInterstitialVideo();
                    lastInterstitialAdTime = Time.time;
                }
                else
                {
                    gameManager.adsManager.GetComponent<AdsManager>().LoadInterstitialVideo();
                }
            }
            else
            {
                // Untimed shows still restart the clock, which delays the next timed one.
                gameManager.adsManager.GetComponent<AdsManager>().ShowInterstitialVideo();
                lastInterstitialAdTime = Time.time;
            }
        }        
    }

    #endregion

    #region Analytics

    private string GetGameModeString()
    {
        if (gameManager.gameMode == (int)GameManager.GameMode.Arcade)
        {
            return "arcade";
        }
        else if (gameManager.gameMode == (int)GameManager.GameMode.Training)
        {
            return "training";
        }
        else
        {
            // An unknown mode yields event names that start with an underscore, such as
            // "_mode_started".
            return string.Empty;
        }
    }   

    public float TimeSinceWhenGameStarted()
    {
        return Time.time - timeGameStart;
    }

    public float TimeSinceWhenLevelStarted()
    {
        return Time.time - timeLevelStart;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            AE_ApplicationPaused();
        }
    }

    void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus)
        {
            AE_ApplicationFocusOff();
        }
        else
        {
            AE_ApplicationFocusOn();
        }
    }

    void AE_GameStarted()
    {
        string eventName = GetGameModeString() + "_mode_started";

        AnalyticsEvent.Custom(eventName);       
    }

    void AE_GameResumed()
    {
        string eventName = GetGameModeString() + "_mode_resumed";

        AnalyticsEvent.Custom(eventName);
    }

    void AE_LevelPassed()
    {
        string eventName = GetGameModeString() + "_level_passed";

        Dictionary<string, object> eventData = new Dictionary<string, object>();

        eventData.Add("level", levelIndex);
        eventData.Add("tries", livesLostInCurrentLevel);
        eventData.Add("time_since_when_game_started", TimeSinceWhenGameStarted());
        eventData.Add("time_since_when_level_started", TimeSinceWhenLevelStarted());

        AnalyticsEvent.Custom(eventName, eventData);
    }

    void AE_LevelFailed()
    {
        string eventName = GetGameModeString() + "_level_failed";

        Dictionary<string, object> eventData = new Dictionary<string, object>();

        eventData.Add("level", levelIndex);
        eventData.Add("tries", livesLostInCurrentLevel);
        eventData.Add("time_since_when_game_started", TimeSinceWhenGameStarted());
        eventData.Add("time_since_when_level_started", TimeSinceWhenLevelStarted());

        AnalyticsEvent.Custom(eventName, eventData);
    }

    void AE_LevelSkipped()
    {
        string eventName = GetGameModeString() + "_level_skipped";

        Dictionary<string, object> eventData = new Dictionary<string, object>();

        // Sent before the skip advances levelIndex, so levelIndex is the skipped level, as in the
        // passed and failed events.
        eventData.Add("level", levelIndex);
        eventData.Add("tries", livesLostInCurrentLevel);
        eventData.Add("time_since_when_game_started", TimeSinceWhenGameStarted());
        eventData.Add("time_since_when_level_started", TimeSinceWhenLevelStarted());

        AnalyticsEvent.Custom(eventName, eventData);
    }

    void AE_LevelChosen()
    {
        string eventName = GetGameModeString() + "_level_chosen";

        Dictionary<string, object> eventData = new Dictionary<string, object>();
        // Reports one less than the loaded index.
        eventData.Add("level", levelIndex - 1);

        AnalyticsEvent.Custom(eventName, eventData);
    }

    void AE_Unlocked(string str)
    {
        string eventName = "unlocked_" + str;
        AnalyticsEvent.Custom(eventName);
    }


    //Misc
    void AE_ApplicationPaused()
    {
        string eventName = "application_paused";

        Dictionary<string, object> eventData = new Dictionary<string, object>();

        eventData.Add("level", levelIndex);
        eventData.Add("tries", livesLostInCurrentLevel);
        eventData.Add("time_since_when_game_started", TimeSinceWhenGameStarted());
        eventData.Add("time_since_when_level_started", TimeSinceWhenLevelStarted());

        AnalyticsEvent.Custom(eventName, eventData);
    }

    void AE_ApplicationFocusOff()
    {
        string eventName = "application_focused_false";

        Dictionary<string, object> eventData = new Dictionary<string, object>();

        eventData.Add("level", levelIndex);
        eventData.Add("tries", livesLostInCurrentLevel);
        eventData.Add("time_since_when_game_started", TimeSinceWhenGameStarted());
        eventData.Add("time_since_when_level_started", TimeSinceWhenLevelStarted());

        AnalyticsEvent.Custom(eventName, eventData);

    }

    void AE_ApplicationFocusOn()
    {
        string eventName = "application_focused_on";

        Dictionary<string, object> eventData = new Dictionary<string, object>();

        eventData.Add("level", levelIndex);
        eventData.Add("tries", livesLostInCurrentLevel);

        AnalyticsEvent.Custom(eventName, eventData);

    }

    #endregion
}
