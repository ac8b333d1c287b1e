/*
 * Drives the game from standard input. Start resets the engine, registers the scenes, loads Level
 * Design and runs two frames; Main then passes each line to Run until input ends or
 * Application.Quit sets Engine.QuitCalled. Commands move the mouse and hold or release buttons and
 * keys through Input, invoke UI controls found by object name, or print state. A held control is
 * released one frame later, because Input reports Down and Up only as changes between frames.
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads "Level Design" and turns typed commands into the player's mouse,
/// keyboard and UI input, one line at a time, in frames of 0.02 s.
/// </summary>
public static class Program
{
    /// <summary>
    /// Real seconds per frame, before Time.timeScale applies: wait 1 runs 50 frames.
    /// </summary>
    const float FrameLength = 0.02f;

    public static void Main()
    {
        Start();
        string line;
        while (!Engine.QuitCalled && (line = Console.ReadLine()) != null)
            Run(line);
    }

    /// <summary>A new engine with "Level Design" loaded and started.</summary>
    public static void Start()
    {
        // Keeps float parsing and printed numbers on '.' whatever the machine's culture.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        ParkScene.Register();
        SceneManager.LoadScene("Level Design");
        Frames(2);
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count && !Engine.QuitCalled; i++) Engine.Frame(FrameLength);
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>Puts the mouse over the ground point (x, z).</summary>
    static void Point(string x, string z) => Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(Number(x), 0, Number(z)));

    /// <summary>
    /// Holds the control for one frame and releases it for the next, so GetMouseButtonDown or
    /// GetKeyDown is true in the first frame and GetMouseButtonUp in the second.
    /// </summary>
    static void Press(object control)
    {
        Input.Hold(control, true);
        Frames(1);
        Input.Hold(control, false);
        Frames(1);
    }

    static T Named<T>(string name)
    {
        var found = GameObject.Find(name);
        return found == null ? default : found.GetComponent<T>();
    }

    /// <summary>Runs one command line; see README.md for the commands.</summary>
    public static void Run(string line)
    {
        // Empty entries are dropped, so extra spaces are harmless and a blank line does nothing.
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return;
        switch (a[0])
        {
            case "seed":
                UnityEngine.Random.InitState(int.Parse(a[1]));
                break;
            case "wait":
                // Seconds become frames rounded to the nearest: wait 0.5 runs 25 frames and wait 0
                // runs none.
                Frames((int)Math.Round(Number(a[1]) / FrameLength));
                break;
            case "click":
            case "rclick":
                Point(a[1], a[2]);
                // Mouse button 0 is the left button, 1 the right.
                Press(a[0] == "click" ? 0 : 1);
                break;
            case "drag":
                // Button 0 goes down at the start point for one frame; then the mouse moves, and
                // Press holds it one more frame there (adding to the held set changes nothing)
                // before the release.
                Point(a[1], a[2]);
                Input.Hold(0, true);
                Frames(1);
                Point(a[3], a[4]);
                Press(0);
                break;
            case "key":
                Point(a[2], a[3]);
                // The mouse is placed first, and the key name is matched ignoring case.
                Press(Enum.Parse<KeyCode>(a[1], true));
                break;
            case "scroll":
                // scroll 3 sets the wheel axis to 0.1 for three frames and scroll -2 sets it to
                // -0.1 for two; the axis is set back to 0 afterwards.
                Input.SetAxis("Mouse ScrollWheel", Math.Sign(int.Parse(a[1])) * 0.1f);
                Frames(Math.Abs(int.Parse(a[1])));
                Input.SetAxis("Mouse ScrollWheel", 0);
                break;
            case "pan":
                // The middle button is held at screen point (960, 540), then the mouse moves by
                // dx, dy pixels before the release.
                Input.mousePosition = new Vector3(960, 540, 0);
                Input.Hold(2, true);
                Frames(1);
                Input.mousePosition = new Vector3(960 + Number(a[1]), 540 + Number(a[2]), 0);
                Press(2);
                break;
            case "press":
                var button = Named<Button>(a[1]);
                // A missing or non-interactable button is reported, not clicked; the frame runs
                // either way.
                if (button == null || !button.interactable) Console.WriteLine($"no active, interactable button {a[1]}");
                else button.onClick.Invoke();
                Frames(1);
                break;
            case "hover":
                Named<PlayMusicOnClick>(a[1]).playOnHover();
                Frames(1);
                break;
            case "slider":
                Named<Slider>(a[1]).value = Number(a[2]);
                Frames(1);
                break;
            case "dropdown":
                // Sets both dropdowns and runs no frame.
                Named<TMP_Dropdown>("Dropdown").value = int.Parse(a[1]);
                Named<TMP_Dropdown>("Dropdown Placeholder").value = int.Parse(a[2]);
                break;
            case "type":
                // Feeds each character of the third word, if any, to a digit or phone-number
                // validator, starting from empty text, and prints the text and caret it ends with.
                TMP_InputValidator validator = a[1] == "digit" ? new TMP_DigitValidator() : new TMP_PhoneNumberValidator();
                string text = "";
                int caret = 0;
                foreach (char c in a.Length > 2 ? a[2] : "") validator.Validate(ref text, ref caret, c);
                Console.WriteLine($"text \"{text}\" caret {caret}");
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine($"unknown command: {a[0]} (see README.md)");
                break;
        }
    }

    /// <summary>
    /// Rides print as broken when not working, else as running or idle; visitors are marked hidden
    /// when their bar's alpha is 0; the time scale is rounded to two places.
    /// </summary>
    static void Show()
    {
        Console.WriteLine($"scene {SceneManager.GetActiveScene().name}");
        foreach (var text in UnityEngine.Object.FindObjectsOfType<TMP_Text>())
            Console.WriteLine($"text {text.name}: {text.text.Replace("\n", " | ")}");
        foreach (var ride in UnityEngine.Object.FindObjectsOfType<Ride>())
            Console.WriteLine($"ride {ride.name} type {ride.type} capacity {ride.rideCapacity} runtime {ride.runTime:F2} "
                + (ride.isWorking ? ride.isRunning ? "running" : "idle" : "broken"));
        foreach (var v in UnityEngine.Object.FindObjectsOfType<Visitor>())
            Console.WriteLine($"visitor {v.name} type {v.type} at {v.transform.position} satisfaction {v.satisfaction} state {v.state}"
                + (v.inRide ? $" in {v.ride.name}" : "") + (v.satisfactionBar.GetComponent<CanvasRenderer>().alpha == 0 ? " hidden" : ""));
        if (Camera.main != null)
            Console.WriteLine($"camera at {Camera.main.transform.position} size {Camera.main.orthographicSize}");
        var sources = AudioController.singleton.gameObject.GetComponentsInChildren<AudioSource>();
        Console.WriteLine($"time scale {Math.Round(Time.timeScale, 2)} music {sources[0].volume} effects {sources[1].volume}");
    }
}
