using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

/// <summary>
/// Does the engine's part for one level: builds the level's objects as its scene would hold them,
/// runs its frames and feeds them touches and contacts.
/// </summary>
public class Level
{
    //the bus touches an object that comes within this many units of it
    const float Reach = 2f;

    /// <summary>
    /// Keyed by name: a later object of the same name replaces the entry, though both stay in the
    /// scene.
    /// </summary>
    public readonly Dictionary<string, GameObject> Objects = new();
    public bool Ended;
    readonly HashSet<GameObject> touching = new();
    int buttons;

    // The scene and its first frame.
    public Level(string scene)
    {
        Build(scene);
        Step();
    }

    public GameObject this[string name] => Objects[name];

    void Build(string scene)
    {
        Engine.Load(scene);
        Objects.Clear();
        touching.Clear();
        buttons = 0;

        var bus = Make("Bus", new Vector3(0f, 0f, 0f));
        // Each passenger waits 3 units beside its red point.
        var points = new[] { new Vector3(0f, 0f, 20f), new Vector3(-20f, 0f, 40f), new Vector3(25f, 0f, 45f) };
        // Each passenger stands 3 units from its point, beyond Reach, so a bus stopped on a point
        // touches the point but not the passenger.
        for (int n = 1; n <= 3; n++)
        {
            var point = Make("PointRed3D" + n, points[n - 1], "PointRed3D" + n);
            point.AddComponent<BoxCollider>();
            point.AddComponent<MeshRenderer>();
            var character = Make("Character" + n, points[n - 1] + new Vector3(3f, 0f, 0f), "Character");
            character.AddComponent<BoxCollider>();
            Make("Character" + n + "Body", character.transform.position, parent: character).AddComponent<SkinnedMeshRenderer>();
        }
        Make("FinishLine", new Vector3(0f, 0f, 60f), "FinishPoint3D").AddComponent<BoxCollider>();
        Make("BackCamera", new Vector3(0f, 3f, -8f));
        Make("FrontCamera", new Vector3(0f, 2f, 3f), parent: bus);
        Make("FarFrontCamera", new Vector3(0f, 7.5f, 0f));
        foreach (var name in new[] { "BackCamera", "FrontCamera", "FarFrontCamera" })
        {
            Objects[name].AddComponent<Camera>();
            Objects[name].AddComponent<AudioListener>();
        }
        foreach (var name in new[] { "Arrow", "ArrowSide", "ArrowFront", "FinishArrow", "FinishArrowSide", "FinishArrowFront" })
        {
            Make(name, bus.transform.position, parent: bus).AddComponent<MeshRenderer>();
        }
        Make("TimeLeftText", new Vector3()).AddComponent<Text>();

        bus.AddComponent<CarControllerV2>();
        var pickUp = bus.AddComponent<CharacterPickUp>();
        pickUp.TimeLeft = 60f;
        // Runs after the fixed objects are made, so fields find them; objects it makes are reused
        // by scripts wired later.
        Wire(pickUp);
        Wire(bus.AddComponent<PointAtObject>());
        // Offsets come from the positions made above: (0, 3, -8) for BackCamera and (0, 7.5, 0)
        // for FarFrontCamera.
        Follow(Objects["BackCamera"].AddComponent<CarCamera>(), bus);
        Follow(Objects["FarFrontCamera"].AddComponent<FollowTarget>(), bus);
        var hud = Make("HUD", new Vector3()).AddComponent<GUIControls>();
        hud.usingCameraOne = true;
        hud.FreeRoam = scene == "Free Roam";
        Wire(hud);
        if (scene == "Level 3")
        {
            Make("Level4unlocker", new Vector3()).AddComponent<Level4unlocker>();
        }
        // Shown only by the scripts.
        foreach (var name in new[] { "YouWonMenu", "GameOverMenu", "ResumeGO", "MainMenuGo", "OffroadGO", "MonsterTruckGO", "DriftRacingTurboGO", "ViewAllGamesGO" })
        {
            // Each of these names must already be made by a wired field, or the lookup throws
            // KeyNotFoundException.
            Objects[name].SetActive(false);
        }
    }

