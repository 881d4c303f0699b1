// Stand-in for Unity's Component, Behaviour and MonoBehaviour: scripts on a GameObject, run by EngineHost's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectField;
        public GameObject gameObject => gameObjectField;
        public Transform transform => gameObjectField?.transformField;
        public override string name { get => gameObjectField != null ? gameObjectField.name : base.name; set => gameObjectField.name = value; }
        public string tag { get => gameObjectField.tag; set => gameObjectField.tag = value; }
        public bool CompareTag(string t) => gameObjectField.tag == t;

        public Component GetComponent(Type type) => gameObjectField.GetComponent(type);
        public T GetComponent<T>() => gameObjectField.GetComponent<T>();
        public Component GetComponent(string type) => gameObjectField.GetComponent(type);
        public Component[] GetComponents(Type type) => gameObjectField.GetComponents(type);
        public T[] GetComponents<T>() => gameObjectField.GetComponents<T>();
        public void GetComponents<T>(List<T> results) => gameObjectField.GetComponents(results);
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => gameObjectField.GetComponentInChildren(type, includeInactive);
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObjectField.GetComponentInChildren<T>(includeInactive);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => gameObjectField.GetComponentsInChildren(type, includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObjectField.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => gameObjectField.GetComponentsInChildren(includeInactive, results);
        public Component GetComponentInParent(Type type) => gameObjectField.GetComponentInParent(type);
        public T GetComponentInParent<T>() => gameObjectField.GetComponentInParent<T>();
        public Component[] GetComponentsInParent(Type type, bool includeInactive = false) => gameObjectField.GetComponentsInParent(type, includeInactive);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => gameObjectField.GetComponentsInParent<T>(includeInactive);

        public void SendMessage(string methodName) => gameObjectField.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObjectField.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => gameObjectField.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObjectField.SendMessage(methodName, value, options);
        public void BroadcastMessage(string methodName) => gameObjectField.BroadcastMessage(methodName);
        public void BroadcastMessage(string methodName, object parameter) => gameObjectField.BroadcastMessage(methodName, parameter);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => gameObjectField.BroadcastMessage(methodName, options);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => gameObjectField.BroadcastMessage(methodName, parameter, options);
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => gameObjectField.SendMessageUpwards(methodName, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObjectField.SendMessageUpwards(methodName, value, options);
    }

    public class Behaviour : Component
    {
        bool enabledField = true;
        [NonSerialized] internal bool awoken, started, onEnableCalled;

        public bool enabled
        {
            get => enabledField;
            set
            {
                if (value == enabledField) return;
                enabledField = value;
                if (awoken && gameObjectField != null && gameObjectField.activeInHierarchy) Lifecycle.SetEnabled(this, value);
            }
        }
        public bool isActiveAndEnabled => enabledField && gameObjectField != null && gameObjectField.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = (IEnumerator)Messages.Call(this, methodName, value);
            return routine == null ? null : Coroutines.Start(this, routine, methodName);
        }
        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, c => c.routine == routine);
        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, c => c == routine);
        public void StopCoroutine(string methodName) => Coroutines.Stop(this, c => c.methodName == methodName);
        public void StopAllCoroutines() => Coroutines.Stop(this, c => true);

        public void Invoke(string methodName, float time) => Coroutines.AddInvoke(this, methodName, time, -1);
        public void CancelInvoke() => Coroutines.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Coroutines.CancelInvoke(this, methodName);
        public bool IsInvoking() => Coroutines.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => Coroutines.IsInvoking(this, methodName);

        public static void print(object message) => Debug.Log(message);
    }
}
