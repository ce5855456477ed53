/*
 * Colors this sprite each frame with the active or inactive color, following the linked Switch's
 * state.
 */
using UnityEngine;

public class Wire : MonoBehaviour
{
    public GameObject switchObject;

    public Color activeColor;
    public Color inactiveColor;
    
    // Update is called once per frame
    void Update() {
        if (switchObject.GetComponent<Switch>().active) {
            GetComponent<SpriteRenderer>().color = activeColor;
        } else {
            GetComponent<SpriteRenderer>().color = inactiveColor;
        }
    }

    
}
