/*
 * Registers two scene builders with the engine and, when one runs, creates that scene's objects
 * and wires their fields (private ones through Engine.Set) and their button listeners. LevelDesign
 * builds the camera, the ground, the HUD, an inactive Prefabs holder of templates, three rides
 * whose entrance and exit nodes close a ring of map nodes, the spawner, audio and menu buttons.
 * GameOverScene builds a canvas, its text and a Restart button.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Builds the game's two scenes in code, as Unity's scene files would hold them. The camera looks
/// straight down on the park: a ring of paths round the centre, the three rides outside it.
/// </summary>
public static class ParkScene
{
    /// <summary>
    /// Must follow Engine.Reset, which empties the scene table; each name is the key Engine.Frame
    /// uses to find a pending scene's builder.
    /// </summary>
    public static void Register()
    {
        Engine.Register("Level Design", LevelDesign);
        Engine.Register("GameOverScene", GameOverScene);
    }

    /// <summary>
    /// The position is set after parenting and is a world position, so (x, z) is a ground point
    /// whatever the parent.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.position = new Vector3(x, 0, z);
        return g;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    /// <summary>
    /// TextMeshProUGUI goes on first, so GetComponent&lt;TMP_Text&gt; on the returned T finds the
    /// label's text, as LevelDesign's Also calls expect.
    /// </summary>
    static T Label<T>(string name, Transform canvas) where T : Component, new()
    {
        var label = Make(name, canvas);
        label.AddComponent<TextMeshProUGUI>();
        return label.AddComponent<T>();
    }

    static MapNode Node(string name, float x, float z) => Add<MapNode>(name, null).Also(n => n.transform.position = new Vector3(x, 0, z));

    static T Also<T>(this T value, System.Action<T> set)
    {
        set(value);
        return value;
    }

    static void LevelDesign()
    {
        var camera = Make("Main Camera");
        // Facing straight down with world +z as screen up, ground x runs across the screen and
        // ground z up it; orthographicSize 30 makes the view 60 units tall.
        camera.transform.position = new Vector3(0, 50, 0);
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        camera.AddComponent<Camera>().orthographicSize = 30;
        camera.AddComponent<CameraController>();
        // Centred at y -0.5 and one unit thick, the box's top is the plane y 0, where a downward
        // click ray that misses the rides lands.
        Add<Collider>("Ground").Also(c => c.size = new Vector3(200, 1, 200)).transform.position = new Vector3(0, -0.5f, 0);

        var canvas = Add<Canvas>("Canvas").transform;
        // Prefabs is inactive, so Wake and the frame loop skip its templates; the templates
        // themselves stay activeSelf, so a clone parented elsewhere runs.
        var prefabs = Make("Prefabs");
        prefabs.SetActive(false);
        var warningMark = Make("Warning Mark", prefabs.transform);
        var workMark = Make("Work Mark", prefabs.transform);
        var repairMark = Make("Repair Mark", prefabs.transform);

        var ui = Add<UIManager>("UIManager");
        ui.fundsText = Add<TextMeshProUGUI>("Funds", canvas);
        // Each label script gets its text field from the TMP_Text that Label put on the same
        // object.
        Label<SatText>("Sat Text", canvas).Also(t => t.satisfiedText = t.GetComponent<TMP_Text>());
        Label<DisSatText>("DisSat Text", canvas).Also(t => t.dissatisfiedText = t.GetComponent<TMP_Text>());
        Label<AlmostGameOver>("AlmostGO", canvas).Also(t => t.gameOverText = t.GetComponent<TMP_Text>());
        Label<AdjustTimeScale>("Time Scale", canvas).GetComponent<TMP_Text>().text = "Time Scale : 1";

        // A template under Prefabs; each of its buttons calls the panel's own method, and
        // UIManager keeps the whole object.
        var panel = Add<InfoPanel>("Info Panel", prefabs.transform);
        panel.Name = Add<TextMeshProUGUI>("Name", panel.transform);
        panel.Info = Add<TextMeshProUGUI>("Info", panel.transform);
        panel.CapCost = Add<TextMeshProUGUI>("CapCost", panel.transform);
        panel.SpeedCost = Add<TextMeshProUGUI>("SpeedCost", panel.transform);
        panel.UpCap = Add<Button>("UpCap", panel.transform);
        panel.UpCap.onClick.AddListener(panel.upCap);
        panel.UpSpeed = Add<Button>("UpSpeed", panel.transform);
        panel.UpSpeed.onClick.AddListener(panel.upSpeed);
        ui.InfoPanelPrefab = panel.gameObject;

        // The ring: Node_0, then each ride's entrance and exit; the rides lie outside it, left, top and right.
        var ring = new List<MapNode> { Node("Node_0", 0, -12).Also(n => n.isRoot = true) };
        string[] names = { "Carousel", "Roller Coaster", "Pirate Ship" };
        for (int type = 1; type <= 3; type++)
        {
            // (outX, outZ) is the unit step from the centre toward the ride, and (sideX, sideZ) is
            // that step turned a quarter clockwise as seen from above: type 1 gives (-1, 0) and
            // (0, 1), type 2 gives (0, 1) and (1, 0), and type 3 gives (1, 0) and (0, -1).
            float outX = type - 2, outZ = type == 2 ? 1 : 0, sideX = outZ, sideZ = -outX;
            var ride = Add<Ride>(names[type - 1], null);
            ride.transform.position = new Vector3(25 * outX, 0, 25 * outZ);
            ride.gameObject.AddComponent<MeshRenderer>().materials = new[] { new Material() };
            ride.gameObject.AddComponent<Collider>().size = new Vector3(6, 3, 6);
            ride.type = type;
            ride.ridename = names[type - 1];
            ride.rideCapacity = 4;
            ride.runTime = 10;
            ride.workmark = workMark;
            ride.repmark = repairMark;
            // Only the Carousel gets an Animator and only the Pirate Ship a Ship child.
            if (type == 1) ride.ani = ride.gameObject.AddComponent<Animator>();
            if (type == 3) ride.ship = Make("Ship", ride.transform);
            var effect = Make("Effect", ride.transform);
            effect.SetActive(false);
            Engine.Set(ride, "effect", effect);
            // The entrance is 12 out and 3 back along the side step, the exit 3 forward: for the
            // Roller Coaster that is (-3, 12) and (3, 12), so going clockwise round the ring each
            // entrance comes just before its exit.
            var entrance = Node("Entrance " + type, 12 * outX - 3 * sideX, 12 * outZ - 3 * sideZ);
            entrance.isEntrance = true;
            entrance.parentRide = ride;
            var exit = Node("Exit " + type, 12 * outX + 3 * sideX, 12 * outZ + 3 * sideZ);
            var slots = new List<GameObject>();
            // Six queue points run outward from the entrance at 1.5 + 1.2 i units, from 1.5 to
            // 7.5; for the Carousel's entrance at (-12, -3) they span x -13.5 to -19.5.
            for (int i = 0; i < 6; i++)
            {
                float step = 1.5f + 1.2f * i;
                slots.Add(Make("Queue " + i, ride.transform, entrance.transform.position.x + step * outX, entrance.transform.position.z + step * outZ));
            }
            Engine.Set(ride, "queueCoords", slots);
            Engine.Set(ride, "entranceNode", entrance);
            Engine.Set(ride, "exitNode", exit);
            ring.Add(entrance);
            ring.Add(exit);
            ui.RideList.Add(ride);
        }
        // Each node links to the one before and after it, wrapping round: of the 7 nodes, Node_0
        // gets ring[6], Exit 3, and ring[1], Entrance 1. Adding Count first keeps i - 1 from going
        // negative.
        for (int i = 0; i < ring.Count; i++)
            ring[i].adjNodes.AddRange(new[] { ring[(i + ring.Count - 1) % ring.Count], ring[(i + 1) % ring.Count] });
        // Node_Exit stays out of the ring: it has no neighbours and is not in mapNodes.
        Node("Node_Exit", 0, -26);
        var utility = Add<GameUtility>("GameUtility");
        utility.mapNodes = ring;
        var mouse = Add<MouseInteraction>("MouseInteraction");
        mouse.ui = ui;
        mouse.gUtility = utility;

        // A template: every visitor template points at this one bar, whose gradient runs from red
        // at 0 to green at 1.
        var bar = Add<SatisfactionBar>("Satisfaction Bar", prefabs.transform);
        bar.gameObject.AddComponent<CanvasRenderer>();
        bar.slider = bar.gameObject.AddComponent<Slider>();
        bar.gradient = new Gradient { colorKeys = new[] { new GradientColorKey(Color.red, 0), new GradientColorKey(Color.green, 1) } };
        bar.fill = Add<Image>("Fill", bar.transform);
        bar.fill.gameObject.AddComponent<CanvasRenderer>();

        var spawner = Add<VisitorSpawner>("Visitor Spawner");
        spawner.transform.position = new Vector3(0, 0, -17);
        spawner.timer = 10;
        spawner.minVisitors = 2;
        spawner.maxVisitors = 4;
        for (int type = 1; type <= 3; type++)
        {
            var visitor = Add<Visitor>("Visitor " + type, prefabs.transform);
            visitor.type = type;
            visitor.satisfactionBar = bar;
            visitor.mark = warningMark;
            visitor.gameObject.AddComponent<VisitorController>();
            visitor.gameObject.AddComponent<NavMeshAgent>();
            visitor.gameObject.AddComponent<Animator>();
            visitor.gameObject.AddComponent<MeshRenderer>();
            visitor.gameObject.AddComponent<Collider>().size = new Vector3(1, 2, 1);
            spawner.visitorList.Add(visitor.gameObject);
        }

        // Menu and sound: one click clip and one hover clip for every button.
        var audio = Make("AudioController");
        // The first source is wired as bgSound and the second as effectSound; Show reads them by
        // position as music, then effects.
        var music = audio.AddComponent<AudioSource>();
        var effects = audio.AddComponent<AudioSource>();
        var controller = audio.AddComponent<AudioController>();
        Engine.Set(controller, "bgSound", music);
        Engine.Set(controller, "effectSound", effects);
        var click = new AudioClip { name = "click" };
        var hover = new AudioClip { name = "hover" };
        // Each menu button is one object holding PlayMusicOnClick, with the shared click and hover
        // clips, and the returned Button.
        Button MenuButton(string name)
        {
            var sound = Add<PlayMusicOnClick>(name, canvas);
            Engine.Set(sound, "_clip", click);
            Engine.Set(sound, "_hoverClip", hover);
            return sound.gameObject.AddComponent<Button>();
        }
        // Listeners run in the order added: enterGame, startGame, then the click sound.
        var start = MenuButton("Start");
        start.onClick.AddListener(mouse.enterGame);
        start.onClick.AddListener(spawner.startGame);
        start.onClick.AddListener(start.GetComponent<PlayMusicOnClick>().playEffect);
        MenuButton("Quit").onClick.AddListener(ui.exitGame);
        var side = Make("Side Options", canvas);
        side.transform.position = new Vector3(1700, 1500, 0);
        // SideOptionsClick shares the Options button's object, so GetComponent<Button> finds the
        // button that calls controlToggle.
        var toggle = MenuButton("Options").gameObject.AddComponent<SideOptionsClick>();
        Engine.Set(toggle, "sideOptions", side);
        toggle.GetComponent<Button>().onClick.AddListener(toggle.controlToggle);
        var volume = Add<VolumeSlider>("Volume", side.transform);
        Engine.Set(volume, "bgSlider", Add<Slider>("Music", side.transform).Also(s => s.value = 1));
        Engine.Set(volume, "effectSlider", Add<Slider>("Effects", side.transform).Also(s => s.value = 1));

        Add<Billboard>("Billboard").cam = camera.transform;

        var sample = Add<DropdownSample>("Dropdown Sample", canvas);
        Engine.Set(sample, "text", Add<TextMeshProUGUI>("Dropdown Text", canvas));
        Engine.Set(sample, "dropdownWithoutPlaceholder", Add<TMP_Dropdown>("Dropdown", canvas));
        Engine.Set(sample, "dropdownWithPlaceholder", Add<TMP_Dropdown>("Dropdown Placeholder", canvas).Also(d => d.value = -1));
        Add<Button>("Submit", canvas).onClick.AddListener(sample.OnButtonClick);
    }

    static void GameOverScene()
    {
        var canvas = Add<Canvas>("Canvas").transform;
        var gameOver = Add<GameOver>("GameOver", canvas);
        gameOver.scoreText = Add<TextMeshProUGUI>("Game Over Text", canvas).Also(t => t.text = "Game Over");
        gameOver.background = canvas.gameObject;
        Add<Button>("Restart", canvas).onClick.AddListener(gameOver.Setup);
    }
}
