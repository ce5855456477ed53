/*
 * Looks up the CameraController on the GameController-tagged object on each call.
 */
using UnityEngine;

public static class ExtensionMethods {
    public static CameraController GetCameraController(this MonoBehaviour mono) {
        return GameObject.FindGameObjectWithTag("GameController").GetComponent<CameraController>();
    }
}
