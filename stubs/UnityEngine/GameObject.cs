// Stand-in for Unity's GameObject: a named node holding components; its Transform places it in the tree.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformField;
        internal bool activeSelfField = true;
        internal bool keepOnLoad;
        internal bool isAsset;
        /// <summary>
        /// The tag is a plain field, so any string is accepted. Unity rejects a tag that is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is kept as the layer. Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transformField = new Transform();
            Attach(transformField);
            EngineHost.allObjects.Add(this);
            if (components != null) foreach (var t in components) AddComponent(t);
        }

        internal GameObject(Transform t, string name)
        {
            this.name = name;
            transformField = t;
            Attach(t);
            EngineHost.allObjects.Add(this);
        }

        void Attach(Component c) { c.gameObjectField = this; components.Add(c); }

        public Transform transform => transformField;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy
        {
            get
            {
                for (var t = transformField; t != null; t = t.parentField)
                {
                    var g = t.gameObjectField;
                    if (!g.activeSelfField || g.destroyed || g.isAsset) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfField) return;
            bool wasActive = activeInHierarchy;
            activeSelfField = value;
            if (activeInHierarchy != wasActive) Lifecycle.ActivationChanged(this, !wasActive);
        }

        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            Component c;
            if (typeof(Transform).IsAssignableFrom(type))
            {
                // A RectTransform takes the place of the plain Transform, keeping its place in the tree.
                if (type.IsInstanceOfType(transformField)) return transformField;
                var t = (Transform)Activator.CreateInstance(type, true);
                transformField.MoveTo(t);
                components[components.IndexOf(transformField)] = t;
                transformField.destroyed = true;
                transformField = t;
                t.gameObjectField = this;
                return t;
            }
            c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy) Lifecycle.Awaken(c);
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component[] GetComponents(Type type) => components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();

        public Component GetComponentInChildren(Type type, bool includeInactive) => GetComponentsInChildren(type, includeInactive).FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var found = new List<Component>();
            Collect(transformField, type, includeInactive, found);
            return found.ToArray();
        }
        static void Collect(Transform t, Type type, bool includeInactive, List<Component> found)
        {
            var g = t.gameObjectField;
            if (!includeInactive && !g.activeInHierarchy) return;
            found.AddRange(g.GetComponents(type));
            foreach (var child in t.children.ToArray()) Collect(child, type, includeInactive, found);
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();

        public Component GetComponentInParent(Type type) => GetComponentsInParent(type, false).FirstOrDefault();
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
        {
            var found = new List<Component>();
            for (var t = transformField; t != null; t = t.parentField)
                if (includeInactive || t.gameObjectField.activeInHierarchy) found.AddRange(t.gameObjectField.GetComponents(type));
            return found.ToArray();
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!(activeInHierarchy && Messages.Send(this, methodName, value)) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool any = false;
            foreach (var go in Descendants(transformField)) if (go.activeInHierarchy) any |= Messages.Send(go, methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        internal static IEnumerable<GameObject> Descendants(Transform t)
        {
            yield return t.gameObjectField;
            foreach (var c in t.children.ToArray()) foreach (var g in Descendants(c)) yield return g;
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                // "/a/b" starts at a root object; "a/b" at any object named a.
                bool rooted = name.StartsWith("/");
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                foreach (var root in EngineHost.SceneObjects().Where(g => (!rooted || g.transformField.parentField == null) && g.name == first))
                {
                    var t = slash < 0 ? root.transformField : root.transformField.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObjectField.activeInHierarchy) return t.gameObjectField;
                }
                return null;
            }
            return EngineHost.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that matches nothing, defined or not, gives an empty array here, and null from
        /// FindGameObjectWithTag. Unity throws a UnityException when the tag is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => EngineHost.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }
}
