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
        private readonly Context context = new Context();
        private readonly DirectoryInfo persistentData = Directory.CreateTempSubdirectory("inn");
        private readonly Assembly stubs;
        private readonly object host;

        public IsolatedGame()
        {
            Environment.SetEnvironmentVariable("INN_PERSISTENT_DATA_PATH", persistentData.FullName);
            stubs = context.LoadFromAssemblyName(new AssemblyName("Stubs"));
            host = Activator.CreateInstance(context.LoadFromAssemblyName(new AssemblyName("Example")).GetType("Example.Host"));
            Call("OpenScene", "Title");
            Call("Wait", (object)null);
        }

        public void Dispose()
        {
            context.Unload();
            persistentData.Delete(true);
        }

        public bool Tap(string name) { return (bool)Call("Tap", name); }

        public bool Type(string name, string text) { return (bool)Call("Type", name, text); }

        /// <summary>Runs that many frames.</summary>
        public void Wait(int frames) { Call("Wait", (object)frames); }

        /// <summary>A swipe on the active object of that name, by (dx, dy) screen pixels.</summary>
        public bool Drag(string name, float dx, float dy) { return (bool)Call("Drag", name, dx, dy); }

        public bool QuitRequested { get { return (bool)host.GetType().GetProperty("QuitRequested").GetValue(host); } }

        /// <summary>0 once an exception has frozen the game (its log handler sets it so).</summary>
        public float TimeScale { get { return (float)stubs.GetType("UnityEngine.Time").GetProperty("timeScale").GetValue(null); } }

        /// <summary>The visible labels as "Window: Label: text".</summary>
        public List<string> Labels()
        {
            var windows = (IEnumerable<KeyValuePair<string, List<string>>>)Call("Show");
            return windows.SelectMany(w => w.Value.Select(label => w.Key + ": " + label)).ToList();
        }

        // Type names the framework resolves (as a TypeConverter attribute's) resolve in the game's context too.
        private object Call(string method, params object[] args)
        {
            using (context.EnterContextualReflection())
                return host.GetType().GetMethod(method).Invoke(host, args);
        }

        // Loads the program's own assemblies anew from the test's folder; the framework's are shared.
        private sealed class Context : AssemblyLoadContext
        {
            public Context() : base(true)
            {
            }

            protected override Assembly Load(AssemblyName name)
            {
                string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
                return File.Exists(path) ? LoadFromAssemblyPath(path) : null;
            }
        }
    }
}
