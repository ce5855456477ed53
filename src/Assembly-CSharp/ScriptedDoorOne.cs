using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScriptedDoorOne : MonoBehaviour {

    public GameObject switchObject;
    public GameObject guy;

    Door door;

    bool first_time = true;
    bool activeCoroutine;

    void Start() {
        door = GetComponent<Door>();
    }

    // Update is called once per frame
    void Update() {
        if (first_time) {
            // The flag stops the event starting twice while it runs.
            if (!activeCoroutine && switchObject.GetComponent<Switch>().active) {
                activeCoroutine = true;
                StartCoroutine(PlayEvent());
            }
        }
        else {
            // Only after the event does the door follow the switch directly.
            if (switchObject.GetComponent<Switch>().active) {
                door.Open();
            }
            else {
                door.Close();
            }
        }
    }

    IEnumerator PlayEvent() {
        door.Open(); // Open the door

        float time = 1f; // Set the running time to one second
        float elapsed_time = 0f;

        while (elapsed_time < time) // Keep doing the following until a second has passed
        {
            // Overrides physics every frame, moving the guy down at 5 units per second for about
            // one second.
            guy.GetComponent<Rigidbody2D>().velocity = new Vector3(0, -5, 0);
            elapsed_time += Time.deltaTime; // Count up the time that has passed

            yield return null; // Every time this is run, wait one frame. This will loop around while elapsed time is less than 1
        }

        // Until now Update ignores the switch, so the door stays open through the event.
        first_time = false;
    }
}
