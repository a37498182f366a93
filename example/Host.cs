// The host's commands: boot, taps on buttons and the play field, keys, waits, SDK messages, background/foreground,
// printing the screen and restarting the app. Used by the console (Program) and by the tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Host
{
    /// <summary>
    /// IsUp treats the app as booted once any scene with one of these names is loaded and the
    /// loading HUD is gone.
    /// </summary>
    static readonly string[] gameScenes = { "Lobby", "Level", "Game", "Level 0" };
    /// <summary>
    /// Run stores the whole unsplit command line here before tokenizing it, so the sdk handler can
    /// pass its trailing argument with spaces and quotes intact.
    /// </summary>
    static string rawLine = "";
    // Billing answers unpaid here: a purchase is delivered only by a test's own call, never by a typed command.
    static readonly string[] purchaseCallbacks = { "onPurchaseItemComplete", "successCallBack" };

    /// <summary>
    /// Each handler receives the tokens from Run, with a[0] the command name. Most of them step one
    /// frame after acting, so the printed result already shows the effect. The quit entry only
    /// answers "bye", because Program leaves its loop on "quit" before calling Run.
    /// </summary>
    static readonly Dictionary<string, Func<string[], string>> commands = new Dictionary<string, Func<string[], string>>
    {
        ["call"] = Call,
        ["button"] = a => Frame(Button(Find(a[1])), 1),
        ["tap"] = a =>
        {
            // Both coordinates are parsed with the invariant culture, so "1.5" means one and a
            // half on any machine locale.
            EngineHost.Tap(new Vector3(F(a[1]), F(a[2]), 0));
            return Frame("tapped " + a[1] + "," + a[2], 1);
        },
        ["drag"] = a =>
        {
            // The vertical offset defaults to 0 when only one number follows the name; for example
            // "drag Pad 10" gives a delta of (10, 0).
            PointerEventData e = new PointerEventData(EventSystem.current) { delta = new Vector2(F(a[2]), a.Length > 3 ? F(a[3]) : 0) };
            // Every EventTrigger on the object gets the whole begin, drag and end sequence within
            // one call, all with the same event data, and only then is a frame stepped.
            foreach (EventTrigger t in Find(a[1]).GetComponents<EventTrigger>())
            {
                t.OnBeginDrag(e);
                t.OnDrag(e);
                t.OnEndDrag(e);
            }
            return Frame("dragged " + a[1] + " by " + e.delta, 1);
        },
        ["key"] = a =>
        {
            // The name is matched ignoring case, so "space" finds KeyCode.Space; an unknown name
            // throws, and Run reports that as an error line.
            EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true));
            return Frame("pressed " + a[1], 1);
        },
        ["wait"] = a =>
        {
            EngineHost.Wait(F(a[1]));
            // No extra frame is stepped here. The loaded scenes are reported because waiting may
            // change them.
            return "waited " + a[1] + " s; scenes: " + SceneList();
        },
        ["sdk"] = a =>
        {
            // Strips "sdk", the object token (quoted or bare) and the method token from the raw
            // line, keeping the rest verbatim. For example, `sdk TRPlatform onFinishWatchVideo a
            // b` sends "a b". An empty rest sends null instead of an empty string.
            string arg = Regex.Replace(rawLine, @"^\s*sdk\s+(""[^""]*""|\S+)\s+\S+\s*", "");
            Find(a[1]).SendMessage(a[2], arg.Length == 0 ? null : arg);
            return Frame("sent " + a[2] + "(" + arg + ") to " + a[1], 1);
        },
        ["background"] = a =>
        {
            EngineHost.ApplicationPause(true);
            return Frame("app paused", 1);
        },
        ["foreground"] = a =>
        {
            EngineHost.ApplicationPause(false);
            return Frame("app resumed", 1);
        },
        ["screen"] = a => Screen(),
        ["restart"] = a =>
        {
            // Restart reboots inside the same process through Boot, which restores the statics
            // from the snapshot.
            Boot();
            return "restarted; scenes: " + SceneList();
        },
        ["quit"] = a => "bye",
    };

    /// Starts the app as a fresh process would (the engine and the game's statics forgotten, the save re-read from
    /// PLAYERPREFS_PATH), builds the boot scene and steps frames until the first game scene is up.
    public static void Boot()
    {
        // The snapshot is taken only on the first Boot, so every later boot restores the same
        // initial static values rather than ones left by an earlier run.
        if (pristine == null)
        {
            Snapshot();
        }
        EngineHost.Reset();
        foreach (KeyValuePair<FieldInfo, object> p in pristine)
        {
            // Each restore stores a fresh deep copy, so changes made during this run never reach
            // the snapshot itself.
            p.Key.SetValue(null, Copy(p.Value));
        }
        EngineHost.sceneBuilder = Scenes.Build;
        EngineHost.prefabProvider = Scenes.Prefab;
        SceneManager.LoadScene("Boot");
        // One frame is stepped after loading Boot, then at most 3600 more until IsUp holds. If the
        // app is still not up after that, Boot returns without any error.
        EngineHost.Step();
        for (int i = 0; i < 3600 && !IsUp(); i++)
        {
            EngineHost.Step();
        }
    }

    static bool IsUp()
    {
        // The ! uses Unity's object truth test, so a missing or destroyed HUD instance both count
        // as gone.
        return !LoadingHUDControl.instance && EngineHost.loadedScenes.Any(s => gameScenes.Contains(s.name));
    }

    /// The game's static fields as a fresh process has them (taken once, before the first boot).
    static List<KeyValuePair<FieldInfo, object>> pristine;

    static void Snapshot()
    {
        pristine = new List<KeyValuePair<FieldInfo, object>>();
        // Open generic types are skipped, as is any type whose full name contains '<'.
        foreach (Type t in typeof(FrameworkInit).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters && !t.FullName.Contains("<")))
        {
            // Running the class constructor first means GetValue sees each field after its static
            // initializer, not a bare default.
            RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Const and readonly fields are left out; only writable statics are captured and
                // later reassigned.
                if (!f.IsLiteral && !f.IsInitOnly)
                {
                    pristine.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
                }
            }
        }
    }

    /// A deep copy (arrays, a collection's inner arrays, every field of an object): nothing is shared with the snapshot.
    static object Copy(object v)
    {
        // Strings, delegates, Type objects, primitives and enums are returned as they are, so a
        // restored event field points at the same delegate instances.
        if (v == null || v is string || v is Delegate || v is Type || v.GetType().IsPrimitive || v.GetType().IsEnum)
        {
            return v;
        }
        // MemberwiseClone is protected, so it is invoked through reflection. This yields a shallow
        // clone whose references are then replaced one by one with copies.
        object c = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
        if (c is Array a)
        {
            // Elements are copied into the clone a, so the source array is left untouched.
            for (int i = 0; i < a.Length; i++)
            {
                a.SetValue(Copy(a.GetValue(i)), i);
            }
            return c;
        }
        // The loop walks up the base types because DeclaredOnly returns only each class's own
        // fields; without it, private fields of base classes would stay shared.
        for (Type t = c.GetType(); t != null; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                f.SetValue(c, Copy(f.GetValue(c)));
            }
        }
        return c;
    }

    /// One command line; returns what it did (or printed).
    public static string Run(string line)
    {
        rawLine = line;
        // A token is either a quoted run or a run of non-spaces, with the quotes then trimmed. For
        // example, `button "Play Button"` gives a[1] = Play Button.
        string[] a = Regex.Matches(line, @"""[^""]*""|\S+").Select(m => m.Value.Trim('"')).ToArray();
        if (a.Length == 0)
        {
            return "";
        }
        if (!commands.TryGetValue(a[0], out Func<string[], string> cmd))
        {
            return "unknown command " + a[0] + "; commands: " + string.Join(" ", commands.Keys);
        }
        // Here a[2] is the method name for both sdk and call, so the purchase callbacks are
        // refused before anything runs.
        if ((a[0] == "sdk" || a[0] == "call") && a.Length > 2 && purchaseCallbacks.Contains(a[2]))
        {
            return "refused: billing is unpaid here, so no purchase completes from the console";
        }
        try
        {
            return cmd(a);
        }
        catch (Exception e)
        {
            // m.Invoke in Call wraps exceptions in TargetInvocationException. Unwrapping shows the
            // real exception's type and message.
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            // Failures come back as text instead of being thrown, so the console loop keeps
            // reading lines.
            return "error: " + e.GetType().Name + ": " + e.Message;
        }
    }

    public static string SceneList()
    {
        return string.Join(", ", EngineHost.loadedScenes.Select(s => s.name));
    }

    static string Frame(string said, int frames)
    {
        EngineHost.Step(frames);
        return said;
    }

    static float F(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Yields the tree depth first, parent before children. An inactive object cuts off its whole
    /// subtree, so the "#k" numbering in Find counts only the objects this walk yields.
    /// </summary>
    static IEnumerable<GameObject> Active(GameObject g)
    {
        if (!g.activeSelf)
        {
            yield break;
        }
        yield return g;
        foreach (Transform c in g.transform)
        {
            foreach (GameObject x in Active(c.gameObject))
            {
                yield return x;
            }
        }
    }

    /// "name" or "name#k" (the k-th active object of that name, depth first from 0)
    public static GameObject Find(string spec)
    {
        int k = 0;
        int h = spec.LastIndexOf('#');
        // The check h > 0 keeps a leading '#' in the name. A non-number after '#' is also kept, so
        // "Item#a" is searched literally, while "Slot#2" finds the third active "Slot".
        if (h > 0 && int.TryParse(spec.Substring(h + 1), out k))
        {
            spec = spec.Substring(0, h);
        }
        // The roots are copied to a list first, then searched in AllRoots order, each tree depth
        // first.
        GameObject go = EngineHost.AllRoots().ToList().SelectMany(Active).Where(g => g.name == spec).Skip(k).FirstOrDefault();
        if (go == null)
        {
            throw new ArgumentException("no active object \"" + spec + "\"" + (k > 0 ? " #" + k : ""));
        }
        return go;
    }

    static string Call(string[] a)
    {
        GameObject go = Find(a[1]);
        // Tokens from a[3] onward become the method arguments.
        string[] args = a.Skip(3).ToArray();
        foreach (MonoBehaviour c in go.GetComponents<MonoBehaviour>())
        {
            foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                ParameterInfo[] ps = m.GetParameters();
                // A method qualifies when it has the requested name, at least as many parameters
                // as arguments, and defaults for all the rest. For example, one argument fits (int
                // n, bool b = false) and is invoked as (n, false).
                if (m.Name != a[2] || ps.Length < args.Length || ps.Skip(args.Length).Any(p => !p.HasDefaultValue))
                {
                    continue;
                }
                // Each argument is converted with Convert.ChangeType in the invariant culture; a
                // value that cannot be converted throws, and Run reports it.
                object[] vals = ps.Select((p, i) => i < args.Length ? Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray();
                // The first match wins, in component order and then in GetMethods order.
                m.Invoke(c, vals);
                return Frame("called " + go.name + " " + c.GetType().Name + "." + m.Name + "(" + string.Join(", ", args) + ")", 1);
            }
        }
        throw new ArgumentException(go.name + " has no public " + a[2] + " taking " + args.Length + " argument(s)");
    }

    /// A tap on the control as Unity gives it: nothing happens when it is not interactable or its canvas's raycaster is off.
    static string Button(GameObject go)
    {
        Toggle t = go.GetComponent<Toggle>();
        Button b = go.GetComponent<Button>();
        PointerEventData e = new PointerEventData(EventSystem.current);
        // A Toggle is checked first, so an object with both a Toggle and a Button is tapped as a
        // toggle.
        if (t)
        {
            t.OnPointerClick(e);
            return "tapped " + go.name + ": " + (t.isOn ? "on" : "off");
        }
        if (!b)
        {
            throw new ArgumentException(go.name + " has no Button or Toggle");
        }
        b.OnPointerClick(e);
        return "tapped " + go.name;
    }

    /// The loaded scenes' active objects as a tree, with texts, fills, toggles, playing clips, the chains and the shooter.
    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        // Roots are grouped by scene name, each group printed in the order its name first appears.
        foreach (IGrouping<string, GameObject> scene in EngineHost.AllRoots().ToList().GroupBy(r => r.scene.name))
        {
            sb.Append('[').Append(scene.Key).Append("]\n");
            foreach (GameObject root in scene)
            {
                Print(root, 1, sb);
            }
        }
        return sb.ToString().TrimEnd();
    }

    /// e.g. "line 0: 0 1 - 1 0 2 | head to hole 12.3" (tail to head, "-" a gap)
    static string Line(ControlOfLine l)
    {
        // The number is this line's index in GetOnce.SetOfLines, or -1 when it is not in that
        // array.
        StringBuilder s = new StringBuilder("line " + Array.IndexOf(l.GetOnce.SetOfLines, l) + ":");
        foreach (ControlOfLine.Ball b in l.balls)
        {
            s.Append(b.gapBehind ? " - " : " ").Append(b.color);
        }
        // Takes the line length minus the distance of the last (head) ball, clamped at 0. For
        // example, length 50 with the head at 37.7 prints 12.3; with no balls the whole length is
        // printed.
        float head = l.balls.Count > 0 ? Mathf.Max(l.length - l.balls[l.balls.Count - 1].d, 0) : l.length;
        return s.Append(" | head to hole ").Append(head.ToString("0.0", CultureInfo.InvariantCulture)).ToString();
    }

    static void Print(GameObject g, int depth, StringBuilder sb)
    {
        // An inactive object is omitted together with its whole subtree.
        if (!g.activeSelf)
        {
            return;
        }
        List<string> parts = new List<string>();
        foreach (Component c in g.GetComponents<Component>())
        {
            switch (c)
            {
                case Text t:
                    // Newlines are escaped so each object stays on one output line.
                    parts.Add("\"" + (t.text ?? "").Replace("\n", "\\n") + "\"");
                    break;
                // A fill is printed only when it is below 1, so full images add nothing.
                case Image i when i.fillAmount < 1:
                    parts.Add("fill " + i.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
                    break;
                case Toggle t:
                    parts.Add(t.isOn ? "[on]" : "[off]");
                    break;
                // An audio source is printed only while it plays and has a clip; each component
                // adds at most one part, from the first case that matches it.
                case AudioSource s when s.isPlaying && s.clip:
                    parts.Add("playing " + s.clip.name);
                    break;
                case ControlOfPl p:
                    parts.Add("shooter: current " + (p.isBomb ? "bomb" : p.current.ToString(CultureInfo.InvariantCulture)) + " next " + p.next + " | score " + p.Score);
                    break;
                case ControlOfLine l:
                    parts.Add(Line(l));
                    break;
            }
        }
        // Indentation is two spaces per level, and roots start at depth 1 under their scene
        // header.
        sb.Append(' ', depth * 2).Append(g.name);
        if (parts.Count > 0)
        {
            sb.Append(": ").Append(string.Join(" ", parts));
        }
        sb.Append('\n');
        foreach (Transform c in g.transform)
        {
            Print(c.gameObject, depth + 1, sb);
        }
    }
}
