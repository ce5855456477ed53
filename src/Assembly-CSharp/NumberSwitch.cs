using UnityEngine;

// A switch that activates when someone carrying a number higher or equal to a certain
// number (specified in the inspector) enters it

public class NumberSwitch : MonoBehaviour {

    public GameObject numberObject;

    Switch switchObject;

    // How high of a number is needed to activate the switch
    public int number = 1;
    
    
    // Start is called before the first frame update
    void Start() {
        numberObject.GetComponent<TextMesh>().text = number.ToString();
        switchObject = GetComponent<Switch>();
    }

    // Update is called once per frame
    void Update() {
        Vector3 location = transform.position;
        Vector3 size = GetComponent<BoxCollider2D>().size;
        float rotationZ = transform.eulerAngles.z;
        Collider2D[] colliders = Physics2D.OverlapBoxAll(location, size, rotationZ);
        bool hasPerson = false;
        foreach (Collider2D collider in colliders) {
            if (collider.gameObject.GetComponent<Person>()) {
                Person person = collider.gameObject.GetComponent<Person>();
                // Infection is not required here, only a high enough number.
                if (person.number >= number) {
                    switchObject.Activate();
                    hasPerson = true;
                }
            }
        }

        // Held only while a qualifying person stands on it; it turns off on the next empty frame.
        if (!hasPerson) {
            switchObject.Deactivate();
        }
    }
}
