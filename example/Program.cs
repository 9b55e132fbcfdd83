// The host's part, which the Unity editor and player do in the game: builds each scene in code as the editor laid it out
// (art is a blank placeholder object), reads the player's input, runs the frames and prints what the screen would show.
using System.Collections;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Register()
    {
        SceneManager.builders["NewSteve"] = NewSteve;
        SceneManager.builders["Menu"] = Menu;
        SceneManager.builders["FaceDetectionDemo"] = FaceDetectionDemo;
    }

    // Each line: N [Axis=value ...] [Key ...]; the keys and buttons are pressed on the first of the N frames.
    static void Main(string[] args)
    {
        Register();
        // The first argument picks the scene and NewSteve is the default. An unknown name lists
        // the registered scenes and ends the program.
        string scene = args.Length > 0 ? args[0] : "NewSteve";
        if (!SceneManager.builders.ContainsKey(scene))
        {
            Console.WriteLine("Scenes: " + string.Join(", ", SceneManager.builders.Keys));
            return;
        }
        // This only requests the scene, so nothing exists until the first Frame runs. A first line
        // of "0" prints an empty screen.
        SceneManager.LoadScene(scene);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // The first word must be a frame count, as in "30 LeftLeg=1 RightLeg=1 E". A blank
            // line or one starting with anything else only prints the usage.
            if (words.Length == 0 || !int.TryParse(words[0], out int frames))
            {
                Console.WriteLine("Type: N [LeftLeg=-1|0|1] [RightLeg=-1|0|1] [E|Q|T|Restart]");
                continue;
            }
            foreach (string word in words.Skip(1))
            {
                // A word with exactly one '=' sets an axis, and the axis keeps that value on later
                // lines until set again. float.Parse throws FormatException on a bad number such
                // as "LeftLeg=x", which ends the program.
                string[] axis = word.Split('=');
                if (axis.Length == 2)
                    Input.SetAxis(axis[0], float.Parse(axis[1], CultureInfo.InvariantCulture));
                else
                    Input.Press(word);
            }
            // With N = 0, no frame runs and the current state is printed again.
            for (int i = 0; i < frames; i++)
                Engine.Frame();
            Print();
        }
    }

    // A line per active object: its name, its position and its components' public fields, as the Inspector shows them.
    static void Print()
    {
        // Only public instance fields are printed, so a component's properties do not appear.
        // Transform does not appear either, because it is not in the components list and the
        // position is printed on its own.
        foreach (GameObject o in Engine.objects.Where(o => o.activeSelf))
            Console.WriteLine(o.name + " " + o.transform.position + string.Concat(o.components.Select(c => " | " + c.GetType().Name
                + string.Concat(c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => " " + f.Name + "=" + Show(f.GetValue(c)))))));
        Console.WriteLine();
    }

    /// <summary>
    /// The cases are tried in order. string must come before IEnumerable, or text would print as a
    /// list of characters. GameObject and Component print only an object's name, so references
    /// between objects do not expand. Numbers use the invariant culture, so 0.5 prints as "0.5" on
    /// any machine.
    /// </summary>
    static string Show(object value) => value switch
    {
        null => "null",
        string text => "\"" + text + "\"",
        GameObject o => o.name,
        Component c => c.gameObject.name,
        IEnumerable items => "[" + string.Join(", ", items.Cast<object>().Select(Show)) + "]",
        IFormattable number => number.ToString(null, CultureInfo.InvariantCulture),
        _ => value.ToString()
    };

    /// <summary>
    /// Constructing the GameObject adds it to Engine.objects, so every made object is part of the
    /// scene at once.
    /// </summary>
    static GameObject Make(string name, Vector3 position = default, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.position = position;
        return made;
    }

    static GameObject Child(GameObject parent, string name)
    {
        // The child starts at its parent's position. Here a child does not follow its parent when
        // the parent later moves.
        GameObject child = Make(name, parent.transform.position);
        child.transform.parent = parent.transform;
        return child;
    }

    // The player faces -x down a straight path to the obstacle; the foods stand on a ring off that path.
    static void NewSteve()
    {
        GameObject player = Make("Player", Vector3.zero, "Player");
        // Turning -90 degrees about up takes forward (0, 0, 1) to (-1, 0, 0), so the player starts
        // facing the obstacle 8 units down -x.
        player.transform.rotation = Quaternion.AngleAxis(-90, Vector3.up);
        var walk = player.AddComponent<PlayerMovement>();
        player.AddComponent<HitPoint>();
        player.AddComponent<AudioSource>();
        player.AddComponent<Collider>();
        walk.charAnim = Child(player, "Char_anim").AddComponent<Animator>();
        for (int i = 0; i < PlayerMovement.maxFoods; i++)
        {
            // Food i stands 5 units out at 18 + 36i degrees from +x, so food 0 is at about (4.76,
            // 0, 1.55). No angle in the set is 180, so every food centre stays at least 5 * sin 18
            // degrees, about 1.55, off the player's -x path. That is beyond the 1.0 sum of two 0.5
            // collider radii.
            double angle = (18 + 36 * i) * Math.PI / 180;
            GameObject food = Make("Food " + i, new Vector3(5 * (float)Math.Cos(angle), 0, 5 * (float)Math.Sin(angle)), "Food");
            food.AddComponent<Food>().thisScore = 10;
            food.AddComponent<AudioSource>();
            food.AddComponent<Collider>();
            Child(food, "Doughnut");
        }
        Make("Flash white").AddComponent<Animator>();
        foreach (string name in new[] { "Yum", "Timer", "Scrumptious" })
            Make(name).AddComponent<Text>();
        GameObject cam = Make("Main Camera", new Vector3(0, 10, -10), "MainCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraShake>();
        Make("Obstacle", new Vector3(-8, 0, 0), "Obstacle").AddComponent<Collider>();
        GameObject spotlight = Make("Spotlight", new Vector3(0, 10, 0));
        spotlight.AddComponent<Light>();
        spotlight.AddComponent<Pulse>();
    }

    static void Menu()
    {
        GameObject steve = Make("Steve");
        var walk = steve.AddComponent<MenuMovement>();
        var test = steve.AddComponent<AnimTest>();
        steve.AddComponent<Collider>();
        // The walking and the animation test drive the same Animator on Steve's child.
        walk.charAnim = test.testAnim = Child(steve, "Char_anim").AddComponent<Animator>();
        // Steve keeps the identity rotation and so faces +z, straight at this obstacle 6 units
        // ahead.
        Make("Obstacle", new Vector3(0, 0, 6), "Obstacle").AddComponent<Collider>();
        var timer = Make("Countdown").AddComponent<Timer>();
        timer.countdownTimer = 12;
        timer.timerText = Make("Countdown text").AddComponent<Text>();
        timer.tenSec = Make("Ten seconds");
        timer.fiveSec = Make("Five seconds");
        // Both signs start hidden, so GameObject.Find cannot return them; the Timer reaches them
        // through these references.
        timer.tenSec.SetActive(false);
        timer.fiveSec.SetActive(false);
    }

    static void FaceDetectionDemo()
    {
        Make("Main Camera", new Vector3(0, 1, -10), "MainCamera").AddComponent<Camera>();
        Make("Mover").AddComponent<HighlightNearestFace>();
    }
}
