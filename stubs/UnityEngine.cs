// Stand-in for the Unity engine's core (UnityEngine), which cannot run here: GameObjects in a
// hierarchy with their components and script messages, invokes and coroutines on the engine's
// clock, Resources (JSON prefabs, CSV text), PlayerPrefs, Input, Screen, Camera, Texture2D, exposed
// references and the math types. Only the members that the game's scripts call, plus the host
// hooks EngineLoop.Step, Input.SetKeyUp and a settable Application.isPlaying.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine;

public class Object
{
    internal bool mDestroyed;
    string mName;

    public virtual string name
    {
        get { return mName; }
        set { mName = value; }
    }

    static bool IsNull(Object o)
    {
        return (object)o == null || o.mDestroyed;
    }

    public static implicit operator bool(Object o)
    {
        return !IsNull(o);
    }

    public static bool operator ==(Object a, Object b)
    {
        if (IsNull(a) || IsNull(b))
            return IsNull(a) && IsNull(b);
        return ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b)
    {
        return !(a == b);
    }

    public static void Destroy(Object o)
    {
        if (IsNull(o))
            return;
        // Destruction happens at once here, with OnDisable and OnDestroy sent during the call,
        // whereas Unity delays it until after the current frame's Update loop.
        if (o is GameObject)
            ((GameObject)o).DestroyTree();
        else if (o is Component)
            ((Component)o).gameObject.RemoveComponent((Component)o);
        else
            o.mDestroyed = true;
    }

    public static void DontDestroyOnLoad(Object o)
    {
        GameObject go = o as GameObject;
        if (go == null)
            go = ((Component)o).gameObject;
        go.transform.root.gameObject.mKeepOnLoad = true;
    }

    public static T FindObjectOfType<T>() where T : Object
    {
        T[] all = FindObjectsOfType<T>();
        return all.Length > 0 ? all[0] : null;
    }

    public static T[] FindObjectsOfType<T>() where T : Object
    {
        List<T> found = new List<T>();
        // Only components on active objects under the roots are collected, so ScriptableObjects,
        // textures and other non-component objects are never found, unlike Unity, which also
        // returns loaded objects of those types.
        foreach (GameObject root in GameObject.sRoots.ToArray())
            root.Collect(found);
        return found.ToArray();
    }
}

public sealed class GameObject : Object
{
    internal static List<GameObject> sRoots = new List<GameObject>();
    internal List<Component> mComponents = new List<Component>();
    internal bool mActiveSelf = true;
    internal bool mIsAsset;
    internal bool mKeepOnLoad;
    Transform mTransform;

    public int layer;

    public GameObject(string name) : this(name, false)
    {
    }

    internal GameObject(string name, bool asset)
    {
        this.name = name;
        mIsAsset = asset;
        mTransform = new Transform();
        mTransform.mGameObject = this;
        mComponents.Add(mTransform);
        if (!asset)
            sRoots.Add(this);
    }

    public Transform transform
    {
        get { return mTransform; }
    }

    public GameObject gameObject
    {
        get { return this; }
    }

    public bool activeSelf
    {
        get { return mActiveSelf; }
    }

    public bool activeInHierarchy
    {
        get
        {
            if (mIsAsset || mDestroyed || !mActiveSelf)
                return false;
            return mTransform.parent == null || mTransform.parent.gameObject.activeInHierarchy;
        }
    }

    public void SetActive(bool value)
    {
        if (mActiveSelf == value)
            return;
        bool wasActive = activeInHierarchy;
        mActiveSelf = value;
        if (!wasActive && activeInHierarchy)
            OnActivated();
        else if (wasActive && !activeInHierarchy)
            OnDeactivated();
    }

    internal void OnActivated()
    {
        foreach (Component c in mComponents.ToArray())
            c.Wake();
        foreach (Transform child in mTransform.mChildren.ToArray())
            if (child.gameObject.mActiveSelf)
                child.gameObject.OnActivated();
    }

