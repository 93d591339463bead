// Stands in for the Unity engine: objects, components, the frame loop, coroutines, triggers, input and sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    public string name;

    public static T Instantiate<T>(T original, Transform parent) where T : Component
    {
        GameObject copy = original.gameObject.Clone(parent);
        return (T)copy.components[original.gameObject.components.IndexOf(original)];
    }

    /// <summary>
    /// Destruction takes effect at once here, unlike Unity, which destroys the object at the end of
    /// the current frame.
    /// </summary>
    public static void Destroy(GameObject obj)
    {
        obj.destroyed = true;
        obj.transform.parent = null;
        foreach (Transform child in obj.transform.children.ToList())
        {
            Destroy(child.gameObject);
        }
        GameObject.all.Remove(obj);
    }

    public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

    public static T[] FindObjectsOfType<T>() =>
        GameObject.all.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

    public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
}

public class GameObject : Object
{
    internal static List<GameObject> all = new List<GameObject>();
    internal List<Component> components = new List<Component>();
    internal bool destroyed, kept;
    public Transform transform;
    public string tag;
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        all.Add(this);
    }

    /// <summary>
    /// Only the flag changes here; Unity also sends OnEnable or OnDisable and stops the object's
    /// coroutines when it is deactivated.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    /// <summary>
    /// Awake waits for the next Application.Wake here, unlike Unity, which calls it inside
    /// AddComponent on an active object, so fields set after AddComponent are already in place.
    /// </summary>
    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public static GameObject Find(string name) => all.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

    internal GameObject Clone(Transform parent)
    {
        GameObject copy = new GameObject(name + "(Clone)") { tag = tag, activeSelf = activeSelf };
        copy.transform.parent = parent;
        foreach (Component component in components)
        {
            component.CopyTo(copy);
        }
        foreach (Transform child in transform.children)
        {
            child.gameObject.Clone(copy.transform);
        }
        return copy;
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public new string name => gameObject.name;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        if (!includeInactive && !gameObject.activeInHierarchy)
        {
            return new T[0];
        }
        return gameObject.components.OfType<T>()
            .Concat(transform.children.SelectMany(child => child.GetComponentsInChildren<T>(includeInactive))).ToArray();
    }

    public bool CompareTag(string tag) => gameObject.tag == tag;

    internal void CopyTo(GameObject copy)
    {
        Component component = (Component)MemberwiseClone();
        component.gameObject = copy;
        if (component is UI.Button button)
        {
            button.onClick = new UI.Button.ButtonClickedEvent();
        }
        copy.components.Add(component);
    }
}

public class Transform : Component, IEnumerable
{
    internal List<Transform> children = new List<Transform>();
    private Transform parentTransform;
    /// <summary>
    /// Position and both rotations are separate fields here, so a parent's move does not carry to
    /// its children and localRotation never changes rotation, unlike Unity.
    /// </summary>
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public Quaternion localRotation = Quaternion.identity;

    public Transform parent
    {
        get => parentTransform;
        set
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }
    }

    public Vector3 forward
    {
        get => rotation * new Vector3(0f, 0f, 1f);
        set => rotation = Quaternion.LookRotation(value);
    }

    public Vector3 right => rotation * new Vector3(1f, 0f, 0f);

    public IEnumerator GetEnumerator() => children.GetEnumerator();
}

public class MonoBehaviour : Component
{
    internal bool awoken, started;

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        Coroutine coroutine = new Coroutine { owner = this, routine = routine };
        Coroutine.running.Add(coroutine);
        coroutine.Step();
        return coroutine;
    }

    public void StopAllCoroutines()
    {
        foreach (Coroutine coroutine in Coroutine.running.Where(c => c.owner == this))
        {
            coroutine.done = true;
        }
    }

    // Messages reach private methods by name, as the engine sends them.
    internal void Send(string message, params object[] args) =>
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
}

public class Coroutine
{
    internal static List<Coroutine> running = new List<Coroutine>();
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal Coroutine waitFor;
    internal bool done;

    // Runs to the next yield: null waits a frame, a Coroutine or an IEnumerator waits until it ends.
    internal void Step()
    {
        while (!done && (waitFor == null || waitFor.done))
        {
            if (owner.gameObject.destroyed || !routine.MoveNext())
            {
                done = true;
                return;
            }
            waitFor = routine.Current as Coroutine ?? (routine.Current is IEnumerator inner ? owner.StartCoroutine(inner) : null);
            if (waitFor == null)
            {
                return;
            }
        }
    }
}

