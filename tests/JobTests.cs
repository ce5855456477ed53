using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One short test a job of the game, run through the frame loop; each starts from an empty world.
public class JobTests {
    static T Find<T>(string name) => World.objects.Find(obj => obj.name == name).GetComponent<T>();

    [Fact]
    public void J3_InfectedPersonsFollowTheKeysAtTheirSpeed() {
        Game.Start(1);
        Game.Hold("Horizontal", 1, Time.deltaTime);
        var player = Find<Person>("Player");
        var drag = player.GetComponent<Rigidbody2D>().drag;
        Assert.Equal(player.speed * Time.deltaTime / (1 + Time.deltaTime * drag), player.transform.position.x, 4);
        Assert.Equal(player.transform.position, Find<Transform>("Partner").position + new Vector3(0, 2, 0));
        Assert.Equal(new Vector3(0, 3, 0), Find<Transform>("Brute").position);
    }
}
