extern alias server;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// Starts a scene the way the host does, with its own preferences file, and plays it through the
/// host's commands.
/// </summary>
static class Play
{
    public static void Start(string scene, params string[] prefs)
    {
        string file = Path.Combine(Path.GetTempPath(), "prefs-tests-" + Environment.ProcessId + ".txt");
        File.WriteAllLines(file, prefs);
        Environment.SetEnvironmentVariable("UNITY_PREFS", file);
        PlayerPrefs.Reload();
        // The last test's connection goes first, so that none of its callbacks reach this scene.
        NetMgr.connection.Close();
        Thread.Sleep(50);
        NetMgr.connection = new Connect();
        Application.QuitRequested = false;
        Host.RealTime = false;
        Host.Start(scene);
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Execute(command);
        }
    }

    public static string Screen
    {
        get { return Host.Show(); }
    }

    /// <summary>
    /// Starts the server stand-in on a free loopback port and the Game scene pointed at it.
    /// </summary>
    public static server::GameServer.Server Online(params string[] prefs)
    {
        var game = new server::GameServer.Server { Port = 0 };
        game.Start();
        Start("Game", prefs.Concat(new[] { "ServerHost=127.0.0.1", "ServerPort=" + game.Port }).ToArray());
        return game;
    }

    /// <summary>
    /// Runs frames until the screen shows the text, at the pace of real time.
    /// </summary>
    public static string WaitFor(string text)
    {
        Until(() => Screen.Contains(text));
        return Screen;
    }

    /// <summary>
    /// Runs frames until the condition holds (for ten seconds at most), at the pace of real time.
    /// </summary>
    public static bool Until(Func<bool> condition)
    {
        for (int i = 0; i < 1000 && !condition(); i++)
        {
            Thread.Sleep(10);
            Host.Frame();
        }
        return condition();
    }

    /// <summary>
    /// Registers an account and logs in with it; with a display name, up to the lobby.
    /// </summary>
    public static void Account(string id, string password, string showName)
    {
        Do("click REBth", "type IDInput " + id, "type PWInput " + password, "type \"PWInput (1)\" " + password, "click LOBth");
        WaitFor("注册成功");
        Do("wait 3.1", "type IDInput " + id, "type PWInput " + password, "click LOBth");
        WaitFor("NamePanel");
        if (showName != null)
        {
            Do("type IDInput " + showName, "click LOBth");
            WaitFor("RoomLabPanel/winImage/wintext");
        }
    }

    /// <summary>
    /// From the lobby, creates a room and enters it as host.
    /// </summary>
    public static void CreateRoom()
    {
        Do("click MulGame_Bth");
        WaitFor("RoomList/new");
        Do("click new");
        WaitFor("StartBth");
    }

    /// <summary>
    /// A loopback port that nothing listens on.
    /// </summary>
    public static int ClosedPort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// Alice (this client, red, seat 0) and Bobby (a second client, blue) in a match where every
    /// tank is of the given class.
    /// </summary>
    public static Remote Fight(int model, out server::GameServer.Server server, int seconds = 60, string mode = null, float targetHp = 30)
    {
        server = Play.Online();
        server.Model = model;
        server.MatchSeconds = seconds;
        server.TargetHp = targetHp;
        Play.Account("alice1", "secret123", "Alice");
        Play.Do("click OKBth");
        CreateRoom();
        if (mode != null)
        {
            Play.Do("toggle " + mode + " on");
        }
        var bobby = new Remote(server.Port);
        bobby.Account("bobby1", "secret123", "Bobby");
        bobby.JoinRoom();
        bobby.WaitFor("PrepareBth");
        bobby.Do("click PrepareBth");
        Play.WaitFor("Player1/Toggle: Toggle on");
        Play.Do("click StartBth");
        Play.WaitFor("modeText");
        bobby.WaitFor("modeText");
        return bobby;
    }

    public static Player Tank(string id)
    {
        return MultiBattle.instance.players[id].player;
    }
}
