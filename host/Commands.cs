using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Headless;

/// <summary>
/// The host's commands, one a line. An object is named by its name or by the end of its path in
/// the active hierarchy, e.g. "PopupCanvas/LivesPopup/CloseButton"; a name with spaces is quoted,
/// and "OBJ#N" names the Nth match in the order the screen prints them.
/// </summary>
public static class Commands
{
    public const string Help = @"commands:
  frames N             run N frames
  seconds S            run S seconds of game time
  click OBJ            click a UI object (button, toggle, any click handler)
  type OBJ TEXT        type TEXT into an input field and end the edit
  select OBJ N         pick option N of a dropdown
  toggle OBJ [on|off]  switch a toggle
  tap OBJ              tap an object (UI or world)
  hold OBJ S           press an object for S seconds
  drag OBJ DX DY       drag from an object by DX, DY screen pixels
  key NAME             press a key (Escape, Return, A...)
  screen               print the active hierarchy with texts, images and states
  quit                 stop
OBJ#N names the Nth object that matches OBJ, in the order screen prints them.";

    /// <summary>Runs one command line; false to stop.</summary>
    public static bool Run(string line)
    {
        string[] words = Split(line);
        switch (words[0].ToLowerInvariant()) {
            case "frames": Engine.RunFrames(int.Parse(words[1])); break;
            case "seconds": Engine.RunSeconds(Float(words[1])); break;
            case "click": Player.Click(words[1]); break;
            case "type": Player.Type(words[1], words.Length > 2 ? words[2] : ""); break;
            case "select": Player.Select(words[1], int.Parse(words[2])); break;
            case "toggle": Player.Toggle(words[1], words.Length > 2 ? words[2] == "on" : (bool?)null); break;
            case "tap": Player.Tap(words[1]); break;
            case "hold": Player.Hold(words[1], Float(words[2])); break;
            case "drag": Player.Drag(words[1], new Vector2(Float(words[2]), Float(words[3]))); break;
            case "key": Player.Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
            case "screen": Console.Write(Player.ScreenText()); break;
            case "quit": return false;
            case "help": Console.WriteLine(Help); break;
            default: Console.WriteLine("! unknown command '" + words[0] + "' (help lists them)"); break;
        }
        return !Engine.QuitRequested;
    }

    private static float Float(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>Splits on spaces; a quoted part keeps its spaces. The last part of type keeps the rest of the line.</summary>
    private static string[] Split(string line)
    {
        var parts = new System.Collections.Generic.List<string>();
        int i = 0;
        while (i < line.Length) {
            while (i < line.Length && line[i] == ' ') i++;
            if (i >= line.Length) break;
            if (parts.Count == 2 && parts[0] == "type") { parts.Add(line.Substring(i).Trim('"')); break; }
            if (line[i] == '"') {
                int end = line.IndexOf('"', i + 1);
                if (end < 0) end = line.Length;
                parts.Add(line.Substring(i + 1, end - i - 1));
                i = end + 1;
            } else {
                int end = line.IndexOf(' ', i);
                if (end < 0) end = line.Length;
                parts.Add(line.Substring(i, end - i));
                i = end;
            }
        }
        return parts.Count == 0 ? new[] { "" } : parts.ToArray();
    }
}
