// Plays an input script on the loaded scene, one command a line, each a frame or a few, and prints
// what the scene shows.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Player
{
    readonly TextWriter output;

    public Player(TextWriter output)
    {
        this.output = output;
        // Parsing of script numbers and every number printed below use the invariant culture, so
        // the decimal point is '.' whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    public void Play(TextReader script)
    {
        for (string line = script.ReadLine(); line != null; line = script.ReadLine())
        {
            try
            {
                // A failing command, such as one with too few numbers or an unknown key name, is
                // logged and the script goes on with its next line.
                Run(line);
            }
            catch (Exception e)
            {
                Debug.LogError($"cannot play \"{line}\": {e.Message}");
            }
        }
    }

    public void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines whose first word starts with '#' play no frame.
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        // Every word after the command gets a number at the same index, NaN where it does not
        // parse: "drag 1 2 3 4 x5" gives [1, 2, 3, 4, NaN].
        double[] numbers = words.Skip(1).Select(w => double.TryParse(w, out double x) ? x : double.NaN).ToArray();
        switch (words[0])
        {
            case "button":
                Click(Toolbar((int)numbers[0]));
                break;
            case "click":
                Press(numbers[0], numbers[1]);
                Release();
                break;
            case "drag":
                // A drag presses at the first point for one frame, moves to the second without a
                // frame, holds for the xN frames and releases: "drag 0 0 5 5 x3" plays 1 + 3 + 1 =
                // 5 frames.
                Press(numbers[0], numbers[1]);
                MouseAt(numbers[2], numbers[3]);
                Hold(words);
                Release();
                break;
            case "move":
                MouseAt(numbers[0], numbers[1]);
                PlayerLoop.Frame();
                break;
            case "keys":
                // Words starting with x are skipped. The keys stay held for the Hold frames, and a
                // last frame with none held lets the scripts see them released.
                Input.heldKeys.UnionWith(words.Skip(1).Where(w => !w.StartsWith("x")).Select(Enum.Parse<KeyCode>).ToList());
                Hold(words);
                Input.heldKeys.Clear();
                PlayerLoop.Frame();
                break;
            case "type":
                // Takes the text after the command word, keeping its inner spaces; the field is
                // set directly and no frame is played.
                Panel("InputField").GetComponent<TMP_InputField>().text = line.Trim().Substring(4).Trim();
                break;
            case "apply" or "cancel":
                Click(Panel(char.ToUpper(words[0][0]) + words[0].Substring(1)));
                break;
            case "dropdown":
                Transform sample = Scene.canvas.Find("DropdownSample");
                sample.Find("Dropdown").GetComponent<TMP_Dropdown>().value = (int)numbers[0];
                sample.Find("DropdownWithPlaceholder").GetComponent<TMP_Dropdown>().value = (int)numbers[1];
                Click(sample.Find("Button"));
                break;
            case "print":
                Print();
                break;
            default:
                Debug.LogError("unknown command: " + line);
                break;
        }
    }

    // Plays the frames a command holds: the N of a closing "xN", or 1 without it.
    static void Hold(string[] words)
    {
        // A closing "x0" plays no frame, and an "x" word without an integer after it throws.
        int frames = words[^1].StartsWith("x") ? int.Parse(words[^1].Substring(1)) : 1;
        for (int i = 0; i < frames; ++i)
        {
            PlayerLoop.Frame();
        }
    }

    static Transform Toolbar(int index)
    {
        // Index -1 is the ShowHidden button, -2 the ClearAll button, and any other index the
        // button of that number.
        return Scene.canvas.Find("Toolbar").Find(index == -1 ? "ShowHidden" : index == -2 ? "ClearAll" : "Button" + index);
    }

    static Transform Panel(string name)
    {
        return Scene.canvas.Find("TextChangers").Find(name);
    }

    // A button takes a click only while it is shown.
    static void Click(Transform button)
    {
        if (button.gameObject.activeInHierarchy)
        {
            button.GetComponent<Button>().onClick.Invoke();
        }
        // The frame is played even when the button is hidden, so a script's frame count does not
        // depend on it.
        PlayerLoop.Frame();
    }

    // The pixel under the plane point (x, y).
    static void MouseAt(double x, double y)
    {
        Camera camera = Camera.main;
        // The inverse of Camera.ScreenPointToRay: unit is plane units per pixel, and the camera's
        // point maps to the screen centre. With size 21, unit = 42 / 1080 ≈ 0.0389, so one unit
        // right of the camera is pixel 960 + 25.7.
        double unit = 2 * camera.orthographicSize / Screen.height;
        Vector3 position = camera.transform.position;
        Input.mousePosition = new Vector3((float)((x - position.x) / unit + Screen.width / 2.0), (float)((y - position.y) / unit + Screen.height / 2.0));
    }

    static void Press(double x, double y)
    {
        MouseAt(x, y);
        // The mouse is held in this frame but not in the one before, so this frame sees a
        // button-down.
        Input.mouseHeld = true;
        PlayerLoop.Frame();
    }

    static void Release()
    {
        Input.mouseHeld = false;
        PlayerLoop.Frame();
    }

    void Print()
    {
        Camera camera = Camera.main;
        output.WriteLine($"camera {Format(camera.transform.position)} size {camera.orthographicSize:0.000}");
        Transform toolbar = Scene.canvas.Find("Toolbar");
        output.WriteLine("toolbar " + string.Join(", ", Enumerable.Range(0, 25).Select(i => toolbar.Find("Button" + i).GetComponent<Image>().sprite.name)));
        output.WriteLine("show hidden button " + toolbar.Find("ShowHidden").GetComponent<Image>().sprite.name);
        foreach (string path in new[] { "Point", "LineRenderer/OtherLines", "Text" })
        {
            Transform container = GameObject.Find("Containers/" + path).transform;
            for (int i = 0; i < container.childCount; ++i)
            {
                // The first part of the path is the container's label, so lines in
                // "LineRenderer/OtherLines" print as "LineRenderer".
                output.WriteLine(Describe(path.Split('/')[0], container.GetChild(i)));
            }
        }
        Transform panel = Scene.canvas.Find("TextChangers");
        output.WriteLine(panel.gameObject.activeSelf ? $"panel open \"{panel.Find("InputField").GetComponent<TMP_InputField>().text}\"" : "panel closed");
        output.WriteLine($"dropdown \"{Scene.canvas.Find("DropdownSample").Find("Text").GetComponent<TextMeshProUGUI>().text}\"");
    }

    static string Describe(string container, Transform child)
    {
        Data data = child.GetComponent<Data>();
        string state = data.deleted != Deleted.no ? "deleted" : child.gameObject.activeSelf ? "shown" : "hidden";
        LineRenderer line = child.GetComponent<LineRenderer>();
        // Without a LineRenderer, a child is highlighted when its "Select" child's sprite is
        // enabled (false without that child). A line is highlighted when its first color key is
        // fully blue, and false without a gradient.
        bool highlighted = line == null ? child.Find("Select")?.GetComponent<SpriteRenderer>().enabled == true : line.colorGradient?.colorKeys[0].color.b == 1;
        string text = $"{container} {data.type} {state}{(highlighted ? " highlighted" : "")} [{string.Join(", ", data.standardPoints.Select(p => Format(p.ToVector3())))}]";
        if (line != null)
        {
            // Lines report only their width; other objects add their position, x scale and, for
            // text, the label.
            return text + $" width {line.widthMultiplier:0.000}";
        }
        text += $" at {Format(child.position)} scale {child.localScale.x:0.000}";
        TextMeshPro label = child.GetComponent<TextMeshPro>();
        return label == null ? text : text + $" text \"{label.text}\"";
    }

    static string Format(Vector3 v)
    {
        return $"({v.x:0.000}, {v.y:0.000})";
    }
}
