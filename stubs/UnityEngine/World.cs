// Stands in for the Unity engine: the frame loop, coroutines, time, input, scenes, video and quitting,
// with the few calls the host makes to run it (World.build, Load, Step, quit; Input.axes).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public static class World {
        public static readonly List<GameObject> objects = new();
        internal static readonly List<Coroutine> routines = new();
        internal static readonly List<GameObject> doomed = new();
        internal static int next = -1;

        // The host builds each scene that is loaded.
        public static System.Action<int> build;
        public static int scene;
        public static bool quit;

        // Every object goes, and the host builds the scene.
        public static void Load(int index) {
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            Physics2D.Clear();
            Time.timeSinceLevelLoad = 0;
            next = -1;
            scene = index;
            build(index);
        }

        // One frame: Awake, Start, Update, coroutines, physics, then what the frame destroyed and loaded.
        public static void Step() {
            var due = routines.ToList();
            // Awake waits for the next frame here. Unity calls it as soon as an active object is
            // created.
            foreach (var behaviour in Behaviours().Where(behaviour => !behaviour.awake)) {
                behaviour.awake = true;
                behaviour.Send("Awake");
            }
            foreach (var behaviour in Behaviours().Where(behaviour => !behaviour.started)) {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            foreach (var behaviour in Behaviours().Where(behaviour => behaviour.started)) {
                behaviour.Send("Update");
            }
            foreach (var coroutine in due) {
                if (!objects.Contains(coroutine.owner.gameObject)) routines.Remove(coroutine);
                else if (routines.Contains(coroutine) && Time.timeSinceLevelLoad >= coroutine.at) coroutine.Next();
            }
            Physics2D.Step();
            foreach (var obj in doomed.SelectMany(obj => obj.Tree()).ToList()) {
                objects.Remove(obj);
            }
            doomed.Clear();
            Time.timeSinceLevelLoad += Time.deltaTime;
            if (next >= 0) Load(next);
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(obj => obj.activeInHierarchy).SelectMany(obj => obj.components.OfType<MonoBehaviour>()).ToList();
    }

    class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator steps;
        internal float at;

        // Runs to the next yield: null resumes next frame, WaitForSeconds after that much game time.
        internal void Next() {
            if (!steps.MoveNext()) World.routines.Remove(this);
            else at = steps.Current is WaitForSeconds wait ? Time.timeSinceLevelLoad + wait.seconds : 0;
        }
    }

    public class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time {
        /// <summary>
        /// A fixed frame time, unlike Unity, where it follows the real frame rate.
        /// </summary>
        public const float deltaTime = 1f / 60;
        internal static float timeSinceLevelLoad;
    }

    public static class Input {
        public static readonly Dictionary<string, float> axes = new();
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    }

    public static class Application {
        public static void Quit() => World.quit = true;
    }

    public class Camera : Component {
        public float orthographicSize = 5;
    }

    public class SpriteRenderer : Component {
        public bool enabled = true;
        public Color color = new Color(1, 1, 1);
    }

    public class TextMesh : Component {
        public string text;
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        public static void LoadScene(int sceneBuildIndex) => World.next = sceneBuildIndex;
    }
}

namespace UnityEngine.Video {
    // Plays its clip from the start of its scene, for its length in game seconds.
    public class VideoPlayer : Component {
        public float length;
        public bool isPlaying => Time.timeSinceLevelLoad < length;
    }
}
