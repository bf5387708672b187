// Does Unity's part for the scripts: builds the scene that they load, runs its frames and takes the
// player's input, one command a line, from standard input, printing what the screen shows.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Name of the scene built last, or null before the first one, which Print shows as "no scene";
    /// tests read it to see where a click led.
    /// </summary>
    public static string scene;
    /// <summary>
    /// What Scenes.Build returned: click sends its methods to it, and enter and exit cast it to
    /// GameManager, so outside GamePlay they throw, which Try logs.
    /// </summary>
    public static MonoBehaviour script;

    static void Main()
    {
        string line;
        // ReadLine gives null only at end of input, which ends the run.
        while ((line = Console.ReadLine()) != null)
        {
            Do(line);
        }
    }

    /// <summary>
    /// Runs one command and the frames after it until a script loads a scene, then builds that scene.
    /// </summary>
    public static void Do(string line)
    {
        line = line.Trim();
        if (line == "" || line.StartsWith("#"))
        {
            return;
        }
        Console.WriteLine("> " + line);
        string verb = line.Split(' ')[0];
        // Stays 1 if Command throws, since Try logs the exception and the loop below still runs
        // one frame.
        int frames = 1;
        Engine.Try(() => frames = Command(verb, line.Substring(verb.Length).Trim()));
        // Stops as soon as a script asks for a scene, so no more frames of the old scene run;
        // "wait 1" is 50 frames of 0.02 s unless cut short.
        for (int i = 0; i < frames && Engine.pendingScene == null; i++)
        {
            Engine.Frame(0.02f);
        }
        Print();
        // Load calls Engine.Reset, which clears pendingScene, so this loop ends unless the new
        // scene's first frame asks for yet another scene; each scene built is printed.
        while (Engine.pendingScene != null)
        {
            Load(Engine.pendingScene);
            Engine.Frame(0.02f);
            Print();
        }
    }

    static int Command(string verb, string arg)
    {
        string last = arg.Split(' ').Last();
        int number = 0;
        // Needs a space, so a lone argument such as "5" stays a name: "LoadLevel 2" gives name
        // "LoadLevel" and number 2, while "pauseFunction" gives no number.
        bool numbered = arg.Contains(' ') && int.TryParse(last, out number);
        string name = numbered ? arg.Substring(0, arg.Length - last.Length).Trim() : arg;
        switch (verb)
        {
            case "scene":
                Load(arg);
                break;
            case "click":
                Engine.Send(script, name, numbered ? new object[] { number } : new object[0]);
                break;
            case "pref":
                if (numbered)
                {
                    PlayerPrefs.SetInt(name, number);
                }
                else
                {
                    // A value that is not a number is stored as a string under the first word,
                    // with the last word as its value: "Control Tilt" sets Control to "Tilt".
                    PlayerPrefs.SetString(arg.Split(' ')[0], last);
                }
                break;
            case "wait":
                // Seconds become 0.02 s frames, rounded: "wait 4.9" runs 245 frames, and "wait
                // 241" runs 12050.
                return (int)Math.Round(float.Parse(arg) / 0.02f);
            case "enter":
            case "exit":
                // The driven vehicle's trigger messages, as Unity's physics sends them.
                GameObject vehicle = ((GameManager)script).MachinesManagerScript.gameObject;
                // "plants 110" touches the first 110 active objects tagged plants; a bare "plants"
                // has number 0 and touches none. Any other name touches the active object of that
                // name, or nothing when none is active.
                GameObject[] touched = name == "plants" ? GameObject.FindGameObjectsWithTag("plants").Take(number).ToArray() : new[] { GameObject.Find(name) }.Where(o => o != null).ToArray();
                foreach (GameObject o in touched)
                {
                    vehicle.SendMessage(verb == "enter" ? "OnTriggerEnter" : "OnTriggerExit", o.GetComponent<Collider>());
                    // A frame runs after each message, so Update runs between contacts; returning
                    // 0 then skips Do's own frames.
                    Engine.Frame(0.02f);
                }
                return 0;
            default:
                Console.WriteLine("Unknown command " + verb);
                break;
        }
        return 1;
    }

    /// <summary>
    /// Reset comes first, so the old scene's objects, behaviours and coroutines are gone before
    /// Build adds the new ones.
    /// </summary>
    static void Load(string name)
    {
        Engine.Reset();
        scene = name;
        script = Scenes.Build(name);
    }

    static void Print()
    {
        Console.WriteLine("== " + (scene ?? "no scene") + "  timeScale " + Time.timeScale + string.Concat(new[] { "Level", "UnlockedLevel", "TotalEarning", "RateUs", "Time" }.Select(k => "  " + k + " " + PlayerPrefs.GetInt(k))));
        GameManager game = script as GameManager;
        if (game != null)
        {
            // Child 0 of the land is its first plant; its sprite name is printed only while its
            // renderer is enabled.
            SpriteRenderer wheat = game.land.transform.GetChild(0).GetComponent<SpriteRenderer>();
            Console.WriteLine("  tilt steering " + RCC_Settings.instance.useAccelerometerForSteering + ", wheat sprite " + (wheat.enabled ? wheat.sprite.name : "off") + ", plants shown " + GameObject.FindGameObjectsWithTag("plants").Length);
        }
        foreach (GameObject o in Scenes.shown.Where(o => o.activeInHierarchy))
        {
            Console.WriteLine("  " + o.name + string.Concat(o.GetComponents<Component>().Select(Describe)));
        }
    }

    /// <summary>
    /// Arm order matters: the Behaviour arm must follow Text, Image, Button and the other
    /// behaviours, and it prints any other behaviour only when that behaviour is disabled. Collider
    /// and anything else unmatched print nothing, and a Transform at the origin with no rotation
    /// adds nothing.
    /// </summary>
    static string Describe(Component c)
    {
        return c switch
        {
            Transform t => (t.position.Equals(new Vector3()) ? "" : " at " + t.position) + (t.rotation.eulerAngles.Equals(new Vector3()) ? "" : " turned " + t.rotation.eulerAngles),
            Text t => " \"" + t.text + "\"",
            Image i => " fill " + i.fillAmount.ToString("0.###"),
            Button b => b.enabled ? " button on" : " button off",
            SmoothFollowCSharp2 f => " distance " + f.distance + " height " + f.height,
            SkidSound s => " skidding " + s.skidding + " setSkid " + s.setSkid,
            Animation a => a.playing == null ? "" : " playing " + a.playing,
            Rigidbody r => r.isKinematic ? " kinematic" : "",
            Behaviour b => b.enabled ? "" : " " + b.GetType().Name + " off",
            _ => ""
        };
    }
}
