using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// A script for a person that controls the person's movement,
// infection mechanics, and the color of the person

public class Person : MonoBehaviour {

    /// <summary>
    /// Only infected persons respond to input.
    /// </summary>
    public bool infected;

    public GameObject numberObject;

    // Variables that control the speed of movement and the color of the person if infected

    public float speed = 10f;

    public Color infectedColor;

    // If a person is carrying a plusTile, they will have a higer number
    public int number = 1;

    /// <summary>
    /// False during knockback, so input can't overwrite the knock velocity.
    /// </summary>
    bool movementActive = true;

    // Start is called before the first frame update
    void Start() {
        if (infected) {
            GetInfected();
        }

        // The label is set once here; later changes to number do not update it.
        numberObject.GetComponent<TextMesh>().text = number.ToString();
    }

    // Update is called once per frame
    void Update() {
        // Make sure the person is controlled by the player
        if (infected && movementActive) {
            Vector2 force;
            force = new Vector2();
            bool moving = false;
            
            // Controller support for movement. It will not work if keyboard is being used
            if (Input.GetAxis("HorizontalC") > 0 || Input.GetAxis("HorizontalC") < 0) {
                force.x += speed * Input.GetAxis("HorizontalC");
                moving = true;
            }
            if (Input.GetAxis("VerticalC") > 0 || Input.GetAxis("VerticalC") < 0) {
                force.y += speed * Input.GetAxis("VerticalC");
                moving = true;
            }

            // Movement for arrow keys if controller did not control the movement
            if (!moving) {
                if (Input.GetAxis("Horizontal") > 0) {
                    force.x += speed;
                    moving = true;
                }
                if (Input.GetAxis("Horizontal") < 0) {
                    force.x -= speed;
                    moving = true;
                }
                if (Input.GetAxis("Vertical") > 0) {
                    force.y += speed;
                    moving = true;
                }
                if (Input.GetAxis("Vertical") < 0) {
                    force.y -= speed;
                    moving = true;
                }
            }

            // With no input, velocity is left to physics.
            if (moving) { // If there is still no movement, the person can stop
                GetComponent<Rigidbody2D>().velocity = force;
            }
        }
    }

    // Infects another person
    public void InfectOther(GameObject other) {
        other.GetComponent<Person>().GetInfected();
    }

    // Gets the person infected, and changes the color of the person as a visual cue
    public void GetInfected() {
        infected = true; // You become infected
        GetComponent<SpriteRenderer>().color = infectedColor; // Your color changes
    }


    // If a person contacts a clean person, the clean person will be infected
    void OnCollisionEnter2D(Collision2D collision) {
        if (infected && collision.gameObject.GetComponent<Person>()) {
            Person person = collision.gameObject.GetComponent<Person>();
            if (!person.infected) {
                // Infects other if the other doesn't have a larger number
                if (person.number <= number + 1) {
                    InfectOther(collision.gameObject);
                } else {
                    // Stops an earlier bounce so its timer can't turn movement back on early.
                    StopAllCoroutines();
                    StartCoroutine(BounceAway(collision.transform));
                }
            }
        }
    }

    IEnumerator BounceAway(Transform target) {
        // Adding 90° turns sin/-cos into cos/sin of the angle away from the target, so the push
        // points directly away at speed 20.
        float angleToTarget = Vector2.SignedAngle(new Vector2(1, 0),
            transform.position - target.transform.position) + 90;

        // Setup velocity.
        float knockSpeed = 20;
        GetComponent<Rigidbody2D>().velocity = new Vector2 {
            x = knockSpeed * Mathf.Sin(Mathf.Deg2Rad * angleToTarget),
            y = knockSpeed * -Mathf.Cos(Mathf.Deg2Rad * angleToTarget)
        };
        movementActive = false;

        // Input stays locked for 0.1 seconds.
        yield return new WaitForSeconds(0.1f);

        // Reactivate movement.
        movementActive = true;
    }
}