    void OnDeactivated()
    {
        foreach (Component c in mComponents.ToArray())
            c.Sleep();
        foreach (Transform child in mTransform.mChildren.ToArray())
            if (child.gameObject.mActiveSelf)
                child.gameObject.OnDeactivated();
    }

    internal void DestroyTree()
    {
        if (activeInHierarchy)
            OnDeactivated();
        DestroyComponents();
        mTransform.SetParent(null);
        sRoots.Remove(this);
    }

    void DestroyComponents()
    {
        foreach (Transform child in mTransform.mChildren.ToArray())
            child.gameObject.DestroyComponents();
        foreach (Component c in mComponents.ToArray())
        {
            if (c.mAwoken)
                c.Send("OnDestroy", null);
            c.mDestroyed = true;
        }
        mDestroyed = true;
    }

    internal void RemoveComponent(Component c)
    {
        if (activeInHierarchy)
            c.Sleep();
        if (c.mAwoken)
            c.Send("OnDestroy", null);
        c.mDestroyed = true;
        mComponents.Remove(c);
    }

    internal void Collect<T>(List<T> found) where T : Object
    {
        if (!activeInHierarchy)
            return;
        foreach (Component c in mComponents)
            if (c is T)
                found.Add((T)(Object)c);
        foreach (Transform child in mTransform.mChildren.ToArray())
            child.gameObject.Collect(found);
    }

    public T GetComponent<T>()
    {
        foreach (Component c in mComponents)
            if (c is T)
                return (T)(object)c;
        return default(T);
    }

    public T AddComponent<T>() where T : Component
    {
        return (T)AddComponent(typeof(T));
    }

    public Component AddComponent(Type type)
    {
        Component c = (Component)Activator.CreateInstance(type, true);
        c.mGameObject = this;
        mComponents.Add(c);
        if (activeInHierarchy)
            c.Wake();
        return c;
    }

    public void SendMessage(string methodName)
    {
        SendMessage(methodName, null);
    }

    public void SendMessage(string methodName, object value)
    {
        // A message that no component handles is ignored here, while Unity, with its default
        // RequireReceiver option, logs an error.
        foreach (Component c in mComponents.ToArray())
            c.Send(methodName, value);
    }

    // A path such as "UI Root/Screen_TopRight" starts at a root object; a plain name is looked
    // for in every active object.
    public static GameObject Find(string name)
    {
        // A leading '/' gets no special meaning here, whereas in Unity it limits the search to
        // root objects.
        string[] parts = name.Split(new char[] { '/' }, 2);
        foreach (GameObject root in sRoots)
        {
            if (!root.activeInHierarchy)
                continue;
            if (parts.Length == 2)
            {
                if (root.name != parts[0])
                    continue;
                Transform t = root.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy)
                    return t.gameObject;
            }
            else
            {
                GameObject found = root.FindActive(name);
                if (found != null)
                    return found;
            }
        }
        return null;
    }

    GameObject FindActive(string name)
    {
        if (!activeInHierarchy)
            return null;
        if (this.name == name)
            return this;
        foreach (Transform child in mTransform.mChildren)
        {
            GameObject found = child.gameObject.FindActive(name);
            if (found != null)
                return found;
        }
        return null;
    }

    // Copies the hierarchy and its components without waking them, then puts it in the scene,
    // where the active objects get Awake and OnEnable.
    internal static GameObject Clone(GameObject original, Transform parent)
    {
        GameObject copy = CloneTree(original);
        copy.transform.SetParent(parent);
        copy.Place();
        if (copy.activeInHierarchy)
            copy.OnActivated();
        return copy;
    }

    static GameObject CloneTree(GameObject original)
    {
        GameObject copy = new GameObject(original.name, true);
        copy.mActiveSelf = original.mActiveSelf;
        copy.layer = original.layer;
        copy.mTransform.localPosition = original.mTransform.localPosition;
        copy.mTransform.localScale = original.mTransform.localScale;
        copy.mTransform.localRotation = original.mTransform.localRotation;
        foreach (Component c in original.mComponents)
            if (!(c is Transform))
                copy.mComponents.Add(c.CloneFor(copy));
        foreach (Transform child in original.mTransform.mChildren)
            CloneTree(child.gameObject).mTransform.SetParent(copy.mTransform);
        return copy;
    }

    void Place()
    {
        mIsAsset = false;
        if (mTransform.parent == null)
            sRoots.Add(this);
        foreach (Transform child in mTransform.mChildren)
            child.gameObject.Place();
    }
}

