// The host's commands: each line a user types becomes frames, input or a button press for the
// stand-in engine. Objects are named after their GameObject or their main component's type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Parses one typed command at a time and turns it into Engine calls. It keeps only the output
/// sink, so every bit of game state it reads or drives lives in the static Engine and in the
/// objects Engine.LiveObjects returns.
/// </summary>
public class Host
{
    /// <summary>Where `tap` and `swipe` touch the screen: the battle area in the upper half.</summary>
    public static readonly Vector3 BattlePoint = new Vector3(540f, 1300f, 0f);

    /// <summary>
    /// Receives every result and error line; the parameterless constructor sends them to the
    /// console.
    /// </summary>
    readonly Action<string> output;

    public Host() : this(Console.WriteLine) { }
    public Host(Action<string> output) { this.output = output; }

    /// <summary>Registers the scenes and placeholder assets, then builds the Title scene.</summary>
    public void Start()
    {
        // Registration comes first because LoadNow finds the Title builder by the name registered
        // here.
        Scenes.Register();
        Engine.LoadNow("Title");
    }

    /// <summary>Runs one command line; false once the game has ended.</summary>
    public bool Execute(string line)
    {
        // A null separator splits on any whitespace, and RemoveEmptyEntries drops the gaps, so "
        // tap   3 " gives the words tap and 3.
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // A blank line does nothing and keeps the session running.
        if (words.Length == 0) return true;
        // HostException messages are printed as they are. Any other exception except
        // OutOfMemoryException is printed after the command word, and in both cases control goes
        // on to the quit check.
        try
        {
            switch (words[0])
            {
                case "wait": Engine.Wait(Number(words, 1, 1f)); break;
                case "tap":
                    // Each tap is a pressed frame followed by a released frame, so a press and its
                    // release never share a frame. The count is truncated, so "tap 2.9" runs two
                    // taps, four Steps.
                    for (int i = 0, n = (int)Number(words, 1, 1f); i < n; i++)
                    {
                        Engine.PressMouse(BattlePoint); Engine.Step();
                        Engine.ReleaseMouse(); Engine.Step();
                    }
                    break;
                case "swipe":
                    // The button stays held through every frame of the Wait, then is released in
                    // one more frame.
                    Engine.PressMouse(BattlePoint); Engine.Wait(Number(words, 1, 1f));
                    Engine.ReleaseMouse(); Engine.Step();
                    break;
                case "call": Call(words); break;
                // A missing second name throws IndexOutOfRangeException, which the general catch
                // reports as "drag: ...".
                case "drag": Engine.Drag(FindObject(words[1]), FindObject(words[2])); Engine.FlushDestroys(); break;
                case "hover": Engine.Hover(FindObject(words[1])); break;
                case "click": Engine.Click(FindObject(words[1])); Engine.FlushDestroys(); break;
                case "get": output(Get(words[1])); break;
                case "screen": Screen(); break;
                case "objects": Objects(words.Length > 1 ? words[1] : null); break;
                case "background":
                    // Thread.Sleep waits in real time without stepping Engine, so no frames run
                    // between the two pause messages.
                    Engine.SendPause(true);
                    Thread.Sleep(TimeSpan.FromSeconds(Number(words, 1, 1f)));
                    Engine.SendPause(false);
                    break;
                // Online ends up true only for "offline off"; a bare "offline" or any other word
                // sets it false.
                case "offline": Engine.Online = words.Length > 1 && words[1] == "off"; break;
                case "quit": return false;
                default: output("unknown command: " + words[0]); break;
            }
        }
        catch (HostException e) { output(e.Message); }
        catch (Exception e) when (!(e is OutOfMemoryException)) { output(words[0] + ": " + e.Message); }
        // Checked after every command, including one that threw, since both catch blocks fall
        // through to here.
        if (Engine.QuitRequested) { output("(the game has quit)"); return false; }
        return true;
    }

    /// <summary>
    /// The invariant culture makes "1.5" parse the same on every locale. Text that is not a number
    /// throws FormatException, and an absent word gives the fallback.
    /// </summary>
    static float Number(string[] words, int index, float fallback)
    {
        return words.Length > index ? float.Parse(words[index], CultureInfo.InvariantCulture) : fallback;
    }

