// The start: runs the leaderboard stand-in server, loads PreTitle and reads commands from standard
// input until its end, printing the screen after each.
using System;

static class Program
{
    static void Main()
    {
        using LeaderboardServer server = new LeaderboardServer();
        Host.Start(null, server.Url);
        Console.Write(Host.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            if (!Host.Command(line)) Console.WriteLine("? not understood or not possible now: " + line.Trim());
            Console.Write(Host.Screen());
        }
    }
}
