/*
 * Keeps this tile's Switch active while any Person overlaps the tile's box and inactive otherwise,
 * and lets other components fetch that Person through getContent.
 */
using UnityEngine;

public class PlusTile : MonoBehaviour
{
    Switch switchObject;

    // Start is called before the first frame update
    void Start() {
        switchObject = GetComponent<Switch>();
    }

    // Update is called once per frame
    void Update() {
        Vector3 location = transform.position;
        Vector3 size = GetComponent<BoxCollider2D>().size;
        float rotationZ = transform.eulerAngles.z;
        // The box uses the collider size with the transform's position and z rotation, so collider
        // offset and object scale are not applied.
        Collider2D[] colliders = Physics2D.OverlapBoxAll(location, size, rotationZ);
        bool hasPerson = false;
        foreach (Collider2D collider in colliders) {
            if (collider.gameObject.GetComponent<Person>()) {
                switchObject.Activate();
                hasPerson = true;
            }
        }

        if (!hasPerson) {
            switchObject.Deactivate();
        }
    }

    public Person getContent() {
        Vector3 location = transform.position;
        Vector3 size = GetComponent<BoxCollider2D>().size;
        float rotationZ = transform.eulerAngles.z;
        Collider2D[] colliders = Physics2D.OverlapBoxAll(location, size, rotationZ);
        // Returns the first Person in the overlap results, or null when none overlaps; with
        // several people only one is returned.
        foreach (Collider2D collider in colliders) {
            if (collider.gameObject.GetComponent<Person>()) {
                return collider.gameObject.GetComponent<Person>();
            }
        }
        return null;
    }
}
