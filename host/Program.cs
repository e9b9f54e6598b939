/*
 * Plays the game from standard input. Main starts a fresh engine with scene 0, passes each line to
 * Execute until input ends or quit is typed, and saves PlayerPrefs on the way out. Execute turns
 * words into simulated frames, key presses, button clicks, collider contacts, messages, list drags
 * or a text dump of the screen. Every frame goes through Step. After the engine frame, Step hands
 * any root that has fallen below the release trigger to that trigger once. Start must run before
 * Execute, because it installs the layer names and the scene builder that later loads use.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the host's part of the engine (loads scene 0, runs the frame loop and the
/// physics contacts) and plays the game from typed commands, one a line.
/// </summary>
public static class Game
{
    /// <summary>
    /// Colliders already handed to the release trigger. A collider in this set gets no second
    /// contact until Start clears it.
    /// </summary>
    static HashSet<Collider2D> released = new HashSet<Collider2D>();

    public static void Main()
    {
        Start();
        string line;
        // Reading stops at end of input or when Execute returns false for quit. The loop body is
        // empty because Execute does all the work.
        while ((line = Console.ReadLine()) != null && Execute(line))
        {
        }
        // This runs only after the loop ends, so player prefs are written once, at exit.
        PlayerPrefs.Save();
    }

    /// <summary>A fresh engine with scene 0 loaded and its first frame run.</summary>
    public static void Start()
    {
        Engine.Reset();
        released.Clear();
        LayerMask.layerNames = Scene0.Layers;
        // With Scene0.Build as the builder, every later scene load rebuilds through the same code
        // used here.
        SceneManager.builder = Scene0.Build;
        Scene0.Build(0);
        // One frame runs at once, so the new scene has had a frame before the first command
        // arrives.
        Step();
    }

    static void Step()
    {
        Engine.Frame();
        // Without a release trigger there is nothing to compare heights against, so only the frame
        // runs.
        if (Scene0.release == null)
        {
            return;
        }
        float bottom = Scene0.release.transform.position.y;
        // Only root objects are tested, and the test is strictly below. With the trigger at y -10,
        // a root at -10.5 is handed over and one at exactly -10 is not.
        foreach (GameObject root in Engine.Roots.Where(r => r.activeInHierarchy && r.transform.position.y < bottom))
        {
            Collider2D collider = root.GetComponent<Collider2D>();
            // HashSet.Add returns false for a collider already handed over, so each falling root
            // gives at most one contact. Roots without a Collider2D are skipped.
            if (collider != null && released.Add(collider))
            {
                Engine.Contact(Scene0.release, collider);
            }
        }
    }

    static IEnumerable<Transform> Active()
    {
        // Returns the transforms of every active root and their children, in root order. Commands
        // that look up by name take the first or nth match in this order.
        return Engine.Roots.Where(r => r.activeInHierarchy).SelectMany(r => r.GetComponentsInChildren<Transform>());
    }

    /// <summary>Runs one typed command; false for quit.</summary>
    public static bool Execute(string line)
    {
        // Empty entries are removed, so extra spaces are harmless. The first word is the command,
        // and a missing second word becomes "".
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "wait":
                // Seconds become whole frames through Math.Round, which rounds halves to even. For
                // example, 0.5 seconds at a frame time of 0.2 gives 2.5, which rounds to 2 frames.
                // The number is parsed in invariant culture, so a dot is the decimal mark.
                int frames = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Engine.FrameTime);
                for (int i = 0; i < frames; i++)
                {
                    Step();
                }
                break;
            case "key":
                // Key names match KeyCode members ignoring case, so "space" and "Space" both work.
                Input.Press(Enum.Parse<KeyCode>(arg, true));
                break;
            case "click":
                // The optional third word is a zero-based index among active buttons with that
                // name, so "click okBtn 1" clicks the second one.
                int n = words.Length > 2 ? int.Parse(words[2]) : 0;
                Button button = Active().Select(t => t.GetComponent<Button>()).Where(b => b != null && b.name == arg).Skip(n).FirstOrDefault();
                if (button == null)
                {
                    Console.WriteLine("no active button " + arg + " " + n);
                }
                else
                {
                    button.Click();
                }
                break;
            case "hit":
                // Only a third word of exactly "head" aims at the target's Head child instead of
                // its body.
                Hit(arg, words.Length > 2 && words[2] == "head");
                break;
            case "send":
                Transform target = Active().FirstOrDefault(t => t.name == arg);
                if (target == null)
                {
                    Console.WriteLine("no active object " + arg);
                }
                else
                {
                    // The message name is the third word, which this command requires.
                    target.gameObject.SendMessage(words[2]);
                }
                break;
            case "drag":
                // A list matches by the name of its SnapScrolling object or of that object's
                // parent. Lists from Scene0.ListView put the component on a child named content,
                // so the list view's own name works.
                SnapScrolling snap = Active().Select(t => t.GetComponentInChildren<SnapScrolling>()).FirstOrDefault(s => s != null && (s.name == arg || s.transform.parent.name == arg));
                if (snap == null)
                {
                    Console.WriteLine("no active list " + arg);
                    break;
                }
                RectTransform content = (RectTransform)snap.transform;
                // This mimics a press, move and release: Scrolling is switched on, the content
                // moves by the x amount, one frame runs, and Scrolling is switched off.
                snap.Scrolling(true);
                content.anchoredPosition = content.anchoredPosition + new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), 0);
                Step();
                snap.Scrolling(false);
                break;
            case "screen":
                Console.Write(Screen());
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command " + words[0]);
                break;
        }
        return true;
    }

    /// <summary>The newest flying star touches the target: the star gets the contact first.</summary>
    static void Hit(string target, bool head)
    {
        GamePlayController game = GamePlayController.instance;
        // The words enemy, boss and player pick the live object. The word ground picks the root
        // tagged Ground at FindGround(3), and only while an enemy is active. Any other word leaves
        // goal null.
        GameObject goal = target == "enemy" ? game.enemyActive : target == "boss" ? game.bossActive : target == "player" ? game.player
            : target == "ground" && game.enemyActive != null ? Engine.Roots.FirstOrDefault(r => r.tag == "Ground" && r.transform.position == game.FindGround(3)) : null;
        // The player is hit by stars on the Enemy layer, and every other target by stars on the
        // Player layer.
        string thrower = target == "player" ? "Enemy" : "Player";
        // LastOrDefault takes the last matching active root in Engine.Roots order.
        GameObject star = Engine.Roots.LastOrDefault(r => r.tag == "Shuriken" && r.layer == LayerMask.NameToLayer(thrower) && r.activeInHierarchy);
        if (goal == null || star == null)
        {
            Console.WriteLine(goal == null ? "no " + target + " to hit" : "no flying star");
            return;
        }
        // A head hit needs a child named Head below the goal, as Scene0.Head gives the player,
        // enemy and boss.
        Transform part = head ? goal.GetComponentsInChildren<Transform>().First(t => t.name == "Head") : goal.transform;
        // Both objects must carry a Collider2D, since the contact is made between colliders.
        Engine.Contact(star.GetComponent<Collider2D>(), part.GetComponent<Collider2D>());
    }

    /// <summary>Every active object, indented by depth, with what it shows.</summary>
    static string Screen()
    {
        StringBuilder screen = new StringBuilder();
        foreach (Transform t in Active())
        {
            List<string> parts = new List<string>();
            int depth = 0;
            // Depth counts ancestors, and each level indents the line by two spaces.
            for (Transform p = t.parent; p != null; p = p.parent)
            {
                depth++;
            }
            Text text = t.GetComponent<Text>();
            TextMesh mesh = t.GetComponent<TextMesh>();
            Slider slider = t.GetComponent<Slider>();
            Button button = t.GetComponent<Button>();
            Image image = t.GetComponent<Image>();
            SpriteRenderer sprite = t.GetComponent<SpriteRenderer>();
            Animator anim = t.GetComponent<Animator>();
            // Each shown component adds one part: texts in quotes, sliders as value/max, buttons
            // with their enabled state, and sprite names.
            if (text != null) parts.Add("\"" + text.text + "\"");
            if (mesh != null) parts.Add("\"" + mesh.text + "\"");
            if (slider != null) parts.Add(slider.value.ToString(CultureInfo.InvariantCulture) + "/" + slider.maxValue.ToString(CultureInfo.InvariantCulture));
            if (button != null) parts.Add(button.enabled ? "[button]" : "[button disabled]");
            if (image != null && image.sprite != null) parts.Add("sprite " + image.sprite.name);
            if (sprite != null && sprite.sprite != null) parts.Add("sprite " + sprite.sprite.name);
            // An animator is listed only if it has a controller or a state. Either half may be
            // missing, giving for example "anim :state" when there is no controller.
            if (anim != null && (anim.runtimeAnimatorController != null || anim.state != null))
            {
                parts.Add("anim " + (anim.runtimeAnimatorController != null ? anim.runtimeAnimatorController.name : "") + (anim.state != null ? ":" + anim.state : ""));
            }
            if (t.GetComponent<SnapScrolling>() != null) parts.Add("page " + t.GetComponent<SnapScrolling>().selectPanID);
            // Objects whose root is named Canvas get no position, while everything else shows its
            // world position.
            if (t.root.name != "Canvas") parts.Add("at " + t.position);
            // An object with no parts prints its name alone, without a colon.
            screen.Append(new string(' ', depth * 2)).Append(t.name).AppendLine(parts.Count > 0 ? ": " + string.Join(" ", parts) : "");
        }
        return screen.ToString();
    }
}
