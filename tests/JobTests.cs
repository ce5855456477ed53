using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One short test a job of the game, run through the frame loop; each starts from an empty world.
public class JobTests {
    static Person Person(string name, bool infected) {
        var obj = new GameObject(name);
        obj.AddComponent<BoxCollider2D>();
        obj.AddComponent<SpriteRenderer>();
        obj.AddComponent<Rigidbody2D>();
        var person = obj.AddComponent<Person>();
        person.infected = infected;
        person.numberObject = new GameObject(name + " label");
        person.numberObject.AddComponent<TextMesh>();
        return person;
    }

    [Fact]
    public void J3_InfectedPersonsMoveWithTheKeysAtTheirSpeed() {
        World.build = scene => { };
        World.Load(1);
        var player = Person("Player", true);
        var clean = Person("Clean", false);
        clean.transform.position = new Vector3(0, 5, 0);
        Input.axes["Horizontal"] = 1;
        World.Step();
        Input.axes.Clear();
        Assert.Equal(new Vector2(10, 0), player.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(10 * Time.deltaTime, player.transform.position.x, 4);
        Assert.Equal(new Vector3(0, 5, 0), clean.transform.position);
    }
}
