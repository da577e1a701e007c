/*
 * Drives the game from text: Main reads lines from standard input or a named file and gives each
 * nonblank one to Run. Run turns a line into ButtonAction handler calls, key states or touches,
 * then advances frames through Frames. The constructor resets Engine with the seed and sets
 * Engine.buildScene before loading scene 0, since the load builds through that hook. Status
 * gathers the readout from live objects and ButtonAction's static counters.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The start: does the engine's part (scenes, input, frames) and plays the game from typed
/// commands, one a line, printing a status line after each.
/// </summary>
public class Game
{
    public static readonly string[] buttonNames = { "Left", "Right", "Punch", "Kick", "Jump", "Power", "Thunder", "FireKick", "Weapon", "Accept", "Ignore", "Reward1", "Reward2" };

    public Game(int seed)
    {
        Engine.Reset(seed);
        Engine.buildScene = Scenes.Build;
        Engine.LoadScene(0);
    }

    public static int Main(string[] args)
    {
        int seed = 1;
        TextReader input = Console.In;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--seed")
            {
                // --seed takes the next argument as its value; any other argument opens an input
                // file, and with several the last one is read.
                seed = int.Parse(args[++i]);
            }
            else
            {
                input = File.OpenText(args[i]);
            }
        }
        var game = new Game(seed);
        string line;
        // Stops at end of input or once Application.Quit has set isQuitting.
        while (!Application.isQuitting && (line = input.ReadLine()) != null)
        {
            if (line.Trim().Length > 0)
            {
                Console.WriteLine(game.Run(line));
            }
        }
        return 0;
    }

    static ButtonAction Buttons
    {
        get { return GameObject.Find("ButtonAction").GetComponent<ButtonAction>(); }
    }

    static void Call(string handler)
    {
        // Looks up a public method by the exact name, so "Punch" plus "Down" calls PunchDown; a
        // name without such a method makes GetMethod give null and the call throw.
        typeof(ButtonAction).GetMethod(handler).Invoke(Buttons, null);
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count && !Application.isQuitting; i++)
        {
            Engine.Step();
            // After each frame every touch turns Stationary, so a held touch reads Began only on
            // its first frame.
            Input.touches = Input.touches.Select(t => new Touch { fingerId = t.fingerId, phase = TouchPhase.Stationary }).ToArray();
        }
    }

    // Runs one command and returns the status line.
    public string Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The last word is the frame count whenever there are two or more words, so key needs one
        // as well, as in "key J 3"; "key J" fails to parse J.
        int count = words.Length > 1 ? int.Parse(words[words.Length - 1]) : 1;
        if (words[0] == "wait")
        {
            Frames(count);
        }
        else if (words[0] == "list")
        {
            return string.Join("\n", Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.name + " " + o.transform.position));
        }
        else if (words[0] == "key")
        {
            var key = Enum.Parse<KeyCode>(words[1]);
            Input.SetKey(key, true);
            Frames(count);
            Input.SetKey(key, false);
            // The extra frame after release lets ButtonAction.Update see GetKeyUp and clear the
            // hold flags for J or K.
            Frames(1);
        }
        else if (words.Length == 1)
        {
            Call(words[0]);
            Frames(1);
        }
        else
        {
            // Buttons joined by + are pressed together, as in "Left+Punch 10"; finger numbers
            // follow their order.
            string[] pressed = words[0].Split('+');
            var events = EventSystem.current;
            for (int finger = 0; finger < pressed.Length; finger++)
            {
                Call(pressed[finger] + "Down");
                events.pointersOverUI.Add(finger);
                events.currentSelectedGameObject = GameObject.Find(pressed[finger]);
            }
            Input.touches = pressed.Select((b, finger) => new Touch { fingerId = finger, phase = TouchPhase.Began }).ToArray();
            Frames(count);
            Input.touches = new Touch[0];
            EventSystem.current.pointersOverUI.Clear();
            foreach (string button in pressed)
            {
                Call(button + "Up");
            }
        }
        return Status();
    }

    public static string Status()
    {
        var player = GameObject.FindGameObjectWithTag("Player");
        string playerText = "player gone";
        if (player != null)
        {
            var action = player.GetComponent<PlayerAction>();
            playerText = string.Format("x={0:F2} state={1} hp={2} mp={3}", player.transform.position.x,
                player.GetComponent<Animator>().currentState, action.CurrenBlood, action.CurrenManaPower);
        }
        var enemies = GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.GetComponent<EnemyControl>().currentHealth);
        // The boss is looked up both as placed by an arena and as a copy of the street's prefab.
        var boss = GameObject.Find("Boss") ?? GameObject.Find("Boss(Clone)");
        var energy = GameObject.Find("EnergyText");
        string panels = string.Join(",", new[] { "ChallengePanel", "RewardPanel", "BackScreen" }.Where(p => GameObject.Find(p) != null));
        return string.Format("frame={0} level={1} {2} gold={3} kills={4} enemies=[{5}] boss={6} weapon={7}({8}) fade={9:F2} panels=[{10}] quit={11}",
            Engine.frame, Application.loadedLevel, playerText, ButtonAction.goldTotal, ButtonAction.enemyTotal,
            string.Join(",", enemies), boss != null ? boss.GetComponent<BossScript>().currentHealth.ToString() : "none",
            ButtonAction.weaponIndex, energy != null ? energy.GetComponent<UnityEngine.UI.Text>().text : "", GUI.color.a,
            panels, Application.isQuitting);
    }
}
