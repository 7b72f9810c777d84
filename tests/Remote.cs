using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

/// <summary>
/// A second game client: the host program in its own process, with its own preferences, driven
/// through its standard input and read from what it prints.
/// </summary>
sealed class Remote : IDisposable
{
    readonly Process process;
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
    readonly BlockingCollection<string> lines = new BlockingCollection<string>();
    int marks;

    public Remote(int port)
    {
        File.WriteAllLines(prefs, new[] { "ServerHost=127.0.0.1", "ServerPort=" + port });
        var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "UnityPlayer.dll") + "\" Game")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
            StandardOutputEncoding = Encoding.UTF8,
        };
        start.Environment["UNITY_PREFS"] = prefs;
        process = Process.Start(start);
        process.StandardInput.AutoFlush = true;
        process.OutputDataReceived += (s, e) =>
        {
            if (e.Data != null)
            {
                lines.Add(e.Data);
            }
        };
        process.ErrorDataReceived += (s, e) => { };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
    }

    /// <summary>
    /// Types the commands and returns what they printed once they have all run.
    /// </summary>
    public string Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            process.StandardInput.WriteLine(command);
        }
        string mark = "wait 0.02" + (++marks).ToString("D6");
        process.StandardInput.WriteLine(mark);
        var printed = new StringBuilder();
        string line;
        while (lines.TryTake(out line, 20000) && line != "> " + mark)
        {
            printed.Append(line).Append('\n');
        }
        return printed.ToString();
    }

    public string Screen
    {
        get { return string.Join("\n", Do("show").Split('\n').Where(l => Regex.IsMatch(l, "^[^>].*: (Text|InputField|Toggle|Button|Slider)"))); }
    }

    public string WaitFor(string text)
    {
        string screen = Screen;
        for (int i = 0; i < 50 && !screen.Contains(text); i++)
        {
            Thread.Sleep(100);
            screen = Screen;
        }
        return screen;
    }

    /// <summary>
    /// Registers an account and logs in with it up to the lobby.
    /// </summary>
    public void Account(string id, string password, string showName)
    {
        Do("click REBth", "type IDInput " + id, "type PWInput " + password, "type \"PWInput (1)\" " + password, "click LOBth");
        WaitFor("注册成功");
        Do("wait 3.1", "type IDInput " + id, "type PWInput " + password, "click LOBth");
        WaitFor("NamePanel");
        Do("type IDInput " + showName, "click LOBth");
        WaitFor("RoomLabPanel/winImage/wintext");
        Do("click OKBth");
    }

    /// <summary>
    /// From the lobby, joins the first room of the list.
    /// </summary>
    public void JoinRoom()
    {
        Do("click MulGame_Bth");
        WaitFor("room(Clone)/Join");
        Do("click room(Clone)/0");
    }

    public void Dispose()
    {
        try
        {
            process.StandardInput.WriteLine("quit");
            if (!process.WaitForExit(5000))
            {
                process.Kill();
            }
        }
        catch (Exception)
        {
        }
        File.Delete(prefs);
    }
}
