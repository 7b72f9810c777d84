using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// Starts a scene the way the host does, with its own preferences file, and plays it through the
/// host's commands.
/// </summary>
static class Play
{
    public static void Start(string scene, params string[] prefs)
    {
        string file = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
        File.WriteAllLines(file, prefs);
        Environment.SetEnvironmentVariable("UNITY_PREFS", file);
        PlayerPrefs.Reload();
        NetMgr.connetion = new Connect();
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
}