public class Component : Object
{
    internal GameObject mGameObject;
    internal bool mAwoken;
    internal bool mStarted;
    internal bool mEnableSent;
    static Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();

    public GameObject gameObject
    {
        get { return mGameObject; }
    }

    public Transform transform
    {
        get { return mGameObject.transform; }
    }

    public override string name
    {
        get { return mGameObject.name; }
        set { mGameObject.name = value; }
    }

    public T GetComponent<T>()
    {
        return mGameObject.GetComponent<T>();
    }

    internal virtual bool IsEnabled()
    {
        return true;
    }

    internal Component CloneFor(GameObject owner)
    {
        // Every field is copied shallowly, so lists, arrays and references to objects inside the
        // copied hierarchy stay shared with the original. Unity's Instantiate instead copies
        // serialized data and points references within the hierarchy at the new objects.
        Component c = (Component)MemberwiseClone();
        c.mGameObject = owner;
        c.mAwoken = false;
        c.mStarted = false;
        c.mEnableSent = false;
        return c;
    }

    internal void Wake()
    {
        if (!mAwoken)
        {
            mAwoken = true;
            Send("Awake", null);
        }
        if (IsEnabled() && !mEnableSent && !mDestroyed)
        {
            mEnableSent = true;
            Send("OnEnable", null);
        }
    }

    internal void Sleep()
    {
        if (mEnableSent)
        {
            mEnableSent = false;
            Send("OnDisable", null);
        }
    }

    // Finds a script message by name, also as a private method of a base class, and logs an
    // exception as Unity does instead of passing it on.
    internal bool Send(string methodName, object value)
    {
        string key = GetType().FullName + "." + methodName;
        MethodInfo method;
        if (!sMethods.TryGetValue(key, out method))
        {
            for (Type t = GetType(); method == null && t != typeof(Object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == methodName && m.GetParameters().Length <= 1)
                        method = m;
            sMethods[key] = method;
        }
        if (method == null)
            return false;
        try
        {
            object result = method.Invoke(this, method.GetParameters().Length == 1 ? new object[] { value } : null);
            if (result is IEnumerator && this is MonoBehaviour)
                ((MonoBehaviour)this).StartCoroutine((IEnumerator)result);
        }
        catch (TargetInvocationException e)
        {
            Debug.Log("Exception in " + GetType().Name + "." + methodName + ": " + e.InnerException);
        }
        return true;
    }
}

public class Transform : Component
{
    internal Transform mParent;
    internal List<Transform> mChildren = new List<Transform>();

    public Vector3 localPosition;
    public Vector3 localScale = Vector3.one;
    public Quaternion localRotation = Quaternion.identity;

    public Transform parent
    {
        get { return mParent; }
        set { SetParent(value); }
    }

    public void SetParent(Transform newParent)
    {
        if (mParent != null)
            mParent.mChildren.Remove(this);
        else
            GameObject.sRoots.Remove(gameObject);
        // The local position is kept, so the world position shifts with the new parent, and no
        // OnEnable or OnDisable is sent when the move changes activeInHierarchy; Unity by default
        // keeps the world position and sends both.
        mParent = newParent;
        if (newParent != null)
            newParent.mChildren.Add(this);
        else if (!gameObject.mIsAsset && !gameObject.mDestroyed)
            GameObject.sRoots.Add(gameObject);
    }

