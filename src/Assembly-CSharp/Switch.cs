using UnityEngine;

// A script handling the activation status of a switch, only accessed
// by switches and other components that control activation

public class Switch : MonoBehaviour
{
    public bool active; // Switch status, should only be changed by other components
    
    void Start()
    {
        // Starts off regardless of the inspector; the driving component sets it each frame.
        active = false; // Switch starts off
    }

    public void Activate()
    {
        active = true;
    }

    public void Deactivate()
    {
        active = false;
    }
}
