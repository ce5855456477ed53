/*
 * Snaps the object to a grid once at start.
 */
using UnityEngine;

public class PrecisePositioner : MonoBehaviour
{
    public bool preciseScaling;

    void Start() {
        Vector2 scale = transform.localScale;
        Vector3 pos = transform.position;
        if (preciseScaling) {
            scale.x = Mathf.Round(scale.x);
            scale.y = Mathf.Round(scale.y);
            transform.localScale = scale;

            // Offset is half of scale mod 2: width 3 gives 0.5, so x 2.2 becomes round(2.7) - 0.5
            // = 2.5.
            float diffX = scale.x % 2 / 2;
            float diffY = scale.y % 2 / 2;
            pos.x = Mathf.Round(pos.x + diffX) - diffX;
            pos.y = Mathf.Round(pos.y + diffY) - diffY;
            transform.position = pos;
        } else {
            // Otherwise only snaps the position to the nearest half unit.
            pos.x = Mathf.Round(pos.x * 2) / 2;
            pos.y = Mathf.Round(pos.y * 2) / 2;
            transform.position = pos;
        }
    }

    void Update() {
        
    }
}
