/*
 * Moves the orthographic camera to CameraConfiguration targets. Start jumps to the level's opening
 * target unless debug mode is on; SetConfiguration, called by trigger zones, cancels any running
 * move and eases to the new target over two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraController : MonoBehaviour {

    public GameObject startConfiguration;
    public GameObject firstInfected;

    public GameObject ultimate;

    public GameObject fadingSquare;

    public bool debugMode;
    
    Camera camera;
    public GameObject cameraObject;

    // Start is called before the first frame update
    void Start() {
        camera = cameraObject.GetComponent<Camera>();
        if (debugMode) {
            firstInfected.SetActive(false);
        } else {
            fadingSquare.SetActive(true);
            if (ultimate != null) {
                ultimate.SetActive(false);
            }
            if (startConfiguration != null) {
                // Zero time skips the loop, so the camera jumps straight to the target.
                StartCoroutine(CameraAnimation(startConfiguration.GetComponent<CameraConfiguration>(), 0));
            }
        }
    }

    public void SetConfiguration(CameraConfiguration configuration) {
        StopAllCoroutines();
        StartCoroutine(CameraAnimation(configuration, 2f));
    }

    IEnumerator CameraAnimation(CameraConfiguration configuration, float time) {
        float startSize = camera.orthographicSize;
        Vector3 startPosition = camera.transform.position;
        float elapsedTime = 0f;

        while (elapsedTime < time) {
            // Weight is 1 - e^(-7t/T), about 0.97 at half time, so most movement happens early;
            // the loop never reaches 1, hence the snap after it.
            float weight = 1 - Mathf.Pow(System.Convert.ToSingle(System.Math.E), -7 * (elapsedTime / time));

            camera.orthographicSize = startSize * (1 - weight) + configuration.size * weight;
            camera.transform.position = Vector3.Lerp(startPosition, configuration.position, weight);

            elapsedTime += Time.deltaTime;
            yield return null;
        }
        camera.orthographicSize = configuration.size;
        camera.transform.position = configuration.position;
    }
}
