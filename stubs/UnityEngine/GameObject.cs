// Stand-in for the Unity engine (no engine here): GameObject, its components and messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool keepOnLoad;
        internal bool isSceneObject;
        internal bool isAsset;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components)
                AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            // Every object gets a RectTransform here, where Unity gives a plain Transform to an
            // object that is not a UI element.
            components.Add(new RectTransform());
            components[0].gameObject = this;
            if (!asset)
                Player.AddRoot(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfFlag; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isAsset || !activeSelfFlag)
                    return false;
                var p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value)
                return;
            var before = Player.ActiveStates(this);
            activeSelfFlag = value;
            Player.ActiveChanged(before);
        }

        /// <summary>
        /// An undefined tag simply compares unequal here; Unity logs an error for it.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is TextMesh && !components.Any(x => x is Renderer))
                Attach(new MeshRenderer());
            if (isSceneObject)
                Filler.FillComponent(c);
            if (activeInHierarchy && !Player.Building)
                Player.Wake(c);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    return c;
            // On a scene object a missing component is added and returned here; Unity's
            // GetComponent returns null.
            if (isSceneObject && !destroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface)
                return AddComponent(type);
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component[] GetComponents(Type type)
        {
            return components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
        }

        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }

        /// <summary>On a scene object that has none in its tree, the component is added to the object itself.</summary>
        public Component GetComponentInChildren(Type type)
        {
            return GetComponentsInChildren(type, false).FirstOrDefault() ?? (isSceneObject ? GetComponent(type) : null);
        }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var found = new List<Component>();
            Collect(this, type, includeInactive, found);
            return found.ToArray();
        }

        static void Collect(GameObject go, Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            found.AddRange(go.components.Where(c => type.IsInstanceOfType(c) && !c.destroyed));
            foreach (var child in go.transform.children.ToList())
                Collect(child.gameObject, type, includeInactive, found);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public Component GetComponentInParent(Type type)
        {
            // Inactive objects are searched too; Unity's GetComponentInParent without
            // includeInactive returns only components on active objects.
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.components.FirstOrDefault(x => type.IsInstanceOfType(x) && !x.destroyed);
                if (c != null)
                    return c;
            }
            return null;
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var c in components.ToList())
                if (c is MonoBehaviour && !c.destroyed)
                    received |= Messages.Send(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored and no object requires a receiver, so a missing
            // receiver is never reported; Unity's reports it under RequireReceiver.
            for (var t = transform; t != null; t = t.parent)
                t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored here, so no error comes when nothing receives the
            // message, unlike Unity under RequireReceiver.
            foreach (var c in GetComponentsInChildren(typeof(MonoBehaviour)))
                Messages.Send(c, methodName, value);
        }

        public static GameObject Find(string name)
        {
            foreach (var go in Player.AllObjects())
                if (go.activeInHierarchy && (go.name == name || Path(go) == name.TrimStart('/')))
                    return go;
            return null;
        }

        static string Path(GameObject go)
        {
            var p = go.transform.parent;
            return p == null ? go.name : Path(p.gameObject) + "/" + go.name;
        }
    }
}
