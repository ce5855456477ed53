// The host's part that Unity would play. It builds the three scenes in code when the engine
// loads each, loads scene 0, runs frames holding the keys of the command line, and prints what a
// player would see after each key.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Video;

public static class Game {
    public static int Main(string[] args) {
        // Parsing and printing use the invariant culture, so "0.5" reads as a half and positions
        // print with a dot whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var keys = new List<(string axis, float value, float seconds)>();
        foreach (var arg in args) {
            // Splitting on both separators turns "Horizontal=1:0.5" into axis, value and seconds;
            // any other shape, or a number that doesn't parse, ends the run with exit code 1
            // before any scene loads.
            var parts = arg.Split('=', ':');
            if (parts.Length != 3 || !float.TryParse(parts[1], out var value) || !float.TryParse(parts[2], out var seconds)) {
                Console.WriteLine($"usage: dotnet run --project example -- Axis=value:seconds ... (not '{arg}')");
                return 1;
            }
            keys.Add((parts[0], value, seconds));
        }
        // Scene 0 is the intro video; the move on to scene 1 happens inside the frames that Hold
        // runs.
        Start(0);
        foreach (var (axis, value, seconds) in keys) {
            Console.WriteLine($"{axis}={value}:{seconds}");
            Hold(axis, value, seconds);
            Print();
        }
        Console.WriteLine("no key");
        // A last five seconds with only the empty axis held lets pending fades, camera moves and
        // scene loads finish before the final print.
        Hold("", 0, 5);
        Print();
        return 0;
    }

    // Starts from an empty world with the given scene.
    public static void Start(int scene) {
        // World.Load clears objects, coroutines and physics but not Input.axes or World.quit, so
        // both are reset here; without that, a key or quit left by an earlier run, as between
        // tests, would carry into this one.
        Input.axes.Clear();
        World.quit = false;
        // build must be set before Load, which calls it to fill the emptied world.
        World.build = Build;
        World.Load(scene);
    }

    // Runs frames holding one key, until the time is up or the game has quit.
    public static void Hold(string axis, float value, float seconds) {
        Input.axes[axis] = value;
        // The frame count is seconds / deltaTime, rounded: 0.5 s at 1/60 s per frame gives 30
        // frames, and Time.deltaTime itself gives exactly one. Quit is checked before every frame,
        // so holding stops right after the frame that set it; a scene load in between does not
        // stop it.
        for (var frame = 0; frame < MathF.Round(seconds / Time.deltaTime) && !World.quit; frame++) {
            World.Step();
        }
        // Only this axis is removed, so a value put into Input.axes directly stays held
        // afterwards.
        Input.axes.Remove(axis);
    }

    static void Print() {
        Console.WriteLine($"  scene {World.scene}");
        // Only objects active in the hierarchy are listed; an object with several of the
        // components below prints one line for each.
        foreach (var obj in World.objects.FindAll(obj => obj.activeInHierarchy)) {
            var at = $"at ({obj.transform.position.x:0.##}, {obj.transform.position.y:0.##}, {obj.transform.position.z:0.##})";
            if (obj.GetComponent<Person>() is { } person) {
                // Both the number field and its label's text are shown, so a run can see whether
                // the two agree.
                Line(obj, $"{(person.infected ? "infected" : "clean")}, number {person.number}, label {person.numberObject.GetComponent<TextMesh>().text}, {at}");
            }
            // ", locked" is added when Door.IsActive() returns false, as the camera-zone test
            // shows for the Number door once the zone has closed it.
            if (obj.GetComponent<Door>() is { } door) Line(obj, (door.open ? "open" : "closed") + (door.IsActive() ? "" : ", locked"));
            if (obj.GetComponent<Switch>() is { } switchObject) Line(obj, switchObject.active ? "on" : "off");
            // The colour prints through the Color record's generated text, with all four channels.
            if (obj.GetComponent<Wire>()) Line(obj, $"{obj.GetComponent<SpriteRenderer>().color}");
            if (obj.GetComponent<Camera>() is { } camera) Line(obj, $"{at}, size {camera.orthographicSize:0.##}");
            if (obj.GetComponent<FadeoutSquare>()) Line(obj, $"alpha {obj.GetComponent<SpriteRenderer>().color.a:0.##}");
            if (obj.GetComponent<PrecisePositioner>()) Line(obj, at);
        }
        if (World.quit) Console.WriteLine("  quit");
    }