    GameObject Make(string name, Vector3 position, string tag = "Untagged", GameObject parent = null)
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.position = position;
        made.transform.parent = parent?.transform;
        Objects[name] = made;
        return made;
    }

    static void Follow(FollowTarget camera, GameObject bus)
    {
        camera.target = bus.transform;
        camera.offset = camera.transform.position - bus.transform.position;
    }

    // Sets the script's object fields to the scene's objects of the same name, making those not
    // built yet; each GUITexture gets a screen rectangle of its own.
    void Wire(MonoBehaviour script)
    {
        foreach (var field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            var name = field.Name == "Vehicle" ? "Bus" : field.Name;
            // GameObject[] fields never make an object; they always get the three points in order.
            if (!Objects.TryGetValue(name, out var found) && field.FieldType != typeof(GameObject[]))
            {
                found = Make(name, new Vector3());
                if (field.FieldType == typeof(GUITexture))
                {
                    // Buttons are 80 by 80 at 100-pixel steps in field order: x 0 to 80, then 100
                    // to 180, so each centre hits only its own.
                    found.AddComponent<GUITexture>().pixelInset = new Rect(100f * buttons++, 0f, 80f, 80f);
                }
            }
            if (field.FieldType == typeof(GameObject)) field.SetValue(script, found);
            if (field.FieldType == typeof(Transform)) field.SetValue(script, found.transform);
            if (field.FieldType == typeof(GUITexture)) field.SetValue(script, found.GetComponent<GUITexture>());
            if (field.FieldType == typeof(GameObject[])) field.SetValue(script, new[] { Objects["PointRed3D1"], Objects["PointRed3D2"], Objects["PointRed3D3"] });
        }
    }

    /// <summary>Runs one command and returns what a player would see after it.</summary>
    public string Run(string command)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Invariant culture, so "0.1" parses alike everywhere; a bad number throws
        // FormatException.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words.FirstOrDefault())
        {
            case "wait" when words.Length == 2:
                // Rounded S / FrameTime frames, stopping early at a scene load or the end, so no
                // leftover time runs in the next scene.
                for (int frame = 0; frame < Math.Round(Number(1) / Engine.FrameTime) && Step(); frame++) { }
                break;
            case "drive" when words.Length == 4:
                var target = new Vector3(Number(1), 0f, Number(2));
                var bus = Objects["Bus"].transform;
                var step = Number(3) * Engine.FrameTime;
                // The bus cannot move while time stands still.
                for (var left = target - bus.position; left.magnitude > 0f && Time.timeScale > 0f; left = target - bus.position)
                {
                    // SPEED is units per second: each frame moves SPEED times FrameTime along the
                    // line, the last frame only what is left.
                    bus.position += left * Math.Min(1f, step / left.magnitude);
                    if (!Step()) break;
                }
                break;
            case "tap" when words.Length == 2 && Objects.TryGetValue(words[1], out var button) && button.GetComponent<GUITexture>() != null:
                Step(new Touch { position = button.GetComponent<GUITexture>().pixelInset.center, phase = TouchPhase.Began });
                break;
            default:
                return "commands: wait S | drive X Z SPEED | tap NAME (a GUIControls button)";
        }
        return Ended ? "ended" : Status();
    }

    // One frame: the contacts, then the scripts, then any scene load that they asked for, with the
    // new scene's first frame.
    bool Step(params Touch[] touches)
    {
        var bus = Objects["Bus"];
        // Copied first, as the messages can change the scene. A contact fires once on coming
        // nearer than Reach, and again only after leaving Reach or losing the collider.
        foreach (var other in Engine.Scene.Where(o => o != bus && o.activeInHierarchy).ToList())
        {
            var collider = other.GetComponent<BoxCollider>();
            if (collider == null) continue;
            if (!collider.enabled || Vector3.Distance(other.transform.position, bus.transform.position) >= Reach)
            {
                touching.Remove(other);
            }
            else if (touching.Add(other))
            {
                // Passengers get a collision, everything else a trigger with its collider.
                if (other.tag == "Character") bus.SendMessage("OnCollisionEnter", new Collision(other));
                else bus.SendMessage("OnTriggerEnter", collider);
            }
        }
        var load = Engine.Frame(touches);
        if (load == null) return true;
        Console.WriteLine("loading " + load);
        if (load == "StartScreen")
        {
            Console.WriteLine("StartScreen is not in these files: the end");
            Ended = true;
        }
        else
        {
            Build(load);
            Step();
        }
        // False stops wait and drive, as the scene they ran in is gone.
        return false;
    }

    public string Status()
    {
        var aboard = new[] { CharacterPickUp.Character1PickedUp, CharacterPickUp.Character2PickedUp, CharacterPickUp.Character3PickedUp };
        var shown = new[] { "YouWonMenu", "GameOverMenu", "ResumeGO", "MainMenuGo", "Options", "MoreCarsGO", "PickUp", "ControlsGUI", "PauseGUI", "TimeGUI", "SpeedOMeter", "Canvas" };
        var cameras = Engine.Scene.Where(o => o.GetComponent<Camera>()?.enabled == true).Select(o => o.name);
        return string.Join(" | ",
            Application.loadedLevelName,
            Objects["TimeLeftText"].GetComponent<Text>().text,
            "speed " + CarControllerV2.speed.ToString("F1", CultureInfo.InvariantCulture),
            "aboard: " + string.Join(",", Enumerable.Range(1, 3).Where(n => aboard[n - 1])),
            "active: " + string.Join(",", shown.Where(n => Objects[n].activeSelf)),
            "camera: " + string.Join(",", cameras),
            "timeScale " + Time.timeScale,
            "audio paused: " + AudioListener.pause);
    }
}
