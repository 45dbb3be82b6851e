// Stand-in for the Unity engine (no engine here): messages called by name through reflection, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Delivers messages by name through reflection, standing in for SendMessage and for the typed
    /// tap command. Find collects the named methods from the runtime type up to MonoBehaviour,
    /// keeping only the most derived override, and caches them per type and name. Invoke picks the
    /// overload whose parameter accepts the argument, or else any with at most one parameter, and
    /// passes the parameter type's default when no argument is given. Call converts typed strings
    /// to the parameters, and a returned IEnumerator is started as a coroutine. Exceptions from the
    /// called method are logged, not rethrown.
    /// </summary>
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>The methods of that name on the type or its bases, the most derived first.</summary>
        internal static MethodInfo[] Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var found))
                return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                list.AddRange(t.GetMethods(Flags).Where(m => m.Name == name && !m.IsGenericMethodDefinition
                    && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition())));
            found = list.ToArray();
            cache[(type, name)] = found;
            return found;
        }

        /// <summary>SendMessage: true when the component has the method.</summary>
        internal static bool Send(Component c, string name, object arg)
        {
            if (Invoke(c, name, arg, out bool found) is IEnumerator routine && c is MonoBehaviour b)
                b.StartCoroutine(routine);
            return found;
        }

        internal static object Invoke(Component c, string name, object arg, out bool found)
        {
            var methods = Find(c.GetType(), name);
            var m = methods.FirstOrDefault(x => x.GetParameters().Length == (arg == null ? 0 : 1)
                        && (arg == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
                    ?? methods.FirstOrDefault(x => x.GetParameters().Length <= 1);
            found = m != null;
            if (m == null)
                return null;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? Default(ps[0].ParameterType) };
            return Call(c, m, args);
        }

        static object Call(Component c, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>The static methods of that name on the type.</summary>
        internal static MethodInfo[] FindStatic(Type type, string name)
        {
            return type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.Name == name).ToArray();
        }

        /// <summary>The tap command: calls the method (on the component, or a static one of the type when c is null)
        /// with the typed arguments converted to its parameters.</summary>
        internal static object Call(Component c, Type type, string name, string[] args)
        {
            var m = (c == null ? FindStatic(type, name) : Find(type, name)).OrderBy(x => Math.Abs(x.GetParameters().Length - args.Length)).FirstOrDefault();
            if (m == null)
            {
                Console.WriteLine("No method " + type.Name + "." + name);
                return null;
            }
            var ps = m.GetParameters();
            var values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                var pt = ps[i].ParameterType;
                if (i < args.Length)
                {
                    try
                    {
                        values[i] = Convert(args[i], pt);
                    }
                    catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
                    {
                        Console.WriteLine("Expected: tap Component.Method [args], " + args[i] + " is no " + pt.Name);
                        return null;
                    }
                }
                else if (typeof(Component).IsAssignableFrom(pt))
                    values[i] = new GameObject(ps[i].Name) { isSceneObject = true }.AddComponent(pt);
                else if (ps[i].HasDefaultValue)
                    values[i] = ps[i].DefaultValue;
                else
                    values[i] = Default(pt);
            }
            var result = Call(c, m, values);
            if (result is IEnumerator routine && c is MonoBehaviour b)
                return b.StartCoroutine(routine);
            return result;
        }

        internal static object Default(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

        internal static object Convert(string value, Type t)
        {
            if (t == typeof(string))
                return value;
            if (t.IsEnum)
                return Enum.Parse(t, value, true);
            if (typeof(Component).IsAssignableFrom(t))
                return new GameObject(value) { isSceneObject = true }.AddComponent(t);
            return System.Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
        }
    }
}
