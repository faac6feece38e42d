/*
 * Turns one typed line into a simulated player action: Run picks the command by its first word and
 * passes the other words to a helper. Click, Drag and Show find their object through Named, which
 * prefers an active one. Click calls a method by reflection. Drag and tap instead move the mouse
 * through Input frame by frame, so the engine's raycast picks the pressed object. Afterwards
 * frames are run so scripts react before the next line.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The typed commands of the start: each presses, drags, taps or waits as a player and the engine would.
/// </summary>
public static class Commands
{
    public static void Run(string line)
    {
        // Empty entries are dropped, so a blank line gives no words and falls into the empty case,
        // which does nothing.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.Length == 0 ? "" : words[0])
            {
                case "":
                    break;
                case "wait":
                    // Parsed in invariant culture; with 0.02-second frames, wait 0.5 runs 25
                    // frames.
                    Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "click":
                    // null means no argument, so Click seeks a method with no parameters; any
                    // number, 0 included, selects one with one parameter.
                    Click(words[1], words[2], words.Length > 3 ? (object)int.Parse(words[3]) : null);
                    break;
                case "drag":
                    Drag(words[1], words[2]);
                    break;
                case "tap":
                    Drag(words[1], words[1]);
                    break;
                case "flavour":
                    GameManager.Instance.selectedFlavour = int.Parse(words[1]);
                    Console.WriteLine("flavour " + words[1] + " chosen");
                    break;
                case "load":
                    Load(words[1]);
                    break;
                case "show":
                    Show(words[1]);
                    break;
                default:
                    Console.WriteLine("unknown command: " + line + " (wait, click, drag, tap, flavour, load, show)");
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            // A missing word gives IndexOutOfRangeException and a non-number gives
            // FormatException; both end here, so wait alone prints this. A number too large for
            // int gives OverflowException, which is not caught.
            Console.WriteLine("incomplete command: " + line);
        }
    }

    /// <summary>
    /// The object of that name, an active one first; says so when the level has none.
    /// </summary>
    static GameObject Named(string name)
    {
        // Sorting on !activeInHierarchy puts active objects first, and OrderBy is stable, so an
        // inactive object is returned only when no active one has that name.
        GameObject go = Engine.All().Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();
        if (go == null)
        {
            Console.WriteLine("no object " + name + " in this level");
        }
        return go;
    }

    static void Click(string name, string method, object value)
    {
        GameObject button = Named(name);
        if (button == null)
        {
            return;
        }
        MeshRenderer shown = button.GetComponent<MeshRenderer>();
        tk2dButton enabled = button.GetComponent<tk2dButton>();
        string why = !button.activeInHierarchy ? "not active" : shown != null && !shown.enabled ? "hidden" : enabled != null && !enabled.enabled ? "disabled" : null;
        if (why != null)
        {
            Console.WriteLine(name + " is " + why + ": nothing happens");
            return;
        }
        // The receiver is the first behaviour on any active object whose class declares such a
        // method with that parameter count; it need not be on the button.
        MonoBehaviour receiver = Engine.All().Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>())
            .FirstOrDefault(b => Engine.Find(b.GetType(), method, value == null ? 0 : 1) != null);
        if (receiver == null)
        {
            Console.WriteLine("nothing in this level answers " + method);
            return;
        }
        receiver.gameObject.SendMessage(method, value);
        Engine.Run(2 * Engine.frameTime);
    }

    static Vector3 OnScreen(GameObject go)
    {
        BoxCollider box = go.GetComponent<BoxCollider>();
        return Camera.main.WorldToScreenPoint(box != null ? box.bounds.center : go.transform.position);
    }

    /// <summary>
    /// Presses the mouse on the object, moves it onto the target over ten frames and lets go; a tap
    /// is a drag onto the object itself.
    /// </summary>
    static void Drag(string name, string targetName)
    {
        GameObject go = Named(name);
        GameObject target = go == null ? null : Named(targetName);
        if (go == null || target == null)
        {
            return;
        }
        Vector3 from = OnScreen(go);
        Vector3 to = OnScreen(target);
        // Eleven held frames, i from 0 to 10: the first at from, where the press registers, each
        // next a tenth closer, the last at to.
        for (int i = 0; i <= 10; i++)
        {
            Input.SetMouse(Vector3.Lerp(from, to, i / 10f), true);
            Engine.Step();
        }
        // One more frame with the button released makes GetMouseButtonUp true, so the pressed
        // object gets OnMouseUp.
        Input.SetMouse(to, false);
        Engine.Step();
    }

    static void Load(string level)
    {
        if (!Engine.levels.ContainsKey(level))
        {
            Console.WriteLine("no level " + level + " (0 to 4, or dough)");
            return;
        }
        // LoadLevel only marks the level as pending; the first frame builds it at its end and the
        // second runs Start on the new scripts.
        Application.LoadLevel(level);
        Engine.Run(2 * Engine.frameTime);
    }

    static void Show(string name)
    {
        GameObject go = Named(name);
        if (go == null)
        {
            return;
        }
        string line = string.Format(CultureInfo.InvariantCulture, "{0}: active {1}, position {2}, scale {3}, z angle {4:0.#}",
            name, go.activeInHierarchy, go.transform.position, go.transform.localScale, go.transform.eulerAngles.z);
        tk2dSprite sprite = go.GetComponent<tk2dSprite>();
        Renderer renderer = go.GetComponent<Renderer>();
        tk2dButton button = go.GetComponent<tk2dButton>();
        tk2dSpriteAnimator animator = go.GetComponent<tk2dSpriteAnimator>();
        if (sprite != null)
        {
            line += string.Format(CultureInfo.InvariantCulture, ", sprite {0}, alpha {1:0.##}", sprite.spriteName, sprite.color.a);
        }
        if (renderer != null)
        {
            line += ", renderer " + (renderer.enabled ? "shown" : "hidden") + ", order " + renderer.sortingOrder;
        }
        if (button != null)
        {
            line += ", button " + (button.enabled ? "enabled" : "disabled");
        }
        if (animator != null && animator.CurrentClip != null)
        {
            line += ", clip " + animator.CurrentClip.name;
        }
        Console.WriteLine(line);
    }
}