    public Transform root
    {
        get { return mParent == null ? this : mParent.root; }
    }

    public int childCount
    {
        get { return mChildren.Count; }
    }

    public Transform GetChild(int index)
    {
        return mChildren[index];
    }

    // The stand-in keeps world space plain: a child's world point is its parent's plus its
    // local position, unrotated and unscaled, and its rotation is its own.
    public Vector3 position
    {
        get { return mParent == null ? localPosition : mParent.position + localPosition; }
        set { localPosition = mParent == null ? value : value - mParent.position; }
    }

    public Quaternion rotation
    {
        get { return localRotation; }
        set { localRotation = value; }
    }

    public Vector3 eulerAngles
    {
        get { return rotation.eulerAngles; }
        set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
    }

    public Transform Find(string path)
    {
        Transform t = this;
        foreach (string part in path.Split('/'))
        {
            Transform next = null;
            foreach (Transform child in t.mChildren)
                if (child.name == part)
                {
                    next = child;
                    break;
                }
            if (next == null)
                return null;
            t = next;
        }
        return t;
    }
}

public class Behaviour : Component
{
    bool mEnabled = true;

    public bool enabled
    {
        get { return mEnabled; }
        set
        {
            if (mEnabled == value)
                return;
            mEnabled = value;
            if (gameObject.activeInHierarchy)
            {
                if (value)
                    Wake();
                else
                    Sleep();
            }
        }
    }

    internal override bool IsEnabled()
    {
        return mEnabled;
    }
}

public class MonoBehaviour : Behaviour
{
    class Invoker
    {
        public string method;
        public float next;
        public float rate;
    }

    class Routine
    {
        public IEnumerator body;
        public float resumeAt;
    }

    List<Invoker> mInvokes = new List<Invoker>();
    List<Routine> mRoutines = new List<Routine>();

    public void InvokeRepeating(string methodName, float time, float repeatRate)
    {
        Invoker invoker = new Invoker();
        invoker.method = methodName;
        invoker.next = Time.time + time;
        invoker.rate = repeatRate;
        mInvokes.Add(invoker);
    }

    public void CancelInvoke(string methodName)
    {
        mInvokes.RemoveAll(i => i.method == methodName);
    }

    public bool IsInvoking(string methodName)
    {
        return mInvokes.Exists(i => i.method == methodName);
    }

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        // The routine starts even on an inactive object, whereas Unity refuses to start a
        // coroutine there and logs an error.
        Routine r = new Routine();
        r.body = routine;
        mRoutines.Add(r);
        Resume(r);
        return new Coroutine();
    }

    void Resume(Routine r)
    {
        if (!r.body.MoveNext())
        {
            mRoutines.Remove(r);
            return;
        }
        // Only WaitForSeconds delays the routine; any other yielded value, including a nested
        // Coroutine or an AsyncOperation, resumes it next frame, whereas Unity waits for that
        // coroutine or operation to finish.
        WaitForSeconds wait = r.body.Current as WaitForSeconds;
        r.resumeAt = Time.time + (wait == null ? 0.0002f : wait.seconds);
    }

    internal void RunInvokes()
    {
        foreach (Invoker invoker in mInvokes.ToArray())
        {
            if (!mInvokes.Contains(invoker) || Time.time < invoker.next - 0.0001f)
                continue;
            invoker.next += invoker.rate;
            Send(invoker.method, null);
        }
    }

    internal void RunCoroutines()
    {
        // Routines of an inactive object only pause here and go on once it is active again,
        // whereas Unity stops them when the object is deactivated.
        foreach (Routine r in mRoutines.ToArray())
            if (Time.time >= r.resumeAt - 0.0001f && gameObject.activeInHierarchy)
                Resume(r);
    }
}

