using UnityEngine;

// A door that opens when someone carrying a number higher or equal to a certain
// number (specified in the inspector) enters it

public class NumberDoor : MonoBehaviour {

    public GameObject numberObject;

    Door door;

    // How high of a number is needed to open the door
    public int number = 1;


    // Start is called before the first frame update
    void Start() {
        numberObject.GetComponent<TextMesh>().text = number.ToString();
        door = GetComponent<Door>();
        Vector3 pos = numberObject.transform.localPosition;
        // Draws the label in front of the door leaves, which sit at local z 1.
        pos.z = -0.1f;
        numberObject.transform.localPosition = pos;
    }

    // Update is called once per frame
    void Update() {
        if (door.IsActive()) {
            Vector3 location = transform.position;
            Vector3 size = GetComponent<BoxCollider2D>().size;
            float rotationZ = transform.eulerAngles.z;
            // The box uses the collider's size at the transform's position and rotation.
            Collider2D[] colliders = Physics2D.OverlapBoxAll(location, size, rotationZ);
            bool hasInfectedPerson = false;
            foreach (Collider2D collider in colliders) {
                if (collider.gameObject.GetComponent<Person>()) {
                    Person person = collider.gameObject.GetComponent<Person>();
                    // Needs both infection and a number at or above the threshold.
                    if (person.infected && person.number >= number) {
                        door.Open();
                        hasInfectedPerson = true;
                        // The barrier stays on; only this person's collisions with it are ignored,
                        // until Deactivate replaces the barrier.
                        Physics2D.IgnoreCollision(door.barrier.GetComponent<Collider2D>(), person.GetComponent<Collider2D>());
                    }
                }
            }

            // Closes on any frame without a qualifying infected person.
            if (!hasInfectedPerson) {
                door.Close();
            }
        }
    }
}
