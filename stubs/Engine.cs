// Stand-in for the Unity engine: the frame loop, the trigger step and scene loads. No rendering.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        // The current scene's objects, children included.
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        // Takes a prefab, with its children, out of the scene; it is never run, only copied.
        public static void KeepOut(GameObject prefab)
        {
            Leave(prefab, false);
        }

        // One frame: Start, FixedUpdate, the physics step, Update, the animators, destroys, a scene load.
        public static void Frame()
        {
            foreach (var script in Components<MonoBehaviour>().Where(s => !s.started))
            {
                script.started = true;
                script.Call("Start");
            }
            foreach (var script in Components<MonoBehaviour>())
            {
                script.Call("FixedUpdate");
            }
            Physics();
            foreach (var script in Components<MonoBehaviour>())
            {
                script.Call("Update");
            }
            foreach (var animator in Components<Animator>())
            {
                animator.Step();
            }
            foreach (var gameObject in destroying)
            {
                Leave(gameObject, true);
            }
            destroying.Clear();
            Time.time += Time.deltaTime;
            if (SceneManager.pending is int index)
            {
                SceneManager.LoadScene(index);
            }
        }

        internal static List<T> Components<T>()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        // Moves the bodies, then sends trigger messages for each overlapping pair, and exits for pairs that parted.
        static void Physics()
        {
            foreach (var body in Components<Rigidbody2D>())
            {
                body.Step();
            }
            var colliders = Components<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.Touches(b))
                    {
                        now.Add((a, b));
                        a.gameObject.Send("OnTriggerStay2D", b);
                        b.gameObject.Send("OnTriggerStay2D", a);
                    }
                }
            }
            foreach (var (a, b) in touching.Except(now))
            {
                a.gameObject.Send("OnTriggerExit2D", b);
                b.gameObject.Send("OnTriggerExit2D", a);
            }
            touching = now;
        }

        static void Leave(GameObject gameObject, bool destroy)
        {
            gameObject.destroyed = destroy;
            objects.Remove(gameObject);
            foreach (var child in gameObject.transform.children)
            {
                Leave(child.gameObject, destroy);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host's scene builders, by build index.
        public static readonly Dictionary<int, System.Action> scenes = new Dictionary<int, System.Action>();
        public static int sceneIndex { get; private set; }
        internal static int? pending;

        // The scene loads at the end of the frame.
        public static void LoadSceneAsync(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (var script in Engine.Components<MonoBehaviour>())
            {
                script.Call("OnDestroy");
            }
            foreach (var gameObject in Engine.objects)
            {
                gameObject.destroyed = true;
            }
            Engine.objects.Clear();
            Engine.touching.Clear();
            pending = null;
            sceneIndex = sceneBuildIndex;
            scenes[sceneBuildIndex]();
            foreach (var script in Engine.Components<MonoBehaviour>())
            {
                script.Call("Awake");
            }
        }
    }
}
