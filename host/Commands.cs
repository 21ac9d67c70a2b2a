/*
 * Turns a typed command line into input on the scene GameScene built and returns the text to
 * print. Run is the entry point: it splits the line on whitespace, hands the words to Do, and
 * steps SceneLoop by one 0.02-second frame after every verb except show. A Refused exception
 * becomes its plain message, and any other exception becomes a one-line "error:" report. Objects
 * are located by Find, which matches an exact name first and then the name without "(Clone)", and
 * accepts a "Parent/Name" path and a "#n" index; Shown also requires the object to be active in
 * the hierarchy. Screen is separate: it summarizes the active panels under GameScene.Ui and
 * empties Debug.Messages, so each log line is printed only once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Turns typed lines into what a person does on the scene GameScene built: taps, EasyTouch
/// presses, animation events, trigger entries and time passing. Each returns what to print.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Entry point for one typed line, returning the text to print. An empty string means nothing
    /// needs printing.
    /// </summary>
    public static string Run(string line)
    {
        // A null separator array splits on any whitespace, and RemoveEmptyEntries drops the gaps.
        // So "tap  BtnBack" with two spaces still gives two words, and a blank line gives none.
        var args = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (args.Length == 0)
        {
            // A blank line does nothing and does not advance time.
            return "";
        }
        try
        {
            var result = Do(args, line);
            // Any verb that returns normally steps one frame, including an unknown verb answered
            // by the usage message. Only show skips the step, because it only reads state. A
            // thrown exception skips the step as well.
            if (args[0] != "show")
            {
                // A frame is drawn after each line, so whatever was just shown has started.
                SceneLoop.Step(0.02f);
            }
            return result;
        }
        catch (Refused e)
        {
            // Refused carries a reason meant for the user, such as "BtnPlay is not shown", and it
            // is returned without the "error:" prefix.
            return e.Message;
        }
        catch (Exception e)
        {
            // A TargetInvocationException only wraps what the invoked method threw, so the inner
            // exception's type and message are the ones reported.
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            // Only the first stack-trace line is kept, trimmed, so the report stays on one line.
            // Without a stack trace, no location is appended.
            var frame = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            return "error: " + e.GetType().Name + ": " + e.Message + (frame != null ? " (" + frame + ")" : "");
        }
    }

    /// <summary>
    /// Each verb is matched on its name and on its word count through the when guards. A wrong
    /// count falls through to the usage line: "down BtnJump extra" has three words, so it is not a
    /// press.
    /// </summary>
    static string Do(string[] args, string line)
    {
        switch (args[0])
        {
            case "tap" when args.Length >= 2:
                return Tap(args);
            case "down" when args.Length == 2:
            case "up" when args.Length == 2:
                return Press(args[0], args[1]);
            case "event" when args.Length >= 2:
                return Event(args[1], args.Length > 2 ? args[2] : null);
            case "enter" when args.Length >= 2:
                return Enter(args[1], args.Length > 2 ? args[2] : null);
            case "wait" when args.Length == 2:
                // The number is parsed with the invariant culture, so "0.5" always means half a
                // second. A negative value or a non-number gets a usage message instead of
                // advancing, although Run still steps its usual frame afterwards.
                if (!float.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds) || seconds < 0)
                {
                    return "wait needs a number of seconds";
                }
                // After these seconds pass, Run adds its 0.02-second frame on top. So "wait 1"
                // moves time by 1.02 seconds in total.
                SceneLoop.Advance(seconds);
                return "";
            case "show" when args.Length == 2:
                // show uses Find rather than Shown, so hidden objects can still be inspected.
                return Show(Find(args[1]));
            default:
                return "cannot do: " + line + " (tap, down, up, event, enter, wait, show)";
        }
    }

    /// <summary>
    /// The active panels with their shown texts, the buttons and controls of the top one, then
    /// what the game logged since the last call.
    /// </summary>
    public static string Screen()
    {
        var screen = new StringBuilder();
        // In Unity UI, later siblings draw over earlier ones, so the last active child of Ui is
        // the top-most panel. Only that panel's buttons and controls are listed.
        var top = Enumerable.Range(0, GameScene.Ui.childCount).Select(GameScene.Ui.GetChild).LastOrDefault(p => p.gameObject.activeSelf);
        for (int i = 0; i < GameScene.Ui.childCount; i++)
        {
            var panel = GameScene.Ui.GetChild(i);
            if (panel.gameObject.activeSelf)
            {
                var texts = new List<string>();
                var buttons = new List<string>();
                var controls = new List<string>();
                Texts(panel, texts, buttons, controls);
                screen.AppendLine("[" + panel.name + "] " + string.Join(" | ", texts));
                // Panels below the top one contribute only their text line. They can be on screen
                // but covered.
                if (panel != top)
                {
                    continue;
                }
                if (buttons.Count > 0)
                {
                    screen.AppendLine("  buttons: " + Names(buttons));
                }
                if (controls.Count > 0)
                {
                    screen.AppendLine("  controls: " + Names(controls));
                }
            }
        }
        // The time scale is printed only when it differs from 1. For example, 0 prints "(time
        // scale 0)".
        if (Time.timeScale != 1f)
        {
            screen.AppendLine("(time scale " + Time.timeScale.ToString(CultureInfo.InvariantCulture) + ")");
        }
        foreach (var message in Debug.Messages)
        {
            screen.AppendLine("log: " + message);
        }
        // Clearing after printing means the next call shows only messages logged after this one.
        Debug.Messages.Clear();
        return screen.ToString();
    }

    /// <summary>
    /// Pre-order walk from the panel down. An inactive child is skipped together with its whole
    /// subtree, so hidden texts and buttons never appear. The node itself is taken as active,
    /// because the caller checked it.
    /// </summary>
    static void Texts(Transform node, List<string> texts, List<string> buttons, List<string> controls)
    {
        var text = TextOf(node.gameObject);
        if (!string.IsNullOrEmpty(text))
        {
            // Line breaks become " / ", which keeps each panel on a single output line.
            texts.Add(node.name + ": " + text.Replace("\n", " / "));
        }
        var button = node.GetComponent<Button>();
        if (button != null && button.interactable)
        {
            buttons.Add(node.name);
        }
        var control = node.GetComponent<ETCButton>();
        if (control != null && control.activated)
        {
            controls.Add(node.name);
        }
        for (int i = 0; i < node.childCount; i++)
        {
            if (node.GetChild(i).gameObject.activeSelf)
            {
                Texts(node.GetChild(i), texts, buttons, controls);
            }
        }
    }

    /// <summary>Names in order, a repeated name once with its count ("ShopItemNew(Clone) x3").</summary>
    static string Names(List<string> names)
    {
        // GroupBy keeps the order in which names first appear. For example, [A, B, A] prints "A,
        // x2" as "A x2, B".
        return string.Join(", ", names.GroupBy(n => n).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key));
    }

    /// <summary>
    /// A uGUI Text wins over a TextMeshProUGUI on the same object. The result is null when neither
    /// exists, which Tree treats differently from an empty string.
    /// </summary>
    static string TextOf(GameObject go)
    {
        var text = go.GetComponent<Text>();
        if (text != null)
        {
            return text.text;
        }
        var tmp = go.GetComponent<TextMeshProUGUI>();
        return tmp != null ? tmp.text : null;
    }

    /// <summary>
    /// tap object: its Button's OnClick. tap object method [argument]: that public method of a
    /// script on the object (or above it); the argument is a number, or the name of an object
    /// whose Image is passed. A tap is a touch: a number argument to a method without one is the
    /// touch's x.
    /// </summary>
    static string Tap(string[] args)
    {
        // The tapped object must be active in the hierarchy, even when the tap only calls a script
        // method.
        var go = Shown(args[1]);
        var button = go.GetComponent<Button>();
        // A Button that exists but is not interactable blocks every kind of tap on the object. An
        // object without a Button passes this check.
        if (button != null && !button.interactable)
        {
            return go.name + " cannot be tapped (not interactable)";
        }
        var argument = args.Length > 3 ? args[3] : null;
        // With exactly three words and a numeric third, the line is a plain button tap carrying a
        // touch x. For example, "tap BtnLeft 120" taps BtnLeft at x 120 instead of looking for a
        // method named "120".
        if (args.Length == 3 && float.TryParse(args[2], NumberStyles.Float, CultureInfo.InvariantCulture, out _))
        {
            argument = args[2];
            args = new[] { args[0], args[1] };
        }
        // A single touch at (x, 0) is installed for the length of the call. A missing or
        // non-numeric argument gives x 0, so "tap Shop Buy Sword1" touches at x 0.
        Input.touches = new[] { new Touch { position = new Vector2(Number(argument ?? "0", 0), 0) } };
        try
        {
            // Two words means a plain tap, which runs every OnClick listener of the object's
            // Button.
            if (args.Length == 2)
            {
                if (button == null)
                {
                    return go.name + " has no button";
                }
                button.onClick.Invoke();
                return "";
            }
            // The search runs from the tapped object up through its ancestors. The first script in
            // that order with a usable method of that name wins, and later ones are never tried.
            for (var node = go.transform; node != null; node = node.parent)
            {
                foreach (var script in node.GetComponents<MonoBehaviour>())
                {
                    var methods = script.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == args[2]).ToList();
                    // A one-parameter overload is preferred over a parameterless one. Overloads
                    // with two or more parameters are never chosen.
                    var method = methods.FirstOrDefault(m => m.GetParameters().Length == 1) ?? methods.FirstOrDefault(m => m.GetParameters().Length == 0);
                    if (method == null)
                    {
                        continue;
                    }
                    var parameters = method.GetParameters();
                    object[] values = null;
                    if (parameters.Length == 1)
                    {
                        var type = parameters[0].ParameterType;
                        // An Image parameter receives the named object's Image, or the tapped
                        // object's own Image. This matches how GameScene.Btn wires buttons whose
                        // method takes an Image.
                        if (type == typeof(Image))
                        {
                            values = new object[] { (argument != null ? Find(argument) : go).GetComponent<Image>() };
                        }
                        else if (argument != null)
                        {
                            // The number is converted to the parameter's type. For an int
                            // parameter, "2.7" becomes 3, because Convert rounds to the nearest
                            // value. A non-numeric argument becomes 0.
                            values = new[] { Convert.ChangeType(Number(argument, 0), type, CultureInfo.InvariantCulture) };
                        }
                        else
                        {
                            // The method wants a value but none was typed, so nothing is called.
                            return args[2] + " needs an argument";
                        }
                    }
                    // GameScene.Call rethrows the method's own exception, which Run turns into an
                    // error line.
                    var result = GameScene.Call(script, method, values);
                    // A void method prints nothing. Any other method prints "Name: value".
                    return method.ReturnType == typeof(void) ? "" : method.Name + ": " + result;
                }
            }
            return "no script on " + go.name + " has a public method " + args[2];
        }
        finally
        {
            // The finally block resets touches even when the call throws, so later frames never
            // see a stale touch.
            Input.touches = new Touch[0];
        }
    }

    static float Number(string text, float fallback)
    {
        // Parses with the invariant culture and returns the fallback on failure, so "1,5" gives
        // the fallback rather than 1.5.
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : fallback;
    }

    static string Press(string what, string name)
    {
        // Both down and up need the control to be shown. A press and its release are separate
        // commands, so time can pass between them.
        var go = Shown(name);
        // Only EasyTouch controls take down or up. A uGUI Button needs tap instead.
        var button = go.GetComponent<ETCButton>();
        if (button == null)
        {
            return go.name + " is not an EasyTouch button";
        }
        // A control that is not activated refuses the press, just as Screen leaves it out of the
        // controls list.
        if (!button.activated)
        {
            return go.name + " is not activated";
        }
        (what == "down" ? button.onDown : button.onUp).Invoke();
        return "";
    }

    /// <summary>An animation event: the method is sent to the player, or to the named object.</summary>
    static string Event(string method, string name)
    {
        // Without a name, the event goes to GameScene.Player. A named target must be shown.
        var go = name != null ? Shown(name) : GameScene.Player;
        // Has also looks at non-public methods, because SendMessage reaches private handlers too.
        // Checking first gives a readable answer instead of a silent no-op.
        if (!Has(go, method))
        {
            return "no script on " + go.name + " takes the event " + method;
        }
        // SendMessage without an argument reaches every script on this object that has the method.
        // It does not reach children.
        go.SendMessage(method);
        return "";
    }

    /// <summary>The player, or the named other object, walks into the object's trigger.</summary>
    static string Enter(string name, string otherName)
    {
        // The trigger object must be shown. The object walking in is only looked up, so it may be
        // hidden.
        var go = Shown(name);
        var other = otherName != null ? Find(otherName) : GameScene.Player;
        // OnTriggerEnter2D receives the entering collider, so the other object must have one to
        // pass.
        var collider = other.GetComponent<Collider2D>();
        if (collider == null)
        {
            return other.name + " has no collider";
        }
        if (!Has(go, "OnTriggerEnter2D"))
        {
            return go.name + " has no trigger";
        }
        // The entering object's collider is passed as the argument, the same thing physics would
        // hand to the trigger.
        go.SendMessage("OnTriggerEnter2D", collider);
        return "";
    }

    static bool Has(GameObject go, string method)
    {
        // True when any script on the object declares or inherits an instance method of that name,
        // whether public or not.
        return go.GetComponents<MonoBehaviour>().Any(m => m.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null);
    }

    /// <summary>
    /// The object's subtree: names, active state, texts, fill amounts and buttons; for the object
    /// itself also its scripts' plain public values and its place in the world.
    /// </summary>
    static string Show(GameObject go)
    {
        var output = new StringBuilder();
        var values = new List<string>();
        // A world position, with two decimals such as "(3.5, 0)", is shown only for objects
        // outside the UI root.
        if (!IsUi(go.transform))
        {
            var p = go.transform.position;
            values.Add(string.Format(CultureInfo.InvariantCulture, "position=({0:0.##}, {1:0.##})", p.x, p.y));
        }
        // Every component except Transform is read, including built-in ones.
        foreach (var component in go.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            var type = component.GetType();
            // Public fields include inherited ones. Properties are limited to those the type
            // itself declares, so inherited members such as name and tag are left out. Indexers
            // are skipped. Each value is read lazily, only when its type qualifies below.
            var members = type.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => (f.Name, f.FieldType, (Func<object>)(() => f.GetValue(component))))
                .Concat(type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(p => p.GetIndexParameters().Length == 0)
                    .Select(p => (p.Name, p.PropertyType, (Func<object>)(() => p.GetValue(component)))));
            foreach (var (name, memberType, value) in members)
            {
                // Plain values are printed with the invariant culture, so 0.5 prints as "0.5" in
                // any locale.
                if (memberType.IsPrimitive || memberType.IsEnum || memberType == typeof(string) || memberType == typeof(TimeSpan))
                {
                    values.Add(name + "=" + Convert.ToString(value(), CultureInfo.InvariantCulture));
                }
                else if (typeof(Object).IsAssignableFrom(memberType) && !typeof(Component).IsAssignableFrom(memberType) && memberType != typeof(GameObject))
                {
                    var asset = (Object)value();
                    // Unity's overloaded null check treats a destroyed asset as none. An asset
                    // with an empty name prints "(unnamed)".
                    values.Add(name + "=" + (asset == null ? "none" : asset.name.Length > 0 ? asset.name : "(unnamed)"));
                }
            }
        }
        // No header line is written when nothing qualifies, which is common for UI objects.
        if (values.Count > 0)
        {
            output.AppendLine(go.name + ": " + string.Join(", ", values));
        }
        Tree(go.transform, 0, output);
        // TrimEnd drops the final line break so the output ends cleanly.
        return output.ToString().TrimEnd();
    }

    static void Tree(Transform node, int depth, StringBuilder output)
    {
        // Each level is indented two spaces, so a grandchild starts with four.
        var line = new StringBuilder(new string(' ', depth * 2) + node.name);
        // Unlike Screen, Tree keeps inactive children and marks them, which shows what a panel
        // would reveal.
        if (!node.gameObject.activeSelf)
        {
            line.Append(" (hidden)");
        }
        var text = TextOf(node.gameObject);
        // An empty text still prints as "" here. Only a missing text component leaves this part
        // out.
        if (text != null)
        {
            line.Append(" \"" + text.Replace("\n", " / ") + "\"");
        }
        var image = node.GetComponent<Image>();
        var button = node.GetComponent<Button>();
        // A fill amount is shown only for plain images. The Image under a Button or an EasyTouch
        // control is its background, not a bar.
        if (image != null && button == null && node.GetComponent<ETCButton>() == null)
        {
            line.Append(string.Format(CultureInfo.InvariantCulture, " fill={0:0.##}", image.fillAmount));
        }
        if (button != null)
        {
            line.Append(button.interactable ? " [button]" : " [button, not interactable]");
        }
        if (node.GetComponent<ETCButton>() != null)
        {
            line.Append(node.GetComponent<ETCButton>().activated ? " [control]" : " [control, not activated]");
        }
        var angles = node.localEulerAngles;
        // Rotation is printed only when some angle is non-zero. Unity reports a small negative
        // angle as a value near 360.
        if (angles.x != 0 || angles.y != 0 || angles.z != 0)
        {
            line.Append(string.Format(CultureInfo.InvariantCulture, " rotation=({0:0.#}, {1:0.#}, {2:0.#})", angles.x, angles.y, angles.z));
        }
        output.AppendLine(line.ToString());
        for (int i = 0; i < node.childCount; i++)
        {
            Tree(node.GetChild(i), depth + 1, output);
        }
    }

    static bool IsUi(Transform node)
    {
        // True when the node or any of its ancestors is the UI root.
        for (; node != null; node = node.parent)
        {
            if (node == GameScene.Ui)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>Find, and the object must be active in the hierarchy.</summary>
    static GameObject Shown(string name)
    {
        var go = Find(name);
        // activeInHierarchy also requires every ancestor to be active. A button inside a hidden
        // panel is refused even though its own flag is set.
        if (!go.activeInHierarchy)
        {
            throw new Refused(go.name + " is not shown");
        }
        return go;
    }

    /// <summary>
    /// A scene object by name: the exact name first, then the name without "(Clone)"; active ones
    /// first. "Parent/Name" narrows to objects below a parent of that name, "Name#2" takes the
    /// second match.
    /// </summary>
    public static GameObject Find(string name)
    {
        // The index counts from 1. A "#" at the very start is kept as part of the name, and text
        // after "#" that is not an integer also stays in the name.
        int nth = 1;
        var hash = name.LastIndexOf('#');
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out var n))
        {
            nth = n;
            name = name.Substring(0, hash);
        }
        // The last segment is the object's own name. Earlier segments must be ancestors.
        var path = name.Split('/');
        var objects = SceneLoop.SceneObjects.ToList();
        // Exact names are tried first. The "(Clone)"-stripped comparison is used only when no
        // object matches exactly.
        var found = objects.Where(go => go.name == path[^1] && Below(go, path)).ToList();
        if (found.Count == 0)
        {
            found = objects.Where(go => Bare(go.name) == path[^1] && Below(go, path)).ToList();
        }
        // OrderBy is stable: active matches come first in scene order, followed by inactive ones.
        // So "BtnHome#2" is the second active BtnHome when at least two are active.
        found = found.OrderBy(go => go.activeInHierarchy ? 0 : 1).ToList();
        if (found.Count < nth)
        {
            throw new Refused("no object " + name + (nth > 1 ? " #" + nth : ""));
        }
        return found[nth - 1];
    }

    static string Bare(string name)
    {
        // Removes every occurrence of "(Clone)", not only a trailing one.
        return name.Replace("(Clone)", "");
    }

    static bool Below(GameObject go, string[] path)
    {
        // The search starts at the parent, so the object itself never satisfies a path segment.
        var node = go.transform.parent;
        // Segments are matched from nearest to farthest, and each may be any ancestor rather than
        // only the direct parent. "PanelShop/BtnBack" matches a BtnBack anywhere below PanelShop.
        for (int i = path.Length - 2; i >= 0; i--)
        {
            while (node != null && node.name != path[i] && Bare(node.name) != path[i])
            {
                node = node.parent;
            }
            if (node == null)
            {
                return false;
            }
            // The next, outer segment has to be found above the ancestor just matched.
            node = node.parent;
        }
        return true;
    }
}

/// <summary>A line that cannot be carried out; its message says why.</summary>
class Refused : Exception
{
    /// <summary>
    /// Thrown anywhere below Run and turned straight into the printed line.
    /// </summary>
    public Refused(string message) : base(message)
    {
    }
}
