/*
 * Exercises the options, achievements, credits and data-reset flows from the title screen. Each
 * test drives the game with text commands through Do or with direct GameManager calls. It then
 * reads the results back from ScreenText, PlayerPrefs, the saved player data or components on
 * scene objects.
 */
using UnityEngine;
using Xunit;

public class OptionsTests : GameTest
{
    [Fact]
    public void AchievementCompletesOnceWithAPopupAndCollectingPaysItsCoins()
    {
        GameManager gm = StartAtTitle();
        // Reporting 12 arcade jumps crosses the 10-jump threshold of achievement 2 only, so
        // achievements 0 and 3 stay incomplete.
        gm.CheckAchievements("jumps_arcade", 12);
        Assert.Contains("[AchievementsPopupsCanvas]", ScreenText);
        Assert.Contains("Text: Arcade: 10 jumps", ScreenText);
        Assert.True(gm.IsAchievementCompleted(2));
        Assert.False(gm.IsAchievementCompleted(3));
        Assert.False(gm.IsAchievementCompleted(0));
        // Three seconds later the completion popup canvas must be gone from the screen.
        Do("wait 3");
        Assert.DoesNotContain("AchievementsPopupsCanvas", ScreenText);
        // A higher count of 50 must not record anything again, so the completed list still holds a
        // single entry.
        gm.CheckAchievements("jumps_arcade", 50);
        Assert.Single(gm.playerSavedData.completedAchievements);

        Do("click AchievementsButton");
        Do("wait 0.1");
        Assert.Contains("Achievement_2: Arcade: 10 jumps (20 coins): completed", ScreenText);
        // Achievement 3 is not completed, so its collect button is rendered disabled.
        Assert.Contains("<CollectButton_3> (off)", ScreenText);
        // Collecting pays the 20 coins shown in the label and moves the entry from completed to
        // collected.
        Do("click CollectButton_2");
        Do("wait 0.1");
        Assert.Equal(20, gm.playerSavedData.coins);
        Assert.Contains("Achievement_2: Arcade: 10 jumps (20 coins): collected", ScreenText);
        // A second click on the same button is refused and the total stays at 20, so the reward is
        // paid once.
        Assert.False(Host.FindButton("CollectButton_2").Click());
        Assert.Equal(20, gm.playerSavedData.coins);
    }

    [Fact]
    public void MusicAndSoundTogglesAreSavedSwapTheirSpritesAndMute()
    {
        GameManager gm = StartAtTitle();
        Do("click OptionsButton");
        // Opening the options menu must be the last analytics event sent.
        Assert.Equal("open_menu_options", UnityEngine.Analytics.AnalyticsEvent.Sent[^1]);
        // The toggle's sprite sits on the button's first child, so the swap is read from there.
        UnityEngine.UI.Image music = GameObject.Find("MusicButton").transform.GetChild(0).GetComponent<UnityEngine.UI.Image>();
        Assert.Equal("Sprites/UI/MusicOnButton", music.sprite.name);
        Do("click MusicButton");
        Assert.Equal(0, PlayerPrefs.GetInt("MusicOn"));
        Assert.Equal("Sprites/UI/MusicOffButton", music.sprite.name);
        // Turning music off also silences the title music that is already playing.
        Assert.Equal(0, GameObject.Find("TitleMusic").GetComponent<AudioSource>().volume);

        // Index 3 of the manager's audio sources is the jump sound's source; the same index is
        // checked again after the restart.
        AudioSource jump = gm.GetComponents<AudioSource>()[3];
        Do("click SoundsButton");
        Assert.Equal(0, PlayerPrefs.GetInt("SoundsOn"));
        gm.soundManager.PlayJumpSound();
        Assert.False(jump.isPlaying);
        gm.soundManager.PlayLaserLandscapeSound();
        gm.soundManager.PlaySpikyWallsSound();
        // With sounds off, neither the laser source at index 32 nor the spiky-walls source at
        // index 34 may start.
        Assert.False(gm.GetComponents<AudioSource>()[32].isPlaying || gm.GetComponents<AudioSource>()[34].isPlaying);

        // Restarting checks that both muted settings are read back from PlayerPrefs once a level
        // starts.
        Start();
        Do("click PlayButton");
        Do("wait 2");
        // The level's background music, the first child of the koreographs container, starts at
        // volume zero.
        Assert.Equal(0, Gameplay.backgroundMusicManager.koreographsContainer.transform.GetChild(0).GetComponent<AudioSource>().volume);
        Do("key Space");
        Assert.Equal(0, Gm.GetComponents<AudioSource>()[3].timesPlayed);
    }

    [Fact]
    public void DeleteGameDataStartsOverWithTheDefaultSkin()
    {
        // Seeds coins, a bought skin, a reached level and a shop flag, so the reset has something
        // to clear.
        GameManager gm = RestartWith(g => { g.AddCoins(300); g.SetItemAsBought(3, 100); g.SaveLastReachedLevel(8); PlayerPrefs.SetInt("shop", 1); });
        Do("click OptionsButton");
        Do("click DeleteDataButton");
        Assert.Equal(0, gm.playerSavedData.coins);
        Assert.Equal(new[] { 0 }, gm.playerSavedData.boughtSkins);
        // Deleting data removes the shop and terms keys but leaves the sounds setting at 1.
        Assert.False(PlayerPrefs.HasKey("shop"));
        Assert.False(PlayerPrefs.HasKey("tos_accepted"));
        Assert.Equal(1, PlayerPrefs.GetInt("SoundsOn"));
        // The file is reloaded to confirm that the reset was persisted and not only held in
        // memory.
        PlayerData saved = Persistency.Load();
        Assert.Equal(0, saved.maxLevelTrainingReached);
        Assert.Equal(new[] { 0 }, saved.boughtSkins);
        Do("wait 1");
        Assert.Contains("CoinsTextTitle: 0", ScreenText);
        Assert.DoesNotContain("<ShopButton>", ScreenText);
    }

    [Fact]
    public void CreditsPurchasesLinksAndRateUs()
    {
        StartAtTitle();
        Do("click OptionsButton");
        Do("click CreditsButton");
        UnityEngine.UI.ScrollRect scroll = GameObject.Find("CreditsCanvas").GetComponent<UnityEngine.UI.ScrollRect>();
        Assert.Contains("[CreditsCanvas]", ScreenText);
        // Scrolls the credits part way so that reopening can be checked to reset the position to
        // 0.
        scroll.horizontalNormalizedPosition = 0.7f;
        Do("click BackButton");
        Do("wait 0.5");
        Do("click CreditsButton");
        Assert.Equal(0, scroll.horizontalNormalizedPosition);
        Do("click BackButton");
        Do("wait 0.5");

        // Printed runs both clicks and returns their output, where each opened URL appears as an
        // open url line.
        string opened = Printed("click RateUsButton", "click WebsiteButton");
        Assert.Contains("[open url] market://details?id=", opened);
        Assert.Contains("[open url] https://example.com/", opened);

        // The purchases menu lists the 500 pack button; two Back presses then lead back to the
        // start screen canvas.
        Do("click PurchasesButton");
        Assert.Contains("<Pack500Button>", ScreenText);
        Do("click BackButton");
        Do("wait 0.5");
        Do("click BackButton");
        Do("wait 0.5");
        Assert.Contains("[StartScreenCanvas]", ScreenText);
    }
}
