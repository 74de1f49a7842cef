/*
 * Plays practice levels with simulated key presses and waits to check scoring, hit penalties, the
 * skip button, interstitial pacing and the level chooser. Play advances the run for the given
 * seconds. The runs that pass false are followed by checks on lives lost. Gameplay exposes the
 * level state that the asserts read.
 */
using System.Linq;
using BansheeGz.BGSpline.Components;
using UnityEngine;
using Xunit;

public class PracticeTests : GameTest
{
    /// <summary>
    /// Reads the linear cursor-change component of the current level, searching inactive children
    /// too; the tests compare its Speed against 10.
    /// </summary>
    static BGCcCursorChangeLinear Cursor => Gameplay.levels[Gameplay.levelIndex].GetComponentInChildren<BGCcCursorChangeLinear>(true);

    [Fact]
    public void PracticeRunScoresEachObstacleAndTheTenthEndsTheLevel()
    {
        StartAtTitle();
        Do("click PlayButton");
        Do("wait 2");
        Assert.Equal("Game", Scene);
        Assert.Contains("TutorialText: Tap to jump", ScreenText);
        // Space makes the player rise above 0.6 in y within 0.1 s, and two seconds later it is
        // back at 0.5 with the tutorial gone.
        Do("key Space");
        Do("wait 0.1");
        Assert.True(Gameplay.player.transform.position.y > 0.6f);
        Do("wait 2");
        Assert.DoesNotContain("TutorialText", ScreenText);
        Assert.Equal(0.5f, Gameplay.player.transform.position.y, 2);
        Assert.True(Gameplay.levels[0].activeSelf);

        Play(8);
        int passed = Gameplay.internalCounter;
        // Eight seconds of play passes at least one but fewer than ten obstacles, and each passed
        // obstacle adds one point.
        Assert.InRange(passed, 1, 9);
        Assert.Equal(passed, Gm.score);
        // Progress is the passed count over ten with two decimals, so 3 passed shows progress
        // 0.30.
        Assert.Contains("progress " + (passed / 10f).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), ScreenText);
        Assert.True(Cursor.Speed > 10);

        // Further play clears the tenth obstacle, moving on a level and saving it as the best
        // reached.
        Play(30);
        Assert.True(Gameplay.levelIndex >= 1);
        Assert.True(Gm.score >= 10);
        Assert.Equal(Gameplay.levelIndex, Gm.playerSavedData.maxLevelTrainingReached);
    }

    [Fact]
    public void HitTakesBackTheAttemptsPointsAndRestartsThePath()
    {
        RestartWith(g => g.SaveLastReachedLevel(3));
        // Level 3 starts at 30 points, ten per earlier level, and the attempt adds one per
        // obstacle on top.
        PracticeFrom(3);
        Play(6);
        int passed = Gameplay.internalCounter;
        Assert.True(passed > 0);
        Assert.Equal(30 + passed, Gm.score);

        // A hit takes back only this attempt's points, leaving 30. It also resets the obstacle
        // counter and the cursor speed to 10, and the level stays at 3.
        Play(4, false);
        Assert.Equal(30, Gm.score);
        Assert.Equal(0, Gameplay.internalCounter);
        Assert.True(Gameplay.livesLostInCurrentLevel >= 1);
        Assert.Equal(3, Gameplay.levelIndex);
        Assert.Equal(10, Cursor.Speed);
    }

    [Fact]
    public void SkipButtonShowsAfterFiveHits()
    {
        StartAtTitle();
        Do("click PlayButton");
        Do("wait 2");
        Do("key Space");
        Do("wait 2");
        while (Gameplay.livesLostInCurrentLevel < 4) Play(0.5f, false);
        Assert.DoesNotContain("<SkipLevelButton>", ScreenText);
        while (Gameplay.livesLostInCurrentLevel < 5) Play(0.5f, false);
        Assert.Contains("<SkipLevelButton>", ScreenText);
    }

    [Fact]
    public void InterstitialsOnlyPastLevelFiveEveryThirtyHits()
    {
        RestartWith(g => g.SaveLastReachedLevel(6));
        PracticeFrom(5);
        int shown = IronSource.Agent.interstitialsShown;
        while (Gameplay.livesLostInCurrentLevel < 30) Play(0.5f, false);
        Assert.Equal(shown, IronSource.Agent.interstitialsShown);

        Do("click PauseButton");
        Do("click ExitButton");
        Do("wait 2");
        PracticeFrom(6);
        while (Gameplay.livesLostInCurrentLevel < 29) Play(0.5f, false);
        Assert.Equal(shown, IronSource.Agent.interstitialsShown);
        while (Gameplay.livesLostInCurrentLevel < 30) Play(0.5f, false);
        Assert.Equal(shown + 1, IronSource.Agent.interstitialsShown);
    }

    [Fact]
    public void LevelChooserListsLevelsUpToTheBestReachedAndStartsThere()
    {
        RestartWith(g => g.SaveLastReachedLevel(3));
        Do("click PlayButton");
        Do("wait 0.5");
        string screen = ScreenText;
        // With level 3 as the best reached, the chooser buttons go up to 3 and stop there.
        Assert.Contains("<ChooseLevelButton_3>", screen);
        Assert.DoesNotContain("ChooseLevelButton_4", screen);
        Assert.Contains("Text: #20", screen);

        // Choosing level 2 starts it directly with its 20 starting points and no tutorial.
        Do("click ChooseLevelButton_2");
        Do("wait 2");
        Assert.Equal("Game", Scene);
        Assert.Equal(2, Gameplay.levelIndex);
        Assert.Equal(20, Gm.score);
        Assert.True(Gameplay.levels[2].activeSelf);
        Assert.DoesNotContain("TutorialText", ScreenText);
    }
}
