// The start: runs the game's frames, 1/60 s each, paced in real time, feeds the commands typed one a
// line, and prints after each what the screen shows. Two arguments give the screen's width and height.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    // Menus, dialogs, help pages and the tip, whose showing the status line tells.
    static readonly string[] panels = { "Tip", "UpdateInfoDialog", "MenuGameOver", "MenuShop", "ExitGameDialog", "GiftCodeDialog", "GiftCodeMSG", "TapToResume", "HelpPage1", "HelpPage2", "HelpPage3" };
    // Tests step frames without waiting.
    static Stopwatch clock;
    /// <summary>
    /// The number of frames stepped since the current command began; Frames compares it with clock
    /// to keep 60 frames a second.
    /// </summary>
    static int frames;

    public static void Main(string[] args)
    {
        // Any other number of arguments leaves the screen size as it is, and a width or height
        // that is not a number makes int.Parse throw before the game starts.
        if (args.Length == 2)
        {
            Screen.width = int.Parse(args[0]);
            Screen.height = int.Parse(args[1]);
        }
        Scenes.Start();
        Console.WriteLine(Status());
        string line;
        // Reading stops at end of input, where ReadLine gives null; a blank line steps no frames
        // and prints nothing.
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0)
            {
                // Each command is paced from its own start, so the time spent typing is not caught up.
                clock = Stopwatch.StartNew();
                // Because frames is reset with the clock, the pacing target starts again at zero,
                // so frame 1 of this command ends no earlier than 16 ms after the command starts.
                frames = 0;
                Run(line);
                Console.WriteLine(Status());
            }
        }
        Engine.Quit();
    }

    /// <summary>
    /// Runs one command: tap NAME, tap X Y, hold N, key NAME, key NAME N, type TEXT or wait N; one
    /// that can't be read prints the usage line.
    /// </summary>
    public static void Run(string command)
    {
        // Only the first space splits, so "type gift code" keeps "gift code" whole as the
        // argument.
        string[] words = command.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1] : "";
        // Only key uses this split: "key Space 30" gives ["Space", "30"].
        string[] arguments = argument.Split(' ');
        // count stays 1 when a key command gives no number, so "key Escape" holds the key for one
        // frame.
        int count = 1;
        switch (words[0])
        {
            case "tap":
                // A tap is one frame with the button held and then one with it released, so a
                // handler that acts on mouse-down and then mouse-up, as MenuShop does, sees both
                // on the same spot; if Aim fails, no frame runs.
                if (Aim(argument))
                {
                    Frames(1, true, null);
                    Frames(1, false, null);
                }
                break;
            // A number that does not parse, as in "hold x", falls to the usage line; "hold 0"
            // steps only the release frame.
            case "hold" when int.TryParse(argument, out count):
                // The pointer goes to the fixed point (0, 5) rather than staying where the last
                // tap left it.
                Input.mousePosition = new Vector3(0f, 5f, 0f);
                Frames(count, true, null);
                Frames(1, false, null);
                break;
            // Enum.TryParse is case-sensitive here, so "key Escape" is read and "key escape"
            // prints the usage line; the button stays up while the key is held, and then one frame
            // holds no key.
            case "key" when Enum.TryParse(arguments[0], out KeyCode key) && (arguments.Length == 1 || int.TryParse(arguments[1], out count)):
                Frames(count, false, key);
                Frames(1, false, null);
                break;
            // Every active object with an InputField gets the text and no frame is stepped, so the
            // code waits for a later tap; "type" alone sets an empty text.
            case "type":
                foreach (GameObject gameObject in Engine.objects)
                {
                    if (gameObject.activeInHierarchy && gameObject.GetComponent<InputField>() != null)
                    {
                        gameObject.GetComponent<InputField>().text = argument;
                    }
                }
                break;
            case "wait" when int.TryParse(argument, out count):
                Frames(count, false, null);
                break;
            // Known commands whose numbers fail to parse, such as "wait x", also end here.
            default:
                Console.WriteLine("commands: tap NAME, tap X Y, hold N, key NAME, key NAME N, type TEXT, wait N");
                break;
        }
    }

    static bool Aim(string target)
    {
        string[] xy = target.Split(' ');
        // Two numbers read in the invariant culture aim at that point, e.g. "tap 120.5 300" sets
        // (120.5, 300, 0); anything else, spaces included, is looked up as one object name.
        if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
        {
            Input.mousePosition = new Vector3(x, y, 0f);
            return true;
        }
        GameObject gameObject = GameObject.Find(target);
        if (gameObject == null)
        {
            Console.WriteLine("nothing named " + target + " is on the screen");
            return false;
        }
        // The object's transform position is written straight into the pointer position.
        Input.mousePosition = gameObject.transform.position;
        return true;
    }

    static void Frames(int count, bool mouseHeld, KeyCode? key)
    {
        // The button and key state is set once for the whole batch, and keysHeld is cleared first,
        // so a key held in an earlier batch is released here.
        Input.mouseHeld = mouseHeld;
        Input.keysHeld.Clear();
        if (key != null)
        {
            Input.keysHeld.Add(key.Value);
        }
        for (int i = 0; i < count; i++)
        {
            Engine.Step();
            frames++;
            if (clock != null)
            {
                // Each frame sleeps until frames × 1000 / 60 ms after the command began: frame 3
                // is due at 50 ms, so at 42 ms elapsed it sleeps 8 ms; when behind, Math.Max makes
                // the sleep zero and the following frames run without pause until they catch up.
                Thread.Sleep(Math.Max(0, (int)(frames * 1000 / 60 - clock.ElapsedMilliseconds)));
            }
        }
    }

    /// <summary>What the screen shows: the scene, the texts, the sprites, the GUI label, what is open, and where things are.</summary>
    public static string Status()
    {
        List<string> parts = new List<string> { SceneManager.GetActiveScene().name };
        foreach (GameObject gameObject in Engine.objects)
        {
            TextMesh text = gameObject.GetComponent<TextMesh>();
            SpriteRenderer sprite = gameObject.GetComponent<SpriteRenderer>();
            if (!gameObject.activeInHierarchy)
            {
                continue;
            }
            if (text != null && text.text != "")
            {
                // Line breaks become spaces so the status stays on one line.
                parts.Add(gameObject.name + ": " + text.text.Replace("\n", " "));
            }
            // Only objects with "Btn" in their name are listed: a red channel below 1, as with the
            // 0.68 grey of a locked shop hat, shows "greyed", otherwise the sprite name, e.g.
            // "SoundBtn [sound on]"; a full-colour button without a sprite is left out.
            if (sprite != null && gameObject.name.Contains("Btn") && (sprite.sprite != null || sprite.color.r < 1f))
            {
                parts.Add(gameObject.name + " [" + (sprite.color.r < 1f ? "greyed" : sprite.sprite.name) + "]");
            }
        }
        if (GUI.label != null)
        {
            parts.Add("GUI: " + GUI.label);
        }
        List<string> open = new List<string>();
        foreach (string panel in panels)
        {
            if (GameObject.Find(panel) != null)
            {
                open.Add(panel);
            }
        }
        parts.Add("open: " + string.Join(", ", open));
        GameObject player = GameObject.Find("Player");
        GameObject hat = GameObject.Find("Hat");
        // The player, hat, camera and hazard parts need a Player, and once one is found a Hat is
        // taken to exist too.
        if (player != null)
        {
            // A positive x scale reads as facing right, and zero or a negative one as left.
            parts.Add("Player " + (Vector2)player.transform.position + (player.transform.localScale.x > 0f ? " right" : " left"));
            parts.Add("Hat [" + hat.GetComponent<SpriteRenderer>().sprite?.name + "] " + (hat.GetComponent<Hat>().isOnHead() ? "on head" : "off at " + (Vector2)hat.transform.position));
            parts.Add("Camera " + (Vector2)Camera.main.transform.position + " size " + Camera.main.orthographicSize);
            List<string> hazards = new List<string>();
            foreach (GameObject gameObject in Engine.objects)
            {
                float y = gameObject.transform.position.y;
                // Any active object whose tag is not "Untagged" counts as a hazard while its y
                // lies strictly between -1 and 11, such as the saws tagged "Saw" and the traps
                // tagged "TrapLeft" or "TrapRight".
                if (gameObject.activeInHierarchy && gameObject.tag != "Untagged" && y > -1f && y < 11f)
                {
                    hazards.Add(gameObject.tag + " " + (Vector2)gameObject.transform.position);
                }
            }
            parts.Add("hazards: " + string.Join(", ", hazards));
        }
        return string.Join(" | ", parts);
    }
}
