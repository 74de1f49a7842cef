using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game from the start's scenes in a data folder of its own, with the
/// leaderboard stand-in server running.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected readonly LeaderboardServer server = new LeaderboardServer();

    protected GameTest() { UnityEngine.Debug.quiet = true; }

    protected void Start() { Host.Start(dataFolder, server.Url); }

    /// <summary>Starts and accepts the terms, which loads Title.</summary>
    protected GameManager StartAtTitle()
    {
        Start();
        Do("click AcceptButton");
        Do("wait 1");
        return Gm;
    }

    protected static GameManager Gm => UnityEngine.Object.FindObjectOfType<GameManager>();
    protected static GameplayManager Gameplay => UnityEngine.Object.FindObjectOfType<GameplayManager>();

    protected static void Do(string command) { Assert.True(Host.Command(command), command); }

    protected static string ScreenText => Host.Screen();

    public void Dispose()
    {
        server.Dispose();
        UnityEngine.Purchasing.Store.AnswerPaidForTest(false);
        try { Directory.Delete(dataFolder, true); } catch (IOException) { }
    }
}
