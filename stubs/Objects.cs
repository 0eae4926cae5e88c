// Stand-in of the Unity engine (not the engine): the scene objects and components that src/ calls.
// Every GameObject made joins Engine.objects, the scene the host looks through.
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// A copy of the original with its tag, components and children, placed at position and rotation.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original, null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            foreach (Component c in original.components.Skip(1))
            {
                // MemberwiseClone makes shallow copies, so a copied component's fields still refer
                // to the original's objects, unlike Unity, which points references inside the
                // copied hierarchy at the copy.
                copy.Add((Component)c.MemberwiseClone());
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;
        public List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        public Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            // This only sets the flag: no OnEnable or OnDisable is sent, unlike Unity's SetActive.
            activeSelf = value;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        Transform parentTransform;
        public List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            // Unity's parent setter keeps the world position, whereas this one keeps
            // localPosition, so the world position can move.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : new Quaternion(N.Quaternion.Inverse(parent.rotation.q)) * (value + -parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : new Quaternion(N.Quaternion.Inverse(parent.rotation.q)) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Turns by the Euler angles in the object's own frame.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Calls the method of that name, private ones too, once time seconds of game time have passed.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Time.time + time));
        }
    }

    public class Rigidbody : Component
    {
        public void MovePosition(Vector3 position)
        {
            // The position changes at once, unlike Unity, where MovePosition takes effect at the
            // next physics step.
            transform.position = position;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// What the physics engine hands to OnCollisionEnter: the object that was hit.
    /// </summary>
    public class Collision
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    /// <summary>
    /// Plays no sound here: it counts the one-shot clips played.
    /// </summary>
    public class AudioSource : Component
    {
        public bool mute;
        public int oneShots;

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            oneShots++;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
