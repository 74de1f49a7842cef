using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class WorldTests : GameTest
{
    [Fact]
    public void TextsComeFromTheMachinesLanguageWithEnglishForOthers()
    {
        // LANG is process-wide, so it is restored in finally, and currentLanguage is cleared so
        // the next start detects the language again.
        string lang = Environment.GetEnvironmentVariable("LANG");
        try
        {
            Environment.SetEnvironmentVariable("LANG", "it_IT.UTF-8");
            Localization.currentLanguage = null;
            StartAtTitle();
            Assert.Equal("Italian", Localization.currentLanguage);
            Assert.Contains("TitleText: QUADRATO", ScreenText);

            // German has no texts of its own, so English is used.
            Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
            Localization.currentLanguage = null;
            Start();
            Assert.Equal("English", Localization.currentLanguage);
            Assert.Contains("TitleText: SQUARE", ScreenText);
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", lang);
            Localization.currentLanguage = null;
        }
    }

    [Fact]
    public void EachTenLevelsHaveTheirTrackAndBeatsMoveThePlayerAndTheEffects()
    {
        // Level 12 lies in the second block of ten, so track child 1 plays and child 0 is
        // inactive.
        RestartWith(g => g.SaveLastReachedLevel(12));
        PracticeFrom(12);
        BackgroundMusicManager music = Gameplay.backgroundMusicManager;
        Transform tracks = music.koreographsContainer.transform;
        Assert.True(tracks.GetChild(1).GetComponent<AudioSource>().isPlaying);
        Assert.False(tracks.GetChild(0).gameObject.activeSelf);
        Assert.True(Gameplay.sfxManager.tracksContainer.transform.GetChild(1).gameObject.activeSelf);

        Transform effect = Gameplay.sfxManager.tracksContainer.transform.GetChild(1).GetChild(0);
        Animator dance = Gameplay.player.transform.Find("Sprite").GetComponent<Animator>();
        Do("wait 1.5");
        Assert.StartsWith("PlayerDance", dance.currentState);
        // On the beat the level's line is partly faded rather than fully shown or hidden.
        Assert.InRange(Gameplay.levels[12].GetComponentInChildren<LineRenderer>(true).material.color.a, 0.01f, 0.9f);
        Assert.NotEqual(0, effect.localEulerAngles.z);
        string screen = ScreenText;
        Assert.Contains("music Track1 (volume ", screen);
        Assert.Contains("effects TrackFX1\n", screen);
        Assert.Contains("player animation PlayerDance", screen);
        Assert.Contains("camera background " + Gm.practiceModeBackgroundColor, screen);

        // G switches the effects to TrackFX2 while the same music track keeps playing.
        Do("key G");
        Assert.True(Gameplay.sfxManager.tracksContainer.transform.GetChild(2).gameObject.activeSelf);
        Assert.Contains("effects TrackFX2\n", ScreenText);
        Assert.True(tracks.GetChild(1).GetComponent<AudioSource>().isPlaying);

        // The fade takes between 0.5 and 1.5 seconds: the volume is partway down at 0.5 s, and the
        // track has stopped by 1.5 s.
        music.FadeOutMusic();
        Do("wait 0.5");
        Assert.InRange(tracks.GetChild(1).GetComponent<AudioSource>().volume, 0.01f, 0.99f);
        Do("wait 1");
        Assert.False(tracks.GetChild(1).GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void ReloadUnlockEverythingPreloadAndKeptObjects()
    {
        GameManager gm = StartAtTitle();
        // EditorNotes is removed at start, and the Hint disappears within 5 seconds.
        Assert.Null(GameObject.Find("EditorNotes"));
        Assert.NotNull(GameObject.Find("Hint"));
        Do("wait 5");
        Assert.Null(GameObject.Find("Hint"));

        Do("click OptionsButton");
        Do("click UnlockEverythingButton");
        // Unlock everything sets 1256 coins, six skins and level 49.
        Assert.Equal(1256, gm.playerSavedData.coins);
        Assert.Equal(6, gm.playerSavedData.boughtSkins.Count);
        Assert.Equal(49, gm.playerSavedData.maxLevelTrainingReached);
        Do("wait 0.5");
        Assert.Equal("Title", Scene);
        // The same GameManager survives the scene reload.
        Assert.Same(gm, Gm);
        Start();
        Do("wait 1");
        Assert.Contains("<ShopButton>", ScreenText);
        Assert.NotNull(Host.FindButton("GoToArcadeModeButton"));

        PracticeFrom(7);
        GameObject level = Gameplay.levels[7];
        Do("key R");
        Do("wait 1");
        Assert.Equal("Game", Scene);
        // Unity's bool conversion is false for a destroyed object, so R rebuilds the level while
        // keeping index 7.
        Assert.False(level);
        Assert.Equal(7, Gameplay.levelIndex);

        // Loading Title directly skips the preload, yet a GameManager still appears.
        EngineLoop.Reset(dataFolder);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Title");
        EngineLoop.Run(0.2f);
        Assert.Equal("Title", Scene);
        Assert.NotNull(GameObject.Find("GameManager"));
        // The Title scene's own scripts fail once without a GameManager before the preload, as in the engine.
        EngineLoop.scriptErrors.Clear();
    }

    [Fact]
    public void MenusAnimateTextsBlinkAndThingsTurn()
    {
        GameManager gm = StartAtTitle();
        Assert.False(GameObject.Find("StartScreenCanvas").transform.Find("PublisherLogo").gameObject.activeSelf);
        Transform coinIcon = GameObject.Find("CoinIcon").transform;
        float angle = coinIcon.localEulerAngles.z;
        Do("click OptionsButton");
        Transform options = gm.optionsMenuCanvas.transform;
        Assert.InRange(options.localScale.x, 0.01f, 0.99f);
        Do("wait 0.5");
        Assert.Equal(1f, options.localScale.x);
        Do("click BackButton");
        Do("wait 0.5");
        Assert.NotEqual(angle, coinIcon.localEulerAngles.z);
        Do("click OptionsButton");
        Do("click BackButton");
        Do("wait 0.5");
        Assert.False(gm.optionsMenuCanvas.activeSelf);
        Assert.NotEqual(0, GameObject.Find("Sfx0").transform.localEulerAngles.z);

        gm.SaveLastReachedLevel(4);
        Do("click PlayButton");
        // The fade starts only when a level is chosen, not when the chooser opens.
        Assert.True(Gm.transitionRect.GetComponent<Animator>().GetBool("Fade") == false);
        Do("wait 0.5");
        Do("click ChooseLevelButton_4");
        Assert.True(Gm.transitionRect.GetComponent<Animator>().GetBool("Fade"));
        Do("wait 4.5");
        // The boss text blinks, so its enabled state differs one second later.
        UnityEngine.UI.Text bossText = Gm.bossFightText;
        bool shown = bossText.enabled;
        Do("wait 1");
        Assert.NotEqual(shown, bossText.enabled);
        Assert.Equal(12f, Camera.main.orthographicSize);
        Do("wait 3");
        Assert.Equal(0f, GameObject.Find("BossTutorialText").GetComponent<SpriteRenderer>().color.a);
    }

    [Fact]
    public void AnalyticsAndAttributionEventsReachTheirStandIns()
    {
        // RestartWith adds two connects to the count read before it.
        int connects = Tenjin.getInstance("YOUR_TENJIN_API_KEY").connects;
        RestartWith(g => g.SaveLastReachedLevel(7));
        Assert.Equal(connects + 2, Tenjin.getInstance("YOUR_TENJIN_API_KEY").connects);
        // Cleared so only events from this run are checked.
        AnalyticsEvent.Sent.Clear();
        PracticeFrom(7);
        Do("key N");
        Gameplay.ShowInterstitial(true);
        Gameplay.ShowInterstitial(false);
        Assert.Contains("training_mode_resumed", AnalyticsEvent.Sent);
        Assert.Contains("training_level_chosen {level: 6}", AnalyticsEvent.Sent);
        Assert.Contains(AnalyticsEvent.Sent, e => e.StartsWith("training_level_skipped {level: 7, tries: 0"));
        Assert.Contains(AnalyticsEvent.Sent, e => e.StartsWith("training_level_passed {level: 7, tries: 0"));
        // The last interstitial call is the one that sends "quit_during_interstitial".
        Assert.Equal("quit_during_interstitial", AnalyticsEvent.Sent.Last());
    }

    [Fact]
    public void SendingTheAppAwayAndBackTellsTheAdsAttributionAndAnalytics()
    {
        StartAtTitle();
        Do("click PlayButton");
        Do("wait 2");
        // Splitting at " {" strips each event's payload, so only the order of the outputs is
        // compared.
        string[] printed = Printed("app pause", "app resume").Split('\n', StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(new[] { "[analytics] application_focused_false", "[ads] application pause True", "[attribution] connect", "[ads] application pause False", "[analytics] application_paused", "[analytics] application_focused_on" },
            printed.Select(line => line.Split(" {")[0]));
        // The paused event carries the current level and the tries.
        Assert.Contains("application_paused {level: 0, tries: 0", printed[4]);
    }
}
