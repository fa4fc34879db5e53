// The start: does the engine's part. It loads scene 0, then reads commands, one a line, and runs a
// frame after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public static class Program
{
    /// <summary>
    /// Start sets this true and Application.quitting sets it false. Application.Quit raises that
    /// event, so once a command leads to Application.Quit, Main reads no further line.
    /// </summary>
    private static bool running;

    /// <summary>
    /// The scenes are registered here so they exist before Start's LoadScene(0). That call only
    /// records the index; the menu itself is built inside the first Engine.Frame.
    /// </summary>
    static Program()
    {
        Scenes.Add();
        Application.quitting += () => running = false;
    }

    public static void Main()
    {
        Start();
        string line;
        while (running && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
        PlayerPrefs.Save();
    }

    public static void Start()
    {
        running = true;
        // This centres the mouse at (400, 300) on the 800 by 600 screen. The mouse command later
        // changes only x.
        Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    public static void Command(string line)
    {
        // A split count of 2 keeps any inner spaces in the argument, which is then trimmed, so
        // "click  a b" asks for a button named "a b".
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        // A handled command runs one frame afterwards, even when it found nothing to act on.
        // "frames n" runs n frames instead, and a negative n runs none. Unknown commands, empty
        // lines and bad values return before any frame runs.
        int frames = 1;
        try
        {
            switch (words[0])
            {
                case "click":
                    Click(arg);
                    break;
                case "toggle":
                    Toggle toggle = Shown<Toggle>("toggle");
                    if (toggle != null)
                    {
                        // Any argument other than "on", including none, turns the toggle off.
                        // Setting the value it already has raises no event.
                        toggle.isOn = arg == "on";
                    }
                    break;
                case "slider":
                    Slider slider = Shown<Slider>("slider");
                    if (slider != null)
                    {
                        slider.value = Number(arg);
                    }
                    break;
                case "mouse":
                    Input.mousePosition = new Vector3(Number(arg), Input.mousePosition.y, 0f);
                    break;
                case "press":
                    // Presses and keys last one frame only, because Engine.Frame clears them at
                    // its end.
                    Input.mouseButtonDown = true;
                    break;
                case "key":
                    // Case is ignored, so "key space" gives KeyCode.Space. An unknown name throws
                    // ArgumentException, which is reported as a bad value.
                    Input.keysDown.Add(Enum.Parse<KeyCode>(arg, true));
                    break;
                case "axis":
                    Input.horizontal = Number(arg);
                    break;
                case "frames":
                    frames = int.Parse(arg);
                    break;
                case "show":
                    Show();
                    break;
                case "":
                    return;
                default:
                    Console.WriteLine("Unknown command: " + words[0]);
                    return;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException)
        {
            Console.WriteLine("Bad value: " + arg);
            return;
        }
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse whatever the machine's locale is, while "0,5" fails with
    /// FormatException.
    /// </summary>
    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    private static T Shown<T>(string what) where T : Component
    {
        // This takes the first active match in creation order, so when several are shown only the
        // earliest is set.
        List<T> shown = Engine.Active<T>();
        if (shown.Count == 0)
        {
            Console.WriteLine("No " + what + " is shown.");
            return null;
        }
        return shown[0];
    }

    private static void Click(string name)
    {
        foreach (KeyValuePair<GameObject, Action> button in Scenes.buttons)
        {
            // Only shown buttons match, so of a level's two "restart" or two "menu" buttons, one
            // under a shown window is called. The action runs at once, before the command's frame.
            if (button.Key.name == name && button.Key.activeInHierarchy)
            {
                button.Value();
                return;
            }
        }
        Console.WriteLine("No button " + name + " is shown.");
    }

    private static void Show()
    {
        Scene scene = SceneManager.GetActiveScene();
        Console.WriteLine("Scene " + scene.name + " (" + scene.buildIndex + ")");
        foreach (GameObject obj in Engine.objects)
        {
            string what = obj.activeInHierarchy ? Describe(obj) : null;
            if (what != null)
            {
                Console.WriteLine("  " + obj.name + ": " + what);
            }
        }
    }

    /// <summary>
    /// The first kind that matches decides the line: text, sprite name, slider value, toggle state,
    /// button, then a body's position and velocity, then a plain box's position. Anything else
    /// gives null and is skipped. The ball at a level's start prints "(0.00, -3.00), velocity "
    /// followed by its velocity.
    /// </summary>
    private static string Describe(GameObject obj)
    {
        TextMeshProUGUI text = obj.GetComponent<TextMeshProUGUI>();
        Image image = obj.GetComponent<Image>();
        Slider slider = obj.GetComponent<Slider>();
        Toggle toggle = obj.GetComponent<Toggle>();
        Rigidbody2D body = obj.GetComponent<Rigidbody2D>();
        Vector2 position = obj.transform.position;
        if (text != null)
        {
            return text.text;
        }
        if (image != null)
        {
            return image.sprite.name;
        }
        if (slider != null)
        {
            return slider.value.ToString(CultureInfo.InvariantCulture);
        }
        if (toggle != null)
        {
            return toggle.isOn ? "on" : "off";
        }
        if (Scenes.buttons.ContainsKey(obj))
        {
            return "button";
        }
        if (body != null)
        {
            return position + ", velocity " + body.velocity;
        }
        return obj.GetComponent<BoxCollider2D>() != null ? position.ToString() : null;
    }
}
