// Stand-in for the Unity engine (no engine here): what a scene's or prefab's deserialisation would give the
// serialized fields that no scene file fills here, and the copy that Instantiate makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Filler
    {
        /// <summary>Entries given to a serialized array or list.</summary>
        internal const int ArrayLength = 6;
        /// <summary>
        /// Nested serializable objects and created child objects stop three levels down here;
        /// Unity's serializer nests serializable classes up to ten levels.
        /// </summary>
        const int MaxDepth = 3;
        static readonly Dictionary<Component, int> depths = new Dictionary<Component, int>();

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && !IsEngine(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        yield return f;
        }

        internal static bool IsEngine(Type t)
        {
            return t.Assembly == typeof(Object).Assembly && t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal);
        }

        internal static void FillComponent(Component c)
        {
            if (IsEngine(c.GetType()))
                return;
            depths.TryGetValue(c, out int depth);
            depths.Remove(c);
            Fill(c, c.gameObject, depth);
        }

        static void Fill(object target, GameObject owner, int depth)
        {
            foreach (var f in SerializedFields(target.GetType()))
            {
                var value = f.GetValue(target);
                if (value is Object o ? o : value != null)
                    continue;
                value = Make(f.FieldType, f.Name, owner, depth);
                if (value != null)
                    f.SetValue(target, value);
            }
        }

        static object Make(Type t, string name, GameObject owner, int depth)
        {
            if (t == typeof(string))
                return "";
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                var e = t.GetElementType();
                // Unity deserializes a serialized array or list with no saved data as empty; here
                // it gets ArrayLength entries, each reference-type entry made in turn with the
                // field name plus its index as its name.
                var array = Array.CreateInstance(e, ArrayLength);
                if (!e.IsValueType)
                    for (int i = 0; i < ArrayLength; i++)
                        array.SetValue(Make(e, name + i, owner, depth), i);
                return array;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var e = t.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(t);
                for (int i = 0; i < ArrayLength; i++)
                    list.Add(e.IsValueType ? Activator.CreateInstance(e) : Make(e, name + i, owner, depth));
                return list;
            }
            var named = Named(owner, name);
            if (named != null && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract))
                return t == typeof(GameObject) ? (object)named : named.GetComponent(t);
            if (t == typeof(GameObject))
                return depth < MaxDepth ? Child(owner, name, null, depth) : null;
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (t.IsAbstract)
                    return null;
                var root = owner.transform.root.gameObject;
                var existing = typeof(Transform).IsAssignableFrom(t) ? null
                    : owner.isAsset ? root.components.FirstOrDefault(t.IsInstanceOfType) : Player.RootComponent(t);
                if (existing != null)
                    return existing;
                return depth < MaxDepth ? Child(owner, name, t, depth).GetComponent(t) : null;
            }
            // Unity leaves an unassigned ScriptableObject field null; here each such field gets a
            // new instance.
            if (typeof(ScriptableObject).IsAssignableFrom(t) && !t.IsAbstract)
                return ScriptableObject.CreateInstance(t);
            if (typeof(Object).IsAssignableFrom(t) && !t.IsAbstract)
            {
                var asset = (Object)Activator.CreateInstance(t, true);
                asset.name = name;
                return asset;
            }
            if (t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null
                && !typeof(Delegate).IsAssignableFrom(t) && depth < MaxDepth)
            {
                var value = Activator.CreateInstance(t);
                Fill(value, owner, depth + 1);
                return value;
            }
            return null;
        }

        /// <summary>An object of the owner's prefab or tree (put there by a prefab file) named after the field.</summary>
        static GameObject Named(GameObject owner, string name)
        {
            return owner.transform.root.gameObject.GetComponentsInChildren(typeof(Transform), true).Select(c => c.gameObject)
                .FirstOrDefault(g => g != owner && g.name == name);
        }

        static GameObject Child(GameObject owner, string name, Type component, int depth)
        {
            var go = new GameObject(name, owner.isAsset) { isSceneObject = true };
            go.transform.SetParent(owner.transform, false);
            if (component != null)
            {
                var c = (Component)Activator.CreateInstance(component, true);
                depths[c] = depth + 1;
                go.Attach(c);
            }
            return go;
        }
    }

    internal static class Cloner
    {
        /// <summary>Instantiate: a copy of the tree, its components' serialized fields copied, references into the tree pointed at the copies.</summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            bool building = Player.Building;
            Player.Building = true;
            GameObject copy;
            try
            {
                copy = CopyTree(original, parent, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform))
                        CopyFields(from, pair.Value, map);
            }
            finally
            {
                Player.Building = building;
            }
            if (!building)
                foreach (var c in copy.GetComponentsInChildren(typeof(Component), true))
                    Player.Wake(c);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            // With a parent given, the root copy keeps the original name here; Unity's Instantiate
            // appends (Clone) in that case too.
            var go = new GameObject(parent == null ? original.name + "(Clone)" : original.name, false)
            {
                isSceneObject = original.isSceneObject, tag = original.tag, layer = original.layer, activeSelfFlag = original.activeSelfFlag
            };
            map[original] = go;
            var t = (RectTransform)go.transform;
            var from = (RectTransform)original.transform;
            t.localPosition = from.localPosition;
            t.localScale = from.localScale;
            t.localRotation = from.localRotation;
            t.sizeDelta = from.sizeDelta;
            map[from] = t;
            if (parent != null)
                t.SetParent(parent, false);
            foreach (var c in original.components.Skip(1).Where(c => !c.destroyed))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                if (c is Behaviour b)
                    ((Behaviour)copy).enabledFlag = b.enabledFlag;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in original.transform.children.ToList())
                CopyTree(child.gameObject, t, map);
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            var type = from.GetType();
            IEnumerable<FieldInfo> fields = type.Assembly == typeof(Object).Assembly
                ? AllFields(type)
                : Filler.SerializedFields(type);
            foreach (var f in fields)
                f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (var t = type; t != typeof(Component) && t != typeof(Behaviour) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly)
                        yield return f;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _:
                    return value;
                case Array a:
                    var array = (Array)a.Clone();
                    for (int i = 0; i < array.Length; i++)
                        array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList l when value.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in l)
                        list.Add(CopyValue(item, map));
                    return list;
            }
            var type = value.GetType();
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var copy = Activator.CreateInstance(type);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        internal static Object CopyAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            foreach (var f in AllFields(original.GetType()))
                f.SetValue(copy, f.GetValue(original));
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }
}