public class Collider : Component
{
    public bool enabled = true;
    public bool isTrigger;
}

public class BoxCollider : Collider
{
    internal HashSet<Collider> inside = new HashSet<Collider>();
    public Vector3 size = new Vector3(1f, 1f, 1f);

    internal bool Contains(Vector3 point)
    {
        Vector3 middle = transform.position;
        return Math.Abs(point.x - middle.x) <= size.x / 2 && Math.Abs(point.y - middle.y) <= size.y / 2
            && Math.Abs(point.z - middle.z) <= size.z / 2;
    }
}

public class CharacterController : Collider
{
    /// <summary>
    /// The motion is added with no collision, unlike Unity, whose controller is stopped by
    /// colliders.
    /// </summary>
    public void Move(Vector3 motion) => transform.position = transform.position + motion;
}

public static class Application
{
    public static bool quit;

    public static void Quit() => quit = true;

    // One frame: Awake, Start and Update on objects active in the hierarchy, the coroutines started
    // before it, the triggers, then a scene load that was asked for.
    public static void Frame()
    {
        List<Coroutine> coroutines = Coroutine.running.ToList();
        // Every frame lasts a fixed 0.02 seconds of scaled time here, unlike Unity, which measures
        // the real frame time.
        Time.deltaTime = 0.02f * Time.timeScale;
        Wake();
        foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
        {
            behaviour.Send("Update");
        }
        coroutines.ForEach(c => c.Step());
        Coroutine.running.RemoveAll(c => c.done);
        foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>().Where(b => b.enabled && b.isTrigger))
        {
            foreach (CharacterController controller in Object.FindObjectsOfType<CharacterController>().Where(c => c.enabled))
            {
                // The controller counts as one point here, unlike Unity, which overlaps its
                // capsule with the box.
                bool inside = box.Contains(controller.transform.position);
                if (inside ? box.inside.Add(controller) : box.inside.Remove(controller))
                {
                    foreach (MonoBehaviour behaviour in box.gameObject.components.OfType<MonoBehaviour>().ToList())
                    {
                        behaviour.Send(inside ? "OnTriggerEnter" : "OnTriggerExit", controller);
                    }
                }
            }
        }
        if (SceneManager.pending != null)
        {
            SceneManager.Load();
        }
        Input.down.Clear();
        Input.mouseDown = false;
        Input.mouseX = Input.mouseY = 0f;
    }

    internal static void Wake()
    {
        foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.awoken))
        {
            behaviour.awoken = true;
            behaviour.Send("Awake");
        }
        foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.awoken && !b.started))
        {
            behaviour.started = true;
            behaviour.Send("Start");
        }
    }

    static IEnumerable<MonoBehaviour> Behaviours() => GameObject.all.ToList()
        .SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => !b.gameObject.destroyed && b.gameObject.activeInHierarchy);
}

public static class Time
{
    public static float deltaTime;
    public static float timeScale = 1f;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine("[log] " + message);
    public static void LogWarning(object message) => Console.WriteLine("[warning] " + message);
    public static void LogError(object message) => Console.WriteLine("[error] " + message);
}

public class AudioClip : Object
{
}

public class Sprite : Object
{
}

public class AudioSource : Component
{
    public AudioClip clip;
    public float volume = 1f;

    public void Play() => Console.WriteLine("[music] " + clip?.name);
    public void PlayOneShot(AudioClip clip) => Console.WriteLine("[sound] " + clip.name);
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}

public class TooltipAttribute : Attribute
{
    public TooltipAttribute(string tooltip) { }
}

public enum KeyCode { Space, Escape, W, A, S, D }

public enum CursorLockMode { None, Locked }

public static class Cursor
{
    public static bool visible = true;
    public static CursorLockMode lockState;
}

public static class Input
{
    public static HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
    public static bool mouseDown;
    public static float mouseX, mouseY;

    public static bool anyKeyDown => down.Count > 0 || mouseDown;

    public static bool GetKeyDown(KeyCode key) => down.Contains(key);

    public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

    /// <summary>
    /// Axes jump straight to −1, 0 or 1 here, unlike Unity's keyboard axes, which ease in and out.
    /// </summary>
    public static float GetAxis(string axisName) => axisName switch
    {
        "Horizontal" => Held(KeyCode.D) - Held(KeyCode.A),
        "Vertical" => Held(KeyCode.W) - Held(KeyCode.S),
        "Mouse X" => mouseX,
        "Mouse Y" => mouseY,
        _ => 0f
    };

    private static float Held(KeyCode key) => held.Contains(key) ? 1f : 0f;
}
