using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroHandler : MonoBehaviour {

    bool animationStarted;

    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
        // && binds before ||, so Cancel skips at any time. Otherwise the scene loads only after
        // playback has begun and stopped.
        if (animationStarted && !GetComponent<UnityEngine.Video.VideoPlayer>().isPlaying || Input.GetAxis("Cancel") > 0) {
            SceneManager.LoadScene(1);
        }

        if (!animationStarted && GetComponent<UnityEngine.Video.VideoPlayer>().isPlaying) {
            animationStarted = true;
        }
    }
}
