using System.Net.Http;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class CoinsAndBoardTests : GameTest
{
    [Fact]
    public void RewardedVideoGivesTwentyFiveCoinsAndTheTitleMusicGoesOn()
    {
        GameManager gm = StartAtTitle();
        Do("click CoinsButton");
        Do("click FreeCoinsButton");
        Assert.Equal(25, gm.playerSavedData.coins);
        Assert.Contains("CoinsText: 25", ScreenText);
        Assert.True(GameObject.Find("TitleMusic").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void CoinPacksGrantNothingUnpaidAndTheirCoinsWhenPaid()
    {
        GameManager gm = StartAtTitle();
        Do("click CoinsButton");
        Do("click Pack1500Button");
        Assert.Equal(0, gm.playerSavedData.coins);
        // By default the store answers unpaid, so no coins are added and no 1500-coin transaction
        // is recorded.
        Assert.Empty(Tenjin.getInstance("YOUR_TENJIN_API_KEY").transactions.FindAll(t => t.StartsWith("1500coins")));

        Store.AnswerPaidForTest(true);
        Do("click Pack1500Button");
        Assert.Equal(1500, gm.playerSavedData.coins);
        Assert.Contains("CoinsText: 1500", ScreenText);
        Assert.Contains("1500coins EUR 1500 x " + (2.0 / 1500), Tenjin.getInstance("YOUR_TENJIN_API_KEY").transactions);
    }

    static void Submit(LeaderboardServer server, int score, int times)
    {
        using HttpClient client = new HttpClient();
        for (int i = 0; i < times; i++)
            client.PostAsync(server.Url + "/submit.php", new FormUrlEncodedContent(new Dictionary<string, string> { { "score", score + "" }, { "generated_key", "key" + score } })).Result.EnsureSuccessStatusCode();
    }

    [Fact]
    public void LeaderboardShowsTheServersRowsWithTheOwnBestHighlighted()
    {
        Submit(server, 500, 1);
        Submit(server, 12, 2);
        Submit(server, 7, 3);
        // The saved best score of 12 is the one the board highlights.
        GameManager gm = RestartWith(g => { g.playerSavedData.arcadeBestScore = 12; Persistency.Save(g.playerSavedData); });
        Do("click LeaderboardButton");
        string screen = ScreenText;
        // The tries add up as 1 + 2 + 3 = 6.
        Assert.Contains("NumberOfUsersText: 6 people tried / ONLY 1 reached the end", screen);
        Assert.Contains("Score: 1) 500", screen);
        Assert.Contains("Score: 2) 12", screen);
        Assert.Contains("Score: 3) 7", screen);
        Leaderboard board = gm.GetComponent<Leaderboard>();
        Transform rows = board.leaderboardContent.transform;
        Assert.Equal(3, rows.childCount);
        // Row index 1 holds score 12, so its first text takes the highlight color and its third
        // child is shown, while that child stays hidden on row 0.
        Assert.Equal(board.highlightedColor, rows.GetChild(1).GetChild(0).GetComponent<UnityEngine.UI.Text>().color);
        Assert.False(rows.GetChild(0).GetChild(2).gameObject.activeSelf);
        Assert.True(rows.GetChild(1).GetChild(2).gameObject.activeSelf);
        // Players with at least 12 are one at 500 and two at 12, so the count is 3.
        Assert.Equal(3, board.CountHowManyUsersGotSoFar(12));
        Assert.False(board.noWifiIcon.activeSelf);
        Assert.False(board.waitIcon.activeSelf);
    }

    /// <summary>Answers every request with the same body, as a misbehaving server would.</summary>
    static string ServeOnce(string body)
    {
        string url;
        // A server is created and disposed only to obtain a free address; its root path becomes
        // the listener prefix, which HttpListener requires to end with a slash.
        using (LeaderboardServer free = new LeaderboardServer()) url = free.Url.Replace("/leaderboard", "/");
        System.Net.HttpListener listener = new System.Net.HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        // Only the first request gets the body; the listener closes right after answering it.
        listener.GetContextAsync().ContinueWith(t =>
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(body);
            t.Result.Response.OutputStream.Write(bytes, 0, bytes.Length);
            t.Result.Response.Close();
            listener.Close();
        });
        return url;
    }

    [Fact]
    public void LeaderboardSkipsMalformedRowsAndRowsWithNoPlayers()
    {
        GameManager gm = StartAtTitle();
        Leaderboard board = gm.GetComponent<Leaderboard>();
        // Rows 40 (2 players) and "20,1,x" (1 player) are kept, so tries are 2 + 1 = 3; "garbage",
        // the zero-player row, the four-number row and the empty entries are skipped.
        board.mainUrl = ServeOnce("40,2|garbage|30,0|20,1,x|10,1,2,3||");
        Do("click LeaderboardButton");
        Assert.Equal(2, board.leaderboardContent.transform.childCount);
        Assert.Equal(3, board.totalTries);
        Assert.Equal(new[] { 40, 20 }, board.scores.Keys);
        Assert.Contains("3 people tried / NO ONE reached the end", ScreenText);
    }

    [Fact]
    public void UnreachableServerShowsTheNoNetworkIcon()
    {
        GameManager gm = StartAtTitle();
        Leaderboard board = gm.GetComponent<Leaderboard>();
        // The server is disposed before the click, so the request cannot reach it.
        using (LeaderboardServer gone = new LeaderboardServer()) board.mainUrl = gone.Url;
        Do("click LeaderboardButton");
        Assert.True(board.noWifiIcon.activeSelf);
        Assert.False(board.waitIcon.activeSelf);
        Assert.Equal(0, board.leaderboardContent.transform.childCount);
        Assert.Contains("NoWifiIcon: no network", ScreenText);
    }
}
