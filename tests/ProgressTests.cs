/*
 * Checks that progress written through GameManager reaches the save file and survives a restart,
 * and how UpdateSavedData counts plays and keeps best scores. Persistency.Load reads the stored
 * data back apart from the in-memory copy.
 */
using UnityEngine;
using Xunit;

public class ProgressTests : GameTest
{
    [Fact]
    public void SavedProgressSurvivesARestart()
    {
        GameManager gm = StartAtTitle();
        gm.AddCoins(120);
        gm.SetItemAsBought(2, 50);
        gm.SaveLastReachedLevel(7);

        // Restarting reloads the saved data into a new session.
        Start();
        Do("wait 1");

        Assert.Equal("Title", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // Buying skin 2 for 50 out of 120 coins leaves 70.
        Assert.Equal(70, Gm.playerSavedData.coins);
        Assert.Contains(2, Gm.playerSavedData.boughtSkins);
        Assert.Equal(7, Gm.playerSavedData.maxLevelTrainingReached);
        Assert.Contains("CoinsTextTitle: 70", ScreenText);
    }
}

public class SaveFileTests : GameTest
{
    [Fact]
    public void NoSaveFileYetGivesNewDataWithTheDefaultSkin()
    {
        GameManager gm = StartAtTitle();
        // A fresh start has not written playerData.json yet, but defaults are already in memory.
        Assert.False(System.IO.File.Exists(System.IO.Path.Combine(dataFolder, "playerData.json")));
        Assert.Equal(new[] { 0 }, gm.playerSavedData.boughtSkins);
        Assert.Equal(0, gm.playerSavedData.equippedSkin);
        Assert.Empty(gm.playerSavedData.completedAchievements);
        gm.UpdateSavedData();
        // One UpdateSavedData call counts one play and writes the file.
        Assert.Equal(1, Persistency.Load().timesPlayed);
    }

    [Fact]
    public void BestScoresAreKeptOnlyWhenBeaten()
    {
        GameManager gm = StartAtTitle();
        gm.gameMode = (int)GameManager.GameMode.Arcade;
        gm.score = 30;
        gm.UpdateSavedData();
        // A lower later score leaves the arcade best at 30.
        gm.score = 20;
        gm.UpdateSavedData();
        Assert.Equal(30, Persistency.Load().arcadeBestScore);
        // Best scores are kept per mode, so the training best takes 20 even though arcade holds
        // 30.
        gm.gameMode = (int)GameManager.GameMode.Training;
        gm.UpdateSavedData();
        Assert.Equal(20, Persistency.Load().trainingBestScore);
        Assert.Equal(20, Persistency.Load().trainingLastScore);
        // Three UpdateSavedData calls give three plays.
        Assert.Equal(3, Persistency.Load().timesPlayed);
    }
}