public class YieldInstruction
{
}

public class Coroutine : YieldInstruction
{
}

public class WaitForSeconds : YieldInstruction
{
    internal float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

public class AsyncOperation : YieldInstruction
{
}

// Host hook: the host runs the engine one frame at a time.
public static class EngineLoop
{
    class Timer
    {
        public float at;
        public Action action;
    }

    static List<Timer> sTimers = new List<Timer>();

    internal static void After(float seconds, Action action)
    {
        Timer timer = new Timer();
        timer.at = Time.time + seconds;
        timer.action = action;
        sTimers.Add(timer);
    }

    public static void Step(float deltaTime)
    {
        SceneManagement.SceneManager.LoadPending();
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        Input.NextFrame();
        List<Behaviour> all = new List<Behaviour>(Object.FindObjectsOfType<Behaviour>());
        foreach (Behaviour b in all)
            if (!b.mStarted && b.enabled && b.gameObject.activeInHierarchy)
            {
                b.mStarted = true;
                b.Send("Start", null);
            }
        Run(all, "Update");
        foreach (Behaviour b in all)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null && mb.gameObject.activeInHierarchy)
            {
                mb.RunInvokes();
                mb.RunCoroutines();
            }
        }
        foreach (Timer timer in sTimers.ToArray())
            if (Time.time >= timer.at - 0.0001f)
            {
                sTimers.Remove(timer);
                timer.action();
            }
        DG.Tweening.DOTween.Tick(deltaTime);
        Run(all, "LateUpdate");
    }

    static void Run(List<Behaviour> all, string message)
    {
        foreach (Behaviour b in all)
            if (b.mStarted && b.enabled && b.gameObject.activeInHierarchy)
                b.Send(message, null);
    }
}

public static class Time
{
    public static float time;
    public static float deltaTime;
}

public static class Application
{
    public static bool isPlaying = true;
    public static SystemLanguage systemLanguage = SystemLanguage.English;
}

public enum SystemLanguage
{
    ChineseSimplified,
    English,
}

public static class Debug
{
    public static void Log(object message)
    {
        Console.WriteLine(message);
    }
}

public enum KeyCode
{
    None,
    Escape,
    F1,
    F5,
}

public static class Input
{
    static HashSet<KeyCode> sPending = new HashSet<KeyCode>();
    static HashSet<KeyCode> sUp = new HashSet<KeyCode>();

    public static bool GetKeyUp(KeyCode key)
    {
        return sUp.Contains(key);
    }

    // Host hook: the key counts as released in the next frame.
    public static void SetKeyUp(KeyCode key)
    {
        sPending.Add(key);
    }

    internal static void NextFrame()
    {
        sUp = sPending;
        sPending = new HashSet<KeyCode>();
    }
}

public static class Screen
{
    /// <summary>
    /// A fixed size, whereas Unity reports the actual screen or window resolution.
    /// </summary>
    public static int width = 1280;
    public static int height = 720;
}

public static class PlayerPrefs
{
    /// <summary>
    /// Values live in memory only and are lost when the program ends, unlike Unity, which saves
    /// them for later runs.
    /// </summary>
    static Dictionary<string, int> sInts = new Dictionary<string, int>();

    public static int GetInt(string key, int defaultValue)
    {
        int value;
        return sInts.TryGetValue(key, out value) ? value : defaultValue;
    }

    public static void SetInt(string key, int value)
    {
        sInts[key] = value;
    }
}

