// The host's part: registers the scenes and prefabs, loads PreTitle, and carries out the typed
// commands (key KEY, click NAME, wait SECONDS, app pause|resume), printing the screen in words
// after each.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>Starts the game on an empty engine with the given data folder (null: the setting).</summary>
    public static void Start(string dataFolder, string leaderboardUrl)
    {
        EngineLoop.Reset(dataFolder);
        Prefabs.Register();
        PreTitleScene.LeaderboardUrl = leaderboardUrl;
        SceneManager.Register("PreTitle", PreTitleScene.Build);
        SceneManager.Register("Title", TitleScene.Build);
        SceneManager.Register("Game", GameScene.Build);
        SceneManager.LoadScene("PreTitle");
        EngineLoop.Frame();
        EngineLoop.Frame();
    }

    /// <summary>Carries out one command; false when it is not understood.</summary>
    public static bool Command(string line)
    {
        string[] parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length != 2) return false;
        switch (parts[0])
        {
            case "key":
                if (!Enum.TryParse(parts[1], true, out KeyCode key)) return false;
                Input.Press(key);
                EngineLoop.Frame();
                return true;
            case "click":
                Button button = FindButton(parts[1]);
                if (button == null || !button.Click()) return false;
                EngineLoop.Frame();
                return true;
            case "app":
                if (parts[1] != "pause" && parts[1] != "resume") return false;
                EngineLoop.SendApplicationPause(parts[1] == "pause");
                return true;
            case "wait":
                if (!float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) return false;
                EngineLoop.Run(seconds);
                return true;
        }
        return false;
    }

    /// <summary>The active button named NAME, or whose path ends in NAME ("3/BuyButton"), on the top
    /// canvas that has an active button (drawn last), which takes the touches; of two, the one drawn
    /// on top (later in the hierarchy).</summary>
    public static Button FindButton(string name)
    {
        var active = GameObject.FindObjectsOfType<Button>().Where(b => b.gameObject.activeInHierarchy).Select(b => (button: b, canvas: CanvasOf(b.transform))).ToArray();
        Canvas top = GameObject.FindObjectsOfType<Canvas>().LastOrDefault(c => active.Any(a => a.canvas == c));
        return active.Where(a => a.canvas == top).Select(a => a.button).LastOrDefault(b => b.name == name || PathOf(b.transform).EndsWith("/" + name));
    }

    static Canvas CanvasOf(Transform t)
    {
        if (t == null) return null;
        Canvas canvas = t.GetComponent<Canvas>();
        return canvas != null ? canvas : CanvasOf(t.parent);
    }

    static string PathOf(Transform t) { return t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name; }

    /// <summary>The screen in words: the active canvases with their texts and buttons; in the Game
    /// scene the score, the player and the enemies; in Title and Game the music that plays, the
    /// background effects shown, the player's animation and the camera's background.</summary>
    public static string Screen()
    {
        StringBuilder s = new StringBuilder();
        s.AppendLine("== " + SceneManager.GetActiveScene().name + string.Format(CultureInfo.InvariantCulture, " (game time {0:0.0} s)", Time.time));
        foreach (Canvas canvas in GameObject.FindObjectsOfType<Canvas>())
        {
            StringBuilder lines = new StringBuilder();
            Describe(canvas.transform, lines);
            if (lines.Length > 0) s.Append("[" + canvas.gameObject.name + "]\n" + lines);
        }
        GameplayManager gameplay = GameObject.FindObjectOfType<GameplayManager>();
        if (gameplay != null && gameplay.gameManager != null)
        {
            GameManager gm = gameplay.gameManager;
            s.AppendLine("level " + gameplay.levelIndex + "  score " + gm.score + "  coins " + gm.playerSavedData.coins + (gm.gameMode == (int)GameManager.GameMode.Arcade ? "  lives " + gameplay.arcadeLives : "") + (gameplay.isInBossMode ? "  BOSS" : "") + (gameplay.isInBonusMode ? "  BONUS" : ""));
            if (gm.progressBar.gameObject.activeInHierarchy) s.AppendLine("progress " + gm.progressBar.fill.transform.localScale.x.ToString("0.00", CultureInfo.InvariantCulture));
            s.AppendLine("player " + gameplay.player.transform.position);
            foreach (GameObject enemy in GameObject.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.tag == "Enemy"))
                s.AppendLine("enemy " + enemy.name + " " + enemy.transform.position);
            int coins = gameplay.bonusManager.coinsContainer.transform.childCount;
            if (coins > 0) s.AppendLine("bonus coins " + coins);
        }
        PlayerController player = GameObject.FindObjectOfType<PlayerController>();
        if (player != null)
        {
            s.AppendLine("music " + List(GameObject.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying && a.GetComponent<SonicBloom.Koreo.KoreographyTempo>() != null)
                .Select(a => a.gameObject.name + " (volume " + a.volume.ToString("0.00", CultureInfo.InvariantCulture) + ")")));
            TitleBackgroundMusic title = GameObject.FindObjectOfType<TitleBackgroundMusic>();
            GameObject[] sets = gameplay != null
                ? gameplay.sfxManager.tracksContainer.transform.Cast<Transform>().Select(t => t.gameObject).Concat(new[] { gameplay.sfxManager.bossFX, gameplay.sfxManager.bonusFX }).ToArray()
                : title != null ? new[] { title.sfxContainer } : new GameObject[0];
            s.AppendLine("effects " + List(sets.Where(set => set.activeInHierarchy).Select(set => set.name)));
            string state = player.transform.Find("Sprite").GetComponent<Animator>().currentState;
            s.AppendLine("player animation " + (state == "" ? "none" : state));
            s.AppendLine("camera background " + Camera.main.backgroundColor);
        }
        return s.ToString();
    }

    static string List(System.Collections.Generic.IEnumerable<string> items) { return items.Any() ? string.Join(", ", items) : "none"; }

    static void Describe(Transform t, StringBuilder s)
    {
        foreach (Transform child in t)
        {
            if (!child.gameObject.activeSelf || child.GetComponent<Canvas>() != null) continue;
            Text text = child.GetComponent<Text>();
            if (text != null && text.enabled) s.AppendLine("  " + child.gameObject.name + ": " + text.text.Replace("\n", " / "));
            Button button = child.GetComponent<Button>();
            if (button != null) s.AppendLine("  <" + child.gameObject.name + ">" + (button.interactable ? "" : " (off)"));
            Describe(child, s);
        }
    }
}
