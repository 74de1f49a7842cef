/*
 * Covers the first screens a player sees: the terms gate in the PreTitle scene, the beat-driven
 * title animation and the switch between practice and arcade modes. Accepting the terms is stored
 * in PlayerPrefs, so a second Start goes straight to Title.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void TermsGateShowsOnFirstStartOnlyAndTurnsOnAdsAndAttribution()
    {
        Start();
        Assert.Equal("PreTitle", Scene);
        Assert.Contains("[TermsOfServicesCanvas]", ScreenText);
        // Until the terms are accepted, ad consent and attribution opt-in both stay off, and the
        // play button cannot be clicked.
        Assert.False(IronSource.Agent.consent);
        Assert.False(Tenjin.getInstance("YOUR_TENJIN_API_KEY").optedIn);
        Assert.False(Host.Command("click PlayButton"));
        Do("wait 1");
        Assert.Equal("PreTitle", Scene);

        Do("click AcceptButton");
        Assert.Equal(1, PlayerPrefs.GetInt("tos_accepted"));
        Assert.True(IronSource.Agent.consent);
        Assert.True(Tenjin.getInstance("YOUR_TENJIN_API_KEY").optedIn);
        Assert.Equal("Title", Scene);
        Assert.DoesNotContain("TermsOfServicesCanvas", ScreenText);
        // On this first title visit neither the arcade switch nor the shop button exists.
        Assert.Null(Host.FindButton("GoToArcadeModeButton"));
        Assert.Null(Host.FindButton("ShopButton"));

        Start();
        Assert.Equal("Title", Scene);
        Assert.DoesNotContain("TermsOfServicesCanvas", ScreenText);
    }

    [Fact]
    public void TitleDancesToTheBeatAndSwitchesBetweenPracticeAndArcade()
    {
        // Even with 40 coins and arcadeMode set, the shop button stays hidden.
        GameManager gm = RestartWith(g => { g.AddCoins(40); PlayerPrefs.SetInt("arcadeMode", 1); });
        Assert.True(GameObject.Find("TitleMusic").GetComponent<AudioSource>().isPlaying);
        // The dance animator sits on the player's Sprite child; within half a second its state is
        // one of the PlayerDance states.
        Animator dance = Object.FindObjectOfType<PlayerController>().transform.Find("Sprite").GetComponent<Animator>();
        Do("wait 0.5");
        Assert.StartsWith("PlayerDance", dance.currentState);
        Assert.Contains("CoinsTextTitle: 40", ScreenText);
        Assert.DoesNotContain("<ShopButton>", ScreenText);

        // Switching to arcade sets mode 1, swaps the visible layer and camera colour, and plays
        // audio source index 2 once.
        Do("click GoToArcadeModeButton");
        Assert.Equal(1, gm.gameMode);
        Assert.True(gm.arcadeModeLayer.activeSelf);
        Assert.False(gm.trainingModeLayer.activeSelf);
        Assert.Equal(gm.arcadeModeBackgroundColor, gm.mainCamera.backgroundColor);
        Assert.Equal(1, gm.GetComponents<AudioSource>()[2].timesPlayed);

        // Going back to training sets mode 2 with the practice colour and plays audio source index
        // 1.
        Do("click SwitchToTrainingButton");
        Assert.Equal(2, gm.gameMode);
        Assert.Equal(gm.practiceModeBackgroundColor, gm.mainCamera.backgroundColor);
        Assert.Equal(1, gm.GetComponents<AudioSource>()[1].timesPlayed);
    }

    [Fact]
    public void TitlePulsesTheTitleTextOnEachBeat()
    {
        GameManager gm = StartAtTitle();
        Transform title = gm.titleTextObject.transform;
        bool pulsed = false;
        // Polls up to 30 times at 0.03 s, about 0.9 s in all, for a beat that scales the title
        // above 1; 0.1 s later the scale is back to exactly 1.
        for (int i = 0; i < 30 && !pulsed; i++)
        {
            Do("wait 0.03");
            pulsed = title.localScale.x > 1f;
        }
        Assert.True(pulsed);
        Do("wait 0.1");
        Assert.Equal(1f, title.localScale.x);
    }
}
