// Stand-in for the Unity player (not Unity itself): builds a scene's objects from its file in
// Scenes/, runs the frame loop and carries out the typed commands that a person's hands would:
// clicks, typing, keys, axes, touch controls, and the contacts that the physics engine would report.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Scene names by build index.
    /// </summary>
    public static readonly string[] BuildScenes = { "Loading", "Main", "Game", "SingleGame" };

    /// <summary>
    /// When set, waiting runs frames at the pace of real time, so that the server's replies arrive
    /// in the frames they would.
    /// </summary>
    public static bool RealTime = true;

    static readonly List<KeyCode> releaseNextFrame = new List<KeyCode>();

    public static void Start(string scene)
    {
        SceneManager.BuildScenes = BuildScenes;
        SceneManager.Loader = Build;
        int index;
        SceneManager.LoadSceneNow(int.TryParse(scene, out index) ? BuildScenes[index] : scene);
        Frame();
    }

    /// <summary>
    /// Builds a scene from its file and wakes it; where no script opens the scene's first panel,
    /// the scene's start opens it.
    /// </summary>
    static void Build(string scene)
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Scenes", scene + ".txt");
        PlayerLoop.Register(PrefabLoader.Load(file).ToArray());
        if (scene == "Main")
        {
            PanelMgr.instance.OpenPanel<MainPanel>(string.Empty);
        }
        else if (scene == "SingleGame")
        {
            PanelMgr.instance.OpenPanel<SingleGamePanel>(string.Empty);
        }
    }

    /// <summary>
    /// Runs frames for the given seconds of game time.
    /// </summary>
    public static void Wait(float seconds)
    {
        int frames = Math.Max(1, (int)Math.Round(seconds / PlayerLoop.FrameTime));
        for (int i = 0; i < frames && !Application.QuitRequested; i++)
        {
            Frame();
        }
    }

    public static void Frame()
    {
        DateTime start = DateTime.UtcNow;
        PlayerLoop.Step();
        foreach (KeyCode key in releaseNextFrame.ToArray())
        {
            releaseNextFrame.Remove(key);
            Input.SetKey(key, false);
        }
        if (RealTime)
        {
            TimeSpan left = TimeSpan.FromSeconds(PlayerLoop.FrameTime) - (DateTime.UtcNow - start);
            if (left > TimeSpan.Zero)
            {
                Thread.Sleep(left);
            }
        }
    }

    /// <summary>
    /// An active object by its path from a scene root, or by its name alone.
    /// </summary>
    public static GameObject Object(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null)
        {
            throw new ArgumentException("no active object " + path);
        }
        return go;
    }

    /// <summary>
    /// Carries out one command line, then runs the frame that it happens in (but for wait, show and
    /// quit); returns what it prints, if anything.
    /// </summary>
    public static string Execute(string line)
    {
        string printed = Act(line);
        if (!Application.QuitRequested && !Regex.IsMatch(line, @"^\s*(wait|show|quit)\b"))
        {
            Frame();
        }
        return printed;
    }

    /// <summary>
    /// A path with spaces is written in double quotes; "type" takes the rest of the line as text.
    /// </summary>
    static string Act(string line)
    {
        var words = new List<string>();
        string rest = string.Empty;
        foreach (Match m in Regex.Matches(line, "\"([^\"]*)\"|(\\S+)"))
        {
            if (words.Count == 2 && words[0] == "type")
            {
                rest = line.Substring(m.Index);
                break;
            }
            words.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Value);
        }
        if (words.Count == 0)
        {
            return null;
        }
        switch (words[0])
        {
            case "click":
                Button button = Object(words[1]).GetComponent<Button>();
                if (button.interactable)
                {
                    button.onClick.Invoke();
                }
                return null;
            case "type":
                Object(words[1]).GetComponent<InputField>().text = rest;
                return null;
            case "toggle":
                Toggle toggle = Object(words[1]).GetComponent<Toggle>();
                if (toggle.interactable)
                {
                    toggle.isOn = words[2] == "on";
                }
                return null;
            case "key":
                Input.SetKey(Key(words[1]), true);
                releaseNextFrame.Add(Key(words[1]));
                return null;
            case "hold":
            case "release":
                Input.SetKey(Key(words[1]), words[0] == "hold");
                return null;
            case "axis":
                Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                return null;
            case "button":
                Object(words[1]).GetComponent<EasyButton>().Touch(words[2]);
                return null;
            case "joystick":
                EasyJoystick stick = Object(words[1]).GetComponent<EasyJoystick>();
                if (words[2] == "end")
                {
                    stick.End();
                }
                else
                {
                    stick.Move(new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture)));
                }
                return null;
            case "wait":
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                return null;
            case "show":
                return Show();
            case "scene":
                SceneManager.LoadSceneNow(words[1]);
                return null;
            case "quit":
                Application.QuitRequested = true;
                return null;
            case "touch":
                Collider other = Object(words[2]).GetComponent<Collider>();
                PlayerLoop.SendMessage(Object(words[1]), "OnTrigger" + Phase(words[3]), other);
                return null;
            case "collide":
                Collider hit = Object(words[2]).GetComponent<Collider>();
                PlayerLoop.SendMessage(Object(words[1]), "OnCollision" + Phase(words[3]), new Collision(hit));
                return null;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
    }

    static KeyCode Key(string name)
    {
        return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }

    static string Phase(string word)
    {
        return char.ToUpperInvariant(word[0]) + word.Substring(1);
    }

    /// <summary>
    /// Every active object under a canvas (the screen's, or one over a unit in the world) that
    /// shows something, with its path.
    /// </summary>
    public static string Show()
    {
        var text = new StringBuilder();
        foreach (GameObject go in PlayerLoop.AllObjects())
        {
            if (go.GetComponent<Canvas>() != null && go.activeInHierarchy)
            {
                string path = go.name;
                for (Transform t = go.transform.parent; t != null; t = t.parent)
                {
                    path = t.name + "/" + path;
                }
                ShowTree(go.transform, path, text);
            }
        }
        return text.ToString();
    }

    static void ShowTree(Transform t, string path, StringBuilder text)
    {
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        foreach (Component c in t.gameObject.GetComponents())
        {
            string shown = c is Text label ? (label.text.Length > 0 ? "Text \"" + label.text + "\"" : null)
                : c is InputField field ? "InputField \"" + field.text + "\""
                : c is Toggle toggle ? "Toggle " + (toggle.isOn ? "on" : "off")
                : c is Button ? "Button"
                : c is Slider slider ? "Slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture)
                : null;
            if (shown != null)
            {
                text.Append(path).Append(": ").Append(shown).Append('\n');
            }
        }
        for (int i = 0; i < t.childCount; i++)
        {
            ShowTree(t.GetChild(i), path + "/" + t.GetChild(i).name, text);
        }
    }
}
