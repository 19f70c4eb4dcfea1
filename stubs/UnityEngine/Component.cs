// Stand-in for Unity (UnityEngine.Component and Behaviour): a part of a GameObject, and the life messages
// (Awake, OnEnable, OnDisable, OnDestroy) Unity sends to it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject owner;
        internal bool awoken;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }

        public override string name
        {
            get { return owner != null ? owner.name : base.name; }
            set { if (owner != null) owner.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        internal void AttachTo(GameObject go) { owner = go; }

        public bool CompareTag(string tag) { return owner.CompareTag(tag); }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public Component GetComponent(string type) { return owner.GetComponent(type); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return owner.GetComponents(type); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { owner.GetComponentsInChildren(includeInactive, result); }
        public Component[] GetComponentsInChildren(Type type) { return owner.GetComponentsInChildren(type); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return owner.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
        public Component GetComponentInParent(Type type) { return owner.GetComponentInParent(type); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return owner.GetComponentsInParent<T>(includeInactive); }

        public void SendMessage(string methodName) { owner.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { owner.SendMessageUpwards(methodName, value, options); }
        public void BroadcastMessage(string methodName) { owner.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object parameter) { owner.BroadcastMessage(methodName, parameter); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { owner.BroadcastMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { owner.BroadcastMessage(methodName, parameter, options); }

        // The GameObject became active in the hierarchy (or this was added to an active one).
        internal virtual void OnBecameActive()
        {
            if (!awoken)
            {
                awoken = true;
                Messages.Invoke(this, "Awake", null);
            }
        }

        internal virtual void OnBecameInactive() { }

        internal override void DestroyNow()
        {
            if (destroyed)
                return;
            if (owner != null && !owner.isAsset && owner.activeInHierarchy)
                OnBecameInactive();
            if (awoken)
                Messages.Invoke(this, "OnDestroy", null);
            PlayerLoop.Forget(this);
            base.DestroyNow();
            if (owner != null && !(this is Transform))
                owner.RemoveComponent(this);
        }
    }

    public class Behaviour : Component
    {
        private bool enabledState = true;

        public bool enabled
        {
            get { return enabledState; }
            set
            {
                if (enabledState == value)
                    return;
                enabledState = value;
                if (gameObject != null && !gameObject.isAsset && gameObject.activeInHierarchy && awoken)
                {
                    if (value)
                        Enabled();
                    else
                        Disabled();
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledState && gameObject.activeInHierarchy; }
        }

        internal void SetEnabledSilently(bool value) { enabledState = value; }

        internal override void OnBecameActive()
        {
            base.OnBecameActive();
            if (enabledState && !destroyed && gameObject.activeInHierarchy)
                Enabled();
        }

        internal override void OnBecameInactive()
        {
            if (enabledState)
                Disabled();
        }

        internal virtual void Enabled()
        {
            PlayerLoop.Register(this);
            Messages.Invoke(this, "OnEnable", null);
        }

        internal virtual void Disabled()
        {
            Messages.Invoke(this, "OnDisable", null);
        }
    }
}
