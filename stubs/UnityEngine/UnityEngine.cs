// Stand-in for the Unity engine and the phone's Java side, so that the SDK builds and runs off
// Unity and off a phone. It is not Unity: it holds only the members the SDK calls, a scene that
// is a plain list of objects, and a Java side that records every call (Phone.Calls) and answers
// what a run or test set for "class.method" (Phone.Answers). Billing answers unpaid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        bool alive
        {
            get
            {
                Component c = this as Component;
                return !destroyed && (c is null || c.gameObject is null || !c.gameObject.destroyed);
            }
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || !a.alive, bNull = b is null || !b.alive;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other && this == other; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj)
        {
            if (obj is null) return;
            obj.destroyed = true;
            if (obj is GameObject go) GameObject.scene.Remove(go);
            else if (obj is Component c && !(c.gameObject is null)) c.gameObject.components.Remove(c);
        }

        public static void DestroyObject(Object obj) { Destroy(obj); }

        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in GameObject.scene)
                if (go.active)
                    foreach (Component c in go.components)
                        if (c is T t) return t;
            return null;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        readonly List<Component> asleep = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            c.gameObject = this;
            components.Add(c);
            asleep.Add(c);
            if (active) WakeUp();
            return c;
        }

        // Awake runs once the object is active, so a game can fill fields before it, as a scene does.
        void WakeUp()
        {
            while (asleep.Count > 0)
            {
                Component c = asleep[0];
                asleep.RemoveAt(0);
                MethodInfo awake = c.GetType().GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (awake != null) awake.Invoke(c, null);
            }
        }

        public static GameObject Find(string name)
        {
            return scene.Find(go => go.active && go.name == name);
        }

        public void SetActive(bool value)
        {
            active = value;
            if (active) WakeUp();
        }

        // How the phone's replies (UnitySendMessage) reach a script: every component with the method.
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m == null) continue;
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value });
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public override string name
        {
            get { return gameObject is null ? null : gameObject.name; }
            set { if (!(gameObject is null)) gameObject.name = value; }
        }
    }

    public class MonoBehaviour : Component
    {
        // Runs the coroutine to its end; each step stands for a frame.
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext()) { }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public static class Application
    {
        public static bool isEditor;
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public static float GetFloat(string key, float defaultValue)
        {
            float v;
            return floats.TryGetValue(key, out v) ? v : defaultValue;
        }
        public static void SetFloat(string key, float value) { floats[key] = value; }
        public static void Save() { }
    }

    public delegate void AndroidJavaRunnable();

    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        public readonly string className;
        readonly object[] args;
        object[] items; // set when the object stands for a Java array

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            this.args = args ?? new object[0];
        }

        public void Call(string methodName, params object[] args) { Phone.Answer<object>(className, methodName, args); }
        public void CallStatic(string methodName, params object[] args) { Phone.Answer<object>(className, methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Phone.Answer<T>(className, methodName, args); }

        public T GetStatic<T>(string fieldName) { return Phone.Lookup<T>(className + "." + fieldName); }

        public void Dispose() { }

        internal static object Reflect(string methodName, object[] args)
        {
            if (methodName == "newInstance")
                return new AndroidJavaObject(((AndroidJavaObject)args[0]).className + "[]") { items = new object[(int)args[1]] };
            ((AndroidJavaObject)args[0]).items[(int)args[1]] = args[2];
            return null;
        }

        public override string ToString()
        {
            if (items != null) return "[" + string.Join(", ", items) + "]";
            return className == "java.lang.String" && args.Length == 1 ? "" + args[0] : className;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class JavaCall
    {
        public string Class, Method;
        public object[] Args;
        public override string ToString()
        {
            return Class + "." + Method + "(" + string.Join(", ", Array.ConvertAll(Args, a => a == null ? "null" : a.ToString())) + ")";
        }
    }

    // The phone's Java side: what the SDK called on it, and what it answers.
    public static class Phone
    {
        public static readonly List<JavaCall> Calls = new List<JavaCall>();
        // Answers by "class.method" (or "class.field"); a call with none gets the type's default.
        public static readonly Dictionary<string, object> Answers = new Dictionary<string, object>();
        // UnitySendMessage calls not yet handed to the scene.
        static readonly List<object[]> sent = new List<object[]>();
        [ThreadStatic] static bool onUiThread;

        internal static T Answer<T>(string className, string methodName, object[] args)
        {
            args = args ?? new object[0];
            Calls.Add(new JavaCall { Class = className, Method = methodName, Args = args });
            string key = className + "." + methodName;
            // A runnable (runOnUiThread) runs on a thread of its own, standing for the phone's UI thread.
            foreach (object a in args)
                if (a is AndroidJavaRunnable run)
                {
                    Thread ui = new Thread(() => { onUiThread = true; run(); });
                    ui.Start();
                    ui.Join();
                }
            if (key == "com.unity3d.player.UnityPlayer.UnitySendMessage") sent.Add(args);
            // Unity hands what was sent to the scene on its main thread, at its next frame: here, once a call returns there.
            while (!onUiThread && sent.Count > 0)
            {
                object[] m = sent[0];
                sent.RemoveAt(0);
                GameObject go = GameObject.Find((string)m[0]);
                if (go != null) go.SendMessage((string)m[1], m[2]);
            }
            if (className == "java.lang.reflect.Array") return (T)AndroidJavaObject.Reflect(methodName, args);
            if (!Answers.ContainsKey(key) && (key == "com.games.gp.sdks.pay.Payment.Buy" || key == "com.games.gp.sdks.pay.Payment.CheckMonthValidate"))
                Unpaid((string)args[0], (string)args[args.Length - 1]);
            return Lookup<T>(key);
        }

        // The answer set for key, else the type's default (a new object standing for a Java result).
        internal static T Lookup<T>(string key)
        {
            object answer;
            if (Answers.TryGetValue(key, out answer)) return (T)answer;
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(key);
            return default(T);
        }

        // Billing has no store here: every order is refused, unless a test set another answer.
        static void Unpaid(string order, string callbackName)
        {
            string code = JsonDocument.Parse(order).RootElement.GetProperty("code").GetString();
            GameObject go = GameObject.Find(callbackName);
            if (go != null)
                go.SendMessage("OnPayFail", JsonSerializer.Serialize(new Dictionary<string, string> { { "goodsId", code }, { "message", "unpaid" } }));
        }

        // A fresh start of the app: an empty scene, no calls, no answers, no saved prefs, a phone build.
        public static void Reset()
        {
            foreach (GameObject go in GameObject.scene.ToArray()) Object.Destroy(go);
            Calls.Clear();
            Answers.Clear();
            PlayerPrefs.floats.Clear();
            Application.isEditor = false;
        }
    }
}
