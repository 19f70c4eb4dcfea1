// Stand-in for Unity (UnityEngine.Object): the base of every engine object, with Unity's "destroyed equals null" rule,
// Instantiate (a deep copy of a GameObject and its components' serialized fields) and Destroy at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int nextInstanceID = 1;
        private readonly int instanceID = nextInstanceID++;
        private string objectName = string.Empty;

        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return instanceID; }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }
        public override int GetHashCode() { return instanceID; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        #region Destroy
        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null))
                return;
            PlayerLoop.ScheduleDestroy(obj, t);
        }

        // Unity's older name for Destroy.
        public static void DestroyObject(Object obj) { Destroy(obj, 0f); }

        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

        /// <summary>
        /// The allowDestroyingAssets flag is ignored here, so any object is destroyed; Unity
        /// refuses to destroy an asset unless that flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!ReferenceEquals(obj, null))
                obj.DestroyNow();
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }

        /// <summary>
        /// A child object or its component marks its root here; Unity keeps only root objects
        /// across loads and logs a warning for any other.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            if (go != null)
                go.transform.root.gameObject.dontDestroyOnLoad = true;
        }
        #endregion

        #region Find
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in GameObject.SceneObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c).enabled))
                        found.Add(c);
            }
            return found.ToArray();
        }
        #endregion

        #region Instantiate
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static Object Instantiate(Object original) { return Instantiate(original, null, false); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object clone = Instantiate(original, null, false);
            Transform t = clone is GameObject ? ((GameObject)clone).transform : clone is Component ? ((Component)clone).transform : null;
            if (t != null)
            {
                t.position = position;
                t.rotation = rotation;
            }
            return clone;
        }

        public static Object Instantiate(Object original, Transform parent) { return Instantiate(original, parent, false); }

        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");

            GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (source == null)
                return original.CloneAsset();

            var map = new Dictionary<Object, Object>();
            GameObject clone = source.CloneTree(map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component)
                    CopySerializedFields(pair.Key, pair.Value, map);

            if (parent != null)
                clone.transform.SetParent(parent, worldPositionStays);
            clone.AttachToScene();

            return original is Component ? map[original] : clone;
        }

        // A plain asset (texture, clip, ...) is copied member by member.
        internal virtual Object CloneAsset()
        {
            // MemberwiseClone also copies the instanceID field, so the clone reports the same
            // GetInstanceID and hash code as its original; in Unity every copy gets a new ID.
            var clone = (Object)MemberwiseClone();
            return clone;
        }

        // Unity copies the serialized fields: public ones and those marked [SerializeField].
        internal static void CopySerializedFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type type = source.GetType(); type != null && type != typeof(Component) && type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(field))
                        continue;
                    object value;
                    if (TryCopyValue(field.GetValue(source), field.FieldType, map, out value))
                        field.SetValue(target, value);
                }
            }
        }

        private static bool IsSerialized(FieldInfo field)
        {
            if (field.IsStatic || field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false))
                return false;
            if (field.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false))
                return false;
            return field.IsPublic || field.IsDefined(typeof(SerializeField), false);
        }

        private static bool TryCopyValue(object value, Type type, Dictionary<Object, Object> map, out object copy)
        {
            copy = value;
            if (value == null || type.IsPrimitive || type.IsEnum || value is string)
                return true;
            if (typeof(Object).IsAssignableFrom(type) || value is Object)
            {
                Object mapped;
                copy = value is Object && map.TryGetValue((Object)value, out mapped) ? mapped : value;
                return true;
            }
            if (typeof(Delegate).IsAssignableFrom(type))
                return false;
            if (type.IsArray)
            {
                var array = (Array)value;
                var newArray = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; ++i)
                {
                    object element;
                    if (TryCopyValue(array.GetValue(i), type.GetElementType(), map, out element))
                        newArray.SetValue(element, i);
                }
                copy = newArray;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type elementType = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    object element;
                    TryCopyValue(item, elementType, map, out element);
                    list.Add(element);
                }
                copy = list;
                return true;
            }
            if (type.IsValueType)
                return true;
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object newObject = Activator.CreateInstance(type);
                CopySerializedFields(value, newObject, map);
                copy = newObject;
                return true;
            }
            return false;
        }
        #endregion
    }
}
