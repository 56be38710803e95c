// Plain stand-in for Unity's engine object types (Object, GameObject, components, assets); no renderer.
// AndroidJavaObject/AndroidJavaClass stand in for the Android activity: it has no billing service and
// answers every purchase send "ERR" through the game object's messgae, as the activity does.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name = "";
    }

    public class GameObject : Object
    {
        public GameObject(string name) { this.name = name; scene.Add(this); }

        // Every object made; Find returns the newest of that name.
        static System.Collections.Generic.List<GameObject> scene = new System.Collections.Generic.List<GameObject>();
        public static GameObject Find(string name) { return scene.FindLast(g => g.name == name); }

        // Calls the method of that name, private or not, on each MonoBehaviour of the object.
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
                b.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, new[] { value });
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        System.Collections.Generic.List<Component> components = new System.Collections.Generic.List<Component>();
        public T[] GetComponents<T>() { return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OfType<T>(components)); }

        public Component AddComponent(string className)
        {
            return AddComponent(Type.GetType("UnityEngine." + className));
        }
    }

    public class Component : Object
    {
        GameObject go;
        public GameObject gameObject { get { return go ?? (go = new GameObject(GetType().Name)); } set { go = value; } }
        public Transform transform = new Transform();
        public Camera camera = new Camera();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class Transform
    {
        public Vector3 position;
    }

    public class Camera : Object
    {
        public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
    }

    public class Material : Object { }

    public class Font : Object { }

    public class TextAsset : Object
    {
        public byte[] bytes;
    }

    public class AudioClip : Object { }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Only the PNG header is read: the size follows the image, pixels are not kept.
        public bool LoadImage(byte[] data)
        {
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
                return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    // UnityPlayer.currentActivity is the activity; its only method here is "send" (an SMS purchase),
    // answered at once "ERR" as UnitySendMessage("GameMain", "messgae", "ERR"): a purchase ends unpaid.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public T GetStatic<T>(string fieldName) { return (T)(object)new AndroidJavaObject(fieldName); }
        public void Call(string methodName, params object[] args)
        {
            if (methodName != "send")
                throw new Exception("JNI: no method " + methodName);
            GameObject.Find("GameMain")?.SendMessage("messgae", "ERR");
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
