using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part for a console: runs the frames, turns typed commands into taps, swipes,
/// key presses and button clicks, and prints what the screen shows.
/// </summary>
public static class Host
{
    const string Commands = "click NAME, tap X Y, swipe X1 Y1 X2 Y2, key KEY FRAMES, slider NAME VALUE, pick NAME INDEX, wait SECONDS, show, scene NAME";

    class CommandException : Exception
    {
        public CommandException(string message) : base(message) { }
    }

    /// <summary>Loads the scene, runs one frame and prints the screen.</summary>
    public static void Start(string scene)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Engine.Frame();
        Show();
    }

    public static void Execute(string line)
    {
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 0) return;
        try
        {
            switch (word[0])
            {
                case "click":
                    Find<Button>(Arg(word, 1)).onClick.Invoke();
                    Frames(1);
                    break;
                case "tap":
                    Input.mouseDown = true;
                    Input.mouse = new Vector3(Number(word, 1), Number(word, 2), 0f);
                    Frames(1);
                    break;
                case "swipe":
                    float x1 = Number(word, 1), y1 = Number(word, 2), x2 = Number(word, 3), y2 = Number(word, 4);
                    Touch(TouchPhase.Began, x1, y1);
                    Touch(TouchPhase.Moved, x2, y2);
                    Touch(TouchPhase.Ended, x2, y2);
                    break;
                case "key":
                    if (!Enum.TryParse(Arg(word, 1), out KeyCode key)) throw new CommandException("no key " + word[1] + " (UpArrow, DownArrow)");
                    Input.keys.Add(key);
                    Frames((int)Number(word, 2));
                    break;
                case "slider":
                    Find<Slider>(Arg(word, 1)).value = Number(word, 2);
                    Frames(1);
                    break;
                case "pick":
                    Find<Dropdown>(Arg(word, 1)).value = (int)Number(word, 2);
                    Frames(1);
                    break;
                case "wait":
                    Frames((int)Math.Round(Number(word, 1) * 60));
                    break;
                case "show":
                    Show();
                    break;
                case "scene":
                    try { SceneManager.LoadScene(Arg(word, 1)); }
                    catch (ArgumentException e) { throw new CommandException(e.Message); }
                    Frames(1);
                    break;
                default:
                    throw new CommandException("unknown command; the commands are " + Commands);
            }
        }
        catch (CommandException e)
        {
            Console.WriteLine("cannot " + line.Trim() + ": " + e.Message);
        }
        catch (Exception e)
        {
            Engine.Report(e);
        }
        finally
        {
            Input.Clear();
        }
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    static void Touch(TouchPhase phase, float x, float y)
    {
        Input.currentTouches = new[] { new Touch { position = new Vector2(x, y), phase = phase } };
        Frames(1);
    }

    static string Arg(string[] word, int index)
    {
        if (index >= word.Length) throw new CommandException("missing argument; the commands are " + Commands);
        return word[index];
    }

    static float Number(string[] word, int index)
    {
        if (!float.TryParse(Arg(word, index), NumberStyles.Float, CultureInfo.InvariantCulture, out float value)) throw new CommandException(word[index] + " is not a number");
        return value;
    }

    /// <summary>The first enabled T on an active object of that name.</summary>
    public static T Find<T>(string name) where T : Behaviour
    {
        foreach (var root in Engine.Roots)
        {
            T found = Find<T>(root, name);
            if (found != null) return found;
        }
        throw new CommandException("no active " + typeof(T).Name.ToLowerInvariant() + " named " + name);
    }

    static T Find<T>(GameObject go, string name) where T : Behaviour
    {
        if (!go.activeSelf) return null;
        T own = go.GetComponent<T>();
        if (go.name == name && own != null && own.enabled) return own;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            T found = Find<T>(go.transform.GetChild(i).gameObject, name);
            if (found != null) return found;
        }
        return null;
    }

    public static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name + ", time scale " + Time.timeScale.ToString("0.##"));
        foreach (var root in Engine.Roots) Show(root);
    }

    static string Alpha(Graphic graphic) => graphic.color.a < 1f ? " (alpha " + graphic.color.a.ToString("0.00") + ")" : "";

    static void Show(GameObject go)
    {
        if (!go.activeSelf) return;
        string name = go.name;
        foreach (var c in go.GetComponents<Component>())
        {
            if (c is Behaviour b && !b.enabled) continue;
            switch (c)
            {
                case Text text:
                    Console.WriteLine(name + ": \"" + text.text + "\"" + Alpha(text));
                    break;
                case Button _:
                    Console.WriteLine("[" + name + "]");
                    break;
                case Slider slider:
                    Console.WriteLine(name + " = " + slider.value.ToString("0.##") + "/" + slider.maxValue.ToString("0.##"));
                    break;
                case Dropdown dropdown:
                    Console.WriteLine(name + ": " + dropdown.options[dropdown.value].text);
                    break;
                case Image image when image.fillAmount < 1f || image.color.a < 1f:
                    Console.WriteLine(name + (image.fillAmount < 1f ? " fill " + image.fillAmount.ToString("0.00") : "") + Alpha(image));
                    break;
                case SphereCollider sphere:
                    Console.WriteLine(name + " at " + sphere.transform.position);
                    break;
                case Renderer renderer:
                    // Adding 0 prints -0 as 0.
                    foreach (var property in renderer.sharedMaterial.floats)
                        Console.WriteLine(name + ": " + property.Key + " = " + (property.Value + 0f).ToString("0.###"));
                    break;
            }
        }
        for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject);
    }
}
