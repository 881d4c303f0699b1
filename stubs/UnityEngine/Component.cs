// Stand-in for Unity's Component, Behaviour and MonoBehaviour: scripts on a GameObject, run by EngineHost's frame loop.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectField;
        public GameObject gameObject => gameObjectField;
        public Transform transform => gameObjectField?.transformField;
        public override string name { get => gameObjectField != null ? gameObjectField.name : base.name; set => gameObjectField.name = value; }
        /// <summary>
        /// An undefined tag just gives false here; Unity reports an error for it.
        /// </summary>
        public bool CompareTag(string t) => gameObjectField.tag == t;

        public Component GetComponent(Type type) => gameObjectField.GetComponent(type);
        public T GetComponent<T>() => gameObjectField.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObjectField.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObjectField.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObjectField.GetComponentInParent<T>();

        public void SendMessage(string methodName) => gameObjectField.SendMessage(methodName);
        public void BroadcastMessage(string methodName) => gameObjectField.BroadcastMessage(methodName);
        public void BroadcastMessage(string methodName, object parameter) => gameObjectField.BroadcastMessage(methodName, parameter);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => gameObjectField.BroadcastMessage(methodName, options);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => gameObjectField.BroadcastMessage(methodName, parameter, options);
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
        public void StopAllCoroutines() => Coroutines.Stop(this, c => true);

        public void Invoke(string methodName, float time) => Coroutines.AddInvoke(this, methodName, time, -1);
        public void CancelInvoke(string methodName) => Coroutines.CancelInvoke(this, methodName);

        public static void print(object message) => Debug.Log(message);
    }
}
