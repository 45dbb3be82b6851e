// Stand-in for the Unity engine (no engine here): the object model. Objects, their life and their lookup.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates UnityEngine.Object. A destroyed object compares equal to null and is false as a
    /// bool. Destroy is queued to Player and carried out at the end of the frame or after its
    /// delay. Instantiate copies through Cloner, and FindObjectsOfType walks the active objects
    /// that Player holds.
    /// </summary>
    public class Object
    {
        static int nextId;
        internal bool destroyed;
        string objectName;
        readonly int instanceId = ++nextId;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID() { return instanceId; }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        public override bool Equals(object other) { return other is Object o ? ReferenceEquals(this, o) : other == null && destroyed; }
        public override int GetHashCode() { return instanceId; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float delay)
        {
            if (IsNull(obj))
                return;
            if (delay > 0f)
                Player.Schedule(delay, () => Player.QueueDestroy(obj));
            else
                Player.QueueDestroy(obj);
        }

        public static void DestroyObject(Object obj) { Destroy(obj); }
        public static void DestroyObject(Object obj, float delay) { Destroy(obj, delay); }

        public static void DestroyImmediate(Object obj) { Player.DestroyNow(obj); }
        /// <summary>
        /// allowDestroyingAssets is ignored here and any object is destroyed at once; Unity refuses
        /// to destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Player.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go)
                return Cloner.Clone(go, null);
            if (original is Component c)
            {
                var copy = Cloner.Clone(c.gameObject, null);
                return copy.GetComponent(c.GetType());
            }
            return Cloner.CopyAsset(original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copy = Instantiate(original);
            var go = copy as GameObject ?? (copy as Component)?.gameObject;
            if (go != null)
            {
                go.transform.position = position;
                go.transform.rotation = rotation;
            }
            return copy;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in Player.AllObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (type.IsAssignableFrom(typeof(GameObject)))
                    found.Add(go);
                foreach (var c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed)
                        found.Add(c);
            }
            return found.ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
    }
}
