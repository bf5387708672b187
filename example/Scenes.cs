// The scenes that Unity's editor holds, built with the least objects that the scripts' fields and
// lookups need. What is added to shown is printed while it is active.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Replaced by each Build; Host.Print lists those of its objects that are active in the
    /// hierarchy, in the order they were added.
    /// </summary>
    public static List<GameObject> shown = new List<GameObject>();

    /// <summary>
    /// Builds the named scene and returns the script whose public methods its buttons call.
    /// </summary>
    public static MonoBehaviour Build(string name)
    {
        shown = new List<GameObject>();
        switch (name)
        {
            case "Main Menu":
                // The MainMenu object is added but not shown, so only its Loading panel, which
                // starts hidden, can appear in the output.
                MainMenu menu = Add("MainMenu", null).AddComponent<MainMenu>();
                menu.Loading = Show("Loading", false);
                menu.rateUsLink = "https://example.com/rate-us";
                menu.moreAppsLink = "https://example.com/more-apps";
                return menu;
            case "Level Selection":
                LevelSelection selection = Add("LevelSelection", null).AddComponent<LevelSelection>();
                selection.pages = new GameObject[3];
                selection.Levels = new GameObject[21];
                // Level i goes on page i / 7, and a page is created when i is a multiple of 7: i =
                // 9 lands on page 1 as "Level 10". Only page 0 starts active, so levels on the
                // other pages print only once their page is activated.
                for (int i = 0; i < 21; i++)
                {
                    if (i % 7 == 0)
                    {
                        selection.pages[i / 7] = Show("page " + i / 7, i == 0);
                    }
                    selection.Levels[i] = Show("Level " + (i + 1), true, selection.pages[i / 7].transform);
                    // Every level button starts disabled; child 0 of a level is the unshown
                    // "number", and child 1 is the shown lock.
                    selection.Levels[i].AddComponent<Button>().enabled = false;
                    Add("number", selection.Levels[i].transform);
                    Show("lock " + (i + 1), true, selection.Levels[i].transform);
                }
                selection.loading = Show("loading", false);
                return selection;
            case "Game Over":
                GameOver over = Add("GameOver", null).AddComponent<GameOver>();
                over.levelFailed = Show("levelFailed", false);
                over.levelComplete = Show("levelComplete", false);
                over.loading = Show("loading", false);
                over.RateUsdialog = Show("RateUsdialog", false);
                // The two texts are active, shown roots, so Print always lists their text.
                over.earningTxt = Show("earningTxt").AddComponent<Text>();
                over.timeTxt = Show("timeTxt").AddComponent<Text>();
                return over;
            case "GamePlay":
                return GamePlay();
        }
        // Any other name builds nothing and gives a null script, so later clicks throw and are
        // logged.
        return null;
    }

    /// <summary>
    /// The HUD, camera, vehicles, machines, field and points of a level, with the machine that
    /// Unity's scene and physics hitch to the driven vehicle.
    /// </summary>
    static GameManager GamePlay()
    {
        // The GameManager sits on the HUD root, and every HUD panel is parented to it.
        Transform hud = Add("HudCamera", null).transform;
        GameManager game = hud.gameObject.AddComponent<GameManager>();
        game.pauseMenu = Show("pauseMenu", false, hud);
        game.objective = Show("objective", false, hud);
        // objectiveText is active under the inactive objective, so it prints only while objective
        // is active; appreciationText works the same way.
        game.objectiveText = Show("objectiveText", true, game.objective.transform).AddComponent<Text>();
        game.AppreciationPanel = Show("AppreciationPanel", false, hud);
        game.appreciationText = Show("appreciationText", true, game.AppreciationPanel.transform).AddComponent<Text>();
        game.machineControl = Show("machineControl", false, hud);
        game.machineControlPressed = Show("machineControlPressed", false, hud);
        game.fuelbar = Show("fuelbar", true, hud).AddComponent<Image>();
        game.fuelDialogue = Show("fuelDialogue", false, hud);
        game.insufficientCash = Show("insufficientCash", false, hud);
        game.TotalEarnig = Show("TotalEarnig", true, hud).AddComponent<Text>();
        game.Loading = Show("Loading", false, hud);
        // The percentage bar and the hand are not GameManager fields; the MachinesManager of each
        // vehicle gets these same two objects.
        Image bar = Show("percentagebar", true, hud).AddComponent<Image>();
        GameObject hand = Show("hand", false, hud);
        // Entry i - 1 reads "Objective i", for i from 1 to 21.
        game.objectives = Enumerable.Range(1, 21).Select(i => "Objective " + i).ToArray();
        game.appreciationWords = new[] { "Excellent", "Well done", "Great" };
        game.GreenWheat = new Sprite { name = "GreenWheat" };
        game.BrownWheat = new Sprite { name = "BrownWheat" };
        Show("CameraTarget").tag = "CameraTarget";
        game.OutSideCamera = Show("OutSideCamera", false);
        game.OutSideCamera.AddComponent<SmoothFollowCSharp2>();

        Transform parent = Add("Vehicles", null).transform;
        game.Harvester = Vehicle("Harvester", parent, bar, hand);
        game.Harvester.AddComponent<RCC_CarControllerV3>();
        // Child 5 of the harvester gets an Animation and a hidden "crop stream". Child 13 is
        // renamed Arrow so that transform.Find("Arrow") reaches it, and it is added to shown
        // because Vehicle shows only children 0, 5 and 8.
        game.Harvester.transform.GetChild(5).gameObject.AddComponent<Animation>();
        Show("crop stream", false, game.Harvester.transform.GetChild(5));
        GameObject arrow = game.Harvester.transform.GetChild(13).gameObject;
        arrow.name = "Arrow";
        shown.Add(arrow);
        // Built after the Harvester, so vehicles[0] to vehicles[3] are "Vehicle 0" to "Vehicle 3";
        // all start hidden and share bar and hand.
        game.vehicles = Enumerable.Range(0, 4).Select(i => Vehicle("Vehicle " + i, parent, bar, hand)).ToArray();
        Transform props = Add("props", parent).transform;
        for (int i = 0; i < 7; i++)
        {
            Add("prop " + i, props);
        }
        // GetChild(6) needs all seven props, since the crop pile sits under the last one.
        Show("crop pile", true, props.GetChild(6));

        // This order fixes the indices used below and by the stage rule: 0 is Cultivator and 4 is
        // trolley, and all are hidden roots.
        game.machines = new[] { "Cultivator", "seeddril", "water_tanker", "Sprayer", "trolley" }.Select(n => Show(n, false)).ToArray();
        for (int i = 0; i < 4; i++)
        {
            // Machines 0 and 1 get an active "Skider" with a SkidSound; machines 2 and 3 get a
            // hidden effect named after the machine, such as "Sprayer effect"; the trolley gets
            // none here.
            GameObject effect = Show(i < 2 ? "Skider" : game.machines[i].name + " effect", i < 2, game.machines[i].transform);
            if (i < 2)
            {
                effect.AddComponent<SkidSound>();
            }
        }
        // The trolley's child 0 is hitch and child 1 is lift, whose children are frame and then
        // load, so machines[4].GetChild(1).GetChild(1) is the load.
        Add("hitch", game.machines[4].transform);
        Transform lift = Show("lift", true, game.machines[4].transform).transform;
        lift.gameObject.AddComponent<Animation>();
        Add("frame", lift);
        Show("load", true, lift).AddComponent<Animation>();

        game.land = Show("Wheat", false);
        game.land.AddComponent<Collider>();
        // The plants are active themselves but sit under the hidden Wheat, so tag searches skip
        // all 350 of them until the land is shown. Each plant has a collider for trigger contacts
        // and a disabled renderer.
        for (int i = 0; i < 350; i++)
        {
            GameObject plant = Add("plant", game.land.transform);
            plant.tag = "plants";
            plant.AddComponent<Collider>();
            plant.AddComponent<SpriteRenderer>().enabled = false;
        }
        game.cultivatedLand = Show("cultivatedLand", false);
        game.CropLoadingPoint = Show("Crop Loading Point", false);
        game.CropLoadingPoint.AddComponent<Collider>();
        game.sellingPoint = Show("SellingPoint", false);
        game.sellingPoint.AddComponent<Collider>();
        // Each array has its own x, from 1 to 6, and the marker index as z: CultLandPositions[1]
        // is at (2, 0, 1).
        game.LandPositons = Markers(1);
        game.CultLandPositions = Markers(2);
        game.harvesterPositions = Markers(3);
        game.CropLoadPointPositions = Markers(4);
        game.TrolleyPositions = Markers(5);
        game.sellingPointPositions = Markers(6);

        // stage runs from 1 to 7 over each block of seven levels: level 9 gives 2, and level 13
        // gives 6. With no Level saved, level is 0 and C#'s remainder gives (-1) % 7 + 1 = 0, so
        // nothing is hitched. A missing Vehicle pref picks vehicle 0.
        int level = PlayerPrefs.GetInt("Level"), stage = (level - 1) % 7 + 1, chosen = PlayerPrefs.GetInt("Vehicle");
        if (stage > 0 && stage != 5 && chosen >= 0 && chosen < 4)
        {
            // Stages 1 to 4 take machines 0 to 3, stages 6 and 7 both take the trolley, and stage
            // 5 hitches nothing.
            GameObject machine = game.machines[Math.Min(stage, 5) - 1];
            // As a child of a hidden vehicle, the machine is active in the hierarchy only once
            // that vehicle is shown.
            machine.transform.parent = game.vehicles[chosen].transform;
            MachinesManager driven = game.vehicles[chosen].GetComponent<MachinesManager>();
            driven.Machine = machine;
            driven.machineActive = 1;
        }
        return game;
    }

    /// <summary>
    /// A vehicle with its MachinesManager and children 0 to 13; child 0 starts hidden.
    /// </summary>
    static GameObject Vehicle(string name, Transform parent, Image bar, GameObject hand)
    {
        // The vehicle starts hidden, with a Rigidbody and a MachinesManager that shares the HUD's
        // bar and hand.
        GameObject vehicle = Show(name, false, parent);
        MachinesManager manager = vehicle.AddComponent<MachinesManager>();
        manager.percentagebar = bar;
        manager.hand = hand;
        vehicle.AddComponent<Rigidbody>();
        for (int i = 0; i < 14; i++)
        {
            // Child 0 starts inactive and the rest start active; only children 0, 5 and 8 are
            // printed, with names such as "Harvester child 5".
            GameObject child = Add(name + " child " + i, vehicle.transform, i != 0);
            if (i == 0 || i == 5 || i == 8)
            {
                shown.Add(child);
            }
        }
        return vehicle;
    }

    /// <summary>
    /// Marker i of a position array sits at (array, 0, i).
    /// </summary>
    static Transform[] Markers(int array)
    {
        Transform[] markers = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // Markers are unshown roots, so they never print.
            markers[i] = Add("marker", null).transform;
            markers[i].position = new Vector3(array, 0, i);
        }
        return markers;
    }

    /// <summary>
    /// Builds an object that is never printed; Show below also puts it on shown. The parent is set
    /// before the active state, and a null parent leaves the object a root.
    /// </summary>
    static GameObject Add(string name, Transform parent, bool active = true)
    {
        GameObject o = new GameObject(name);
        o.transform.parent = parent;
        o.SetActive(active);
        return o;
    }

    static GameObject Show(string name, bool active = true, Transform parent = null)
    {
        GameObject o = Add(name, parent, active);
        shown.Add(o);
        return o;
    }
}
