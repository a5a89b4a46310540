// A stand-in for Unity: objects, components and transforms, with no more than the game's scripts
// and the start call.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool anull = a is null || a.destroyed, bnull = b is null || b.destroyed;
            return anull || bnull ? anull && bnull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original) => Instantiate(original, null, true);

        /// <summary>
        /// Clones the object with its children and components; fields of the clone that referred
        /// into the original refer to the matching part of the clone.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, map);
            foreach (Object o in map.Values)
            {
                for (System.Type t = o.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(o);
                        if (v is Object r && map.TryGetValue(r, out Object m))
                        {
                            f.SetValue(o, m);
                        }
                        else if (v is System.Array a)
                        {
                            var c = (System.Array)a.Clone();
                            for (int i = 0; a.Rank == 1 && i < c.Length; i++)
                            {
                                if (c.GetValue(i) is Object e && map.TryGetValue(e, out Object me))
                                {
                                    c.SetValue(me, i);
                                }
                            }
                            f.SetValue(o, c);
                        }
                    }
                }
            }
            if (parent is null)
            {
                copy.transform.localPosition = original.transform.position;
                copy.transform.eulerAngles = original.transform.eulerAngles;
            }
            else
            {
                copy.transform.SetParent(parent, worldPositionStays);
            }
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            // The clone keeps the original's name; Unity's Instantiate appends "(Clone)" to it.
            var g = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            g.SetActive(original.activeSelf);
            g.components.Clear();
            map[original] = g;
            foreach (Component c in original.components)
            {
                var k = (Component)c.MemberwiseClone();
                k.gameObject = g;
                k.Cloned();
                g.components.Add(k);
                map[c] = k;
            }
            g.transform = (Transform)g.components[0];
            foreach (Transform child in original.transform.children)
            {
                Transform t = Copy(child.gameObject, map).transform;
                t.parentT = g.transform;
                g.transform.children.Add(t);
            }
            return g;
        }

        /// <summary>The object goes at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // Only a GameObject is queued here, so destroying a component does nothing in this
            // stub; Unity removes that component at the end of the frame.
            if (obj is GameObject g)
            {
                Loop.destroys.Add(g);
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Component => Loop.Active<T>().ToArray();

        public static T FindObjectOfType<T>() where T : class
        {
            foreach (GameObject g in Loop.objects)
            {
                T c = g.activeInHierarchy ? g.GetComponent<T>() : null;
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform { get; internal set; }
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public GameObject gameObject => this;

        /// <summary>With RectTransform among the components, the object is a UI element.</summary>
        public GameObject(string name, params System.Type[] components)
        {
            this.name = name;
            transform = System.Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            foreach (System.Type t in components)
            {
                if (t != typeof(RectTransform))
                {
                    var c = (Component)System.Activator.CreateInstance(t);
                    c.gameObject = this;
                    this.components.Add(c);
                }
            }
            Loop.objects.Add(this);
            Loop.changed = true;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Loop.changed = true;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // The component is only added here; Unity calls Awake on a new MonoBehaviour before
            // AddComponent returns.
            var c = new T { gameObject = this };
            components.Add(c);
            Loop.changed = true;
            return c;
        }

        /// <summary>Calls the named method on every script of an active object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b && activeInHierarchy)
                {
                    Loop.Call(b, methodName, value);
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>() where T : class
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        internal virtual void Cloned() { }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Loop.invokes.Add((this, methodName, Time.time + time));

        internal override void Cloned() => started = false;
    }

    public enum Space { World, Self }

    /// <summary>Position and rotation about z follow the parent; scale is left out.</summary>
    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        Vector3 localEuler;

        public Transform parent => parentT;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => parentT is null ? localPosition : parentT.position + Turn(localPosition, parentT.eulerAngles.z);
            set => localPosition = parentT is null ? value : Turn(value - parentT.position, -parentT.eulerAngles.z);
        }

        /// <summary>Read back in 0 to 360.</summary>
        public Vector3 eulerAngles
        {
            get => parentT is null ? localEuler : new Vector3(localEuler.x, localEuler.y, Wrap(localEuler.z + parentT.eulerAngles.z));
            set => localEuler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(parentT is null ? value.z : value.z - parentT.eulerAngles.z));
        }

        public void Rotate(Vector3 axis, float angle) => localEuler = new Vector3(Wrap(localEuler.x + axis.x * angle), Wrap(localEuler.y + axis.y * angle), Wrap(localEuler.z + axis.z * angle));

        /// <summary>In self space the turn about z applies and a turn about y mirrors x.</summary>
        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self)
            {
                translation = Turn(translation, eulerAngles.z);
                translation.x *= Mathf.Cos(eulerAngles.y * Mathf.Deg2Rad);
            }
            position += translation;
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, euler = eulerAngles;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            Loop.changed = true;
            if (worldPositionStays)
            {
                position = pos;
                eulerAngles = euler;
            }
        }

        internal override void Cloned()
        {
            parentT = null;
            children = new List<Transform>();
        }

        static float Wrap(float a) => ((a % 360f) + 360f) % 360f;

        static Vector3 Turn(Vector3 v, float degrees)
        {
            float r = degrees * Mathf.Deg2Rad, c = Mathf.Cos(r), s = Mathf.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }
    }

    /// <summary>A UI element on a screen-space canvas: position is the pivot's point on screen.</summary>
    public class RectTransform : Transform
    {
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin, anchorMax, sizeDelta, anchoredPosition;

        /// <summary>Bottom-left, top-left, top-right, bottom-right.</summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            Vector3 bl = position - new Vector3(pivot.x * sizeDelta.x, pivot.y * sizeDelta.y, 0);
            corners[0] = bl;
            corners[1] = bl + new Vector3(0, sizeDelta.y, 0);
            corners[2] = bl + new Vector3(sizeDelta.x, sizeDelta.y, 0);
            corners[3] = bl + new Vector3(sizeDelta.x, 0, 0);
        }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }

    public class TooltipAttribute : System.Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class SerializeField : System.Attribute { }
}
