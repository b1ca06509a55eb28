// Plain stand-in for the Unity engine: objects, components, prefab clones and the frame loop. Draws nothing.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's objects, components, transform hierarchy, coroutines and frame loop in
    /// plain C#: objects register in SceneManager.objects, and Engine.Frame sends script messages
    /// by reflection and runs due coroutines and destroys against Time.now.
    /// </summary>
    public class Object
    {
        public string name;

        public static void Destroy(GameObject obj, float t = 0f)
        {
            // Unlike Unity, where a destroyed object then equals null and gets OnDestroy, here the
            // object is only deactivated and dropped from the scene list once due, and references
            // to it stay non-null.
            Engine.destroys.Add((obj, Time.now + t));
        }

        public static T FindObjectOfType<T>()
        {
            return Engine.Active<T>().FirstOrDefault();
        }

        // Clones the whole object with its children and components; references inside it point at the copies
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, null, copies);
            foreach (Component component in copies.Values.OfType<Component>())
            {
                foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (field.GetValue(component) is Object value && copies.TryGetValue(value, out Object mapped))
                    {
                        field.SetValue(component, mapped);
                    }
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            // Unity names the copy with a "(Clone)" suffix; this stub keeps the original name.
            var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            copies[original] = copy;
            copy.components.Clear();
            foreach (Component component in original.components)
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                copies[component] = clone;
            }
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.children = new List<Transform>();
            copy.transform.parent = parent;
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform, copies);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            SceneManager.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Unity would also send OnEnable or OnDisable; this stub only sets the flag.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        public static GameObject FindGameObjectWithTag(string value)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            return SceneManager.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found != null || transform.parent == null ? found : transform.parent.GetComponentInParent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            // Inactive children are searched too, unlike Unity's default.
            foreach (Transform child in transform.children.Where(c => found == null))
            {
                found = child.GetComponentInChildren<T>();
            }
            return found;
        }

        public bool CompareTag(string value)
        {
            return gameObject.CompareTag(value);
        }
    }

    // Position is the parent's plus the local one, so children move with their parent
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Parent rotation and scale are ignored, unlike Unity.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public void Translate(Vector3 translation)
        {
            // Unity's Translate moves along the object's own rotated axes by default; this adds
            // the vector unrotated.
            localPosition += translation;
        }

        public void Rotate(float x, float y, float z)
        {
            // The x and y arguments and any existing x and y angles are dropped, unlike Unity,
            // which turns about all three axes.
            rotation = Quaternion.Euler(0, 0, rotation.eulerAngles.z + z);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // Runs the routine up to its first yield now, then on from the frames
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(new Engine.Routine { owner = this, routine = routine });
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.routines.RemoveAll(r => r.routine == routine);
        }
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // The frame loop the host runs: a pending scene load, then 0.02 s times Time.timeScale of game time
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public double until;
            public int frame;
        }

        internal static List<Routine> routines = new List<Routine>();
        internal static List<(GameObject obj, double at)> destroys = new List<(GameObject, double)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo>();

        public static void Frame()
        {
            SceneManager.LoadPending();
            Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
            Time.now += 0.02 * Time.timeScale;
            Time.frameCount++;
            // No Awake or OnEnable is ever sent, unlike Unity, so Start is the first message a
            // script gets.
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            if (Time.timeScale > 0)
            {
                Active<MonoBehaviour>().ForEach(b => Send(b, "FixedUpdate"));
                Physics();
            }
            Active<MonoBehaviour>().ForEach(b => Send(b, "Update"));
            routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
            foreach (Routine due in routines.Where(r => r.frame < Time.frameCount && r.until <= Time.now + 1e-6).ToList())
            {
                Resume(due);
            }
            Active<MonoBehaviour>().ForEach(b => Send(b, "LateUpdate"));
            foreach (var due in destroys.Where(d => d.at <= Time.now + 1e-6).ToList())
            {
                destroys.Remove(due);
                due.obj.activeSelf = false;
                SceneManager.objects.RemoveAll(g => Below(g.transform, due.obj.transform));
            }
            Input.EndFrame();
        }

        static bool Below(Transform t, Transform root)
        {
            return t != null && (t == root || Below(t.parent, root));
        }

        internal static List<T> Active<T>()
        {
            return SceneManager.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
        }

        internal static void Resume(Routine r)
        {
            routines.Remove(r);
            if (r.routine.MoveNext())
            {
                r.until = Time.now + (r.routine.Current is WaitForSeconds wait ? wait.seconds : 0f);
                r.frame = Time.frameCount;
                routines.Add(r);
            }
        }

        // Calls a script's message method by name, public or private, as Unity does
        static void Send(MonoBehaviour behaviour, string message, object argument = null)
        {
            var key = (behaviour.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (method == null || !behaviour.gameObject.activeInHierarchy) return;
            try
            {
                method.Invoke(behaviour, argument == null ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException); // Unity logs a script's exception and goes on
            }
        }

        // Moves the bodies, parts solid circles, and tells each pair of circles that begin to overlap
        static void Physics()
        {
            foreach (Rigidbody2D body in Active<Rigidbody2D>())
            {
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
            List<Collider2D> colliders = Active<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    float overlap = a.radius + b.radius - Vector2.Distance(a.center, b.center);
                    if (overlap <= 0) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger)
                    {
                        // Solid circles push each other apart, half each
                        Vector3 push = ((Vector3)a.center - b.center).normalized * (overlap / 2);
                        a.transform.position += push;
                        b.transform.position -= push;
                    }
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    // Only overlaps that begin are reported; Unity also sends Stay and Exit
                    // messages.
                    SendAll(a.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? b : new Collision2D { gameObject = b.gameObject });
                    SendAll(b.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? a : new Collision2D { gameObject = a.gameObject });
                }
            }
            touching = now;
        }

        static void SendAll(GameObject obj, string message, object argument)
        {
            obj.components.OfType<MonoBehaviour>().ToList().ForEach(b => Send(b, message, argument));
        }
    }
}
