/*
 * Drives the scene from the console. Main registers Player4DSScene.Build under the scene name,
 * loads the scene and runs a first frame. It then hands each non-empty line, split into words, to
 * Run and advances as many frames as Run returns. Run changes input state, sets UI controls, calls
 * methods by reflection through Call, or prints an object through Show. An exception from a
 * command is printed and the frames still run.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using unity4dv;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part: loads the Player4DS scene, so that GameManager opens a .4ds named on the
/// command line, then reads one command a line and runs one frame after each.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // The builder is registered before LoadScene, so the load can build the scene by name.
        EngineLoop.RegisterScene("Player4DS", Player4DSScene.Build);
        SceneManager.LoadScene("Player4DS");
        Frames(1);
        string line;
        // Input ends at a "quit" line, spaces around it allowed, or at the end of input.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Runs of spaces count as one separator; a blank or all-space line is skipped without
            // running a frame.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            int frames = 1;
            // frames stays 1 when Run throws, so a failed command still advances one frame.
            // InnerException is printed first because method.Invoke in Call wraps the called
            // method's exception.
            try { frames = Run(words); }
            catch (Exception e) { Console.WriteLine((e.InnerException ?? e).Message); }
            Frames(frames);
        }
        EngineLoop.Quit();
    }

    /// <summary>Runs the frames, and one more after each scene load, so that its Start has run.</summary>
    public static void Frames(int count)
    {
        // The do-while runs each counted frame once and repeats it while a load has just happened;
        // Frames(2) with a load in the first frame runs three engine frames.
        for (int i = 0; i < count; i++)
            do EngineLoop.Frame(); while (EngineLoop.sceneLoaded);
    }

    /// <summary>A live object by name, the active one first; null when there is none.</summary>
    public static GameObject Find(string name) =>
        EngineLoop.Objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();

    /// <summary>
    /// The thrown message names the missing object, and Main prints it.
    /// </summary>
    static GameObject Object(string name) => Find(name) ?? throw new ArgumentException("no object " + name);
    /// <summary>
    /// Invariant culture means "0.5" parses the same under every locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>Carries out one command; returns the number of frames to run after it.</summary>
    public static int Run(string[] words)
    {
        // A missing word throws IndexOutOfRangeException, which Main prints like any other
        // failure.
        switch (words[0])
        {
            // The form is "call Object.Method", optionally followed by the name of an object whose
            // components fill the parameters.
            case "call": Call(words[1], words.Length > 2 ? words[2] : null); break;
            case "set":
                var target = Object(words[1]);
                // The value is every word after the name, joined again, so "set URLInput a b"
                // gives the text "a b".
                var value = string.Join(" ", words.Skip(2));
                // Components are tried in this order and the first match wins; a colour picker
                // takes three numbers for red, green and blue, with alpha 1.
                if (target.GetComponent<Slider>() is Slider slider) slider.value = Number(value);
                else if (target.GetComponent<InputField>() is InputField field) field.text = value;
                else if (target.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = bool.Parse(value);
                else if (target.GetComponent<FlexibleColorPicker>() is FlexibleColorPicker picker)
                    picker.color = new Color(Number(words[2]), Number(words[3]), Number(words[4]), 1);
                else throw new ArgumentException(words[1] + " has no slider, field, toggle or colour picker");
                break;
            // Key names are matched ignoring case, so "key space" gives KeyCode.Space.
            case "key": Input.PressKey(Enum.Parse<KeyCode>(words[1], true)); break;
            case "mouse":
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                // A fourth word "down" also holds the mouse button.
                if (words.Length > 3 && words[3] == "down") Input.HoldMouseButton();
                break;
            case "drag":
                Input.HoldMouseButton();
                Input.SetAxis("Mouse X", Number(words[1]));
                Input.SetAxis("Mouse Y", Number(words[2]));
                break;
            case "scroll": Input.SetAxis("Mouse ScrollWheel", Number(words[1])); break;
            case "touch":
                // Touches come in groups of four words: x, y, dx, dy. With nine words the loop
                // reads indices 1 to 8 as two touches, and an incomplete group at the end is
                // dropped.
                for (int i = 1; i + 3 < words.Length; i += 4)
                    Input.AddTouch(new Touch
                    {
                        phase = TouchPhase.Moved, deltaTime = Time.deltaTime,
                        position = new Vector2(Number(words[i]), Number(words[i + 1])),
                        deltaPosition = new Vector2(Number(words[i + 2]), Number(words[i + 3])),
                    });
                break;
            // This is the only command that chooses the frame count; "frames 0" runs none.
            case "frames": return int.Parse(words[1]);
            case "show": Console.Write(Show(Object(words[1]))); break;
            default: throw new ArgumentException("unknown command " + words[0]);
        }
        return 1;
    }

    /// <summary>What a wired button, event trigger or animation event does.</summary>
    static void Call(string objectAndMethod, string argument)
    {
        // Splitting at the last dot lets object names contain dots: "a.b.Go" finds object "a.b"
        // and method "Go". A name with no dot makes Substring throw.
        int dot = objectAndMethod.LastIndexOf('.');
        var go = Object(objectAndMethod.Substring(0, dot));
        var name = objectAndMethod.Substring(dot + 1);
        foreach (var component in go.GetComponents<Component>())
        {
            // The method called is on the first component, in GetComponents order, that has an
            // instance method of that name, public or not.
            var method = component.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) continue;
            // Each parameter is filled with the first component on the argument object whose type
            // fits; a method with no parameters ignores the argument.
            var args = method.GetParameters()
                .Select(p => (object)Object(argument).GetComponents<Component>().First(p.ParameterType.IsInstanceOfType)).ToArray();
            // Calling an iterator method runs none of its body, so a method that returns
            // IEnumerator is started as a coroutine on its component.
            if (method.Invoke(component, args) is IEnumerator routine) ((MonoBehaviour)component).StartCoroutine(routine);
            return;
        }
        throw new ArgumentException(go.name + " has no " + name);
    }

    /// <summary>A line for the object, then one for each component with what it holds.</summary>
    public static string Show(GameObject go)
    {
        // The header line tells whether the object is active in the hierarchy.
        var s = new StringBuilder(go.name + (go.activeInHierarchy ? " (active)" : " (inactive)") + "\n");
        foreach (var c in go.GetComponents<Component>())
        {
            s.Append("  " + c.GetType().Name + ": ");
            // Arms are tried top to bottom and the first matching type wins, so a component that
            // matches an earlier arm never reaches Behaviour, the fallback for any other
            // behaviour. Anything else prints nothing after its type name.
            s.Append(c switch
            {
                Transform t => "angles " + t.localEulerAngles + ", position " + t.position,
                Image i => "sprite " + i.sprite?.name + ", " + i.color,
                Text t => "\"" + t.text + "\", " + t.color,
                TextMeshProUGUI t => "\"" + t.text + "\", " + t.color,
                Slider v => "value " + v.value.ToString(CultureInfo.InvariantCulture),
                Toggle t => "on " + t.isOn,
                Button b => "interactable " + b.interactable,
                InputField f => "\"" + f.text + "\"",
                Light l => "intensity " + l.intensity.ToString(CultureInfo.InvariantCulture) + ", enabled " + l.enabled,
                Renderer r => "enabled " + r.enabled + ", shader " + r.sharedMaterial?.shader?.name + Values(r.sharedMaterial),
                Plugin4DS p => "frame " + p.CurrentFrame + " of " + p.SequenceNbOfFrames + (p.IsPlaying ? ", playing" : ", paused"),
                PostProcessManager p => Grading((ColorGrading)p.Postprocessprofile.settings[0]),
                LightingManager => "skybox " + RenderSettings.skybox?.name + Values(RenderSettings.skybox)
                    + ", ambient " + RenderSettings.ambientLight,
                Animator a => "enabled " + a.enabled + ", graph " + (a.playableGraph.IsPlaying() ? "playing" : "stopped"),
                AudioSource a => "clip " + a.clip?.name,
                FlexibleColorPicker f => f.color.ToString(),
                ProgressBar.ProgressBarBehaviour b => "value " + b.Value.ToString("F1", CultureInfo.InvariantCulture),
                Behaviour b => "enabled " + b.enabled,
                _ => "",
            });
            s.Append("\n");
        }
        return s.ToString();
    }

    /// <summary>
    /// Lists each material value as ", key value"; a null material gives an empty string.
    /// </summary>
    static string Values(Material m) =>
        string.Concat(m?.values.Select(v => ", " + v.Key + " " + v.Value) ?? Enumerable.Empty<string>());

    /// <summary>
    /// Joins the eight ColorGrading values with commas, filter first.
    /// </summary>
    static string Grading(ColorGrading g) => string.Join(", ",
        "filter " + g.colorFilter.value, "temperature " + g.temperature.value, "hue shift " + g.hueShift.value,
        "saturation " + g.saturation.value, "contrast " + g.contrast.value, "red " + g.mixerRedOutRedIn.value,
        "green " + g.mixerGreenOutGreenIn.value, "blue " + g.mixerBlueOutBlueIn.value);
}
