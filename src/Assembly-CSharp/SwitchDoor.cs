using UnityEngine;

// A script for a door that is controlled by a certain switch instad of proximity

public class SwitchDoor : MonoBehaviour
{
    public GameObject switchObject;

    Door door; // The door itself

    void Start()
    {
        door = GetComponent<Door>(); // Gets the door
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame; a deactivated Door ignores both calls.
        if (switchObject.GetComponent<Switch>().active) // If the switch is on, open the door
        {
            door.Open();
        }
        else // Otherwise, close it
        {
            door.Close();
        }
    }
}
