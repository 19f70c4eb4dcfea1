// Stand-in for Unity (UnityEngine.Resources): what the game's Resources folders held, read from Resources/ beside the program.
// A prefab is Resources/<path>.prefab in its plainest form: the first line lists the root's component types; each further
// line "Child/Path: Type Type [click=Method] [inactive]" adds a child with those components, click=Method wiring its tap
// to that method of the nearest component that has it (on the child, else up to the root), inactive leaving it inactive
// (as a saved scene or prefab may);
// "Path/Field: null" leaves that field of the component at Path null (a field the game sets itself); "Path/Field: @Other/Path"
// wires it to the object at Other/Path (or its component of the field's type; a list or array field gets
// that one element, or with "@A @B ..." those elements); "Path/Field: =Value" sets that serialized
// field (a number, enum member, string or bool) of the component at Path, as the inspector did ("Path/localPosition: =X Y Z"
// places the object at Path).
// A public GameObject or Component field of those components that is still null (and not [HideInInspector]) is wired as
// the inspector would have: to a component of its type on the object or above it, else to a new child named after the
// field, holding that component (for an abstract type, only a child of that name that a line gave a concrete component);
// an empty array or list of components gets that child's children named 0, 1 ... ("Field/1: Type" makes element 1), else
// that child alone.
// "clip=Name" (on the first line or a child's) gives that object's Animation a blank clip of that name (the model's art),
// "clip=Name:Loop" one of that wrap mode (as the model's import settings made a clip loop);
// "Child/Path: prefab=Other/Prefab" puts a copy of that prefab there (a nested prefab), before any other line of the path;
// "Path/Field: asset=Other/Prefab" sets that field to the other prefab itself (or its component of the field's type), as
// a field may name a prefab asset (a list's row that the script instantiates).
// Text assets are Resources/<path>.json, .txt or .bytes. Art of any other type is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, Type> componentTypes = new Dictionary<string, Type>();
        private static readonly string[] textExtensions = { ".json", ".txt", ".bytes", ".csv", ".xml" };

        private static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            path = path.Replace('\\', '/');

            bool wantsPrefab = systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject) || typeof(Component).IsAssignableFrom(systemTypeInstance);
            if (wantsPrefab)
            {
                GameObject prefab = LoadPrefab(path);
                if (prefab != null)
                    return typeof(Component).IsAssignableFrom(systemTypeInstance) ? prefab.GetComponent(systemTypeInstance) : prefab;
            }
            if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(TextAsset))
            {
                foreach (string extension in textExtensions)
                {
                    string file = Path.Combine(Root, path + extension);
                    if (File.Exists(file))
                        return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                }
            }
            if (wantsPrefab || systemTypeInstance == typeof(TextAsset) || systemTypeInstance.IsAbstract)
                return null;

            var placeholder = (Object)Activator.CreateInstance(systemTypeInstance, true);
            placeholder.name = Path.GetFileName(path);
            return placeholder;
        }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string folder = Path.Combine(Root, path);
            if (!Directory.Exists(folder))
                return new Object[0];
            return Directory.GetFiles(folder)
                .Select(f => Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)), systemTypeInstance))
                .Where(o => o != null).Distinct().ToArray();
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest(Load(path, type)); }

        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        public static Object[] FindObjectsOfTypeAll(Type type) { return Object.FindObjectsOfType(type); }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Object.FindObjectsOfType<T>(); }

        #region Prefabs
        private static GameObject LoadPrefab(string path)
        {
            GameObject prefab;
            if (prefabs.TryGetValue(path, out prefab))
                return prefab;
            string file = Path.Combine(Root, path + ".prefab");
            if (!File.Exists(file))
                return null;

            string[] lines = File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")).ToArray();
            var root = new GameObject(Path.GetFileName(path), true);
            var built = new List<Component>();
            if (lines.Length > 0)
                foreach (string typeName in lines[0].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (typeName.StartsWith("clip="))
                        AddClip(root, typeName.Substring("clip=".Length));
                    else
                        built.Add(AddComponent(root, typeName, file));
                }

            var leftNull = new HashSet<string>();
            var links = new Dictionary<string, string>();
            var values = new Dictionary<string, string>();
            foreach (string line in lines.Skip(1))
            {
                int colon = line.IndexOf(':');
                string childPath = colon < 0 ? line : line.Substring(0, colon).Trim();
                if (colon >= 0 && line.Substring(colon + 1).Trim() == "null")
                {
                    leftNull.Add(childPath);
                    continue;
                }
                if (colon >= 0 && line.Substring(colon + 1).Trim().StartsWith("="))
                {
                    values[childPath] = line.Substring(colon + 1).Trim().Substring(1);
                    continue;
                }
                if (colon >= 0 && line.Substring(colon + 1).Trim().StartsWith("@"))
                {
                    links[childPath] = line.Substring(colon + 1).Trim().Substring(1);
                    continue;
                }
                if (colon >= 0 && line.Substring(colon + 1).Trim().StartsWith("asset="))
                {
                    links[childPath] = line.Substring(colon + 1).Trim();
                    continue;
                }
                GameObject child = FindOrCreateChild(root, childPath);
                if (colon < 0)
                    continue;
                foreach (string token in line.Substring(colon + 1).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (token == "inactive")
                    {
                        child.SetActive(false);
                    }
                    else if (token.StartsWith("prefab="))
                    {
                        child = NestPrefab(child, token.Substring("prefab=".Length));
                    }
                    else if (token.StartsWith("clip="))
                    {
                        AddClip(child, token.Substring("clip=".Length));
                    }
                    else if (token.StartsWith("click="))
                    {
                        var click = child.AddComponent<PrefabClick>();
                        click.target = root;
                        click.method = token.Substring("click=".Length);
                    }
                    else
                    {
                        built.Add(child.GetComponent(ResolveType(token, file)) ?? AddComponent(child, token, file));
                    }
                }
            }

            foreach (Component component in built)
                FillNullFields(component, leftNull, links, root);
            foreach (var value in values)
                SetValue(root, value.Key, value.Value, file);

            prefabs[path] = root;
            return root;
        }

        // Puts a copy of the other prefab's tree in the new child's place, under the child's name.
        private static GameObject NestPrefab(GameObject child, string path)
        {
            GameObject nested = LoadPrefab(path);
            if (nested == null)
                throw new InvalidOperationException("No prefab " + path + " to nest at " + child.name);
            var map = new Dictionary<Object, Object>();
            GameObject copy = nested.CloneTree(map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component)
                    Object.CopySerializedFields(pair.Key, pair.Value, map);
            copy.name = child.name;
            Transform parent = child.transform.parent;
            child.transform.SetParent(null, false);
            copy.transform.SetParent(parent, false);
            return copy;
        }

        // A blank placeholder clip of that name in the object's Animation, as the model's art held it ("Name:Loop": its wrap mode).
        private static void AddClip(GameObject go, string clip)
        {
            string[] nameAndMode = clip.Split(':');
            Animation animation = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
            animation.AddClip(new AnimationClip { name = nameAndMode[0] }, nameAndMode[0]);
            if (nameAndMode.Length > 1)
                animation[nameAndMode[0]].wrapMode = (WrapMode)Enum.Parse(typeof(WrapMode), nameAndMode[1]);
        }

        private static Component AddComponent(GameObject go, string typeName, string file)
        {
            Type type = ResolveType(typeName, file);
            return type == typeof(Transform) ? go.transform : go.GetComponent(type) ?? go.AddComponent(type);
        }

        private static GameObject FindOrCreateChild(GameObject root, string childPath)
        {
            Transform current = root.transform;
            foreach (string part in childPath.Split('/'))
            {
                Transform next = current.Find(part);
                if (next == null)
                {
                    next = new GameObject(part, true).transform;
                    next.SetParent(current, false);
                }
                current = next;
            }
            return current.gameObject;
        }

        // Fills the component's null GameObject and Component fields: with a component of that type on the object or
        // above it in the prefab (a reference back up), else with a new child named after the field.
        private static void FillNullFields(Component component, HashSet<string> leftNull, Dictionary<string, string> links, GameObject root)
        {
            foreach (var link in links.Where(l => l.Key.StartsWith(PathIn(component.gameObject, ""))))
            {
                FieldInfo linked = component.GetType().GetField(link.Key.Substring(link.Key.LastIndexOf('/') + 1));
                if (linked == null || PathIn(component.gameObject, linked.Name) != link.Key)
                    continue;
                GameObject target = link.Value.StartsWith("asset=") ? LoadPrefab(link.Value.Substring("asset=".Length)) : FindOrCreateChild(root, link.Value.Split(' ')[0]);
                if (target == null)
                    throw new InvalidOperationException("No prefab " + link.Value.Substring("asset=".Length) + " for " + link.Key);
                if (FillList(component, linked, link.Value.StartsWith("asset=") ? new List<GameObject> { target }
                        : link.Value.Split(new[] { " @" }, StringSplitOptions.None).Select(p => FindOrCreateChild(root, p)).ToList()))
                    continue;
                bool toObject = linked.FieldType == typeof(GameObject);
                linked.SetValue(component, toObject ? (object)target : linked.FieldType == typeof(Transform) ? target.transform
                    : target.GetComponent(linked.FieldType) ?? target.AddComponent(linked.FieldType));
            }
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type type = field.FieldType;
                if (field.IsDefined(typeof(HideInInspector), true))
                    continue;
                if (FillEmptyList(component, field))
                    continue;
                bool isGameObject = type == typeof(GameObject);
                if (!isGameObject && !typeof(Component).IsAssignableFrom(type) && !type.IsInterface)
                    continue;
                if (field.GetValue(component) as Object != null || leftNull.Contains(PathIn(component.gameObject, field.Name)))
                    continue;
                Component above = isGameObject || type == typeof(Transform) ? null : component.GetComponentInParent(type);
                if (above != null)
                {
                    field.SetValue(component, above);
                    continue;
                }
                if (type.IsAbstract || type.IsInterface)
                {
                    // only a child of the field's name that a line gave a component of a concrete type
                    Transform named = component.transform.Find(field.Name);
                    if (named != null && named.GetComponent(type) != null)
                        field.SetValue(component, named.GetComponent(type));
                    continue;
                }
                Transform existing = component.transform.Find(field.Name);
                GameObject child = existing != null ? existing.gameObject : FindOrCreateChild(component.gameObject, field.Name);
                object value = isGameObject ? (object)child : type == typeof(Transform) ? child.transform : (child.GetComponent(type) ?? child.AddComponent(type));
                field.SetValue(component, value);
            }
        }

        // Sets the field at "A/B/Field" (of a component on A/B) to the value written.
        private static void SetValue(GameObject root, string fieldPath, string value, string file)
        {
            int slash = fieldPath.LastIndexOf('/');
            GameObject owner = slash < 0 ? root : FindOrCreateChild(root, fieldPath.Substring(0, slash));
            string name = fieldPath.Substring(slash + 1);
            foreach (Component component in owner.GetComponents<Component>())
            {
                FieldInfo field = component.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field == null)
                {
                    // The transform's place, as the scene held it: "Path/localPosition: =x y z".
                    if (component is Transform && name == "localPosition")
                    {
                        float[] xyz = value.Split(' ').Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                        ((Transform)component).localPosition = new Vector3(xyz[0], xyz[1], xyz[2]);
                        return;
                    }
                    continue;
                }
                Type type = field.FieldType;
                field.SetValue(component, type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture));
                return;
            }
            throw new InvalidOperationException("No field " + fieldPath + " in " + file);
        }

        // The path of a field's child under the prefab's root ("A/B/Field").
        private static string PathIn(GameObject go, string fieldName)
        {
            string path = fieldName;
            for (Transform t = go.transform; t.parent != null; t = t.parent)
                path = t.name + "/" + path;
            return path;
        }

        // An empty array or list of components (or GameObjects) gets the children "0", "1" ... of the child named after the
        // field as its elements, else one element: that child.
        private static bool FillEmptyList(Component component, FieldInfo field)
        {
            Type type = field.FieldType;
            bool isList = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
            Type element = type.IsArray ? type.GetElementType() : isList ? type.GetGenericArguments()[0] : null;
            if (element == null || !(element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element) && !element.IsAbstract))
                return element != null;
            var current = field.GetValue(component) as System.Collections.ICollection;
            if (current != null && current.Count > 0)
                return true;
            GameObject child = FindOrCreateChild(component.gameObject, field.Name);
            var elements = new List<GameObject>();
            for (Transform numbered; (numbered = child.transform.Find(elements.Count.ToString())) != null; )
                elements.Add(numbered.gameObject);
            if (elements.Count == 0)
                elements.Add(child);
            return FillList(component, field, elements);
        }

        // Sets an array or list field of components (or GameObjects) to those objects' ones; false for a field of another type.
        private static bool FillList(Component component, FieldInfo field, List<GameObject> elements)
        {
            Type type = field.FieldType;
            bool isList = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
            Type element = type.IsArray ? type.GetElementType() : isList ? type.GetGenericArguments()[0] : null;
            if (element == null)
                return false;
            var values = elements.Select(e => element == typeof(GameObject) ? (object)e : element == typeof(Transform) ? e.transform : (e.GetComponent(element) ?? e.AddComponent(element))).ToList();
            if (isList)
            {
                var list = (System.Collections.IList)Activator.CreateInstance(type);
                values.ForEach(v => list.Add(v));
                field.SetValue(component, list);
            }
            else
            {
                Array array = Array.CreateInstance(element, values.Count);
                for (int i = 0; i < values.Count; ++i)
                    array.SetValue(values[i], i);
                field.SetValue(component, array);
            }
            return true;
        }

        private static Type ResolveType(string name, string file)
        {
            Type type;
            if (componentTypes.TryGetValue(name, out type))
                return type;
            // As Unity loads every script assembly at start, the program folder's assemblies are loaded for a name not found
            // yet (into this assembly's load context, whose Component the types must derive from).
            var context = System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(Resources).Assembly);
            for (int pass = 0; type == null && pass < 2; ++pass)
            {
                if (pass == 1)
                {
                    foreach (string dll in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                    {
                        try { context.LoadFromAssemblyName(AssemblyName.GetAssemblyName(dll)); }
                        catch (Exception) { }
                    }
                }
                foreach (Assembly assembly in context.Assemblies)
                {
                    Type[] types;
                    try { types = assembly.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    type = types.FirstOrDefault(t => (t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t));
                    if (type != null)
                        break;
                }
            }
            if (type == null)
                throw new InvalidOperationException("Unknown component type '" + name + "' in " + file);
            componentTypes[name] = type;
            return type;
        }
        #endregion
    }

    // A child's tap (the OnClick message), wired to the method of the nearest component that has it, on the child or up
    // to the prefab's root (target).
    internal sealed class PrefabClick : MonoBehaviour
    {
        public GameObject target;
        public string method;

        private void OnClick()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (Component c in t.GetComponents<Component>())
                    if (!(c is PrefabClick) && Messages.Invoke(c, method, null))
                        return;
                if (t.gameObject == target)
                    break;
            }
            Debug.LogError("No method " + method + " on " + target.name);
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal ResourceRequest(Object asset) { this.asset = asset; }
        public Object asset { get; private set; }
    }

    public class TextAsset : Object
    {
        private readonly byte[] data;

        public TextAsset() : this(new byte[0]) { }
        public TextAsset(string text) : this(System.Text.Encoding.UTF8.GetBytes(text)) { }
        internal TextAsset(byte[] data) { this.data = data; }

        public string text { get { return System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }
}
