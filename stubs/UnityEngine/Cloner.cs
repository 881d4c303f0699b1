// Engine internals for Object.Instantiate: copies an object tree with its components; serialized fields that
// point inside the tree are pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original is GameObject go) return CloneTree(go, parent, worldPositionStays);
            if (original is Component c)
            {
                var copy = CloneTree(c.gameObjectField, parent, worldPositionStays);
                return copy.components[c.gameObjectField.components.IndexOf(c)];
            }
            var clone = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, clone, null, original.GetType(), typeof(Object));
            clone.name = original.name + "(Clone)";
            return clone;
        }

        static GameObject CloneTree(GameObject original, Transform parent, bool worldPositionStays)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyObject(original, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from) CopyFields(from, pair.Value, map, from.GetType(), typeof(Component));
            var t = copy.transformField;
            if (parent != null)
            {
                Vector3 pos = original.transformField.position; Quaternion rot = original.transformField.rotation;
                t.parentField = parent;
                parent.children.Add(t);
                if (worldPositionStays) { t.position = pos; t.rotation = rot; }
            }
            if (copy.activeInHierarchy) Lifecycle.ActivationChanged(copy, true);
            return copy;
        }

        static GameObject CopyObject(GameObject original, Dictionary<Object, Object> map)
        {
            var ot = original.transformField;
            var t = (Transform)Activator.CreateInstance(ot.GetType(), true);
            var go = new GameObject(t, original.name) { tag = original.tag, layer = original.layer, activeSelfField = original.activeSelfField };
            t.localPosition = ot.localPosition; t.localRotation = ot.localRotation; t.localScale = ot.localScale;
            map[original] = go;
            map[ot] = t;
            foreach (var c in original.components)
            {
                if (c == ot || c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObjectField = go;
                go.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in ot.children)
            {
                var cg = CopyObject(child.gameObjectField, map);
                cg.transformField.parentField = t;
                t.children.Add(cg.transformField);
            }
            return go;
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));

        // Copies the serialized fields (public or [SerializeField]) declared below the engine base type.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map, Type type, Type stop, int depth = 0)
        {
            for (var t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f) || (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (map == null || t.Assembly == typeof(Object).Assembly)))
                        f.SetValue(to, CloneValue(f.GetValue(from), map, depth));
        }

        static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null array, list or serializable class stays null in the copy; Unity's serializer
            // gives the copy an empty one.
            if (value == null || map == null) return value;
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || depth > 7 || value is Delegate) return value;
            if (value is Array a)
            {
                var arr = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) arr.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(CloneValue(item, map, depth + 1));
                return list;
            }
            // Structs are skipped, so object references inside a serializable struct keep pointing
            // at the original tree, where Unity remaps them.
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsValueType && type.Assembly != typeof(object).Assembly)
            {
                var copy = RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, map, type, typeof(object), depth + 1);
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
                    if (!Serialized(f) && f.GetValue(copy) == null && !f.FieldType.IsValueType) f.SetValue(copy, f.GetValue(value));
                return copy;
            }
            // Other values, such as a dictionary, are shared with the original here; Unity doesn't
            // serialize them, so its copy keeps its own initial value.
            return value;
        }
    }
}
