// The Unity host's part, and no more, on the engine stand-in in stubs/: builds each scene's objects,
// feeds frames of 0.1 s, keys, touches and clicks typed on standard input, prints what the screen shows.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The behaviour whose own public methods act as the typed buttons. Build sets it for the
    /// result scenes and MainGame and clears it for every other scene, where no typed method name
    /// is found.
    /// </summary>
    static MonoBehaviour screen;
    static GameObject bike;
    /// <summary>
    /// Counts scene builds, so Run can tell whether a command caused one or more loads and then
    /// print the new scene once.
    /// </summary>
    static int loads;

    static void Main() => Run(Console.In);

    public static void Run(TextReader input)
    {
        // Reset empties all objects and prefs, so it must come first. The kept managers made next
        // are then the only objects that outlive the first Load.
        Engine.Reset(Build);
        var music = Kept<AudioSource>("MusicManager");
        Kept<AudioSource>("SoundManager");
        Kept<AdsInappManager>("AdsInappManager");
        Kept<CrossPromotion>("CrossPromotion");
        Engine.Load("LoadingMenu");
        int shown = 0;
        for (string line; (line = input.ReadLine()) != null;)
        {
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            // Only public instance methods declared on the screen's own class count. A method with
            // a parameter gets the second word parsed as a bool, as in TooglePauseScreen false.
            var button = screen?.GetType().GetMethod(w[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            // The seconds become a count of 0.1 s frames, and halves round to even: wait 4 gives
            // 40 frames, and wait 0.25 gives 2.5 and so 2. The level command feeds no frame at
            // all.
            if (w[0] == "wait")
                for (int i = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) * 10); i > 0; i--) Engine.Frame(0.1f);
            else if (w[0] == "level")
            {
                PlayerPrefs.SetInt("Currentlevel", int.Parse(w[1]));
                PlayerPrefs.SetFloat("level" + w[1] + "Time", float.Parse(w[2], CultureInfo.InvariantCulture));
            }
            else
            {
                // load, bust, a found button and escape are each followed by one frame. bust sends
                // the bike's collider to each component of the first car in Cars, and it does
                // nothing outside MainGame.
                if (w[0] == "load") Engine.Load(w[1]);
                else if (w[0] == "bust") (screen as ScriptManager)?.Cars.FirstOrDefault()?.SendMessage("OnTriggerEnter", bike.GetComponent<Collider>());
                else if (button != null) button.Invoke(screen, button.GetParameters().Length == 0 ? null : new object[] { bool.Parse(w[1]) });
                else if (w[0] != "escape") { Console.WriteLine("no button " + w[0]); continue; }
                Engine.Frame(0.1f, w[0] == "escape" ? KeyCode.Escape : KeyCode.None);
            }
            // A load can also happen inside a frame, when a pending switch is allowed, so this
            // check comes after the frame.
            if (shown != loads) Console.WriteLine("scene: " + Engine.Scene);
            shown = loads;
            var texts = Engine.Objects.Select(g => g.GetComponent<Text>()).Where(t => t != null).Select(t => " | " + t.text);
            var panels = Engine.Objects.Where(g => g.activeSelf && new[] { "Popup", "Paused", "Next" }.Contains(g.name)).Select(g => " " + g.name);
            Console.WriteLine("music " + (music.enabled ? "on" : "off") + string.Concat(texts) + " | shown:" + string.Concat(panels));
        }
    }

    static T Kept<T>(string name) where T : Component, new()
    {
        var g = new GameObject(name);
        UnityEngine.Object.DontDestroyOnLoad(g);
        return g.AddComponent<T>();
    }

    /// <summary>
    /// Engine.Load calls this after removing every object not kept and before starting the new
    /// objects, so each field set here is ready by their Start.
    /// </summary>
    static void Build(string scene)
    {
        loads++;
        screen = null;
        if (scene == "LoadingMenu") new GameObject(scene).AddComponent<LoadingMenu>();
        if (scene == "Loading") new GameObject(scene).AddComponent<Loading>();
        if (scene == "levelComplete" || scene == "LevelFailed")
        {
            var result = new GameObject("LevelResult").AddComponent<LevelResult>();
            result.nextBtn = new GameObject("Next");
            screen = result;
        }
        if (scene != "MainGame") return;
        var game = new GameObject("ScriptManager").AddComponent<ScriptManager>();
        game.path1 = Path(1); game.path2 = Path(2); game.path3 = Path(3); game.path4 = Path(4);
        game.timerText = new GameObject("Timer").AddComponent<Text>();
        game.bustedCarsText = new GameObject("Busted").AddComponent<Text>();
        game.objectiveText = new GameObject("Objective").AddComponent<Text>();
        game.objectivePopup = new GameObject("Popup");
        game.objectivePopup.SetActive(false);
        game.pausedScreen = new GameObject("Paused");
        game.bike = bike = new GameObject("Bike");
        bike.AddComponent<Collider>();
        // A prefab, kept out of the scene: only its clones take part in play.
        game.thiefCar = new GameObject("Thief");
        game.thiefCar.AddComponent<BustedLogic>();
        game.thiefCar.AddComponent<SWS.splineMove>();
        // Once out of Engine.Objects, the prefab gets no Start or Update and can't be found.
        // Clones register themselves through the GameObject constructor.
        Engine.Objects.Remove(game.thiefCar);
        screen = game;
    }

    // Two waypoints, 100 units apart.
    static SWS.PathManager Path(int n)
    {
        var path = new GameObject("Path" + n).AddComponent<SWS.PathManager>();
        // Path n lies along x = n * 50, so Path3 runs from (150, 0, 0) to (150, 0, 100).
        path.waypoints = new[] { new Transform { position = new Vector3(n * 50, 0, 0) }, new Transform { position = new Vector3(n * 50, 0, 100) } };
        return path;
    }
}
