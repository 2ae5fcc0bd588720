// The start: builds the scene, starts the servers' stand-in, runs Unity's frame loop and reads a
// player's actions from standard input, one per line (see `help`).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    public static class Program
    {
        public const string Help = @"tap | release [object]   touch the game's area (or the named object) / lift the finger
key <KeyCode>            press a key (Escape)
click <object> <method> [arg ...]   a button: calls a public method of a script on the named object
                         (arguments: numbers, true/false, asset names, null, or text)
open <object> | close <object>     a button that shows or hides an object (a window)
set <object> <value>     type into an input field, switch a toggle (true/false) or move a slider (a number)
frames <n> | seconds <s> let the game run
print <object>           the texts shown under an object, and whether it is shown
pause | resume           the app goes to the background and back
quit                     leave (saves, as Unity's quit does)";

        public static int Main(string[] args)
        {
            // Scene.Build sets both TesterMod and Godmod of Main's BuildOptions to this flag.
            bool tester = args.Contains("--tester");
            GameServers.Start();
            Scene.Build(tester);
            Loop.Frames(2);
            var input = Console.In;
            if (Console.IsInputRedirected || args.Contains("--stdin"))
            {
                string line;
                while (!Loop.quitting && (line = input.ReadLine()) != null)
                {
                    string answer;
                    // Only argument, format, index and overflow errors become the reply, and
                    // reading goes on. For example, "frames" with no number reads rest[0] of an
                    // empty array, so the IndexOutOfRangeException's message is printed. Any other
                    // exception leaves Main.
                    try { answer = Commands.Run(line); }
                    catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is OverflowException) { answer = e.Message; }
                    // Most commands reply "", so they print nothing.
                    if (answer.Length > 0) Console.WriteLine(answer);
                }
            }
            while (!Loop.quitting && !Console.IsInputRedirected) Loop.Frame();
            // Reaching the end of input without "quit" still runs it, so the game's quit path
            // (saving) always happens.
            if (!Loop.quitting) Commands.Run("quit");
            GameServers.Stop();
            return 0;
        }
    }

    /// <summary>A player's hand: each line is a tap, a key, a button's click, or time passing.</summary>
    public static class Commands
    {
        /// <summary>
        /// The first word is matched exactly, case included. A command with too few words fails at
        /// rest[0] or rest[1] with IndexOutOfRangeException, which Main reports.
        /// </summary>
        public static string Run(string line)
        {
            var words = Split(line);
            // Blank lines and lines starting with # are skipped silently, so input scripts can
            // carry comments.
            if (words.Count == 0 || words[0].StartsWith("#")) return "";
            var rest = words.Skip(1).ToArray();
            switch (words[0])
            {
                case "tap": Pointer(true, rest.FirstOrDefault()); return "";
                case "release": Pointer(false, rest.FirstOrDefault()); return "";
                // Key names are parsed ignoring case ("escape" works). An unknown name throws
                // ArgumentException.
                case "key": Input.PressKey(Enum.Parse<KeyCode>(rest[0], true)); Loop.Frame(); return "";
                case "click": return Click(rest[0], rest[1], rest.Skip(2).ToArray());
                case "open": Object(rest[0]).SetActive(true); return "";
                case "close": Object(rest[0]).SetActive(false); return "";
                // Words after the object are joined with single spaces, so runs of spaces collapse
                // unless the text is quoted.
                case "set": return Set(rest[0], string.Join(" ", rest.Skip(1)));
                case "frames": Loop.Frames(int.Parse(rest[0])); return "";
                // Seconds are parsed with the invariant culture, so "0.5" works under any locale.
                // Frames use the current culture.
                case "seconds": Loop.Seconds(float.Parse(rest[0], CultureInfo.InvariantCulture)); return "";
                case "print": return Print(rest[0]);
                case "pause": Loop.Broadcast("OnApplicationPause", true); return "";
                case "resume": Loop.Broadcast("OnApplicationPause", false); return "";
                case "quit": Loop.Quit(); return "";
                case "help": return Program.Help;
                default: return "unknown command: " + words[0] + "\n" + Program.Help;
            }
        }

        /// <summary>
        /// Only spaces split words, and only outside double quotes. The quotes themselves are
        /// dropped. For example, click a "hi there" "" gives [click, a, hi there, ""]: an empty
        /// quoted word still counts because `any` is set. An unclosed quote keeps the rest of the
        /// line as one word.
        /// </summary>
        static List<string> Split(string line)
        {
            var words = new List<string>();
            var cur = new System.Text.StringBuilder();
            bool quoted = false, any = false;
            foreach (char ch in line.Trim())
            {
                if (ch == '"') { quoted = !quoted; any = true; }
                else if (ch == ' ' && !quoted) { if (any) words.Add(cur.ToString()); cur.Clear(); any = false; }
                else { cur.Append(ch); any = true; }
            }
            if (any) words.Add(cur.ToString());
            return words;
        }

        /// <summary>A touch on the game's area (or on a named object): the pointer event the EventSystem sends, for one frame.</summary>
        static void Pointer(bool down, string target = null)
        {
            // With no target, the touch goes to game_input_touch. A named target uses its first
            // component that handles pointer-down (for tap) or pointer-up (for release).
            var touch = target == null ? Scene.Get("game_input_touch")
                : Object(target).GetComponents<Component>().FirstOrDefault(c => down ? c is IPointerDownHandler : c is IPointerUpHandler)
                  ?? throw new ArgumentException("nothing to touch on " + target);
            // Every touch lands at the screen centre with pointer id 0.
            var data = new PointerEventData(EventSystem.current) { pointerId = 0, position = new Vector2(Screen.width / 2f, Screen.height / 2f) };
            try   // as the EventSystem does, a handler that throws is logged and the game goes on
            {
                if (down) { Input.PointerDown(data.position); ((IPointerDownHandler)touch).OnPointerDown(data); }
                else { Input.PointerUp(); ((IPointerUpHandler)touch).OnPointerUp(data); }
            }
            catch (Exception e) { Loop.exceptions.Add(e); Debug.LogException(e); }
            // One frame runs after every touch, even when the handler threw.
            Loop.Frame();
        }

        /// <summary>
        /// Scene.Find also accepts a script's type name, "cellscript:asset" and "name#n".
        /// </summary>
        static GameObject Object(string name) => Scene.Find(name) ?? throw new ArgumentException("no scene object " + name);

        /// <summary>A button's click: the first public method of that name on the object's scripts whose arguments fit.</summary>
        static string Click(string obj, string method, string[] args)
        {
            var go = Object(obj);
            // Only components from the game's assembly are searched, so engine components such as
            // Button are skipped. A method fits when the given arguments cover its required
            // parameters and do not exceed all of them. For example, Buy(int n, bool sure = false)
            // with "3" gets [3, false].
            foreach (var c in go.GetComponents<Component>().Where(c => c.GetType().Assembly == Scene.Game))
                foreach (var m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                             .Where(m => m.Name == method && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && m.GetParameters().Length >= args.Length))
                {
                    var ps = m.GetParameters();
                    var values = new object[ps.Length];
                    bool ok = true;
                    for (int i = 0; i < ps.Length && ok; i++)
                        if (i < args.Length) ok = TryArg(args[i], ps[i].ParameterType, out values[i]);
                        else values[i] = ps[i].DefaultValue;
                    // If an argument does not convert, the next candidate method or overload is
                    // tried.
                    if (!ok) continue;
                    try { m.Invoke(m.IsStatic ? null : c, values); }
                    catch (TargetInvocationException e) { Loop.exceptions.Add(e.InnerException); Debug.LogException(e.InnerException); }
                    Loop.Frame();
                    return "";
                }
            throw new ArgumentException($"no public method {method} taking {args.Length} argument(s) on {obj}");
        }

        /// <summary>The player's hand on an input field, toggle or slider (the object's own, or the first under it).</summary>
        static string Set(string name, string value)
        {
            var go = Object(name);
            // Inactive children are included. The object's own component comes before its
            // descendants'.
            var part = go.GetComponentsInChildren<Selectable>(true).FirstOrDefault(c => c is InputField || c is Toggle || c is Slider)
                       ?? throw new ArgumentException("no input field, toggle or slider on " + name);
            // After setting the text, onEndEdit is invoked with the same value.
            if (part is InputField field) { field.text = value; field.onEndEdit.Invoke(value); }
            else if (part is Toggle toggle) toggle.isOn = bool.Parse(value);
            else ((Slider)part).value = float.Parse(value, CultureInfo.InvariantCulture);
            Loop.Frame();
            return "";
        }

        /// <summary>
        /// Checks run in order, so a string parameter takes any text, "null" included. For example,
        /// "2.5" fits a float as 2.5f but fails an int. "null" fits only reference or Nullable
        /// types and leaves the value null. Asset and component arguments fail when nothing of that
        /// name exists.
        /// </summary>
        static bool TryArg(string text, Type type, out object value)
        {
            value = null;
            var inv = CultureInfo.InvariantCulture;
            if (type == typeof(string)) { value = text; return true; }
            if (type == typeof(int) && int.TryParse(text, NumberStyles.Integer, inv, out var i)) { value = i; return true; }
            if (type == typeof(float) && float.TryParse(text, NumberStyles.Float, inv, out var f)) { value = f; return true; }
            if (type == typeof(double) && double.TryParse(text, NumberStyles.Float, inv, out var d)) { value = d; return true; }
            if (type == typeof(bool) && bool.TryParse(text, out var b)) { value = b; return true; }
            if (type.IsEnum && Enum.TryParse(type, text, out var e)) { value = e; return true; }
            if (text == "null" && (!type.IsValueType || Nullable.GetUnderlyingType(type) != null)) return true;
            if (typeof(ScriptableObject).IsAssignableFrom(type)) { value = Resources.LoadNamed(text, type); return value != null; }
            if (typeof(Component).IsAssignableFrom(type)) { value = Scene.Find(text)?.GetComponent(type); return value != null; }
            return false;
        }

        /// <summary>The texts under an object, as the player reads them, then whether the object itself is shown.</summary>
        public static string Print(string name)
        {
            var go = Object(name);
            // Text components with empty text are skipped. Each remaining one prints as "name:
            // text", with " (hidden)" when not active in the hierarchy. The last line states
            // whether the object itself is shown.
            return string.Join("\n", go.GetComponentsInChildren<Text>(true)
                .Where(t => !string.IsNullOrEmpty(t.text))
                .Select(t => $"{t.gameObject.name}: {t.text}{(t.gameObject.activeInHierarchy ? "" : " (hidden)")}")
                .Append($"{name} is {(go.activeInHierarchy ? "shown" : "hidden")}"));
        }
    }
}
