/*
 * Checks boss levels, the coin round that follows them, the unlock popups and three moving
 * hazards, using practice runs from a saved level. Each test saves a reached level, restarts and
 * enters that level through the chooser. It then lets frames pass with or without automatic jumps
 * and reads the gameplay object's flags and level index. Some tests set gameplay fields and call
 * EndBonusMode directly to jump to a chosen boss. WaitFor plays up to 10 s until its condition
 * holds and then asserts it, so a timeout fails the test.
 */
using UnityEngine;
using Xunit;

public class BossTests : GameTest
{
    [Fact]
    public void BossLevelThenCoinRoundThenTheShopUnlocksAndTheNextLevelLoads()
    {
        GameManager gm = RestartWith(g => g.SaveLastReachedLevel(4));
        PracticeFrom(4);
        Assert.True(Gameplay.isInBossMode);
        Assert.Equal(gm.bossBackgroundColor, gm.mainCamera.backgroundColor);
        Assert.True(Gameplay.bossEye.activeSelf);
        Assert.True(Gameplay.bossFloorLine.activeSelf);
        Assert.True(Gameplay.sfxManager.bossFX.activeSelf);
        Do("wait 2");
        Assert.True(Gameplay.levels[4].activeSelf);
        Assert.True(gm.bossFightText.gameObject.activeSelf);
        Play(4);
        Assert.True(Gameplay.backgroundMusicManager.bossKoreo.GetComponent<AudioSource>().isPlaying);

        // About 9 s after the start the boss level is over and the coin round runs; the training
        // maximum becomes 5 and the shop preference is set.
        Play(5);
        Assert.True(Gameplay.isInBonusMode);
        Assert.False(Gameplay.isInBossMode);
        Assert.True(Gameplay.sfxManager.bonusFX.activeSelf);
        Assert.True(Gameplay.backgroundMusicManager.bonusKoreo.activeSelf);
        Assert.Equal(5, gm.playerSavedData.maxLevelTrainingReached);
        Assert.Equal(1, PlayerPrefs.GetInt("shop"));
        Do("wait 2.5");
        // On this first pass the coin round asks for between 16 and 26 coins.
        Assert.InRange(Gameplay.bonusCoinsToCollect, 16, 26);

        // Polls in half-second waits, up to 20 s in all, until the first unlock popup shows; by
        // then the coin round has ended and level 5 is current.
        for (int i = 0; i < 40 && !gm.unlockCanvas1.activeSelf; i++) Do("wait 0.5");
        Assert.False(Gameplay.isInBonusMode);
        Assert.Equal(5, Gameplay.levelIndex);
        Assert.Contains("[UnlockCanvas1]", ScreenText);
        Do("click ContinueButton");
        Do("wait 0.5");
        Assert.True(Gameplay.levels[5].activeSelf);
        Assert.DoesNotContain("UnlockCanvas1", ScreenText);

        Play(30, until: () => Gameplay.levelIndex == 6);
        Do("click PauseButton");
        Do("click ExitButton");
        Do("wait 2");
        // On the second pass through level 4, 13.5 s in, the coin round asks for only 4 to 6
        // coins.
        PracticeFrom(4);
        Play(13.5f);
        Assert.True(Gameplay.isInBonusMode);
        Assert.InRange(Gameplay.bonusCoinsToCollect, 4, 6);
    }

    [Fact]
    public void ABlockOnThePlayersSpotHitsAndPutsTheBlockBossBackToItsStart()
    {
        RestartWith(g => g.SaveLastReachedLevel(4));
        PracticeFrom(4);
        BlockEnemy block = Gameplay.levels[4].GetComponentInChildren<BlockEnemy>(true);
        // Without jumps, a block shown on the player's spot hits, and Play stops at the first life
        // lost.
        Play(10, false, () => Gameplay.livesLostInCurrentLevel > 0);
        Assert.Equal(new Vector3(0, 0.5f, 0), block.transform.position);
        Assert.Equal(new Color(1, 0, 0, 1), block.GetComponent<SpriteRenderer>().color);
        Do("wait 1");
        // One second after the hit the block is back at its first position.
        Assert.Equal(block.positions[0], block.transform.position);
        // With jumps on, the next 3 s pass without another hit and the level stays at 4.
        Play(3);
        Assert.Equal(1, Gameplay.livesLostInCurrentLevel);
        Assert.Equal(4, Gameplay.levelIndex);
    }

    [Fact]
    public void FinalBossExplodesIntoTheEnding()
    {
        RestartWith(g => g.SaveLastReachedLevel(49));
        PracticeFrom(49);
        // Plays in one-second steps, at most 60 of them, while level 49 runs.
        for (int i = 0; i < 60 && Gameplay.levelIndex == 49; i++) Play(1);
        Assert.Equal(50, Gameplay.levelIndex);
        // The final boss leads straight to level 50, with no coin round.
        Assert.False(Gameplay.isInBonusMode);
        Assert.True(Gameplay.levels[50].activeSelf);
        Assert.True(Gameplay.backgroundMusicManager.endKoreo.GetComponent<AudioSource>().isPlaying);
        Assert.True(GameObject.Find("EndSquares").activeInHierarchy);
        Do("key Space");
        Do("wait 0.2");
        Assert.True(GameObject.Find("EndSquare0").transform.position.y > 0.6f);
    }

