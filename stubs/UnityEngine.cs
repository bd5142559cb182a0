// Plain stand-in for the Unity engine: Unity can't be had here and is not rebuilt.
// It holds only what src/ and example/ call, under Unity's own names, runs the frames and renders nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Kopiert ein GameObject mit einer Kopie jeder Komponente an die Position
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The rotation argument is ignored here, while Unity applies it to the copy.
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.components = source.components.Select(component => component.CopyTo(copy)).ToList();
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.position = position;
            copy.SetActive(source.activeSelf);
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // The object leaves the scene at once, while Unity delays destruction until after the
            // current Update loop.
            SceneManager.objects.Remove((GameObject)obj);
        }

        // Komponenten aller aktiven Objekte der Szene
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return SceneManager.objects.Where(obj => obj.activeSelf).SelectMany(obj => obj.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            this.transform = AddComponent<Transform>();
            SceneManager.objects.Add(this);
        }

        // Ein Prefab ist ein Asset außerhalb der Szene: kein Start, kein Update, kein Klick
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            SceneManager.objects.Remove(prefab);
            return prefab;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            this.activeSelf = value;
        }

        // Ruft die Methode auf jedem Skript des Objekts auf, wie Unity Start, Update und OnMouseDown aufruft
        public void SendMessage(string methodName)
        {
            // A method that no script has is skipped silently, while Unity's SendMessage by
            // default logs an error when no receiver is found.
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
            {
                script.Call(methodName);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }

        internal Component CopyTo(GameObject copy)
        {
            Component component = (Component)MemberwiseClone();
            component.gameObject = copy;
            return component;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        internal void Call(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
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
    }

    public struct Quaternion
    {
        public static Quaternion identity = new Quaternion();
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
        public Color color = new Color(1f, 1f, 1f);
        public int sortingOrder;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        // Stand-in für das Tongerät
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("(sound: " + clip.name + ")");
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static int Range(int min, int max)   //max ausgeschlossen
        {
            return random.Next(min, max);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static List<GameObject> objects = new List<GameObject>();  //Objekte der aktuellen Szene
        public static Dictionary<string, Action> buildSettings = new Dictionary<string, Action>();  //Szenen nach Namen

        public static void LoadScene(string sceneName)
        {
            if (!buildSettings.ContainsKey(sceneName))
            {
                Console.WriteLine("Scene '" + sceneName + "' is not in the build settings.");
                return;
            }
            // The scene is replaced at once, while Unity completes a LoadScene call in the next
            // frame.
            objects.Clear();
            buildSettings[sceneName]();
        }

        // Ein Frame: Start einmal vor dem ersten Update, dann Update auf den Skripten jedes aktiven Objekts
        public static void RunFrame()
        {
            MonoBehaviour[] waiting;
            while ((waiting = Object.FindObjectsOfType<MonoBehaviour>().Where(script => !script.started).ToArray()).Length > 0)
            {
                foreach (MonoBehaviour script in waiting)
                {
                    script.started = true;
                    script.Call("Start");
                }
            }
            foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>())
            {
                script.Call("Update");
            }
        }
    }
}