    static void Line(GameObject obj, string state) => Console.WriteLine($"  {obj.name}: {state}");

    /// <summary>
    /// Any index other than 1 gets a single video object: index 0 the 3-second intro, every other
    /// index the 2-second outro. Index 1 builds the level from left to right in world units.
    /// </summary>
    static void Build(int scene) {
        if (scene != 1) {
            var video = new GameObject(scene == 0 ? "Intro" : "Outro");
            video.AddComponent<VideoPlayer>().length = scene == 0 ? 3 : 2;
            if (scene == 0) video.AddComponent<IntroHandler>(); else video.AddComponent<OutroHandler>();
            return;
        }
        var camera = Make("Camera", 0, 0);
        camera.AddComponent<Camera>();
        // Player and Partner start infected with number 1; Brute is clean with 5. Only Player is
        // kept, for the controller's firstInfected.
        var player = Person("Player", 0, 0, 1, true);
        Person("Partner", 0, -2, 1, true);
        Person("Brute", 0, 3, 5, false);
        // The Divider at (0, -1) lies between Player at y 0 and Partner at y -2; the Floor, 30
        // wide around x 5, spans x -10 to 20 at y -3.
        Wall("Divider", 0, -1, 1, 1);
        Wall("Floor", 5, -3, 30, 1);

        var cell = Tile("Cell switch", -3, 0, 1);
        // The cell door has no barrier (height 0); its ScriptedDoorOne is wired to the Cell switch
        // and to the Prisoner standing above it at y 4.
        var cellDoor = Door("Cell door", -3.5f, 2.5f, 0).gameObject.AddComponent<ScriptedDoorOne>();
        cellDoor.switchObject = cell;
        cellDoor.guy = Person("Prisoner", -3.5f, 4, 1, false).gameObject;

        // The Gate switch is 4 wide, so on Partner's row, y -2, it takes in box centres from x 1.5
        // to 6.5; the Wire and the Gate both read this same switch.
        var gateSwitch = Tile("Gate switch", 4, -2, 4);
        var wire = Make("Wire", 4, -1);
        wire.AddComponent<SpriteRenderer>();
        var wireScript = wire.AddComponent<Wire>();
        wireScript.switchObject = gateSwitch;
        wireScript.activeColor = new Color(1, 0.8f, 0);
        wireScript.inactiveColor = new Color(0.3f, 0.3f, 0.3f);
        Door("Gate", 5, 0, 1.5f).gameObject.AddComponent<SwitchDoor>().switchObject = gateSwitch;
        // The gate wall is placed off the grid at (5.2, 1.8) and stretched to height 2, so its
        // PrecisePositioner has something to snap; the tests expect (5, 2).
        var gateWall = Wall("Gate wall", 5.2f, 1.8f, 1, 1);
        gateWall.transform.localScale = new Vector3(1, 2, 1);
        gateWall.AddComponent<PrecisePositioner>();

        // The two plus tiles sit one above and one below the Equal tile, on Player's row (y 0) and
        // Partner's row (y -2).
        var equal = Make("Equal tile", 8, -1).AddComponent<EqualTile>();
        equal.plusTile1 = Tile("Plus tile 1", 8, 0, 1);
        equal.plusTile2 = Tile("Plus tile 2", 8, -2, 1);

        var numberSwitch = Make("Number switch", 11, -1);
        Box(numberSwitch, 1, 1, true);
        // NumberSwitch gets a Switch beside it on the same object; both it and the number door
        // carry the number 2, shown on a child label.
        numberSwitch.AddComponent<Switch>();
        var numberSwitchScript = numberSwitch.AddComponent<NumberSwitch>();
        numberSwitchScript.number = 2;
        numberSwitchScript.numberObject = Label(numberSwitch);

        // The Number door gets a 3-high barrier and also its own trigger box, 2 wide and 3 high.
        var numberDoor = Door("Number door", 13, -1, 3).gameObject;
        Box(numberDoor, 2, 3, true);
        var numberDoorScript = numberDoor.AddComponent<NumberDoor>();
        numberDoorScript.number = 2;
        numberDoorScript.numberObject = Label(numberDoor);

        // The Camera zone is a 1-wide trigger column at x 15 whose view has size 6; closingDoor
        // points it at the Number door behind it.
        var zone = View("Camera zone", 15, -1, 6);
        Box(zone.gameObject, 1, 3, true);
        zone.closingDoor = numberDoor;
        Person("King", 18, -1, 3, false).gameObject.AddComponent<King>();

        var fade = Make("Fade square", 0, 0);
        fade.AddComponent<SpriteRenderer>();
        fade.AddComponent<FadeoutSquare>();
        // The fade square starts inactive.
        fade.SetActive(false);
        var controller = Make("Game controller", 0, 0);
        // The tag lets scripts reach the controller through FindGameObjectWithTag, which returns
        // only active tagged objects.
        controller.tag = "GameController";
        var cameraController = controller.AddComponent<CameraController>();
        cameraController.cameraObject = camera;
        // The opening view is at (0, -1) with size 8, which the opening test expects the camera to
        // take.
        cameraController.startConfiguration = View("Start view", 0, -1, 8).gameObject;
        cameraController.firstInfected = player.gameObject;
        cameraController.fadingSquare = fade;
        cameraController.ultimate = Make("Ultimate", 18, 1);
    }

