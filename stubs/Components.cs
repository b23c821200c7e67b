// Stand-in for the Unity engine: the built-in components that the scripts use. No rendering.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // No gravity, mass 1.
    public class Rigidbody2D : Component
    {
        Vector2 velocity;
        Vector2 force;
        Vector2? target;

        public Vector2 position => transform.position;

        public void MovePosition(Vector2 position)
        {
            target = position;
        }

        public void AddForce(Vector2 force)
        {
            this.force = this.force + force;
        }

        // One physics step: the force gained turns into velocity, and the body moves by it.
        internal void Step()
        {
            velocity = velocity + force * Time.deltaTime;
            force = new Vector2(0, 0);
            transform.position = (target ?? position) + velocity * Time.deltaTime;
            target = null;
        }
    }

    // A circle around its object's position.
    public class Collider2D : Component
    {
        public float radius;

        // Unity's rule: a pair on two objects, one of which at least has a Rigidbody2D.
        internal bool Touches(Collider2D other)
        {
            return gameObject != other.gameObject
                && (GetComponent<Rigidbody2D>() != null || other.GetComponent<Rigidbody2D>() != null)
                && ((Vector2)transform.position - (Vector2)other.transform.position).magnitude < radius + other.radius;
        }
    }

    // Every clip lasts 0.5 s; "Idle" is the first state, and "Die" never ends.
    public class Animator : Component
    {
        public float speed = 1;
        // The state that a clip goes on to when it ends, by the clip's name; else "Run" or "Idle" by isRun.
        public Dictionary<string, string> next = new Dictionary<string, string>();
        public string state { get; private set; } = "Idle";
        float time;
        List<string> triggers = new List<string>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        // Takes effect after the frame's Updates, in the order set.
        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state, time);
        }

        internal void Step()
        {
            time += Time.deltaTime * speed / 0.5f;
            if (time >= 1 && state != "Die")
            {
                Enter(next.TryGetValue(state, out var after) ? after : bools.GetValueOrDefault("isRun") ? "Run" : "Idle");
            }
            foreach (var trigger in triggers)
            {
                Enter(trigger);
            }
            triggers.Clear();
        }

        void Enter(string name)
        {
            state = name;
            time = 0;
        }

        internal override Component Copy()
        {
            var copy = (Animator)base.Copy();
            copy.triggers = new List<string>();
            copy.bools = new Dictionary<string, bool>();
            return copy;
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string name;
        public readonly float normalizedTime;

        public AnimatorStateInfo(string name, float normalizedTime)
        {
            this.name = name;
            this.normalizedTime = normalizedTime;
        }

        public bool IsName(string name)
        {
            return this.name == name;
        }
    }

    // An orthographic view 10 units tall, centred on its object, on a 1920 x 1080 screen.
    public class Camera : Component
    {
        public float nearClipPlane = 0.3f;

        public static Camera main => Engine.Components<Camera>().FirstOrDefault();

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - 0.5f) * 10 * 1920 / 1080, centre.y + (position.y - 0.5f) * 10, centre.z + position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / 1920, position.y / 1080, position.z));
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text;
    }
}
