// Stand-in for the Unity engine (UnityEngine): objects, components, transforms and coroutines.
// It does the engine's work plainly so that the game's scripts run; it holds none of the game's logic.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original)
        {
            return original.Clone(null, original.name + "(Clone)");
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Instantiate(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>Removes the object at the end of the frame; Destroy(null) does nothing.</summary>
        public static void Destroy(Object obj)
        {
            // Destroying a component does nothing in this stub, unlike Unity, which removes that
            // component from its object.
            if (obj is GameObject gameObject)
            {
                Engine.destroyed.Add(gameObject);
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }
        public Scene scene { get { return SceneManager.GetActiveScene(); } }

        public GameObject(string name) : this(name, true) { }

        GameObject(string name, bool withTransform)
        {
            this.name = name;
            Engine.objects.Add(this);
            if (withTransform)
            {
                transform = AddComponent<Transform>();
            }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// No OnEnable or OnDisable is sent when the flag changes, unlike Unity, which sends them
        /// to the object's scripts.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// No Awake is sent to an added script here, unlike Unity, which calls Awake as the
        /// component is added.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>Finds an active object of the loaded scene by name.</summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
        }

        /// <summary>Copies this object with its components (their fields) and children into the scene.</summary>
        internal GameObject Clone(Transform parent, string cloneName)
        {
            GameObject copy = new GameObject(cloneName, false);
            copy.tag = tag;
            copy.layer = layer;
            copy.activeSelf = activeSelf;
            foreach (Component component in components)
            {
                Component clone = component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform = (Transform)copy.components[0];
            copy.transform.SetParent(parent, false);
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone(copy.transform, child.name);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Clone()
        {
            // Every field is copied as it stands, so a field that pointed into the original object
            // still points there, whereas Unity's Instantiate redirects such references to the
            // matching parts of the copy.
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal List<Routine> routines = new List<Routine>();

        /// <summary>Runs the routine to its first yield now, and on after Update in later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Routine started = new Routine { body = routine, frame = Engine.frameCount };
            if (started.Advance())
            {
                routines.Add(started);
            }
            return new Coroutine();
        }

        internal override Component Clone()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Clone();
            copy.started = false;
            copy.routines = new List<Routine>();
            return copy;
        }
    }

    internal class Routine
    {
        internal IEnumerator body;
        internal int frame;
        float secondsLeft;

        internal bool Ready()
        {
            if (frame == Engine.frameCount)
            {
                return false;
            }
            if (body.Current is WaitForSeconds)
            {
                secondsLeft -= Time.deltaTime;
                return secondsLeft <= 0f;
            }
            return !(body.Current is WWW www) || www.isDone;
        }

        internal bool Advance()
        {
            try
            {
                if (!body.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }
            if (body.Current is WaitForSeconds wait)
            {
                secondsLeft = wait.seconds;
            }
            return true;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Vector3 position
        {
            // World position is the parent's world position plus the local one, so the parent's
            // rotation and scale are not applied, unlike Unity.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Quaternion rotation
        {
            // World rotation is the local rotation alone, unlike Unity, which combines it with the
            // parent's rotation.
            get { return localRotation; }
            set { localRotation = value; }
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public void Translate(float x, float y, float z)
        {
            localPosition = localPosition + new Vector3(x, y, z);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        internal override Component Clone()
        {
            Transform copy = (Transform)base.Clone();
            copy.children = new List<Transform>();
            copy.parentTransform = null;
            return copy;
        }
    }
}