    static GameObject Make(string name, float x, float y, GameObject parent = null) {
        var obj = new GameObject(name);
        // The parent is set before localPosition, so x and y count from the parent; a null parent
        // is false under Object's bool operator and leaves the object at the root.
        if (parent) obj.transform.parent = parent.transform;
        obj.transform.localPosition = new Vector3(x, y, 0);
        return obj;
    }

    static void Box(GameObject obj, float width, float height, bool trigger) {
        var box = obj.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }

    static GameObject Label(GameObject parent) {
        // The label is a child at its parent's origin named after it, such as "Number door label",
        // which is how tests find it.
        var label = Make(parent.name + " label", 0, 0, parent);
        label.AddComponent<TextMesh>();
        return label;
    }

    static GameObject Wall(string name, float x, float y, float width, float height) {
        var wall = Make(name, x, y);
        Box(wall, width, height, false);
        return wall;
    }

    static Person Person(string name, float x, float y, int number, bool infected) {
        var obj = Make(name, x, y);
        // Each person is a solid 1x1 box with a body; drag 20 scales its velocity by 1 / (1 +
        // 20/60) = 0.75 every frame.
        Box(obj, 1, 1, false);
        obj.AddComponent<SpriteRenderer>();
        obj.AddComponent<Rigidbody2D>().drag = 20;
        var person = obj.AddComponent<Person>();
        person.infected = infected;
        person.number = number;
        person.infectedColor = new Color(0.4f, 0.9f, 0.2f);
        person.numberObject = Label(obj);
        return person;
    }

    // A plus tile: a trigger box turning its switch on.
    static GameObject Tile(string name, float x, float y, float width) {
        var tile = Make(name, x, y);
        Box(tile, width, 1, true);
        tile.AddComponent<Switch>();
        tile.AddComponent<PlusTile>();
        return tile;
    }

    // Leaves slide to the sides; a barrier of that height (none if 0) blocks the way.
    static Door Door(string name, float x, float y, float barrierHeight) {
        var obj = Make(name, x, y);
        var door = obj.AddComponent<Door>();
        // The leaves start half a unit either side of the door's centre; the gate test sees the
        // right leaf at 0.5 closed and 1.3 open.
        door.leftDoor = Make(name + " left", -0.5f, 0, obj);
        door.rightDoor = Make(name + " right", 0.5f, 0, obj);
        // With barrierHeight 0 no barrier object is made and door.barrier stays null, as for the
        // Cell door.
        if (barrierHeight > 0) {
            door.barrier = Make(name + " barrier", 0, 0, obj);
            Box(door.barrier, 0.5f, barrierHeight, false);
        }
        return door;
    }

    static CameraConfiguration View(string name, float x, float y, float size) {
        var view = Make(name, x, y);
        view.AddComponent<SpriteRenderer>();
        var configuration = view.AddComponent<CameraConfiguration>();
        configuration.size = size;
        return configuration;
    }
}
