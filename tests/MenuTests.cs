/*
 * Checks the pause menu, level skipping, the video offer and the skin shop through clicks and
 * keys. The results are read from the time scale, level index, saved data and sent analytics
 * events. Some tests first put the game into a state by hand, such as lives lost or a shown skip
 * button.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void PauseFreezesTheGameResumeGoesOnAndExitReturnsToTitle()
    {
        StartAtTitle();
        Do("click PlayButton");
        Do("wait 2");
        Do("key Space");
        Do("wait 3");
        // The first koreograph's audio source stands for the music; pausing must stop it and
        // resuming must start it again.
        AudioSource track = Gameplay.backgroundMusicManager.koreographsContainer.transform.GetChild(0).GetComponent<AudioSource>();
        Vector3 enemy = GameObject.Find("Enemy0").transform.position;
        Do("click PauseButton");
        Assert.Equal(0, Time.timeScale);
        Assert.False(track.isPlaying);
        Do("wait 1");
        Assert.Contains("[PauseMenuCanvas]", ScreenText);
        // A second of waiting while paused leaves the enemy in place, since the time scale is 0.
        Assert.Equal(enemy, GameObject.Find("Enemy0").transform.position);

        Do("click ResumeButton");
        Assert.Equal(1, Time.timeScale);
        Assert.True(track.isPlaying);
        Do("wait 1");
        Assert.DoesNotContain("PauseMenuCanvas", ScreenText);
        Assert.NotEqual(enemy, GameObject.Find("Enemy0").transform.position);

        Do("click PauseButton");
        Do("click ExitButton");
        Do("wait 2");
        Assert.Equal("Title", Scene);
        Assert.False(Gm.isGameStarted);
        Assert.Equal(1, Time.timeScale);
        // [^2] takes the second-to-last sent event.
        Assert.Contains("exit_button {level: 0", AnalyticsEvent.Sent[^2]);
    }

    [Fact]
    public void RewardedVideoSkipsTheLevelAndNSkipsToo()
    {
        RestartWith(g => g.SaveLastReachedLevel(2));
        PracticeFrom(2);
        // Five lost lives are set by hand before the skip button is shown.
        Gameplay.livesLostInCurrentLevel = 5;
        Gm.ShowChangeLevelButton();
        Do("click SkipLevelButton");
        // The video offer pauses the game until it is answered.
        Assert.Equal(0, Time.timeScale);
        Do("click WatchVideoButton");
        Do("wait 0.5");
        Assert.Equal(3, Gameplay.levelIndex);
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain("WatchAdCanvas", ScreenText);
        Assert.DoesNotContain("SkipLevelButton", ScreenText);

        // N also skips a level and raises the training maximum to 4.
        Do("key N");
        Assert.Equal(4, Gameplay.levelIndex);
        Assert.Equal(4, Gm.playerSavedData.maxLevelTrainingReached);
    }

    [Fact]
    public void ClosingTheVideoOfferKeepsTheLevel()
    {
        RestartWith(g => g.SaveLastReachedLevel(3));
        PracticeFrom(3);
        Gm.ShowChangeLevelButton();
        Do("click SkipLevelButton");
        Do("click CloseButton");
        Do("wait 0.5");
        Assert.Equal(3, Gameplay.levelIndex);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Gm.watchAdCanvas.activeSelf);
    }

    [Fact]
    public void ShopBuysWithEnoughCoinsAndEquipsTheSkinThePlayerWears()
    {
        GameManager gm = RestartWith(g => { g.AddCoins(120); PlayerPrefs.SetInt("shop", 1); });
        Do("click ShopButton");
        Assert.Contains("Text: 150", ScreenText);
        // 120 coins are not enough for item 3, so nothing is bought.
        Do("click 3/BuyButton");
        Assert.Equal(120, gm.playerSavedData.coins);
        Assert.DoesNotContain(3, gm.playerSavedData.boughtSkins);

        Do("click 2/BuyButton");
        // Item 2 costs 120 − 20 = 100 coins; it is bought but not yet equipped.
        Assert.Equal(20, gm.playerSavedData.coins);
        Assert.Contains(2, gm.playerSavedData.boughtSkins);
        Assert.Equal(0, gm.playerSavedData.equippedSkin);
        Assert.NotNull(Host.FindButton("2/EquipButton"));

        Do("click 2/EquipButton");
        Assert.Equal(2, gm.playerSavedData.equippedSkin);
        // Equipping costs nothing and shows only skin 2 on the player's sprite.
        Assert.Equal(20, gm.playerSavedData.coins);
        Transform skins = Object.FindObjectOfType<PlayerController>().transform.Find("Sprite/Skins");
        Assert.True(skins.GetChild(2).gameObject.activeSelf);
        Assert.False(skins.GetChild(0).gameObject.activeSelf);
        Do("wait 0.5");
        Assert.DoesNotContain("ShopMenuCanvas", ScreenText);
        Assert.Contains("item_equipped {item_id: 2}", AnalyticsEvent.Sent);
    }

    [Fact]
    public void OwnedItemEquipsFreeAndTheEquippedOneShowsNoButton()
    {
        GameManager gm = RestartWith(g => { g.AddCoins(200); g.SetItemAsBought(4, 150); PlayerPrefs.SetInt("shop", 1); });
        Do("click ShopButton");
        // The default skin 0, owned and equipped, shows neither button.
        Assert.Null(Host.FindButton("0/BuyButton"));
        Assert.Null(Host.FindButton("0/EquipButton"));
        // A second call for an owned item returns "equipped" and takes nothing: 200 − 150 = 50
        // comes from the setup call alone.
        Assert.Equal("equipped", gm.SetItemAsBought(4, 150));
        Assert.Equal(50, gm.playerSavedData.coins);
    }
}
