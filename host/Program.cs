// Console stand-in for the Unity player: runs one MonoBehaviour frame by frame at 800x480 and feeds it input read from stdin.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// The single component that Start creates. Call and the "show" command both dereference it, so
    /// Start must succeed before any command runs.
    /// </summary>
    static MonoBehaviour behaviour;
    /// <summary>
    /// IMGUI events queued by commands. The next Frame hands them one by one to OnGUI and then
    /// empties the list.
    /// </summary>
    static List<Event> events = new List<Event>();
    /// <summary>
    /// Pointer position in GUI coordinates, with y counted down from the top. Frame flips it for
    /// Input.mousePosition: y 100 becomes 480 - 100 = 380.
    /// </summary>
    static Vector2 mouse;

    static int Main(string[] args)
    {
        Debug.isDebugBuild = args.Contains("--debug");
        // The first argument not starting with "--" names the behaviour, defaulting to GameMain.
        // An unknown name makes Main return 1.
        if (!Start(args.FirstOrDefault(a => !a.StartsWith("--")) ?? "GameMain"))
        {
            return 1;
        }
        string line;
        // Input is read until it ends, or until "quit" or the game sets Application.quitRequested.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
                continue;
            // Bad numbers, bad key names and missing words are reported and skipped. Exceptions of
            // any other type leave Main.
            try { Command(line); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.Error.WriteLine("bad command: " + line);
            }
        }
        return 0;
    }

    // Creates the MonoBehaviour of that name and calls its Start, as the player does.
    public static bool Start(string name)
    {
        Assembly game = typeof(GameMain).Assembly;
        // The full type name is tried first, then the first type whose simple Name matches, so
        // "GameMain" is found in any namespace.
        Type type = game.GetType(name) ?? game.GetTypes().FirstOrDefault(t => t.Name == name);
        if (type == null || !typeof(MonoBehaviour).IsAssignableFrom(type))
        {
            Console.Error.WriteLine("no MonoBehaviour named " + name);
            return false;
        }
        // The screen size is set before the component is created and before its Start runs.
        Screen.width = 800;
        Screen.height = 480;
        behaviour = (MonoBehaviour)new GameObject(name).AddComponent(type);
        Call("Start");
        return true;
    }

    // One command line of standard input (see README).
    public static void Command(string line)
    {
        line = line.Trim();
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Main skips blank lines, but a blank line passed straight to Command fails here with
        // IndexOutOfRangeException.
        switch (w[0])
        {
            case "key":
                // "key down X" presses the key and any other second word releases it. X is a
                // KeyCode name, matched case-insensitively.
                Key(w[1] == "down", Enum.Parse<KeyCode>(w[2], true));
                break;
            case "press":
                Key(true, Enum.Parse<KeyCode>(w[1], true));
                Key(false, Enum.Parse<KeyCode>(w[1], true));
                break;
            case "touch":
                Touch(w[1], float.Parse(w[2]), float.Parse(w[3]));
                break;
            case "click":
                Touch("down", float.Parse(w[1]), float.Parse(w[2]));
                Touch("up", float.Parse(w[1]), float.Parse(w[2]));
                break;
            case "mouse":
                mouse = new Vector2(float.Parse(w[1]), float.Parse(w[2]));
                Send(EventType.MouseMove);
                Frame();
                break;
            case "type":
                // The text after the first four characters becomes one KeyDown per character, with
                // a literal \n turned into Return. All of them are delivered in one frame.
                foreach (char c in line.Substring(4).Trim().Replace("\\n", "\n"))
                    events.Add(new Event { type = EventType.KeyDown, character = c, mousePosition = mouse, keyCode = c == '\n' ? KeyCode.Return : KeyCode.None });
                Frame();
                break;
            case "frames":
                // Runs one frame by default and stops early once quit is requested.
                for (int i = w.Length > 1 ? int.Parse(w[1]) : 1; i > 0 && !Application.quitRequested; i--)
                    Frame();
                break;
            case "show":
                // Lists what the last Repaint drew, since Frame clears the list just before that
                // Repaint.
                foreach (string s in GUI.drawn)
                    Console.WriteLine(s);
                foreach (AudioSource a in behaviour.gameObject.GetComponents<AudioSource>().Where(a => a.isPlaying))
                    Console.WriteLine("sound " + a.clip?.name + (a.loop ? " (loop)" : ""));
                break;
            case "pause":
                Call("Pause");
                break;
            case "quit":
                Application.quitRequested = true;
                break;
            default:
                throw new FormatException();
        }
    }

    static void Key(bool down, KeyCode k)
    {
        (down ? Input.keysDown : Input.keysUp).Add(k);
        // Return carries '\n' as its character, the same as a typed \n.
        events.Add(new Event { type = down ? EventType.KeyDown : EventType.KeyUp, keyCode = k, character = down && k == KeyCode.Return ? '\n' : '\0', mousePosition = mouse });
        Frame();
    }

    // One finger; as on a device, the touch also moves the mouse and sends IMGUI mouse events.
    static void Touch(string phase, float x, float y)
    {
        mouse = new Vector2(x, y);
        // Any phase other than down, up or move throws FormatException, which is reported as a bad
        // command.
        TouchPhase p = phase == "down" ? TouchPhase.Began : phase == "up" ? TouchPhase.Ended : phase == "move" ? TouchPhase.Moved : throw new FormatException();
        // Touch positions count y from the bottom, so y 100 becomes 380.
        Input.touches = new[] { new Touch { fingerId = 0, position = new Vector2(x, Screen.height - y), phase = p } };
        // These button flags hold only for this frame; Frame clears them.
        Input.buttonsDown[0] = p == TouchPhase.Began;
        Input.buttonsUp[0] = p == TouchPhase.Ended;
        Send(p == TouchPhase.Began ? EventType.MouseDown : p == TouchPhase.Ended ? EventType.MouseUp : EventType.MouseDrag);
        Frame();
    }

    static void Send(EventType t)
    {
        events.Add(new Event { type = t, mousePosition = mouse });
    }

    static void Frame()
    {
        // The frame order is Update, a Layout pass, each queued event, then Repaint.
        Input.mousePosition = new Vector3(mouse.x, Screen.height - mouse.y, 0);
        Call("Update");
        OnGUI(EventType.Layout);
        foreach (Event e in events)
        {
            Event.current = e;
            Call("OnGUI");
        }
        events.Clear();
        // Clearing the drawn list before Repaint keeps only the final pass's output for "show".
        GUI.drawn.Clear();
        OnGUI(EventType.Repaint);
        Input.keysDown.Clear();
        Input.keysUp.Clear();
        Input.buttonsDown[0] = Input.buttonsUp[0] = false;
        // Ended touches are dropped and the others become Stationary. A "down" with no "up"
        // therefore stays as a held finger.
        Input.touches = Input.touches.Where(t => t.phase != TouchPhase.Ended)
            .Select(t => new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Stationary }).ToArray();
    }

    static void OnGUI(EventType t)
    {
        Event.current = new Event { type = t, mousePosition = mouse };
        Call("OnGUI");
    }

    // Unity finds these by name, private or not; an exception is logged and the player goes on.
    static void Call(string method)
    {
        // A method that does not exist is skipped. Only exceptions thrown inside the invoked
        // method are caught and printed.
        MethodInfo m = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        try { m?.Invoke(behaviour, null); }
        catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
    }
}
