// Stand-in for Unity (UnityEngine.GameObject): a node of the scene with its components, its active state,
// and the messages Unity sends as objects wake, become active or inactive.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Every GameObject of the scene (not the prefab assets that Resources.Load builds).
        private static readonly List<GameObject> sceneObjects = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool dontDestroyOnLoad;
        private bool active = true;
        private Transform transformComponent;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type type in components)
                AddComponent(type);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            transformComponent = (Transform)AddComponent(typeof(Transform));
            if (!asset)
                sceneObjects.Add(this);
        }

        internal static List<GameObject> SceneObjects() { return sceneObjects.ToList(); }

        public Transform transform { get { return transformComponent; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        /// <summary>
        /// Any string is taken as a tag here, while Unity throws when the tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool isStatic { get; set; }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transformComponent == null || transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool wasActive = activeInHierarchy;
            active = value;
            if (!isAsset && wasActive != activeInHierarchy)
                ActiveInHierarchyChanged(this, activeInHierarchy);
        }

        // Sends the messages of becoming active or inactive to the hierarchy under go, which has just changed.
        internal static void ActiveInHierarchyChanged(GameObject go, bool nowActive)
        {
            foreach (Component c in go.components.ToList())
            {
                if (nowActive)
                    c.OnBecameActive();
                else
                    c.OnBecameInactive();
            }
            foreach (Transform child in go.transform.Children().ToList())
                if (child.gameObject.activeSelf)
                    ActiveInHierarchyChanged(child.gameObject, nowActive);
        }

        #region Components
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                    if (required != null && GetComponent(required) == null)
                        AddComponent(required);

            var component = (Component)Activator.CreateInstance(componentType, true);
            SetSerializedDefaults(component, 0);
            component.AttachTo(this);
            components.Add(component);
            if (!isAsset && activeInHierarchy)
                component.OnBecameActive();
            return component;
        }

        // As Unity's serialization does, a serialized field left null is an empty array, list or string, or a new
        // instance of a [Serializable] class.
        internal static void SetSerializedDefaults(object target, int depth)
        {
            // Nesting stops after depth 3, a fourth level, here, while Unity's serialization goes
            // down to a depth of 10.
            if (depth > 3)
                return;
            for (Type type = target.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsStatic || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false)) || field.IsDefined(typeof(NonSerializedAttribute), false))
                        continue;
                    if (field.GetValue(target) != null)
                        continue;
                    Type t = field.FieldType;
                    if (t == typeof(string))
                        field.SetValue(target, "");
                    else if (t.IsArray && t.GetArrayRank() == 1)
                        field.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                        field.SetValue(target, Activator.CreateInstance(t));
                    else if (t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
                    {
                        object value = Activator.CreateInstance(t);
                        SetSerializedDefaults(value, depth + 1);
                        field.SetValue(target, value);
                    }
                }
            }
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }

        public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }

        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }

        public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

        public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { result.AddRange(GetComponentsInChildren<T>(includeInactive)); }

        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var found = new List<Component>();
            CollectInChildren(type, includeInactive, found);
            return found.ToArray();
        }

        private void CollectInChildren(Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !activeInHierarchy && !isAsset)
                return;
            if (!includeInactive && !activeSelf)
                return;
            found.AddRange(GetComponents(type));
            foreach (Transform child in transform.Children())
                child.gameObject.CollectInChildren(type, includeInactive, found);
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

        /// <summary>
        /// Looks through inactive objects too, while Unity's version by default returns only
        /// components on active objects.
        /// </summary>
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Component c = t.gameObject.GetComponent(type);
                if (c != null)
                    return c;
            }
            return null;
        }

        /// <summary>
        /// includeInactive is ignored, and inactive objects are searched as well, while Unity
        /// leaves them out when it is false.
        /// </summary>
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (Transform t = transform; t != null; t = t.parent)
                found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }
        #endregion

        #region Messages
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToList())
                if (c is MonoBehaviour && !c.destroyed)
                    received |= Messages.Invoke(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // options is ignored and each object gets DontRequireReceiver, so nothing is logged
            // when no object receives the message, while Unity logs an error under
            // RequireReceiver.
            for (Transform t = transform; t != null; t = t.parent)
                t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            // options is ignored here too, so no error is logged when nothing receives the
            // message, unlike Unity under RequireReceiver.
            SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            foreach (Transform child in transform.Children().ToList())
                if (child.gameObject.activeSelf)
                    child.gameObject.BroadcastMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
        }
        #endregion

        #region Find
        public static GameObject Find(string name)
        {
            foreach (GameObject go in sceneObjects.ToList())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (name.Contains("/") ? go.transform.PathMatches(name) : go.name == name)
                    return go;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

        /// <summary>
        /// A tag not defined in the project gives an empty array here, while Unity throws for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return sceneObjects.Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
        }
        #endregion

        #region Clone and destroy
        // Builds a detached copy of this hierarchy (components created, fields not yet copied); map gets each original and its copy.
        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var clone = new GameObject(name, true);
            clone.layer = layer;
            clone.tag = tag;
            clone.active = active;
            map[this] = clone;
            map[transform] = clone.transform;
            clone.transform.CopyLocal(transform);
            foreach (Component c in components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.AttachTo(clone);
                clone.components.Add(copy);
                if (c is Behaviour)
                    ((Behaviour)copy).SetEnabledSilently(((Behaviour)c).enabled);
                map[c] = copy;
            }
            foreach (Transform child in transform.Children())
                child.gameObject.CloneTree(map).transform.SetParent(clone.transform, false);
            return clone;
        }

        // Brings a detached hierarchy into the scene; its components wake as Unity wakes them.
        internal void AttachToScene()
        {
            foreach (GameObject go in transform.SelfAndDescendants().Select(t => t.gameObject).ToList())
            {
                go.isAsset = false;
                sceneObjects.Add(go);
            }
            if (activeInHierarchy)
                ActiveInHierarchyChanged(this, true);
        }

        internal override void DestroyNow()
        {
            if (destroyed)
                return;
            if (!isAsset && activeInHierarchy)
            {
                active = false;
                ActiveInHierarchyChanged(this, false);
            }
            foreach (Transform child in transform.Children().ToList())
                child.gameObject.DestroyNow();
            foreach (Component c in components.ToList())
                c.DestroyNow();
            if (transform.parent != null)
                transform.SetParent(null, false);
            sceneObjects.Remove(this);
            base.DestroyNow();
        }

        internal void RemoveComponent(Component c)
        {
            components.Remove(c);
        }
        #endregion
    }
}
