// Stand-in for the Unity engine: not Unity, only the members that src/ and example/ call, each doing
// what Unity does with it. Engine.Frame() is the frame loop that the engine's part (example, tests) runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

    public class Object {
        public virtual string name { get; set; }
        internal bool destroyed;

        /// <summary>
        /// Unity's Instantiate also takes a component and clones its whole object with children,
        /// remapping references inside the copy; this stub takes only a GameObject, since the cast
        /// fails otherwise, and copies neither children nor remapped references.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            return ((GameObject)original).Clone();
        }

        /// <summary>
        /// Unity delays destruction until the end of the current frame; this stub removes the
        /// object at once, so it compares equal to null right after the call.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if(obj == null)
                return;
            if(obj is GameObject go)
            {
                go.Remove();
            }
            else
            {
                Component c = (Component)obj;
                c.gameObject.comps.Remove(c);
                c.destroyed = true;
            }
        }

        /// <summary>
        /// Unity also accepts a component here and keeps its object; in this stub a component
        /// argument fails the cast.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        // a destroyed Object compares equal to null
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o && this == o; }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public sealed class GameObject : Object {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> comps = new List<Component>();
        internal bool kept;
        bool active = true;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            all.Add(this);
        }

        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            active = value;
            Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            comps.Add(c);
            Wake();
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            return comps.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Unity also treats a name containing '/' as a path through the hierarchy; this stub
        /// matches the whole name only.
        /// </summary>
        public static GameObject Find(string name)
        {
            return all.Find(go => go.name == name && go.activeInHierarchy);
        }

        // Awake for the components not woken yet, once the object is active in the hierarchy
        void Wake()
        {
            if(!activeInHierarchy)
                return;
            foreach(Component c in comps.ToArray())
            {
                if(!c.awake)
                {
                    c.awake = true;
                    c.Send("Awake");
                }
            }
            foreach(Transform child in transform.children.ToArray())
                child.gameObject.Wake();
        }

        internal GameObject Clone()
        {
            GameObject copy = new GameObject(name + "(Clone)");
            copy.active = active;
            foreach(Component c in comps)
            {
                Component cc = c.Copy();
                cc.gameObject = copy;
                copy.comps.Add(cc);
            }
            copy.Wake();
            return copy;
        }

        internal void Remove()
        {
            foreach(Transform child in transform.children.ToArray())
                child.gameObject.Remove();
            transform.parent = null;
            all.Remove(this);
            destroyed = true;
            foreach(Component c in comps)
                c.destroyed = true;
        }
    }

    public class Component : Object {
        internal bool awake, started;
        public GameObject gameObject { get; internal set; }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy()
        {
            Component c = (Component)MemberwiseClone();
            c.awake = c.started = false;
            return c;
        }

        // Unity calls its messages by name, private ones too, and logs what they throw
        internal void Send(string message)
        {
            MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(this, null);
            }
            catch(TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }

    public class Transform : Component {
        internal List<Transform> children = new List<Transform>();
        Transform papa;

        public Transform parent {
            get { return papa; }
            set
            {
                if(papa != null)
                    papa.children.Remove(this);
                papa = value;
                if(papa != null)
                    papa.children.Add(this);
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Step(this, routine);
        }
    }

    // the engine's frame loop: frame time advances by a fixed step, nothing waits for real
    public static class Engine {
        public const float step = 0.05f;
        public static float time;
        static List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

        public static void Frame()
        {
            time += step;
            foreach(GameObject go in GameObject.all.ToArray())
            {
                foreach(Component c in go.comps.ToArray())
                {
                    if(c is MonoBehaviour && c.awake && !c.destroyed && go.activeInHierarchy)
                    {
                        if(!c.started)
                        {
                            c.started = true;
                            c.Send("Start");
                        }
                        c.Send("Update");
                    }
                }
            }
            var due = routines.FindAll(r => time >= r.at);
            routines.RemoveAll(r => time >= r.at || r.owner == null);
            foreach(var r in due)
            {
                if(r.owner != null)
                    Step(r.owner, r.routine);
            }
        }

        public static IEnumerable<GameObject> Roots()
        {
            return GameObject.all.Where(go => go.transform.parent == null).ToArray();
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if(!routine.MoveNext())
                return;
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            routines.Add((owner, routine, wait != null ? time + wait.seconds : time + step / 2));
        }
    }

    public static class Application {
        public static string persistentDataPath = System.IO.Path.GetTempPath();
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string loadedLevelName;
        public static bool quitCalled;

        // scenes are not written: loading one only clears the objects not kept
        public static AsyncOperation LoadLevelAsync(string name)
        {
            foreach(GameObject go in Engine.Roots())
            {
                if(!go.kept)
                    Object.Destroy(go);
            }
            loadedLevelName = name;
            return new AsyncOperation { isDone = true, progress = 1f };
        }

        /// <summary>
        /// Unity ends the player here; this stub only records the call.
        /// </summary>
        public static void Quit()
        {
            quitCalled = true;
        }
    }

    public enum RuntimePlatform { LinuxPlayer, Android }
    public enum KeyCode { Home, Menu }

    public static class Input {
        public static HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }
    }

    public class WaitForSeconds {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation {
        public bool isDone;
        public float progress;
    }

    public static class Mathf {
        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }
    }

    public static class Random {
        static System.Random rnd = new System.Random();

        public static int Range(int min, int max)
        {
            return rnd.Next(min, max);
        }
    }

    public class AudioClip : Object { }

    // no sound device: it keeps what it was last asked to play
    public class AudioSource : Behaviour {
        public AudioClip lastClip;

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            lastClip = clip;
        }
    }

    public static class AudioListener {
        public static float volume = 1f;
    }
}
