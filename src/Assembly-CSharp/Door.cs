using UnityEngine;

// A script handling the status of a door

public class Door : MonoBehaviour {

    // The door objects that move when opening or closing
    public GameObject leftDoor;
    public GameObject rightDoor;
    public GameObject barrier;

    // Sets if the door is only for people to enter through (useful for levels with a winning zone at the top)
    public bool rightOnly;

    public bool open; // Is the door open or closed status

    bool active;

    // Returns whether the door can be opened or closed
    public bool IsActive() {
        return active;
    }

    public void Deactivate() {
        // A fresh copy of the barrier has none of the IgnoreCollision pairs that NumberDoor set on
        // the old collider.
        GameObject newBarrier = Instantiate(barrier);
        newBarrier.transform.parent = transform;
        newBarrier.transform.localPosition = barrier.transform.localPosition;
        newBarrier.transform.localRotation = barrier.transform.localRotation;

        Destroy(barrier);
        barrier = newBarrier;
        // After this, Open and Close do nothing.
        active = false;
    }

    void Start() {
        open = false; // Door starts off as closed
        // Start resets both flags, whatever the inspector holds.
        active = true;
    }

    // Opens the door by sliding the doors to the sides and disabling the barrier
    public void Open() {
        if (active) {
            open = true;
            // The leaves slide from ±0.5 to ±1.3 local x.
            leftDoor.transform.localPosition = new Vector3(-1.3f, 0, 1f);
            rightDoor.transform.localPosition = new Vector3(1.3f, 0, 1f);
            // Only switch doors turn the barrier off; NumberDoor lets single persons through
            // instead.
            if (GetComponent<SwitchDoor>()) {
                barrier.SetActive(false);
            }

            // The left leaf stays hidden while open; Close shows it again.
            if (rightOnly) {
                leftDoor.SetActive(false);
            }
        }
    }

    // Closes the door by setting the doors back to the closed position and enabling the barrier
    public void Close() {
        if (active) {
            if (rightOnly) {
                leftDoor.SetActive(true);
            }
            
            open = false;
            leftDoor.transform.localPosition = new Vector3(-0.5f, 0, 1f);
            rightDoor.transform.localPosition = new Vector3(0.5f, 0, 1f);

            if (GetComponent<SwitchDoor>()) {
                barrier.SetActive(true);
            }
        }
    }
}
