// Plain stand-in for the Unity engine: time, input, camera, physics parts, rendering parts, UI and scenes. Draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime;
        /// <summary>
        /// Fixed at 0.02 s for every frame here; in Unity it is measured from real time.
        /// </summary>
        public static float unscaledDeltaTime = 0.02f;
        public static int frameCount;
        internal static double now; // game time in seconds
    }

    public enum KeyCode
    {
        W,
        A,
        S,
        D,
        Escape,
        Mouse0
    }

    // A device stand-in: the host (or a test) holds keys and points the mouse
    public static class Input
    {
        public static HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => heldBefore.Contains(KeyCode.Mouse0 + button) && !GetMouseButton(button);

        public static float GetAxis(string axisName)
        {
            // Gives -1, 0 or 1 at once from W, A, S and D, and any name other than "Horizontal"
            // reads the vertical keys; Unity smooths keyboard axes over time and rejects axis
            // names that are not set up.
            return axisName == "Horizontal" ? Key(KeyCode.D) - Key(KeyCode.A) : Key(KeyCode.W) - Key(KeyCode.S);
        }

        static float Key(KeyCode key) => GetKey(key) ? 1f : 0f;

        internal static void EndFrame()
        {
            heldBefore = new HashSet<KeyCode>(held);
        }
    }

    public static class Screen
    {
        public static int width = 800;
        public static int height = 600;
    }

    public class Camera : Component
    {
        public float orthographicSize = 5f;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        // Orthographic: the screen's height spans twice orthographicSize world units
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / Screen.height;
            return transform.position + new Vector3((position.x - Screen.width / 2f) * unit, (position.y - Screen.height / 2f) * unit, position.z);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static bool isPlaying = true;

        public static void Quit()
        {
            isPlaying = false;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    // Every collider is a circle; its offset turns with the object
    public class Collider2D : Component
    {
        public float radius = 0.5f;
        public Vector2 offset;
        public bool isTrigger;

        public Vector2 center => transform.position + transform.rotation * offset;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public bool flipX;
    }

    public class Animator : Component
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.GetValueOrDefault(name);
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float minValue;
        public float maxValue = 1f;
        float current;

        public float value
        {
            get { return current; }
            set { current = Mathf.Clamp(value, minValue, maxValue); }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Dictionary<string, Action> builders = new Dictionary<string, Action>(); // the host registers how each scene is built
        public static List<GameObject> objects = new List<GameObject>(); // the loaded scene's objects
        static string active, pending;

        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }

        public static Scene GetActiveScene() => new Scene { name = active };

        // At the start of the next frame: the old scene's objects go, and the new one is built
        internal static void LoadPending()
        {
            if (pending == null) return;
            objects.Clear();
            Engine.routines.Clear();
            Engine.destroys.Clear();
            active = pending;
            pending = null;
            // A scene name with no builder throws KeyNotFoundException here, where Unity logs an
            // error and loads nothing.
            builders[active]();
        }
    }
}
