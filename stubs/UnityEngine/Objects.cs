// Stand-in for the engine's object model (UnityEngine): objects, game objects, components,
// behaviours, transforms, coroutines and the serialization attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";

        public string name
        {
            get { return this is Component ? ((Component)this).gameObject.name : objectName; }
            set
            {
                if (this is Component)
                {
                    ((Component)this).gameObject.name = value;
                }
                else
                {
                    objectName = value;
                }
            }
        }

        /// <summary>A destroyed object equals null and is false, as in the engine.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

        public override bool Equals(object other) { return other == null ? destroyed : ReferenceEquals(this, other); }

        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        /// <summary>
        /// This gives the bare name. Unity's Object.ToString adds the type in parentheses after the
        /// name.
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object obj)
        {
            if (obj is GameObject)
            {
                EngineHost.DestroyGameObject((GameObject)obj);
            }
            else if (obj is Component)
            {
                EngineHost.DestroyComponent((Component)obj);
            }
            else if (!(obj is null))
            {
                // The object is marked destroyed at once. Unity waits until after the current
                // Update loop to destroy an object.
                obj.destroyed = true;
            }
        }

        /// <summary>Clones the object's game object tree; references inside the tree point at the copies.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject)
            {
                return (T)(Object)EngineHost.Clone((GameObject)(Object)original, null);
            }
            // Anything that is not a GameObject is cast to Component, so other Object types throw
            // InvalidCastException here. Unity can instantiate those types too.
            Component component = (Component)(Object)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            EngineHost.Clone(component.gameObject, map);
            return (T)map[component];
        }

        /// <summary>Components of that type on active game objects.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in EngineHost.LiveObjects())
            {
                if (go.activeInHierarchy)
                {
                    // Only components are collected, so asking for GameObject gives an empty array
                    // here. Unity's FindObjectsOfType returns the active game objects for that
                    // type.
                    foreach (Component c in go.components)
                    {
                        if (c is T && !c.destroyed)
                        {
                            found.Add((T)(Object)c);
                        }
                    }
                }
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            Transform t = new Transform();
            t.owner = this;
            components.Add(t);
            transform = t;
            EngineHost.Register(this);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                return !destroyed && active && (transform.parentTransform is null || transform.parentTransform.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (destroyed || active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
            {
                EngineHost.ActiveChanged(this, !was);
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            EngineHost.AddComponent(c);
            return c;
        }

        public bool CompareTag(string value) { return tag == value; }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T)
                {
                    found.Add((T)(object)c);
                }
            }
            return found.ToArray();
        }

        /// <summary>Depth first, on active game objects only, this one included.</summary>
        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, found, includeInactive);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children.ToArray())
            {
                Collect(child.gameObject, found, includeInactive);
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineHost.LiveObjects())
            {
                // This matches the whole name only. Unity's GameObject.Find also accepts a
                // slash-separated path through the hierarchy.
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array here, and null from
        /// FindGameObjectWithTag. Unity throws a UnityException for an undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in EngineHost.LiveObjects())
            {
                if (go.tag == tag && go.activeInHierarchy)
                {
                    found.Add(go);
                }
            }
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        /// <summary>Throws once the component is destroyed, as in the engine.</summary>
        public GameObject gameObject
        {
            get
            {
                if (destroyed)
                {
                    // Unity throws MissingReferenceException in this case, not
                    // InvalidOperationException.
                    throw new InvalidOperationException("The " + GetType().Name + " has been destroyed but is still accessed.");
                }
                return owner;
            }
        }

        /// <summary>
        /// Unlike gameObject, this property does not check destroyed. In Unity, reading transform
        /// on a destroyed component throws as well.
        /// </summary>
        public Transform transform { get { return owner.transform; } }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public bool CompareTag(string value) { return owner.tag == value; }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }

        /// <summary>Called by the engine when the component starts or stops running.</summary>
        internal virtual void EngineEnabled(bool enabled) { }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool awake;
        [NonSerialized] internal bool started;
        bool enabledField = true;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value)
                {
                    return;
                }
                enabledField = value;
                if (awake && !destroyed && gameObject.activeInHierarchy)
                {
                    EngineHost.EnabledChanged(this, value);
                }
            }
        }

        public bool isActiveAndEnabled { get { return enabledField && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Debug.Log(message); }

        public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, 0); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineHost.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke() { EngineHost.CancelInvokes(this, null); }
        public void CancelInvoke(string methodName) { EngineHost.CancelInvokes(this, methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { EngineHost.StopCoroutines(this, false, routine, null); }
        public void StopCoroutine(IEnumerator routine) { EngineHost.StopCoroutines(this, false, null, routine); }
        public void StopAllCoroutines() { EngineHost.StopCoroutines(this, true, null, null); }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        Vector3 local = Vector3.zero;
        Quaternion localRot = Quaternion.identity;
        Vector3 scale = Vector3.one;

        public Vector3 localPosition
        {
            get { return local; }
            set { local = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; }
        }

        public Vector3 localScale
        {
            get { return scale; }
            set { scale = value; }
        }

        public Vector3 position
        {
            get { return parentTransform is null ? local : parentTransform.TransformPoint(local); }
            set { local = parentTransform is null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform is null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        /// <summary>
        /// This property is read-only in this stub, but Unity's Transform.eulerAngles can also be
        /// set.
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        /// <summary>
        /// Here up and right are read-only, but Unity's Transform.up and Transform.right can also
        /// be set.
        /// </summary>
        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 lossyScale
        {
            get { return parentTransform is null ? scale : Vector3.Scale(parentTransform.lossyScale, scale); }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = Quaternion.Inverse(rotation) * (point - position);
            Vector3 s = lossyScale;
            return new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
        }

        /// <summary>Keeps the world position, rotation and scale unless told otherwise.</summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (destroyed || ReferenceEquals(newParent, parentTransform))
            {
                return;
            }
            for (Transform t = newParent; !(t is null); t = t.parentTransform)
            {
                if (ReferenceEquals(t, this))
                {
                    return;
                }
            }
            bool was = gameObject.activeInHierarchy;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            if (!(parentTransform is null))
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (!(newParent is null))
            {
                newParent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 p = newParent is null ? Vector3.one : newParent.lossyScale;
                scale = new Vector3(worldScale.x / p.x, worldScale.y / p.y, worldScale.z / p.z);
            }
            if (was != gameObject.activeInHierarchy)
            {
                EngineHost.ActiveChanged(gameObject, !was);
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;
        internal int frameYielded;
        internal bool done;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The text is dropped here. Unity's HeaderAttribute keeps it in a public header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        /// <summary>
        /// The text is dropped here. Unity's TooltipAttribute keeps it in a public tooltip field.
        /// </summary>
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        /// <summary>
        /// The height is dropped here. Unity's SpaceAttribute keeps it in a public height field.
        /// </summary>
        public SpaceAttribute(float height) { }
    }
}
