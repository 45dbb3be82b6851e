// Stand-in for the Unity engine (no engine here): components, behaviours and scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, started;

        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) owner.name = value; else base.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return owner.GetComponents(type); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return owner.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
        public bool CompareTag(string t) { return owner.CompareTag(t); }

        public void SendMessage(string methodName) { owner.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
        /// <summary>
        /// Both calls end in GameObject methods that in this stub ignore options and never log a
        /// missing receiver. In Unity, RequireReceiver logs an error when no receiver is found.
        /// </summary>
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { owner.SendMessageUpwards(methodName, value, options); }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { owner.BroadcastMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                    return;
                enabledFlag = value;
                if (owner != null && owner.activeInHierarchy && awoken && this is MonoBehaviour)
                    Messages.Send(this, value ? "OnEnable" : "OnDisable", null);
            }
        }

        public bool isActiveAndEnabled { get { return enabledFlag && owner != null && owner.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public bool useGUILayout { get; set; }

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine, null);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = Messages.Invoke(this, methodName, value, out _) as IEnumerator;
            if (routine == null)
                return null;
            var c = new Coroutine(this, routine, methodName);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var c in coroutines.Where(c => c.methodName == methodName).ToList())
                c.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in coroutines.Where(c => c.routine == routine).ToList())
                c.Stop();
        }

        public void StopCoroutine(Coroutine routine) { routine?.Stop(); }

        public void StopAllCoroutines()
        {
            foreach (var c in coroutines.ToList())
                c.Stop();
        }

        public void Invoke(string methodName, float time) { Player.ScheduleInvoke(this, methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { Player.ScheduleInvoke(this, methodName, time, repeatRate); }

        public void CancelInvoke() { Player.CancelInvoke(this, null); }

        public void CancelInvoke(string methodName) { Player.CancelInvoke(this, methodName); }

        public bool IsInvoking(string methodName) { return Player.IsInvoking(this, methodName); }
    }
}
