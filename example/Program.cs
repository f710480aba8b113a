// The example: the Unity player's part for one device. It loads scene 0, runs the frames in real
// time and turns typed lines into the user's clicks, drags and presses.
// Start: dotnet run --project example [-- ADDRESS]   (this device's address, 127.0.0.1 when none)
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Device
{
    /// <summary>
    /// Answer for an unknown action, a missing name, or a control that cannot take the action.
    /// </summary>
    public const string Usage = "usage: click|press|release NAME | type NAME TEXT | enter|exit NAME OTHER | select NAME ITEM | wait SECONDS | show | quit";

    public static void Load()
    {
        // Registered before LoadLevel, which looks the level up in the scene table. Outside a
        // frame, the scene is built at once.
        Player.AddScene(0, Scene.Build);
        Application.LoadLevel(0);
    }

    static void Main(string[] _args)
    {
        // Set before the scene loads, since InitializeServer and Connect bind to player.ipAddress.
        Network.player = new NetworkPlayer(_args.Length > 0 ? _args[0] : "127.0.0.1", string.Empty);
        Load();
        BlockingCollection<string> lines = new BlockingCollection<string>();
        // Reads input on its own thread so frames never wait for typing. End of input queues quit,
        // which ends Main.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.Add("quit");
        }) { IsBackground = true }.Start();

        Stopwatch clock = Stopwatch.StartNew();
        double last = 0, waitUntil = 0, seconds;
        while (true)
        {
            double now = clock.Elapsed.TotalSeconds;
            // Each frame gets the real seconds since the last one: frames at 1.000 s and 1.021 s
            // give 0.021.
            Player.Frame((float)(now - last));
            last = now;
            string typed;
            // At most one line is taken per frame, and none while a wait runs. Lines typed
            // meanwhile stay queued in order.
            if (now >= waitUntil && lines.TryTake(out typed))
            {
                string[] words = typed.Trim().Split(' ');
                if (words[0] == "quit") return;
                // wait 1.5 at now 10 holds lines until 11.5. A wait without a valid number goes to
                // Run and gets Usage.
                if (words[0] == "wait" && words.Length == 2 && double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) waitUntil = now + seconds;
                else Console.WriteLine(Run(typed));
            }
            // Inactive objects are skipped by FindObjectsOfType.
            Thread.Sleep(20);
        }
    }

    /// <summary>
    /// Does one typed action and returns what it answers: the screen for show, else a word.
    /// </summary>
    public static string Run(string _line)
    {
        // Three parts at most, so type Chat hello there keeps hello there as one text.
        string[] words = _line.Trim().Split(new[] { ' ' }, 3);
        if (words[0] == "show" && words.Length == 1) return Show();
        if (words.Length < 2 || !new[] { "click", "press", "release", "type", "select", "enter", "exit" }.Contains(words[0])) return Usage;
        GameObject go = Find(words[1]);
        // An inactive object counts as absent, though Find can return it.
        if (go == null || !go.active) return "no control " + words[1] + " on the screen; " + Usage;
        string rest = words.Length > 2 ? words[2] : null;
        switch (words[0])
        {
            case "click": return Send(go, UIButtonMessage.Trigger.OnClick);
            case "press": return Send(go, UIButtonMessage.Trigger.OnPress);
            case "release": return Send(go, UIButtonMessage.Trigger.OnRelease);
            case "type":
                if (go.GetComponent<UIInput>() == null) return Usage;
                go.GetComponent<UIInput>().text = rest ?? string.Empty;
                return "ok";
            case "select":
                if (go.GetComponent<UIPopupList>() == null || !go.GetComponent<UIPopupList>().items.Contains(rest)) return Usage;
                go.GetComponent<UIPopupList>().selection = rest;
                return "ok";
            case "enter":
            case "exit":
                GameObject other = rest == null ? null : Find(rest);
                // Each object gets the message with the other's Collider, so both need one.
                if (other == null || go.GetComponent<Collider>() == null || other.GetComponent<Collider>() == null) return Usage;
                string message = words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit";
                go.SendMessage(message, other.GetComponent<Collider>());
                other.SendMessage(message, go.GetComponent<Collider>());
                return "ok";
        }
        return Usage;
    }

    /// <summary>
    /// An object by name, or by a path such as Card1Client/Anim.
    /// </summary>
    static GameObject Find(string _path)
    {
        // The first name is matched among all objects, and each later one among the previous
        // object's direct children. Any missing step gives null.
        string[] names = _path.Split('/');
        GameObject go = GameObject.Find(names[0]);
        foreach (string name in names.Skip(1))
        {
            if (go == null) return null;
            Transform child = go.transform.FindChild(name);
            go = child == null ? null : child.gameObject;
        }
        return go;
    }

    static string Send(GameObject _go, UIButtonMessage.Trigger _trigger)
    {
        // Every UIButtonMessage with this trigger fires, in component order.
        UIButtonMessage[] messages = _go.GetComponents<UIButtonMessage>().Where(m => m.trigger == _trigger).ToArray();
        if (messages.Length == 0) return Usage;
        foreach (UIButtonMessage m in messages) m.target.SendMessage(m.functionName, _go);
        return "ok";
    }

    /// <summary>
    /// The screen as text: by object, each shown label, sprite, input and popup.
    /// </summary>
    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
        {
            // Behaviours that Describe ignores give null and are dropped. Objects with nothing
            // left are not printed.
            string parts = string.Join(" | ", go.GetComponents<MonoBehaviour>().Select(Describe).Where(p => p != null));
            // The plain name is used when Find returns this very object, else parent/name, so a
            // second Anim under Card1Client prints as Card1Client/Anim.
            string name = GameObject.Find(go.name) == go ? go.name : go.transform.parent.gameObject.name + "/" + go.name;
            if (parts.Length > 0) screen.AppendLine(name + ": " + parts);
        }
        return screen.ToString().TrimEnd();
    }

    static string Describe(MonoBehaviour _b)
    {
        // Escaped line breaks keep each object on one output line.
        if (_b is UILabel) return "\"" + ((UILabel)_b).text.Replace("\n", "\\n") + "\" " + ((UILabel)_b).color;
        UISprite sprite = _b as UISprite;
        // A sprite with no atlas prints as -. A filled sprite adds its fill with two decimals,
        // such as fill 0.50.
        if (sprite != null) return "sprite " + (sprite.atlas == null ? "-" : sprite.atlas.name) + "/" + sprite.spriteName + " " + sprite.color + (sprite.enabled ? " shown" : " hidden")
            + (sprite is UIFilledSprite ? " fill " + ((UIFilledSprite)sprite).fillAmount.ToString("F2", CultureInfo.InvariantCulture) : string.Empty);
        if (_b is UIInput) return "input \"" + ((UIInput)_b).text + "\"";
        if (_b is UIPopupList) return "popup " + ((UIPopupList)_b).selection + " of " + string.Join(",", ((UIPopupList)_b).items);
        return null;
    }
}