    [Fact]
    public void UnlockAndRatePopupsFollowTheBossLevelPassed()
    {
        RestartWith(g => g.SaveLastReachedLevel(1));
        PracticeFrom(1);
        (int boss, GameObject popup)[] cases = { (9, Gm.unlockCanvas2), (14, Gm.unlockCanvas3), (39, Gm.unlockCanvas4), (24, null) };
        foreach ((int boss, GameObject popup) in cases)
        {
            Gameplay.DisableCurrentLevel();
            Gameplay.levelIndex = boss;
            // Forcing the coin round on lets EndBonusMode run as it does after that boss's coin
            // round.
            Gameplay.isInBonusMode = true;
            Gameplay.EndBonusMode();
            Do("wait 1.2");
            Assert.Equal(boss + 1, Gameplay.levelIndex);
            foreach (GameObject canvas in new[] { Gm.unlockCanvas1, Gm.unlockCanvas2, Gm.unlockCanvas3, Gm.unlockCanvas4 })
                Assert.Equal(canvas == popup, canvas.activeSelf);
            if (popup != null) Host.FindButton(popup.name + "/ContinueButton").Click();
            else Do("wait 2");
            Do("wait 0.5");
            Assert.True(Gameplay.levels[boss + 1].activeSelf);
        }
        // Both rating preferences are set once all four cases have run.
        Assert.Equal(1, PlayerPrefs.GetInt("rateUsPopupShown"));
        Assert.Equal(1, PlayerPrefs.GetInt("rateUsPopupShown2"));
    }

    [Fact]
    public void BonusCoinsAreCollectedByThePlayerOrDisappearAndThenTheRoundEnds()
    {
        GameManager gm = RestartWith(g => g.SaveLastReachedLevel(4));
        PracticeFrom(4);
        GameplayManager gameplay = Gameplay;
        gameplay.isInBonusMode = true;
        // Two coins are needed; one is placed on each of paths 1 and 2, at the path's first point.
        gameplay.bonusCoinsToCollect = 2;
        Transform paths = gameplay.bonusManager.transform;
        foreach (int path in new[] { 1, 2 })
        {
            GameObject coin = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Coin"), paths.GetChild(path).GetChild(0).position, Quaternion.identity);
            coin.GetComponent<Coin>().Initialize(1, paths.GetChild(path).gameObject, 10f, gm, gameplay);
        }
        int coins = gm.playerSavedData.coins;
        Do("wait 1.5");
        // Within 1.5 s one coin reaches the player and adds one coin to the savings, while the
        // round goes on.
        Assert.Equal(1, gameplay.bonusCoinsCollected);
        Assert.Equal(coins + 1, gm.playerSavedData.coins);
        Assert.True(gameplay.isInBonusMode);
        Do("wait 1");
        // The other coin disappears without being collected, yet the round still ends with nothing
        // left to collect and level 5 loaded.
        Assert.False(gameplay.isInBonusMode);
        Assert.Equal(0, gameplay.bonusCoinsToCollect);
        Assert.Equal(5, gameplay.levelIndex);
    }
}

public class HazardTests : GameTest
{
    static void WaitFor(System.Func<bool> condition, bool jump = true)
    {
        Play(10, jump, condition);
        Assert.True(condition());
    }

    [Fact]
    public void LaserChargesHarmlesslyThenFiresAndAHitPutsItBack()
    {
        RestartWith(g => g.SaveLastReachedLevel(19));
        PracticeFrom(19);
        LaserEnemy laser = Gameplay.levels[19].GetComponentInChildren<LaserEnemy>(true);
        Collider2D beam = laser.GetComponent<Collider2D>();
        // While charging, the beam shows at alpha 0.3 with its collider off, so it cannot hit yet;
        // firing turns the collider on at full alpha.
        WaitFor(() => laser.GetComponent<SpriteRenderer>().color.a == 0.3f);
        Assert.False(beam.enabled);
        Assert.True(beam.isTrigger);
        WaitFor(() => beam.enabled);
        Assert.Equal(1f, laser.GetComponent<SpriteRenderer>().color.a);
        WaitFor(() => Gameplay.livesLostInCurrentLevel > 0);
        // A hit switches the beam off and hides it, and then the charge starts over.
        Assert.False(beam.enabled);
        Assert.Equal(0f, laser.GetComponent<SpriteRenderer>().color.a);
        WaitFor(() => laser.GetComponent<SpriteRenderer>().color.a == 0.3f);
    }

    [Fact]
    public void GrowingEnemyGrowsWhileMovingAndAHitShrinksItBack()
    {
        RestartWith(g => g.SaveLastReachedLevel(9));
        PracticeFrom(9);
        Transform growing = Gameplay.levels[9].GetComponentInChildren<GrowingEnemy>(true).transform;
        WaitFor(() => growing.localScale.x > 1.2f);
        // Jumping is off so the enemy can hit; the hit resets its x scale to 1, and growth starts
        // again.
        WaitFor(() => Gameplay.livesLostInCurrentLevel > 0, false);
        Assert.Equal(1f, growing.localScale.x);
        WaitFor(() => growing.localScale.x > 1.2f);
    }

    [Fact]
    public void RotatingBossTurnsWhileMovingAndAHitTurnsItBack()
    {
        RestartWith(g => g.SaveLastReachedLevel(14));
        PracticeFrom(14);
        Transform boss = Gameplay.levels[14].GetComponentInChildren<RotatingBoss>(true).transform;
        WaitFor(() => boss.localEulerAngles.z > 20);
        WaitFor(() => Gameplay.livesLostInCurrentLevel > 0, false);
        // A hit turns the boss back to z angle 0.
        Assert.Equal(0f, boss.localEulerAngles.z);
    }
}
