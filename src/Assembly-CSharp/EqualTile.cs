/*
 * Merges two infected people standing on the two linked plus tiles into one copy of the first,
 * placed on this tile and carrying the sum of both numbers.
 */
using UnityEngine;

public class EqualTile : MonoBehaviour {

    public GameObject plusTile1;
    public GameObject plusTile2;

    void Update() {
        if (plusTile1.GetComponent<Switch>().active && plusTile2.GetComponent<Switch>().active) {
            Person person1 = plusTile1.GetComponent<PlusTile>().getContent();
            Person person2 = plusTile2.GetComponent<PlusTile>().getContent();

            // The inequality check stops one person overlapping both tiles from merging with
            // itself.
            if (person1 != null && person2 != null && person1.infected && person2.infected &&
                person1 != person2) {
                GameObject newPerson = Instantiate(person1.gameObject);
                newPerson.transform.position = new Vector3(transform.position.x, transform.position.y, person1.transform.position.z);
                newPerson.GetComponent<Person>().number += person2.number;

                Destroy(person1.gameObject);
                Destroy(person2.gameObject);
            }
        }
    }
}
