/*
 * Drives the game from text commands on standard input. Main fixes the culture, reads an optional
 * load time, registers the scenes before the prefabs, loads scene 0 and runs one frame. It then
 * passes each line to Run, split into words. Run resolves objects through Find and sends the
 * network commands to Net. Arg and Value turn words into typed values, and Show and Text print an
 * object's components through reflection.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// The start: registers the scenes and prefabs, loads scene 0, then turns each line of standard
/// input into the player's keys, clicks, the physics engine's contacts or the other players' moves.
/// </summary>
static class Program
{
    static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        // Setting the invariant culture means float.Parse calls without a culture read "0.5" with
        // a dot. Arguments, property values and wait times all rely on this.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        int at = Array.IndexOf(args, "--load-seconds");
        // The value after the flag is read as seconds. A flag with no value after it throws.
        if (at >= 0) Engine.LoadSeconds = float.Parse(args[at + 1]);
        Scenes.Register();
        Prefabs.Register();
        Application.LoadLevel(0);
        // One frame runs on the loading scene before the first command is read.
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped. RemoveEmptyEntries stops repeated
            // spaces from producing empty words.
            if (line.Length > 0 && !line.StartsWith("#")) Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
        // Unity writes PlayerPrefs when the player quits.
        PlayerPrefs.Save();
    }

    /// <summary>The active object of that name, or with NAME#N the Nth one.</summary>
    static GameObject Find(string name)
    {
        string[] n = name.Split('#');
        // A name like Star1#2 picks the second active object named Star1. A count of 0 or one past
        // the end gives null from ElementAtOrDefault.
        GameObject g = n.Length == 1 ? GameObject.Find(name)
            : UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(o => o.name == n[0]).ElementAtOrDefault(int.Parse(n[1]) - 1);
        // Unity's bool conversion treats missing and destroyed objects alike.
        if (!g) Console.WriteLine("no active object " + name);
        return g;
    }

    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "wait":
                // Seconds are turned into whole frames, for example 1.5 seconds at a deltaTime of
                // 0.02 gives 75 frames. Anything under half a frame runs none.
                for (int n = (int)Math.Round(float.Parse(w[1]) / Time.deltaTime); n > 0; n--) Engine.Frame();
                break;
            case "press": Engine.Press(Enum.Parse<KeyCode>(w[1])); break;
            case "release": Engine.Release(Enum.Parse<KeyCode>(w[1])); break;
            case "send":
                GameObject target = Find(w[1]);
                // Every word after the method name is joined back into one argument for Arg. With
                // no extra words, null is sent.
                if (target) target.SendMessage(w[2], w.Length > 3 ? Arg(string.Join(" ", w.Skip(3))) : null);
                break;
            case "touch":
            case "untouch":
                GameObject a = Find(w[1]), b = Find(w[2]);
                // Find has already reported a missing object. This line reports only when Touch or
                // Untouch returns false.
                if (a && b && !(w[0] == "touch" ? Engine.Touch(a, b) : Engine.Untouch(a, b))) Console.WriteLine("no contact " + w[1] + " " + w[2]);
                break;
            case "gui": Engine.Click(float.Parse(w[1]), float.Parse(w[2])); break;
            case "load": Application.LoadLevel(int.Parse(w[1])); break;
            case "show":
                if (w.Length == 1)
                    foreach (UILabel l in UnityEngine.Object.FindObjectsOfType<UILabel>()) Console.WriteLine("label " + l.transform.parent.name + "/" + l.name + ": " + l.text);
                else if (Find(string.Join(" ", w.Skip(1))) is GameObject shown && shown)
                    Show(shown);
                break;
            case "net": Net(w); break;
            default: Console.WriteLine("unknown command " + w[0]); break;
        }
    }

    static void Net(string[] w)
    {
        Hashtable props = new Hashtable();
        // The key=value pairs start after "room name X" (index 4) or after "join/set name" (index
        // 3). Any other command starts at w.Length, so it takes none.
        int first = w[1] == "room" ? 4 : w[1] == "join" || w[1] == "set" ? 3 : w.Length;
        foreach (string kv in w.Skip(first))
        {
            // Splitting at the first = only lets values contain =. A word with no = leaves p[1]
            // missing and throws.
            string[] p = kv.Split('=', 2);
            props[p[0]] = Value(p[1]);
        }
        bool known = true;
        switch (w[1])
        {
            case "room": PhotonServer.CreateRoom(w[2], w[3], props); break;
            case "join":
                int id = PhotonServer.Join(w[2], props);
                // Join returns a positive id on success. Any other value means no room was found.
                Console.WriteLine(id > 0 ? w[2] + " joined as " + id : w[2] + " found no room to join");
                break;
            case "set": known = PhotonServer.Set(w[2], props); break;
            // An rpc carries at most one argument, parsed by Value.
            case "rpc": PhotonServer.Rpc(w[2], w[3], w.Length > 4 ? new[] { Value(w[4]) } : new object[0]); break;
            case "spawn": known = PhotonServer.Spawn(w[2], w[3]); break;
            case "leave": known = PhotonServer.Leave(w[2]); break;
        }
        // Only set, spawn and leave can clear known.
        if (!known) Console.WriteLine("no player " + w[2]);
    }

    /// <summary>A send's argument: "" for empty text, an int, else a float, else text.</summary>
    static object Arg(string s)
    {
        // Words are never empty, so two quote characters stand for an empty string.
        if (s == "\"\"") return string.Empty;
        // Integers are tried before floats, so 3 arrives as an int and 3.5 as a float.
        if (int.TryParse(s, out int i)) return i;
        if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
        return s;
    }

    /// <summary>A property value: true/false, x,y,z, a float with a dot, an int, else text.</summary>
    static object Value(string s)
    {
        // The order decides types: true gives a bool, 1,2,3 a Vector3, 2.5 a float and 2 an int.
        // Anything else stays text. A three-part value with a non-number throws.
        if (bool.TryParse(s, out bool b)) return b;
        string[] v = s.Split(',');
        if (v.Length == 3) return new Vector3(float.Parse(v[0]), float.Parse(v[1]), float.Parse(v[2]));
        if (s.Contains('.') && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
        if (int.TryParse(s, out int i)) return i;
        return s;
    }

    static void Show(GameObject g)
    {
        // Each child is listed by name, with (inactive) after those switched off.
        Console.WriteLine(g.name + " active=" + g.activeSelf + " position=" + g.transform.position + " tag=" + g.tag + " children="
            + Text(g.transform.Cast<Transform>().Select(t => t.name + (t.gameObject.activeSelf ? "" : "(inactive)"))));
        foreach (Component c in g.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            // Public instance and static fields are listed, except gameObject.
            var fields = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public)
                .Where(f => f.Name != "gameObject").Select(f => f.Name + "=" + Text(f.GetValue(c)));
            // Properties from Component and Object are dropped, along with indexers and any name
            // starting with material. What remains is printed after the fields.
            var properties = c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public)
                .Where(p => p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(UnityEngine.Object) && p.GetIndexParameters().Length == 0 && !p.Name.StartsWith("material"))
                .Select(p => p.Name + "=" + Text(p.GetValue(c)));
            Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", fields.Concat(properties)));
        }
    }

    static string Text(object v)
    {
        // A material prints with its texture, for example Vehicle(SportGreen).
        if (v is Material m) return m.name + "(" + Text(m.mainTexture) + ")";
        if (v is UnityEngine.Object o) return o ? o.name : "null";
        // Strings are checked before IEnumerable because a string would otherwise print as a list
        // of characters.
        if (v is string || v == null) return v == null ? "null" : "\"" + v + "\"";
        if (v is IEnumerable e) return "[" + string.Join(", ", e.Cast<object>().Select(Text)) + "]";
        Type t = v.GetType();
        // A null namespace makes the first test's ?. yield null, which is not true, so the second
        // clause covers classes with no namespace. Such classes, like VehicleMesh, print their
        // public fields in braces.
        if (t.IsClass && !t.Namespace?.StartsWith("System") == true || t.IsClass && t.Namespace == null)
            return "{" + string.Join(", ", t.GetFields().Select(f => f.Name + "=" + Text(f.GetValue(v)))) + "}";
        // Numbers and structs such as Vector3 fall through to invariant-culture text.
        return Convert.ToString(v, CultureInfo.InvariantCulture);
    }
}
