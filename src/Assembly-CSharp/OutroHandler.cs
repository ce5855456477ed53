using UnityEngine;
using UnityEngine.SceneManagement;

public class OutroHandler : MonoBehaviour {

    bool animationStarted;
    
    // Start is called before the first frame update
    void Start() {
        animationStarted = false;
    }

    // Update is called once per frame
    void Update() {
        // isPlaying is false before playback starts, so the flag keeps this from quitting on the
        // first frame.
        if (animationStarted && !GetComponent<UnityEngine.Video.VideoPlayer>().isPlaying) {
            Application.Quit();
        }

        if (!animationStarted && GetComponent<UnityEngine.Video.VideoPlayer>().isPlaying) {
            animationStarted = true;
        }
    }
}