public static class LayerMask
{
    public static int NameToLayer(string layerName)
    {
        // Only the built-in layer names are known, so a layer named in the project's settings
        // gives -1 here, whereas Unity finds it.
        return Array.IndexOf(new string[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" }, layerName);
    }
}

public class TextAsset : Object
{
    public string text;
}

// Reads Resources/<path>.json under the program's folder as a prefab, and <path>.csv as text.
public static class Resources
{
    static Dictionary<string, Type> sTypes = new Dictionary<string, Type>();

    public static Object Load(string path)
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
        if (!File.Exists(file))
            return null;
        // Each call reads the file again and builds a new prefab object, whereas Unity returns the
        // same loaded asset for the same path.
        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
            return ReadPrefab(doc.RootElement);
    }

    public static T Load<T>(string path) where T : Object
    {
        if (typeof(T) != typeof(TextAsset))
            return Load(path) as T;
        TextAsset asset = new TextAsset();
        // A missing file throws here, whereas Unity's Resources.Load gives null when no asset
        // exists at the path.
        asset.text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".csv"));
        return asset as T;
    }

    static GameObject ReadPrefab(JsonElement e)
    {
        GameObject go = new GameObject(e.GetProperty("name").GetString(), true);
        JsonElement list;
        // Components get only their default field values, since no field data is read for them,
        // unlike a Unity prefab, which stores each component's serialized fields.
        if (e.TryGetProperty("components", out list))
            foreach (JsonElement c in list.EnumerateArray())
                go.AddComponent(FindType(c.GetString()));
        if (e.TryGetProperty("children", out list))
            foreach (JsonElement c in list.EnumerateArray())
                ReadPrefab(c).transform.SetParent(go.transform);
        return go;
    }

    static Type FindType(string typeName)
    {
        Type type;
        if (!sTypes.TryGetValue(typeName, out type))
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                foreach (Type t in a.GetTypes())
                    if (t.Name == typeName && typeof(Component).IsAssignableFrom(t))
                        type = t;
            sTypes[typeName] = type;
        }
        return type;
    }
}

public class Camera : Behaviour
{
    public Rect rect = new Rect(0, 0, 1, 1);
    public float nearClipPlane = 0.3f;
    public float farClipPlane = 1000f;

    // The first camera of the scene.
    public static Camera main
    {
        // Any camera on an active object counts, including a disabled one, whereas Unity's
        // Camera.main is the first enabled camera tagged MainCamera.
        get { return Object.FindObjectOfType<Camera>(); }
    }

    // A plain orthographic mapping: one world unit a pixel, the screen's centre at 0.
    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        return new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z);
    }
}

public class GUILayer : Behaviour
{
}

public class Collider2D : Behaviour
{
    public bool isTrigger;
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = Vector2.one;
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject, new()
    {
        return new T();
    }
}

public class Texture : Object
{
    public int width;
    public int height;
}

public enum TextureFormat
{
    RGB24,
    RGBA32,
}

public class Texture2D : Texture
{
    Color[] mPixels;
    public TextureFormat format;

    public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false)
    {
    }

    public Texture2D(int width, int height, TextureFormat format, bool mipChain)
    {
        this.width = width;
        this.height = height;
        this.format = format;
        mPixels = new Color[width * height];
    }

    public Color[] GetPixels()
    {
        return (Color[])mPixels.Clone();
    }

    public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
    {
        Color[] block = new Color[blockWidth * blockHeight];
        for (int row = 0; row < blockHeight; row++)
            Array.Copy(mPixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
        return block;
    }

    public void SetPixels(Color[] colors)
    {
        mPixels = (Color[])colors.Clone();
    }

    public void Apply()
    {
    }
}

public class HideInInspector : Attribute
{
}

public class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max)
    {
    }
}

public struct Vector2
{
    public float x;
    public float y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static Vector2 one
    {
        get { return new Vector2(1, 1); }
    }

    public static float Distance(Vector2 a, Vector2 b)
    {
        return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
    }

    public static Vector2 operator -(Vector2 a, Vector2 b)
    {
        return new Vector2(a.x - b.x, a.y - b.y);
    }

    public static Vector2 operator *(Vector2 v, float d)
    {
        return new Vector2(v.x * d, v.y * d);
    }

    public static implicit operator Vector3(Vector2 v)
    {
        return new Vector3(v.x, v.y, 0);
    }

