// Engine internals: finds script methods by name through reflection (any visibility, cached per type) for
// life-cycle calls, SendMessage, Invoke and animation events.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo[] Methods(Type type, string name)
        {
            lock (cache)
            {
                if (cache.TryGetValue((type, name), out var found)) return found;
                var list = new List<MethodInfo>();
                for (var t = type; t != null && t != typeof(Component); t = t.BaseType)
                    foreach (var m in t.GetMethods(Flags))
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
                            list.Add(m);
                return cache[(type, name)] = list.ToArray();
            }
        }

        // The overload that fits the argument: one parameter taking it, else none.
        static MethodInfo Pick(MethodInfo[] methods, object arg, out bool withArg)
        {
            if (arg == null)
                foreach (var m in methods)
                    if (m.GetParameters().Length == 0) { withArg = false; return m; }
            foreach (var m in methods)
            {
                var ps = m.GetParameters();
                if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) { withArg = true; return m; }
            }
            foreach (var m in methods)
                if (m.GetParameters().Length == 0) { withArg = false; return m; }
            foreach (var m in methods)
                if (m.GetParameters()[0].ParameterType.IsValueType) { withArg = true; return m; }
            withArg = false;
            return null;
        }

        internal static bool Has(object target, string name) => Methods(target.GetType(), name).Length > 0;

        // Calls the method on one script; returns its result (null when there is no such method).
        internal static object Call(object target, string name, object arg = null)
        {
            var m = Pick(Methods(target.GetType(), name), arg, out bool withArg);
            if (m == null) return null;
            object value = arg;
            if (withArg && arg == null) value = m.GetParameters()[0].ParameterType.IsValueType ? Activator.CreateInstance(m.GetParameters()[0].ParameterType) : null;
            else if (withArg && !m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) value = Convert.ChangeType(arg, m.GetParameters()[0].ParameterType);
            try { return m.Invoke(target, withArg ? new[] { value } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        // SendMessage to every script of the object; true when one had the method.
        internal static bool Send(GameObject go, string name, object arg)
        {
            bool found = false;
            foreach (var c in go.components.ToArray())
            {
                if (c.destroyed || !(c is MonoBehaviour) || !Has(c, name)) continue;
                found = true;
                Call(c, name, arg);
            }
            return found;
        }
    }
}
