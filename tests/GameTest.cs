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

    /// <summary>Sets up saved progress and preferences, then restarts at the title as the next start would.</summary>
    protected GameManager RestartWith(Action<GameManager> setup)
    {
        setup(StartAtTitle());
        Start();
        Do("wait 1");
        return Gm;
    }

    /// <summary>Starts a practice run at a level through the chooser (the level must be reached already).</summary>
    protected void PracticeFrom(int level)
    {
        Do("click PlayButton");
        Do("wait 0.5");
        Do("click ChooseLevelButton_" + level);
        Do("wait 2");
    }

    protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    protected static GameManager Gm => UnityEngine.Object.FindObjectOfType<GameManager>();
    protected static GameplayManager Gameplay => UnityEngine.Object.FindObjectOfType<GameplayManager>();

    /// <summary>Lets game time pass (until a condition holds, if given), jumping over each enemy that runs at
    /// the player and each block shown on the player's spot when asked to.</summary>
    protected static void Play(float seconds, bool jump = true, Func<bool> until = null)
    {
        var last = new System.Collections.Generic.Dictionary<GameObject, float>();
        for (int i = 0; i < seconds * 30 && (until == null || !until()); i++)
        {
            PlayerController player = UnityEngine.Object.FindObjectOfType<PlayerController>();
            foreach (Collider2D enemy in UnityEngine.Object.FindObjectsOfType<Collider2D>().Where(c => c.tag == "Enemy" && c.enabled))
            {
                float dx = Math.Abs(enemy.transform.position.x - player.transform.position.x);
                float bottom = enemy.transform.position.y - enemy.transform.lossyScale.y / 2;
                if (last.TryGetValue(enemy.gameObject, out float before) && before > dx && bottom < 1.2f && player.transform.position.y < 0.51f)
                {
                    float contact = (dx - 1) / ((before - dx) * 30);
                    if (jump && contact > 0.05f && contact < 0.2f) Input.Press(KeyCode.Space);
                }
                last[enemy.gameObject] = dx;
            }
            foreach (BlockEnemy block in UnityEngine.Object.FindObjectsOfType<BlockEnemy>())
                if (jump && block.GetComponent<SpriteRenderer>().color.a == 0.3f && Math.Abs(block.transform.position.x - player.transform.position.x) < 1) Input.Press(KeyCode.Space);
            EngineLoop.Frame();
        }
    }

    protected static void Do(string command) { Assert.True(Host.Command(command), command); }

    protected static string ScreenText => Host.Screen();

    /// <summary>What the game and its stand-ins print while the commands run.</summary>
    protected static string Printed(params string[] commands)
    {
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        UnityEngine.Debug.quiet = false;
        try { foreach (string command in commands) Do(command); }
        finally
        {
            UnityEngine.Debug.quiet = true;
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        }
        return printed.ToString().Replace("\r", "");
    }

    public void Dispose()
    {
        server.Dispose();
        UnityEngine.Purchasing.Store.AnswerPaidForTest(false);
        try { Directory.Delete(dataFolder, true); } catch (IOException) { }
        Assert.Empty(EngineLoop.scriptErrors);
    }
}
