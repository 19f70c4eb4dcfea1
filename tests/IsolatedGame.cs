using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

namespace Program.Tests
{
    /// <summary>
    /// A start of the game through the example's Host, in an assembly load context of its own: a fresh player process
    /// each time (the game keeps its state in statics), with its PlayerPrefs in a new folder.
    /// </summary>
    public sealed class IsolatedGame : IDisposable
    {
        /// <summary>
        /// Collectible, so Dispose can unload it; each game gets its own copy of every program
        /// assembly and so its own statics.
        /// </summary>
        private readonly Context context = new Context();
        private readonly DirectoryInfo persistentData;
        private readonly bool ownsPersistentData;
        private readonly Assembly stubs;
        private readonly object host;

        public IsolatedGame() : this(null, "Title")
        {
        }

        /// <summary>A next start on the same device: with the PlayerPrefs folder of an earlier start (which keeps it).</summary>
        public IsolatedGame(IsolatedGame earlier) : this(earlier, "Title")
        {
        }

        /// <summary>A start that opens that scene (Resources/Scenes/NAME.prefab) instead of the title scene.</summary>
        public IsolatedGame(string scene) : this(null, scene)
        {
        }

        private IsolatedGame(IsolatedGame earlier, string scene)
        {
            // A later start reuses the earlier folder but does not own it: only the first start
            // deletes it, so the earlier game must outlive the later one's use of it.
            persistentData = earlier != null ? earlier.persistentData : Directory.CreateTempSubdirectory("inn");
            ownsPersistentData = earlier == null;
            // An environment variable is process-wide and is set before the host exists, so two
            // games alive at once both see the last folder set.
            Environment.SetEnvironmentVariable("INN_PERSISTENT_DATA_PATH", persistentData.FullName);
            stubs = context.LoadFromAssemblyName(new AssemblyName("Stubs"));
            host = Activator.CreateInstance(context.LoadFromAssemblyName(new AssemblyName("Example")).GetType("Example.Host"));
            Call("OpenScene", scene);
            // The cast makes args a one-element array holding null; a bare null would pass no
            // arguments at all.
            Call("Wait", (object)null);
        }

        public void Dispose()
        {
            context.Unload();
            if (ownsPersistentData)
                persistentData.Delete(true);
        }

        public bool Tap(string name) { return (bool)Call("Tap", name); }

        public bool Type(string name, string text) { return (bool)Call("Type", name, text); }

        /// <summary>Runs frames until nothing has been pending for a while (as the host's wait).</summary>
        public void Wait() { Call("Wait", (object)null); }

        /// <summary>The active object of that name (a GameObject of the game's context), else null.</summary>
        public dynamic Find(string name) { return Call("Find", name); }

        /// <summary>Runs that many frames.</summary>
        public void Wait(int frames) { Call("Wait", (object)frames); }

        /// <summary>A swipe on the active object of that name, by (dx, dy) screen pixels.</summary>
        public bool Drag(string name, float dx, float dy) { return (bool)Call("Drag", name, dx, dy); }

        public bool QuitRequested { get { return (bool)host.GetType().GetProperty("QuitRequested").GetValue(host); } }

        /// <summary>0 once an exception has frozen the game (its log handler sets it so); set, the game clock runs that much faster.</summary>
        public float TimeScale
        {
            // Read through the context's Stubs, since the test's own UnityEngine.Time would be a
            // different type with its own static.
            get { return (float)stubs.GetType("UnityEngine.Time").GetProperty("timeScale").GetValue(null); }
            set { stubs.GetType("UnityEngine.Time").GetProperty("timeScale").SetValue(null, value); }
        }

        /// <summary>The sprite name of the active object of that name (its UISprite).</summary>
        public string SpriteName(string name)
        {
            object target = Call("Find", name);
            // A missing object makes Find return null, so this throws rather than returning null.
            object sprite = target.GetType().GetMethod("GetComponent", new[] { typeof(Type) }).Invoke(target, new object[] { stubs.GetType("UISprite") });
            return (string)sprite.GetType().GetProperty("spriteName").GetValue(sprite);
        }

        /// <summary>The visible labels as "Window: Label: text".</summary>
        public List<string> Labels()
        {
            // The cast works across contexts only because string, List and KeyValuePair come from
            // the shared framework; e.g. window "Inn" with label "Gold: 5" gives "Inn: Gold: 5".
            var windows = (IEnumerable<KeyValuePair<string, List<string>>>)Call("Show");
            return windows.SelectMany(w => w.Value.Select(label => w.Key + ": " + label)).ToList();
        }

        /// <summary>Adds a component of the tests' type of that name, loaded in the game's context, to a new object.</summary>
        public void AddComponent(string typeName)
        {
            // The tests' assembly is loaded again in the game's context, so the component derives
            // from the game's copy of the framework types rather than the test's.
            Type type = context.LoadFromAssemblyName(typeof(IsolatedGame).Assembly.GetName()).GetType(typeName);
            object gameObject = Activator.CreateInstance(stubs.GetType("UnityEngine.GameObject"), typeName);
            gameObject.GetType().GetMethod("AddComponent", new[] { typeof(Type) }).Invoke(gameObject, new object[] { type });
            Call("Wait", (object)null);
        }

        // Type names the framework resolves (as a TypeConverter attribute's) resolve in the game's context too.
        private object Call(string method, params object[] args)
        {
            // The scope ends when Invoke returns or throws.
            using (context.EnterContextualReflection())
                return host.GetType().GetMethod(method).Invoke(host, args);
        }

        // Loads the program's own assemblies anew from the test's folder; the framework's (and NUnit, so that a test's type
        // asserts into the running test) are shared.
        private sealed class Context : AssemblyLoadContext
        {
            public Context() : base(true)
            {
            }

            protected override Assembly Load(AssemblyName name)
            {
                string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
                // Only the simple name is matched; version and culture are ignored. Returning null
                // falls back to the default context.
                return File.Exists(path) && name.Name != "nunit.framework" ? LoadFromAssemblyPath(path) : null;
            }
        }
    }
}