    /// <summary>A button press wired to a public method, as a Button's OnClick.</summary>
    void Call(string[] words)
    {
        // The last dot splits the object from the method, so "A.B.C" calls C on A.B. A word with
        // no dot throws the usage message.
        int dot = words[1].LastIndexOf('.');
        if (dot < 0) throw new HostException("call OBJ.Method [ARG...]");
        string target = words[1].Substring(0, dot), method = words[1].Substring(dot + 1);
        string[] args = words.Skip(2).ToArray();
        // Receivers come active first. Only the first one with a public instance method of that
        // name and argument count is invoked, and then the loop returns. Overloads with the same
        // count are not told apart: the first one GetMethods returns wins.
        foreach (var receiver in Receivers(target))
        {
            var m = receiver.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) continue;
            var ps = m.GetParameters();
            object[] values = new object[args.Length];
            // Each word is converted to its parameter's type, so a word that will not convert
            // throws before anything is invoked.
            for (int i = 0; i < args.Length; i++) values[i] = Convert(args[i], ps[i].ParameterType);
            Engine.Guard(() => m.Invoke(receiver, values));
            Engine.FlushDestroys();
            return;
        }
        throw new HostException("no public method " + method + " with " + args.Length + " argument(s) on " + target);
    }

    /// <summary>
    /// bool.Parse ignores case. Enum.Parse takes a member name or a number and is case-sensitive.
    /// Anything else goes through ChangeType, so "3" becomes int 3, but "2.5" for an int parameter
    /// throws FormatException.
    /// </summary>
    static object Convert(string text, Type type)
    {
        if (type == typeof(string)) return text;
        if (type == typeof(bool)) return bool.Parse(text);
        if (type.IsEnum) return Enum.Parse(type, text);
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>The components a name stands for: those of that type, else those on the
    /// object of that name; active objects first.</summary>
    static IEnumerable<Component> Receivers(string name)
    {
        // OrderBy is a stable sort, so active objects come first and each group keeps Engine's
        // listing order.
        var all = Engine.LiveObjects().OrderBy(go => go.activeInHierarchy ? 0 : 1).ToList();
        // Types are matched on the simple name without a namespace. A type match wins over an
        // object name, and every component of that type is returned.
        var byType = all.SelectMany(go => go.GetComponents<Component>()).Where(c => c.GetType().Name == name).ToList();
        if (byType.Count > 0) return byType;
        // Otherwise the first object whose name equals the word exactly supplies all of its
        // components.
        var go0 = all.FirstOrDefault(go => go.name == name);
        if (go0 == null) throw new HostException("no object or component named " + name);
        return go0.GetComponents<Component>();
    }

    static GameObject FindObject(string name)
    {
        foreach (var c in Receivers(name)) return c.gameObject;
        throw new HostException("no object named " + name);
    }

    /// <summary>A public field, property or parameterless method, as the inspector shows it.</summary>
    string Get(string path)
    {
        // For example, "SoundControl.bgmSlider.value": the first part finds a SoundControl
        // component, the field bgmSlider gives the Slider, and that Slider's property value is
        // shown.
        string[] parts = path.Split('.');
        object current = null;
        int start = 1;
        // The first part is first tried as a non-component type in the assemblies that Host's
        // assembly references, by the name as typed, so Assembly.GetType needs any namespace
        // included. If such a type is found, the walk starts from its static members with no
        // instance.
        var type = typeof(Host).Assembly.GetReferencedAssemblies().Select(Assembly.Load)
            .Select(a => a.GetType(parts[0])).FirstOrDefault(t => t != null && !typeof(Component).IsAssignableFrom(t));
        // Otherwise the walk starts from the first receiver of that name; with only one part, that
        // component itself is shown.
        if (type == null) current = Receivers(parts[0]).First();
        for (int i = start; i < parts.Length; i++)
        {
            object next;
            if (!TryMember(current, current == null ? type : current.GetType(), parts[i], out next))
            {
                bool found = false;
                // When a member is missing on a component, its GameObject and then every component
                // beside it are searched, and the first that has the member is used.
                if (current is Component comp)
                    foreach (object c in new object[] { comp.gameObject }.Concat(comp.gameObject.GetComponents<Component>()))
                        if (TryMember(c, c.GetType(), parts[i], out next)) { found = true; break; }
                if (!found) throw new HostException("no member " + parts[i] + " on " + parts[i - 1]);
            }
            current = next;
            // After the first step the type is cleared, so each later part is looked up on the
            // runtime type of the value reached.
            type = null;
        }
        return Show(current);
    }

    /// <summary>
    /// Looks in order for a public field, a non-indexed property, then a parameterless non-generic
    /// method. Each may be static or instance, including inherited statics, and static members are
    /// read with a null target. Getters and methods run their code, and a void method gives null.
    /// </summary>
    static bool TryMember(object target, Type type, string name, out object value)
    {
        const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;
        value = null;
        if (type == null) return false;
        var f = type.GetField(name, flags);
        if (f != null) { value = f.GetValue(f.IsStatic ? null : target); return true; }
        var p = type.GetProperty(name, flags);
        if (p != null && p.GetIndexParameters().Length == 0) { value = p.GetValue(p.GetMethod.IsStatic ? null : target); return true; }
        var m = type.GetMethods(flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0 && !x.IsGenericMethodDefinition);
        if (m != null) { value = m.Invoke(m.IsStatic ? null : target, null); return true; }
        return false;
    }

    static string Show(object value)
    {
        // UnityEngine.Object's own == test comes first, so an object it treats as null prints
        // "null" even though the reference is set.
        if (value is Object o) return o == null ? "null" : o.ToString();
        if (value == null) return "null";
        // Strings are tested before IEnumerable, or "ab" would print as [a, b]. Other collections
        // print element by element, so an int array holding 1 and 2 gives "[1, 2]".
        if (value is string s) return s;
        if (value is IEnumerable list) return "[" + string.Join(", ", list.Cast<object>().Select(Show)) + "]";
        // Numbers print with the invariant culture, so 0.5f gives "0.5" on every locale.
        if (value is IFormattable f) return f.ToString(null, CultureInfo.InvariantCulture);
        return value.ToString();
    }

    void Screen()
    {
        foreach (var go in Engine.LiveObjects())
        {
            if (!go.activeInHierarchy) continue;
            // Only the first Text on each active object counts, and only when it is enabled and
            // not empty.
            var text = go.GetComponents<Component>().OfType<Text>().FirstOrDefault();
            // Carriage returns are dropped and each newline is written as the two characters \n,
            // so a label with two lines still prints on one output line.
            if (text != null && text.enabled && text.text.Length > 0) output(go.name + ": " + text.text.Replace("\r", "").Replace("\n", "\\n"));
        }
    }

    void Objects(string word)
    {
        foreach (var go in Engine.LiveObjects())
            if (go.activeInHierarchy && (word == null || go.name.Contains(word))) output(go.name);
    }
}

/// <summary>
/// Messages thrown as HostException are meant for the user and are printed without the command
/// word.
/// </summary>
public class HostException : Exception
{
    public HostException(string message) : base(message) { }
}
