using System.Linq;
using UnityEngine;
using Xunit;

public class ArcadeTests : GameTest
{
    GameManager ArcadeTitle(int coins)
    {
        // The coins and preference are set during the first start and take effect in the restart
        // that RestartWith performs.
        GameManager gm = RestartWith(g => { g.AddCoins(coins); PlayerPrefs.SetInt("arcadeMode", 1); });
        Do("click GoToArcadeModeButton");
        return gm;
    }

    void PlayUntilHit()
    {
        // Plays in steps of 0.25 s without jumping, at most 40 of them, so up to 10 s of game time
        // pass before the extra-life offer appears; if it never shows, the callers' asserts fail.
        for (int i = 0; i < 40 && !Gm.arcadeModeExtraLifeCanvas.activeSelf; i++) Play(0.25f, false);
    }

    [Fact]
    public void ArcadeRunCostsCoinsOffersOneExtraLifeAndEndsWithTheBestScoreSubmitted()
    {
        GameManager gm = ArcadeTitle(30);
        Do("click PlayButton");
        Assert.Contains("[ArcadeModeRulesCanvas]", ScreenText);
        Do("click PlayArcadeButton");
        // Entry is charged on start: 30 − 25 = 5.
        Assert.Equal(5, gm.playerSavedData.coins);
        Play(8);
        Assert.Equal("Game", Scene);
        int score = gm.score;
        Assert.True(score > 0);

        PlayUntilHit();
        Assert.Equal(0, Gameplay.arcadeLives);
        Assert.Contains("[ArcadeModeExtraLifeCanvas]", ScreenText);
        Do("click NoThanksButton");
        Do("wait 3");
        string screen = ScreenText;
        Assert.Contains("[GameOverMenuCanvas]", screen);
        Assert.Contains("FinalScoreText: " + score, screen);
        Assert.Equal(score, gm.playerSavedData.arcadeBestScore);
        // The saved arcade level goes back to 0 once the run is over.
        Assert.Equal(0, gm.playerSavedData.lastArcadeLevelReached);
        Assert.True(server.PlayersAt(score) >= 1);
        Assert.Contains("BestScoreText: Best: " + score + ", reached by", screen);
    }

    [Fact]
    public void ArcadeEntryNeedsTwentyFiveCoins()
    {
        GameManager gm = ArcadeTitle(24);
        Do("click PlayButton");
        Assert.Contains("<PlayArcadeButton> (off)", ScreenText);
        // Click gives false while the button is off, and calling StartArcadeMode directly neither
        // leaves Title nor takes coins.
        Assert.False(Host.FindButton("PlayArcadeButton").Click());
        gm.StartArcadeMode();
        Do("wait 2");
        Assert.Equal("Title", Scene);
        Assert.Equal(24, gm.playerSavedData.coins);

        Do("click FreeCoinsButton");
        // The rewarded video adds 25 coins, so 49 coins turn the button on, and paying 25 leaves
        // 24 again; removing carriage returns lets the newline match on any platform.
        Assert.Contains("<PlayArcadeButton>\n", ScreenText.Replace("\r", ""));
        Do("click PlayArcadeButton");
        Assert.Equal(24, gm.playerSavedData.coins);
    }

    [Fact]
    public void ExtraLifeIsOfferedOnceAndAVideoGivesALifeAndTheNextLevel()
    {
        GameManager gm = ArcadeTitle(30);
        Do("click PlayButton");
        Do("click PlayArcadeButton");
        Do("wait 2");
        PlayUntilHit();
        Do("click WatchVideoButton");
        Assert.Equal(1, Gameplay.arcadeLives);
        // The video grants one life and moves on to the next level index.
        Assert.Equal(1, Gameplay.levelIndex);
        Do("wait 1.5");
        Assert.DoesNotContain("ArcadeModeExtraLifeCanvas", ScreenText);

        PlayUntilHit();
        // The second hit brings no offer, so the run goes straight to game over.
        Do("wait 3");
        Assert.Contains("[GameOverMenuCanvas]", ScreenText);
        Assert.False(gm.arcadeModeExtraLifeCanvas.activeSelf);
        Assert.Equal(1, gm.playerSavedData.timesPlayed);
    }

    [Fact]
    public void ContinuePopupResumesTheSavedArcadeLevelWithItsLives()
    {
        GameManager gm = ArcadeTitle(30);
        gm.SaveLastReachedLevel(3);
        gm.ChangeArcadeLives(2);
        Do("click PlayButton");
        Assert.Contains("[ConfirmPlayPopup]", ScreenText);
        Do("click ContinueButton");
        Do("wait 2");
        Assert.DoesNotContain("ConfirmPlayPopup", ScreenText);
        Assert.False(Host.Command("click NewGameButton"));
        Assert.Equal(3, Gameplay.levelIndex);
        Assert.Equal(2, Gameplay.arcadeLives);
        // Continuing charges no entry fee, so the coins stay at 30.
        Assert.Equal(30, gm.playerSavedData.coins);
    }

    [Fact]
    public void ArcadeDeathShattersThePlayer()
    {
        ArcadeTitle(30);
        Do("click PlayButton");
        Do("click PlayArcadeButton");
        Do("wait 2");
        PlayUntilHit();
        Do("click NoThanksButton");
        PlayerController player = Object.FindObjectOfType<PlayerController>();
        Assert.False(player.GetComponent<BoxCollider2D>().enabled);
        Assert.False(player.transform.Find("Sprite").GetComponent<SpriteRenderer>().enabled);
        Rigidbody2D[] pieces = Object.FindObjectsOfType<Rigidbody2D>().Where(b => b.name.Contains("fragment")).ToArray();
        // Death disables the player's collider and sprite and spawns 20 pieces whose names contain
        // "fragment"; after 0.2 s each piece moves faster than 1 and has no parent.
        Assert.Equal(20, pieces.Length);
        Vector3 before = pieces[0].transform.position;
        Do("wait 0.2");
        Assert.True(pieces.All(p => p.velocity.magnitude > 1 && p.transform.parent == null));
        Assert.NotEqual(before, pieces[0].transform.position);
    }
}
