// The start: does Unity's part for the game. It registers the Menu and Game scenes, loads Menu and
// runs one typed command a line (see README.md) until the input ends or Quit is clicked.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // Setting the path also drops any cached values, so prefs come from this file. It is set
        // before Start, so no scene script reads the default file first.
        if (args.Length > 0) PlayerPrefs.path = args[0];
        // Application.quit is tested before each read, so once Quit is clicked no more input is
        // taken.
        Start();
        string line;
        while (!Application.quit && (line = Console.ReadLine()) != null) Do(line);
    }

    public static void Start()
    {
        SceneManager.scenes["Menu"] = Scenes.Menu;
        SceneManager.scenes["Game"] = Scenes.Game;
        SceneManager.LoadScene("Menu");
        // LoadScene only records the name. This frame builds Menu at its end and runs Awake and
        // OnEnable, while Start waits for the frame after the first command.
        Engine.Frame();
    }

    /// <summary>Runs one command; input and clicks are followed by one frame.</summary>
    public static void Do(string line)
    {
        // Runs of spaces are dropped, so "click  Next   Wave" gives the name "Next Wave".
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string name = string.Join(" ", words.Skip(1));
        // Parsed with the invariant culture, so "0.5" reads the same in any locale. Bad text
        // throws FormatException and a missing word throws IndexOutOfRangeException; both are
        // printed below.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        try
        {
            switch (words[0])
            {
                case "click":
                    var button = Control<Button>(name);
                    // A greyed-out button is refused, and because the throw skips the frame,
                    // nothing advances.
                    if (!button.interactable) throw new ArgumentException(name + " is greyed out");
                    button.onClick();
                    break;
                case "toggle":
                    var toggle = Control<Toggle>(name);
                    toggle.isOn = !toggle.isOn;
                    break;
                case "slide":
                    // The last word is the value and the words between are the name: "slide Volume
                    // -20" sets the control named Volume to -20.
                    Control<Slider>(string.Join(" ", words[1..^1])).value = Number(words.Length - 1);
                    break;
                case "mouse":
                    Input.mousePosition = new Vector3(Number(1), Number(2), 0);
                    break;
                case "move":
                    // Axes are held to -1..1 and stay set until the next move command.
                    Input.horizontal = Math.Clamp(Number(1), -1, 1);
                    Input.vertical = Math.Clamp(Number(2), -1, 1);
                    break;
                // Fire with any other word falls to default and is reported as unknown. Both flags
                // are cleared at the end of the next frame.
                case "fire" when name == "down":
                    Input.fireDown = true;
                    break;
                case "fire" when name == "up":
                    Input.fireUp = true;
                    break;
                case "wait":
                    // Seconds become frames of fixedDeltaTime: "wait 1" runs 1 / 0.02 = 50 frames
                    // and "wait 0.5" runs 25. A pause does not change the count.
                    for (int frame = 0; frame < Math.Round(Number(1) / Time.fixedDeltaTime); frame++) Engine.Frame();
                    return;
                case "show":
                    Show();
                    return;
                default:
                    throw new ArgumentException("Unknown command: " + line);
            }
            // One frame after each input, so a requested scene load or a moved axis takes effect
            // before the next command.
            Engine.Frame();
        }
        catch (Exception error) when (error is ArgumentException || error is FormatException || error is IndexOutOfRangeException)
        {
            // The message is printed and reading goes on. Other exception types are not caught
            // here and end the run.
            Console.WriteLine(error.Message);
        }
    }

    /// <summary>
    /// Takes the first active object, in the scene's creation order, with that name and a T. Hidden
    /// menus are skipped, so their controls can't be used until shown.
    /// </summary>
    static T Control<T>(string name) where T : Behaviour =>
        Engine.objects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null)
        ?? throw new ArgumentException("No " + typeof(T).Name.ToLower() + " named " + name + " on the screen");

    /// <summary>Prints the active UI, then the world with positions and health.</summary>
    static void Show()
    {
        foreach (var obj in Engine.objects.Where(o => o.activeInHierarchy))
        {
            // The parent lets a text sitting directly under a button be skipped, since the
            // button's line already shows it.
            var parent = obj.transform.parent?.gameObject;
            // Each object prints at most one line, from the first test that matches. An upgrade
            // slot holds both a Button and an Image, so it prints as a button. A bar shows
            // fillAmount in tenths, e.g. 0.35 gives [###.......]. An enemy whose controller is
            // disabled prints nothing.
            if (obj.GetComponent<Button>() is Button button)
                Console.WriteLine($"[{obj.name}]{obj.GetComponentInChildren<TMP_Text>()?.text.Insert(0, " ")}{(button.interactable ? "" : " (greyed out)")}");
            else if (obj.GetComponent<TMP_Text>() is TMP_Text text && parent?.GetComponent<Button>() == null)
                Console.WriteLine(text.text);
            else if (obj.GetComponent<Toggle>() is Toggle toggle)
                Console.WriteLine($"{obj.name}: {(toggle.isOn ? "on" : "off")}");
            else if (obj.GetComponent<Slider>() is Slider slider)
                Console.WriteLine($"{obj.name}: {slider.value} ({slider.minValue} to {slider.maxValue})");
            else if (obj.GetComponent<Image>() is Image bar)
                Console.WriteLine($"{obj.name} [{new string('#', (int)(bar.fillAmount * 10)).PadRight(10, '.')}]");
            else if (obj.GetComponent<PlayerController>() is PlayerController player)
                Console.WriteLine($"Player at {obj.transform.position} health {player.health}");
            else if (obj.GetComponent<EnemyController>() is EnemyController enemy && enemy.enabled)
                Console.WriteLine($"Enemy type {enemy.enemyType} at {obj.transform.position} health {enemy.health:0}");
            else if (obj.GetComponent<MoveBullet>() != null)
                Console.WriteLine($"{obj.name} at {obj.transform.position}");
        }
        // Frames still run while timeScale is zero, but with zero deltaTime and no FixedUpdate or
        // triggers.
        if (Time.timeScale == 0) Console.WriteLine("(paused)");
    }
}
