// Stand-in for Unity: how the engine finds and calls a script's message methods (Awake, Update, OnClick ...) by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        internal static string Path(Transform t)
        {
            return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
        }

        private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

        private static MethodInfo[] Find(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            MethodInfo[] methods;
            if (!cache.TryGetValue(key, out methods))
            {
                var found = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length <= 1 && !found.Exists(f => f.GetBaseDefinition() == m.GetBaseDefinition()))
                            found.Add(m);
                methods = found.ToArray();
                cache[key] = methods;
            }
            return methods;
        }

        public static bool Has(object target, string name) { return Find(target.GetType(), name).Length > 0; }

        // Calls the message method; a method with one parameter gets value. Returns whether the target has it.
        public static bool Invoke(object target, string name, object value)
        {
            MethodInfo[] methods = Find(target.GetType(), name);
            if (methods.Length == 0)
                return false;
            // A message method that is a coroutine (IEnumerator Start ...) runs as one.
            var routine = Call(target, methods, value) as System.Collections.IEnumerator;
            if (routine != null && target is MonoBehaviour)
                ((MonoBehaviour)target).StartCoroutine(routine);
            return true;
        }

        public static object Call(object target, string name, object value)
        {
            MethodInfo[] methods = Find(target.GetType(), name);
            return methods.Length == 0 ? null : Call(target, methods, value);
        }

        private static object Call(object target, MethodInfo[] methods, object value)
        {
            MethodInfo method = Array.Find(methods, m => m.GetParameters().Length == (value == null ? 0 : 1)) ?? methods[0];
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = parameters.Length == 0 ? null : new[] { value ?? (parameters[0].ParameterType.IsValueType ? Activator.CreateInstance(parameters[0].ParameterType) : null) };
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                var component = target as Component;
                if (component != null && component.gameObject != null)
                    Console.WriteLine("In " + Path(component.transform) + " (" + target.GetType().Name + "." + methods[0].Name + "):");
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }
}
