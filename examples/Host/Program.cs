// The host: does what the Unity player does. It loads the scene through the game's start, runs the
// frames, turns typed commands into taps and key presses, and prints what the screen and the
// speaker would give.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Printed in place of a status line whenever Run returns false: an unknown command, a wrong
    /// number of arguments, a number that does not parse, or a missing button or web view.
    /// </summary>
    const string Usage = "usage: wait N | left N | right N | touch X N | tap NAME | key escape | page TEXT | suspend | resume-app | quit";

    /// <summary>
    /// The last text printed for each label, so Status prints a label only when its text differs;
    /// the first Status prints every label, empty ones included.
    /// </summary>
    static readonly Dictionary<UILabel, string> m_Shown = new Dictionary<UILabel, string>();

    public static void Main()
    {
        // The ranking server stand-in runs here on a free loopback port, unless RANKING_URL names one.
        string url = Environment.GetEnvironmentVariable("RANKING_URL");
        if (url == null)
        {
            int port = RankingServer.FreePort();
            new RankingServer(port);
            url = "http://127.0.0.1:" + port + "/";
        }
        // The ranking address is set before the scene is made and woken.
        Property.ApiUrl = url;
        GameScene.Load();
        // Two frames run before the first status, so it shows the state after the scene's first
        // updates.
        Frames(2);
        Status();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splits into the command and the rest of the line, for example "touch 120 5" into
            // "touch" and "120 5"; a blank line gives no words and is skipped.
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            if (!Run(words[0], words.Length > 1 ? words[1] : ""))
            {
                Console.WriteLine(Usage);
                continue;
            }
            // Quit leaves without a final status line.
            if (words[0] == "quit")
            {
                return;
            }
            Status();
        }
    }

    static bool Run(string command, string rest)
    {
        // Arguments for the numeric commands; "key" and "page" read the whole rest instead.
        string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int n;
        switch (command)
        {
            // A case whose guard fails falls to the end and returns false, so "wait x" prints the
            // usage.
            case "wait" when args.Length == 1 && int.TryParse(args[0], out n):
                Frames(n);
                return true;
            // Both labels share one body, so "left 30" holds LeftArrow through 30 frames and then
            // releases it.
            case "left" when args.Length == 1 && int.TryParse(args[0], out n):
            case "right" when args.Length == 1 && int.TryParse(args[0], out n):
                KeyCode key = command == "left" ? KeyCode.LeftArrow : KeyCode.RightArrow;
                Input.Hold(key, true);
                Frames(n);
                Input.Hold(key, false);
                return true;
            // The touch goes down at X, stays for N frames and lifts at the same X.
            case "touch" when args.Length == 2 && float.TryParse(args[0], out float x) && int.TryParse(args[1], out n):
                Input.Touch(true, x);
                Frames(n);
                Input.Touch(false, x);
                return true;
            case "tap" when args.Length == 1:
                // The name is looked up, then its UIButtonMessage gets the click as a real tap
                // would; no object or no such component prints the usage.
                GameObject button = GameObject.Find(args[0]);
                UIButtonMessage message = button == null ? null : button.GetComponent<UIButtonMessage>();
                if (message == null)
                {
                    return false;
                }
                message.OnClick();
                Frames(1);
                return true;
            case "key" when rest == "escape":
                Input.Press(KeyCode.Escape);
                Frames(1);
                return true;
            // The whole rest of the line, spaces included, goes to the web view as one message.
            case "page" when rest.Length > 0:
                WebViewObject view = UnityEngine.Object.FindObjectOfType<WebViewObject>();
                if (view == null)
                {
                    return false;
                }
                view.CallFromJS(rest);
                Frames(1);
                return true;
            // One broadcast serves both, with true for suspend and false for resume-app.
            case "suspend":
            case "resume-app":
                Engine.Broadcast("OnApplicationPause", command == "suspend");
                Frames(1);
                return true;
            // No frame follows, since the program ends next.
            case "quit":
                Engine.Broadcast("OnApplicationQuit");
                return true;
        }
        return false;
    }

    /// <summary>
    /// Runs the frames; a web request under way (the ranking) is given real time to answer.
    /// </summary>
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
            // While a ranking request is under way, each frame also waits 20 ms of real time, so
            // "wait 50" gives the reply about a second.
            if (GameController.RankingFlag)
            {
                System.Threading.Thread.Sleep(20);
            }
        }
    }

    /// <summary>
    /// The labels that changed on screen, then one status line.
    /// </summary>
    static void Status()
    {
        // The root is found by the name GameScene.CreateUI gives it.
        GameObject root = GameObject.Find("UI Root (2D) Portrait");
        foreach (UILabel label in root.GetComponentsInChildren<UILabel>())
        {
            if (!m_Shown.TryGetValue(label, out string shown) || shown != label.text)
            {
                m_Shown[label] = label.text;
                // Line breaks in a label are printed as " | " to keep it on one line.
                Console.WriteLine("label " + label.name + ": " + label.text.Replace("\n", " | "));
            }
        }
        Character dwarf = Character.Instance;
        Thorn ghost = Thorn.Instance;
        // The ghost's height above the dwarf is rounded to whole units; the score shows "-" before
        // GameUI exists, and shadows counts those whose renderer is on.
        Console.WriteLine(string.Format("[app {0} | game {1} | score {2} | best {3} | dwarf {4} | ghost {5:0} above | shadows {6}]",
            ApplicationManager.Instance.State.CurrentStateNo, GameController.Instance.GetCurrentStateNo(),
            GameUI.Instance == null ? "-" : GameUI.Instance.GoldValue.text, CustomSaveData.save_field.highScore,
            dwarf.transform.position, ghost.transform.position.y - dwarf.transform.position.y,
            dwarf.Shadows.Count(f => f.renderer.enabled)));
    }
}
