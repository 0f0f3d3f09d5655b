// The start: it does the Unity engine's part. It registers the scenes, loads MainMenu, then reads
// typed commands from standard input, one a line, running frames of 1/60 s.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Each frame advances the world by this fixed step.
    /// </summary>
    public const float FrameTime = 1f / 60;

    /// <summary>
    /// Scenes are registered before the first load; the loop ends at end of input or at a line that
    /// trims to "quit".
    /// </summary>
    public static void Main()
    {
        Scenes.Register();
        Console.Write(Run("load MainMenu"));
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.Write(Run(line));
        }
    }

    /// <summary>Carries out one command and runs a frame; returns what it prints.</summary>
    public static string Run(string line)
    {
        // Empty pieces are dropped, so extra spaces don't count, and a blank line reaches the null
        // case and returns without a frame.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Rejoins the words from that index with single spaces: "type Name  Ann   Lee" sets "Ann
        // Lee".
        string Rest(int from) => string.Join(" ", words.Skip(from));
        // A missing word, a bad number, no matching active object or a missing component all
        // throw, giving "cannot do" and no frame.
        try
        {
            switch (words.FirstOrDefault())
            {
                case null: return "";
                case "load": SceneManager.LoadScene(words[1]); break;
                case "click": Find(words[1], words.Length > 2 ? int.Parse(words[2]) : 0).GetComponent<Button>().onClick.Invoke(); break;
                // Fewer than four words sends no argument; otherwise the rest goes as an int when
                // it parses whole, else as text, so "send Obj Msg 3" passes 3.
                case "send": Find(words[1]).SendMessage(words[2], words.Length < 4 ? null : int.TryParse(Rest(3), out var n) ? n : (object)Rest(3)); break;
                case "type": Find(words[1]).GetComponent<InputField>().text = Rest(2); break;
                case "select": Find(words[1]).GetComponent<Dropdown>().value = int.Parse(words[2]); break;
                case "toggle": Find(words[1]).GetComponent<Toggle>().isOn = words[2] == "on"; break;
                case "watch": case "skip": AdModule.Instance.Close(words[0] == "watch"); break;
                case "hold": Input.mouseButton = true; break;
                case "release": Input.mouseButton = false; break;
                case "touch":
                    var p = words.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
                    // The touch lasts exactly one frame and is then cleared, so this case skips
                    // the closing frame.
                    Input.touches = new[] { new Touch { position = new Vector2(p[0], p[1]), deltaPosition = new Vector2(p[2], 0) } };
                    Loop.Frame(FrameTime);
                    Input.touches = new Touch[0];
                    return "";
                case "wait":
                    // Time is counted in 1/60 s steps, so "wait 0.5" runs about 30 frames and
                    // "wait 0" runs none.
                    for (var t = 0f; t < float.Parse(words[1], CultureInfo.InvariantCulture); t += FrameTime)
                    {
                        Loop.Frame(FrameTime);
                    }
                    return "";
                case "show": return Show();
                default: return "unknown command: " + words[0] + "\n";
            }
        }
        catch (Exception)
        {
            return "cannot do: " + line + "\n";
        }
        // Only cases that break out of the switch reach this one frame.
        Loop.Frame(FrameTime);
        return "";
    }

    /// <summary>The n-th active object of that name.</summary>
    private static GameObject Find(string name, int n = 0) => GameObject.all.Where(g => g.name == name && g.activeInHierarchy).ElementAt(n);

    /// <summary>Each active text as "path: text", rich-text tags taken out, and each active box as "name (x, y, z) yaw".</summary>
    private static string Show()
    {
        var screen = new StringBuilder();
        foreach (var go in GameObject.all.Where(g => g.activeInHierarchy))
        {
            foreach (var component in go.components)
            {
                // A disabled Text or TMP_Text gives null and prints nothing; InputField text
                // prints whether or not it is enabled.
                var text = component is Text t && t.enabled ? t.text : component is TMP_Text m && m.enabled ? m.text : (component as InputField)?.text;
                if (text != null)
                {
                    // "<b>Gold</b>\n5" prints as "Gold | 5".
                    screen.AppendLine(Path(go.transform) + ": " + Regex.Replace(text, "<[^>]*>", "").Replace("\n", " | "));
                }
                if (component is BoxCollider)
                {
                    var f = go.transform.forward;
                    // Yaw is in whole degrees, moved into 0 to 359: forward (-1, 0, 0) gives atan2
                    // -90, so 270.
                    screen.AppendLine($"{go.name} {go.transform.position} {(Math.Round(Math.Atan2(f.x, f.z) * 180 / Math.PI) + 360) % 360}");
                }
            }
        }
        return screen.ToString();
    }

    private static string Path(Transform t) => t.parent ? Path(t.parent) + "/" + t.gameObject.name : t.gameObject.name;
}
