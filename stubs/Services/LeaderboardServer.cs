// Stand-in for the game's online leaderboard server: a small HTTP server on 127.0.0.1 at a free
// port. GET <url> answers "score,players|score,players|..." highest score first; POST
// <url>/submit.php (fields score, generated_key) counts one more player at that score.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public class LeaderboardServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly SortedDictionary<int, int> players = new SortedDictionary<int, int>();
    public string Url { get; }

    public LeaderboardServer()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port + "/leaderboard";
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public int PlayersAt(int score) { lock (players) return players.TryGetValue(score, out int n) ? n : 0; }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; }
            string body = "";
            int status = 200;
            string path = context.Request.Url.AbsolutePath;
            if (context.Request.HttpMethod == "POST" && path == "/leaderboard/submit.php")
            {
                string form = new StreamReader(context.Request.InputStream).ReadToEnd();
                var fields = form.Split('&').Select(p => p.Split('=')).Where(p => p.Length == 2)
                    .ToDictionary(p => Uri.UnescapeDataString(p[0]), p => Uri.UnescapeDataString(p[1]));
                if (fields.TryGetValue("score", out string s) && int.TryParse(s, out int score) && fields.ContainsKey("generated_key"))
                {
                    lock (players) players[score] = PlayersAt(score) + 1;
                    body = "ok";
                }
                else status = 400;
            }
            else if (context.Request.HttpMethod == "GET" && path == "/leaderboard")
            {
                lock (players) body = string.Join("|", players.Reverse().Select(kv => kv.Key + "," + kv.Value));
            }
            else status = 404;
            context.Response.StatusCode = status;
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(body);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    public void Dispose() { listener.Stop(); listener.Close(); }
}
