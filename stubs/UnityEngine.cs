// Stand-in for Unity and its UNet networking: the members called here, with no drawing, sound or physics.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { layer = original.layer };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component component in original.components)
            {
                // Copies only the components, shallowly, and no children; Unity clones the whole
                // hierarchy and remaps references inside it.
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        public int layer;
        public Transform transform;
        public List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            // The Transform is not added to components, so GetComponent<Transform>() gives null
            // here, unlike Unity.
            transform = new Transform { gameObject = this };
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToArray())
            {
                // Missing receivers are skipped silently; Unity logs an error by default.
                component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, value == null ? null : new[] { value });
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.GetComponentInParent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        public List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localEulerAngles;

        /// <summary>
        /// The old parent keeps this child and a null parent throws here; Unity detaches from the
        /// old parent and accepts null.
        /// </summary>
        public Transform parent { get => parentTransform; set { parentTransform = value; value.children.Add(this); } }

        public IEnumerator GetEnumerator() => children.GetEnumerator();

        public Transform Find(string name) => children.Find(c => c.name == name);
    }

    public class MonoBehaviour : Component { }
    public class Collider : Component { }
    public class Renderer : Component { public Material material = new Material(); }
    public class SpriteRenderer : Renderer { public Color color; }
    public class Rigidbody : Component { public bool isKinematic; }
    public class AudioSource : Component { public void Stop() { } }
    public class Material { public void SetFloat(string name, float value) { } }
    public class Collision { public GameObject gameObject; }
    public struct Vector3 { }
    public struct Quaternion { public static Quaternion identity; }

    public record struct Color(float r, float g, float b, float a);

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }
}

namespace UnityEngine.Networking
{
    public record struct NetworkInstanceId(uint Value);

    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isLocalPlayer;
        public NetworkInstanceId netId;
    }

    public static class NetworkServer
    {
        public static List<GameObject> spawned = new List<GameObject>();
        public static void Spawn(GameObject obj) => spawned.Add(obj);
    }
}
