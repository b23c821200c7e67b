// Stand-in for the Unity engine: the keys and mouse that the host holds, and the Input System's actions.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        RightArrow, LeftArrow, Space, Return, W, A, S, D, E, Mouse0
    }

    public static class Input
    {
        // Set by the host.
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        // Screen pixels.
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }
    }
}

namespace UnityEngine.InputSystem
{
    // One key: a button; four keys, up, down, left, right: a 2D vector.
    public class InputAction
    {
        readonly KeyCode[] keys;
        bool enabled;

        public InputAction(params KeyCode[] keys)
        {
            this.keys = keys;
        }

        public void Enable()
        {
            enabled = true;
        }

        public void Disable()
        {
            enabled = false;
        }

        public bool IsPressed()
        {
            return enabled && keys.Any(Input.GetKey);
        }

        public T ReadValue<T>() where T : struct
        {
            return (T)(object)new Vector2(Held(3) - Held(2), Held(0) - Held(1)).normalized;
        }

        float Held(int index)
        {
            return enabled && Input.GetKey(keys[index]) ? 1 : 0;
        }
    }
}

// Nothing in UI is called; the scripts only name the namespace.
namespace UnityEngine.UI
{
}