    public static implicit operator Vector2(Vector3 v)
    {
        return new Vector2(v.x, v.y);
    }

    public override string ToString()
    {
        return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ")";
    }
}

public struct Vector3
{
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public Vector3(float x, float y) : this(x, y, 0)
    {
    }

    public static Vector3 one
    {
        get { return new Vector3(1, 1, 1); }
    }

    public float magnitude
    {
        get { return (float)Math.Sqrt(x * x + y * y + z * z); }
    }

    public void Normalize()
    {
        float m = magnitude;
        this = m > 1e-5f ? this * (1 / m) : new Vector3();
    }

    public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t)
    {
        return a + (b - a) * t;
    }

    public static Vector3 operator +(Vector3 a, Vector3 b)
    {
        return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public static Vector3 operator -(Vector3 a, Vector3 b)
    {
        return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public static Vector3 operator *(Vector3 v, float d)
    {
        return new Vector3(v.x * d, v.y * d, v.z * d);
    }

    public override string ToString()
    {
        return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ", " + z.ToString("0.##") + ")";
    }
}

public struct Quaternion
{
    public float x;
    public float y;
    public float z;
    public float w;

    public Quaternion(float x, float y, float z, float w)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    public static Quaternion identity
    {
        get { return new Quaternion(0, 0, 0, 1); }
    }

    // Rotates about z, then x, then y, as Unity does.
    public static Quaternion Euler(float x, float y, float z)
    {
        return Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
    }

    static Quaternion Axis(float ax, float ay, float az, float degrees)
    {
        double half = degrees * Mathf.Deg2Rad / 2;
        float s = (float)Math.Sin(half);
        return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
    }

    public Vector3 eulerAngles
    {
        get
        {
            double ex = Math.Asin(Math.Max(-1, Math.Min(1, 2 * (w * x - y * z))));
            double ey = Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
            double ez = Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
            return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
        }
    }

    static float Degrees(double radians)
    {
        float d = (float)(radians * Mathf.Rad2Deg) % 360;
        return d < 0 ? d + 360 : d;
    }

    public static Quaternion operator *(Quaternion a, Quaternion b)
    {
        return new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }
}

public struct Color
{
    public float r;
    public float g;
    public float b;
    public float a;

    public Color(float r, float g, float b, float a)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }

    public static Color white
    {
        get { return new Color(1, 1, 1, 1); }
    }
}

public struct Rect
{
    public float x;
    public float y;
    public float width;
    public float height;

    public Rect(float x, float y, float width, float height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }
}

public static class Mathf
{
    public const float Rad2Deg = 57.29578f;
    public const float Deg2Rad = 0.01745329f;

    public static float Lerp(float a, float b, float t)
    {
        return a + (b - a) * Math.Max(0, Math.Min(1, t));
    }

    public static bool Approximately(float a, float b)
    {
        // The tolerance is an absolute 1e-6, whereas Unity's grows with the larger magnitude. Near
        // 1000, two floats one step apart (about 6e-5) are unequal here but approximately equal in
        // Unity.
        return Math.Abs(a - b) < 1e-6f;
    }

    public static float Atan2(float y, float x)
    {
        return (float)Math.Atan2(y, x);
    }
}

public struct PropertyName
{
    string mName;

    public PropertyName(string name)
    {
        mName = name;
    }

    public static implicit operator PropertyName(string name)
    {
        return new PropertyName(name);
    }
}

public interface IExposedPropertyTable
{
    Object GetReferenceValue(PropertyName id, out bool idValid);
}

public struct ExposedReference<T> where T : Object
{
    public PropertyName exposedName;
    public Object defaultValue;

    public T Resolve(IExposedPropertyTable resolver)
    {
        bool valid = false;
        Object value = resolver == null ? null : resolver.GetReferenceValue(exposedName, out valid);
        return (valid ? value : defaultValue) as T;
    }
}
