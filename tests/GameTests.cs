/*
 * Drives the example game through the stub engine: each test picks a scene with Game.Start, holds
 * axes with Game.Hold or runs single frames with World.Step, then reads components back by object
 * name. World, input and physics state is static and shared, so tests run one at a time and each
 * begins with Game.Start, which empties what the last one left. Objects copied by Instantiate
 * carry "(Clone)" in their names, which is how the merged person is looked up.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A short test of each thing the game does, then the rules they rest on, each through the example's
// scenes and the frame loop; each starts from an empty world.
public class GameTests {
    /// <summary>
    /// Takes the first object of that name, active or not; a name no object has ends in a
    /// NullReferenceException.
    /// </summary>
    static T Find<T>(string name) => World.objects.Find(obj => obj.name == name).GetComponent<T>();
    /// <summary>
    /// Holding the empty axis runs frames with no real key down; the frame count rounds as in
    /// Game.Hold.
    /// </summary>
    static void Wait(float seconds) => Game.Hold("", 0, seconds);
    /// <summary>
    /// Sets the world position directly, past physics; the contacts this causes are found on the
    /// next frame.
    /// </summary>
    static void Place(string name, float x, float y) => Find<Transform>(name).position = new Vector3(x, y, 0);

    [Fact]
    public void IntroPlaysThenLoadsTheLevel() {
        Game.Start(0);
        // The intro lasts 3 s: at 2.9 s it is still playing, and by 3.1 s scene 1 is loaded.
        Wait(2.9f);
        Assert.Equal(0, World.scene);
        Wait(0.2f);
        Assert.Equal(1, World.scene);
    }

    [Fact]
    public void OpeningSetsTheCameraAndFadesIn() {
        Game.Start(1);
        Wait(1);
        var camera = Find<Camera>("Camera");
        // The camera takes the Start view's x and y with z -10 and size 8; after 1 s the fade is
        // part-way, after 2.1 s it is done.
        Assert.Equal(new Vector3(0, -1, -10), camera.transform.position);
        Assert.Equal(8, camera.orthographicSize);
        Assert.InRange(Find<SpriteRenderer>("Fade square").color.a, 0.01f, 0.99f);
        Assert.False(Find<Transform>("Ultimate").gameObject.activeSelf);
        Assert.True(Find<Transform>("Player").gameObject.activeSelf);
        Wait(1.1f);
        Assert.Equal(0, Find<SpriteRenderer>("Fade square").color.a);
    }

    [Fact]
    public void InfectedPersonsFollowTheKeysAtTheirSpeed() {
        Game.Start(1);
        Game.Hold("Horizontal", 1, Time.deltaTime);
        var player = Find<Person>("Player");
        var drag = player.GetComponent<Rigidbody2D>().drag;
        // One frame carries the player's speed damped once by drag: x = speed / 60 / (1 + 20/60),
        // three quarters of an undamped step.
        Assert.Equal(player.speed * Time.deltaTime / (1 + Time.deltaTime * drag), player.transform.position.x, 4);
        // Partner, also infected, moves the same and stays 2 below; Brute, clean, stays put.
        Assert.Equal(player.transform.position, Find<Transform>("Partner").position + new Vector3(0, 2, 0));
        Assert.Equal(new Vector3(0, 3, 0), Find<Transform>("Brute").position);
    }

    [Fact]
    public void TouchingAPersonOneNumberHigherInfectsIt() {
        Game.Start(1);
        var prisoner = Find<Person>("Prisoner");
        // Prisoner's number 2 is one above Player's 1; at y 1.2 its box is 0.2 above Player's top
        // edge, so a short press up makes contact.
        prisoner.number = 2;
        Place("Prisoner", 0, 1.2f);
        Game.Hold("Vertical", 1, 0.1f);
        Assert.True(prisoner.infected);
        Assert.Equal(prisoner.infectedColor, prisoner.GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void PlusTileTurnsItsSwitchWireAndSwitchDoorOnWhileStoodOn() {
        Game.Start(1);
        // Within 0.5 s Partner, walking 2 below Player, is on the Gate switch; the next 0.5 s
        // takes it off, and switch, wire, leaves and barrier all go back.
        Game.Hold("Horizontal", 1, 0.5f);
        var wire = Find<Wire>("Wire");
        var gate = Find<Door>("Gate");
        Assert.True(Find<Switch>("Gate switch").active);
        Assert.Equal(wire.activeColor, wire.GetComponent<SpriteRenderer>().color);
        Assert.True(gate.open);
        Assert.Equal(1.3f, gate.rightDoor.transform.localPosition.x);
        Assert.False(gate.barrier.activeSelf);
        Game.Hold("Horizontal", 1, 0.5f);
        Assert.False(Find<Switch>("Gate switch").active);
        Assert.Equal(wire.inactiveColor, wire.GetComponent<SpriteRenderer>().color);
        Assert.False(gate.open);
        Assert.Equal(0.5f, gate.rightDoor.transform.localPosition.x);
        Assert.True(gate.barrier.activeSelf);
    }

    [Fact]
    public void NumberSwitchIsOnOnlyForABigEnoughNumber() {
        Game.Start(1);
        // Brute's number is lowered to the switch's 2, so Player's 1 leaves it off and Brute's 2
        // turns it on; each Place needs one Step for the contact.
        Find<Person>("Brute").number = 2;
        Place("Player", 11, -1);
        World.Step();
        Assert.Equal("2", Find<TextMesh>("Number switch label").text);
        Assert.False(Find<Switch>("Number switch").active);
        Place("Brute", 11, -1);
        World.Step();
        Assert.True(Find<Switch>("Number switch").active);
    }

    [Fact]
    public void NumberDoorOpensForABigEnoughNumberAndLetsItThrough() {
        Game.Start(1);
        // After 1.6 s the merged person, number 2 from the equal tile, has reached the door at x
        // 13 and gone through its opening.
        Game.Hold("Horizontal", 1, 1.6f);
        Assert.Equal("2", Find<TextMesh>("Number door label").text);
        Assert.True(Find<Door>("Number door").open);
        Assert.InRange(Find<Transform>("Player(Clone)").position.x, 12.3f, 14);
    }

    [Fact]
    public void EqualTileMergesTwoInfectedPersonsIntoTheirSum() {
        Game.Start(1);
        // In 1.2 s Player reaches Plus tile 1 at (8, 0) and Partner Plus tile 2 at (8, -2); both
        // give way to one clone of number 1 + 1 = 2 on the Equal tile's row, y -1.
        Game.Hold("Horizontal", 1, 1.2f);
        var merged = Find<Person>("Player(Clone)");
        Assert.Equal(2, merged.number);
        Assert.Equal("2", merged.numberObject.GetComponent<TextMesh>().text);
        Assert.Equal(-1, merged.transform.position.y);
        Assert.Null(World.objects.Find(obj => obj.name is "Player" or "Partner"));
    }

    [Fact]
    public void CameraZoneMovesTheCameraAndLocksTheDoorBehind() {
        Game.Start(1);
        var barrier = Find<Door>("Number door").barrier;
        // Passing the Camera zone locks the Number door and swaps in a new barrier for the old
        // one, which leaves the world; 2 s later the camera sits at the zone's (15, -1) with size
        // 6.
        Game.Hold("Horizontal", 1, 1.9f);
        var door = Find<Door>("Number door");
        Assert.False(door.open);
        Assert.False(door.IsActive());
        Assert.NotSame(barrier, door.barrier);
        Assert.DoesNotContain(barrier, World.objects);
        Wait(2);
        Assert.Equal(new Vector3(15, -1, -10), Find<Transform>("Camera").position);
        Assert.Equal(6, Find<Camera>("Camera").orthographicSize);
    }

    [Fact]
    public void ScriptedDoorOpensAndPushesItsGuyOutTheFirstTime() {
        Game.Start(1);
        // Walking left 0.4 s puts Player on the Cell switch; the door opens and the Prisoner is
        // pushed down, reaching about y 0 within 1.2 s.
        Game.Hold("Horizontal", -1, 0.4f);
        Assert.True(Find<Door>("Cell door").open);
        Assert.True(Find<Rigidbody2D>("Prisoner").velocity.y < 0);
        Wait(1.2f);
        Assert.InRange(Find<Transform>("Prisoner").position.y, -0.5f, 0.5f);
    }

    [Fact]
    public void InfectingTheKingLoadsTheOutroTwoSecondsLater() {
        Game.Start(1);
        // King, 0.5 from Player, already overlaps Player's 1x1 box, and number 2 lets Player
        // infect it; the outro follows about two seconds on, between 1.9 and 2.1 s.
        Find<Person>("King").number = 2;
        Place("King", 0.5f, 0);
        Wait(1.9f);
        Assert.True(Find<Person>("King").infected);
        Wait(0.2f);
        Assert.Equal(2, World.scene);
    }

    [Fact]
    public void OutroQuitsTheGameWhenItHasPlayed() {
        Game.Start(2);
        // The outro lasts 2 s, so quit is still false at 1.9 s and true by 2.1 s.
        Wait(1.9f);
        Assert.False(World.quit);
        Wait(0.2f);
        Assert.True(World.quit);
    }

    [Fact]
    public void PositionerSnapsToTheHalfUnitGrid() {
        Game.Start(1);
        World.Step();
        // The Gate wall, built at (5.2, 1.8), is snapped to (5, 2) by the first frame.
        Assert.Equal(new Vector3(5, 2, 0), Find<Transform>("Gate wall").position);
    }

    // The rules and branches these rest on.

    [Fact]
    public void CancelSkipsTheIntroAtOnce() {
        Game.Start(0);
        // A single frame holding Cancel is enough to leave the intro.
        Game.Hold("Cancel", 1, Time.deltaTime);
        Assert.Equal(1, World.scene);
    }

    [Fact]
    public void DebugModeHidesOnlyTheFirstInfected() {
        Game.Start(1);
        // debugMode is set before the first frame, so it is already on when the controller's Start
        // runs; the camera keeps the stub's default size 5.
        Find<CameraController>("Game controller").debugMode = true;
        World.Step();
        Assert.False(Find<Transform>("Player").gameObject.activeSelf);
        Assert.True(Find<Transform>("Ultimate").gameObject.activeSelf);
        Assert.False(Find<Transform>("Fade square").gameObject.activeSelf);
        Assert.Equal(5, Find<Camera>("Camera").orthographicSize);
    }

    [Fact]
    public void ControllerAxesWinOverTheArrowKeys() {
        Game.Start(1);
        // Horizontal is set directly, so it stays held beside HorizontalC; Player moves at -0.5 of
        // its speed, which shows the controller axis is used.
        Input.axes["Horizontal"] = 1;
        Game.Hold("HorizontalC", -0.5f, Time.deltaTime);
        var player = Find<Person>("Player");
        var drag = player.GetComponent<Rigidbody2D>().drag;
        Assert.Equal(-0.5f * player.speed * Time.deltaTime / (1 + Time.deltaTime * drag), player.transform.position.x, 4);
    }

    [Fact]
    public void APersonTwoNumbersHigherBouncesAndStaysClean() {
        Game.Start(1);
        // Brute's 3 is two above Player's 1, so moving up into it bounces Player down and leaves
        // Brute clean.
        Find<Person>("Brute").number = 3;
        Game.Hold("Vertical", 1, 0.3f);
        Assert.False(Find<Person>("Brute").infected);
        Assert.True(Find<Rigidbody2D>("Player").velocity.y < 0);
    }

    [Fact]
    public void ClosedDoorsBlockAndANumberDoorKeepsASmallNumberOut() {
        Game.Start(1);
        // Partner is switched off so nothing merges and Player, number 1, walks alone. The Gate's
        // barrier, 0.5 wide around x 5, stops a 1-wide box at x 4.25 at most; the Number door's
        // barrier around x 13 later stops it at 12.25, since 1 is below the door's 2.
        Find<Transform>("Partner").gameObject.SetActive(false);
        Place("Brute", 11, -1);
        Game.Hold("Horizontal", 1, 1);
        Assert.InRange(Find<Transform>("Player").position.x, 4, 4.25f);
        // Brute, clean, stays where it was put.
        Assert.InRange(Find<Transform>("Brute").position.x, 11, 11.001f);
        Place("Player", 11, -1);
        Game.Hold("Horizontal", 1, 1);
        Assert.False(Find<Door>("Number door").open);
        Assert.InRange(Find<Transform>("Player").position.x, 12, 12.25f);
    }

    [Fact]
    public void TheSamePersonOnBothPlusTilesIsNotMerged() {
        Game.Start(1);
        Find<Person>("Brute").infected = true;
        Place("Brute", 8, -1);
        // Stretched to 3 high at y -1, Brute covers y -2.5 to 0.5 and so stands on both plus tiles
        // at once.
        Find<Transform>("Brute").localScale = new Vector3(1, 3, 1);
        Wait(0.1f);
        Assert.True(Find<Switch>("Plus tile 1").active && Find<Switch>("Plus tile 2").active);
        Assert.DoesNotContain(World.objects, obj => obj.name.EndsWith("(Clone)"));
    }

    [Fact]
    public void ALockedDoorNoLongerOpens() {
        Game.Start(1);
        Game.Hold("Horizontal", 1, 1.9f);
        Game.Hold("Horizontal", -1, 1);
        Assert.False(Find<Door>("Number door").open);
        // The locked door keeps the clone from walking back: the barrier's right edge at 13.25
        // plus half the clone's width gives 13.75.
        Assert.InRange(Find<Transform>("Player(Clone)").position.x, 13.75f, 14);
    }

    [Fact]
    public void TheScriptedDoorFollowsItsSwitchAfterItsFirstEvent() {
        Game.Start(1);
        // The first visit plays the scripted opening; after that, leaving the switch closes the
        // door and coming back opens it.
        Game.Hold("Horizontal", -1, 0.4f);
        Wait(1.2f);
        Game.Hold("Horizontal", 1, 0.3f);
        Assert.False(Find<Door>("Cell door").open);
        Game.Hold("Horizontal", -1, 0.3f);
        Assert.True(Find<Door>("Cell door").open);
    }

    [Fact]
    public void PreciseScalingRoundsTheScaleAndAlignsToWholeUnits() {
        Game.Start(1);
        Find<PrecisePositioner>("Gate wall").preciseScaling = true;
        // With preciseScaling on, the scale (2.4, 1.4) rounds to (2, 1) and the position goes to
        // (5, 1.5).
        Find<Transform>("Gate wall").localScale = new Vector3(2.4f, 1.4f, 1);
        World.Step();
        Assert.Equal(new Vector2(2, 1), (Vector2)Find<Transform>("Gate wall").localScale);
        Assert.Equal(new Vector3(5, 1.5f, 0), Find<Transform>("Gate wall").position);
    }
}
