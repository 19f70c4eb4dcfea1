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
        private readonly DirectoryInfo persistentData;
        private readonly Assembly stubs;
        private readonly object host;
        private bool quit;

        public IsolatedGame(string scene = "Title") : this(scene, Directory.CreateTempSubdirectory("inn"))
        {
        }

        private IsolatedGame(string scene, DirectoryInfo persistentData)
        {
            this.persistentData = persistentData;
            Environment.SetEnvironmentVariable("INN_PERSISTENT_DATA_PATH", persistentData.FullName);
            stubs = context.LoadFromAssemblyName(new AssemblyName("Stubs"));
            host = Activator.CreateInstance(context.LoadFromAssemblyName(new AssemblyName("Example")).GetType("Example.Host"));
            Call("OpenScene", scene);
            Call("Wait", (object)null);
        }

        public void Dispose()
        {
            if (!quit)
                context.Unload();
            quit = true;
            if (persistentData.Exists)
                persistentData.Delete(true);
        }

        /// <summary>Quits this game and starts it again on the same device (its PlayerPrefs kept).</summary>
        public IsolatedGame Restart()
        {
            context.Unload();
            quit = true;
            return new IsolatedGame("Title", persistentData);
        }

        public bool Tap(string name) { return (bool)Call("Tap", name); }

        public bool Type(string name, string text) { return (bool)Call("Type", name, text); }

        /// <summary>Runs that many frames (1/30 s each).</summary>
        public void Wait(int frames) { Call("Wait", (int?)frames); }

        /// <summary>The active object of that name (a GameObject of the game's context), else null.</summary>
        public dynamic Find(string name) { return Call("Find", name); }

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
