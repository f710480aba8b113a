using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// This process as one device on the example's scene 0, with frames of a chosen deltaTime.
/// </summary>
static class Here
{
    public static void Load(string _ip = "127.0.0.1")
    {
        Network.Disconnect();
        Network.player = new NetworkPlayer(_ip, string.Empty);
        Device.Load();
        Player.Frame(0.02f);
    }

    public static void CreateTable(string _blind, int _port)
    {
        Load();
        Do("click " + _blind);
        OpenTable(_port.ToString());
    }

    /// <summary>
    /// Types _port on the loaded main menu, creates the table and waits for its panel.
    /// </summary>
    public static void OpenTable(string _port)
    {
        Do("type Port " + _port);
        Do("click CreateServer");
        Until(() => Find("PanelServer").active);
    }

    public static void Do(string _line) { Assert.Equal("ok", Device.Run(_line)); }

    public static void Frames(int _count, float _deltaTime)
    {
        for (int i = 0; i < _count; i++) Player.Frame(_deltaTime);
    }

    /// <summary>
    /// Runs frames of _deltaTime in real time until _done, as what arrives from the network needs.
    /// </summary>
    public static void Until(Func<bool> _done, float _deltaTime = 0.02f)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!_done())
        {
            Assert.True(clock.Elapsed.TotalSeconds < 20, "timed out");
            Player.Frame(_deltaTime);
            Thread.Sleep(10);
        }
    }

    public static GameObject Find(string _name) { return GameObject.Find(_name); }
    public static string Text(string _name) { return Find(_name).GetComponent<UILabel>().text; }
    public static string Input(string _name) { return Find(_name).GetComponent<UIInput>().text; }
    public static UISprite Sprite(string _name) { return Find(_name).GetComponent<UISprite>(); }
}

/// <summary>
/// Another device: a process of the example at its own loopback address, driven by typed lines.
/// </summary>
class Other : IDisposable
{
    readonly Process mProcess;
    readonly List<string> mLines = new List<string>();

    public Other(string _ip)
    {
        mProcess = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll") + " " + _ip)
            { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false });
        mProcess.OutputDataReceived += (s, e) => { if (e.Data != null) lock (mLines) mLines.Add(e.Data); };
        mProcess.BeginOutputReadLine();
    }

    /// <summary>
    /// A phone that joins the table on _port under _nickName.
    /// </summary>
    public static Other Join(string _ip, string _nickName, int _port)
    {
        Other phone = new Other(_ip);
        phone.Do("type Ip 127.0.0.1");
        phone.Do("type Port " + _port);
        phone.Do("type NickName " + _nickName);
        phone.Do("click Connect");
        return phone;
    }

    public void Do(string _line) { mProcess.StandardInput.WriteLine(_line); }

    /// <summary>
    /// Waits until the device prints _text, typing _askAgain every half second while it does not.
    /// </summary>
    public void WaitFor(string _text, string _askAgain = null)
    {
        int frames = 0;
        Here.Until(() =>
        {
            if (_askAgain != null && frames++ % 25 == 0) Do(_askAgain);
            lock (mLines) return mLines.Any(l => l.Contains(_text));
        });
    }

    public void Dispose()
    {
        if (!mProcess.HasExited) mProcess.Kill();
        mProcess.WaitForExit();
    }
}
