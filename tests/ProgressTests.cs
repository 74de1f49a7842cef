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

        Start();
        Do("wait 1");

        Assert.Equal("Title", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(70, Gm.playerSavedData.coins);
        Assert.Contains(2, Gm.playerSavedData.boughtSkins);
        Assert.Equal(7, Gm.playerSavedData.maxLevelTrainingReached);
        Assert.Contains("CoinsTextTitle: 70", ScreenText);
    }
}
