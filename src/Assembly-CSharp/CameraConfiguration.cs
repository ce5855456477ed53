/*
 * Marks a trigger zone whose position and size become the camera target once an infected Person
 * enters; it then closes and locks an optional door and never fires again.
 */
using UnityEngine;

public class CameraConfiguration : MonoBehaviour {

    public Vector3 position;
    public GameObject closingDoor;
    public float size = 10f;

    bool activated = false;

    void Awake() {
        position = transform.position;
        // The target keeps a fixed z of -10 whatever the marker's depth.
        position.z = -10;
        GetComponent<SpriteRenderer>().enabled = false;
    }

    void OnTriggerEnter2D(Collider2D collision) {
        if (!activated && collision.GetComponent<Person>() &&
            collision.GetComponent<Person>().infected) {
            this.GetCameraController().SetConfiguration(this);
            if (closingDoor != null) {
                closingDoor.GetComponent<Door>().Close();
                closingDoor.GetComponent<Door>().Deactivate();
            }
            activated = true;
        }
    }
}
