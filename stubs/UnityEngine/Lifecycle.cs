// Engine internals: the script life cycle (Awake, OnEnable, OnDisable, OnDestroy) on activation, enabling and destruction.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        internal static void Invoke(Behaviour b, string name, object arg = null)
        {
            if (Messages.Has(b, name)) Messages.Call(b, name, arg);
        }

        // A component just added to an active object, or an object that became active: Awake, then OnEnable.
        internal static void Awaken(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Invoke(b, "Awake");
            }
            if (b.enabled && !b.onEnableCalled && !b.destroyed && b.gameObjectField.activeInHierarchy)
            {
                b.onEnableCalled = true;
                Invoke(b, "OnEnable");
            }
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.onEnableCalled) return;
            b.onEnableCalled = false;
            Invoke(b, "OnDisable");
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (value) Awaken(b);
            else Disable(b);
        }

        // The object's activeInHierarchy changed: wake or disable the subtree where it now differs.
        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            var all = GameObject.Descendants(go.transformField).Where(g => g == go || g.activeSelfField).ToList();
            foreach (var g in all)
                foreach (var c in g.components.ToArray())
                {
                    if (!(c is Behaviour b)) continue;
                    if (nowActive) { if (g.activeInHierarchy) Awaken(b); }
                    else
                    {
                        Disable(b);
                        if (b is MonoBehaviour m) Coroutines.Stop(m, r => true);
                    }
                }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transformField.children.ToArray()) DestroyNow(child.gameObjectField);
                foreach (var c in go.components.ToArray()) DestroyComponent(c);
                go.transformField.parentField?.children.Remove(go.transformField);
                go.transformField.parentField = null;
                go.destroyed = true;
                EngineHost.allObjects.Remove(go);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform here destroys its whole GameObject, whereas Unity refuses
                // to destroy a Transform component and logs an error.
                if (c is Transform) { DestroyNow(c.gameObjectField); return; }
                DestroyComponent(c);
                c.gameObjectField.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b)
            {
                Disable(b);
                if (b is MonoBehaviour m) { Coroutines.Stop(m, r => true); Coroutines.CancelInvoke(m, null); }
                if (b.awoken) Invoke(b, "OnDestroy");
            }
            c.destroyed = true;
        }
    }
}
