// Stand-in for the Android platform (Mono.Android): the Java.Lang and Java.IO bindings the code calls.
using System;

namespace Java.Lang
{
    public interface IRunnable
    {
        void Run();
    }

    public class Object : IDisposable
    {
        public IntPtr Handle { get; protected set; }

        public virtual void Dispose()
        {
        }
    }

    /// <summary>Wraps a managed value handed to an adapter or a view tag; ToString shows the value.</summary>
    public class ObjectHolder : Object
    {
        public object Instance { get; private set; }

        public ObjectHolder(object instance)
        {
            Instance = instance;
        }

        public override string ToString()
        {
            return Instance == null ? "" : Instance.ToString();
        }

        public static Object Wrap(object valor)
        {
            return valor == null ? null : valor as Object ?? new ObjectHolder(valor);
        }
    }

    public class Runnable : Object, IRunnable
    {
        private readonly Action _action;

        public Runnable(Action action)
        {
            _action = action;
        }

        public void Run()
        {
            _action();
        }
    }
}

namespace Java.IO
{
    /// <summary>A path on the device's storage, over System.IO.</summary>
    public class File : Java.Lang.Object
    {
        private readonly string _path;

        public File(string path)
        {
            _path = path;
        }

        public File(File parent, string name) : this(System.IO.Path.Combine(parent._path, name))
        {
        }

        public File(string parent, string name) : this(System.IO.Path.Combine(parent, name))
        {
        }

        public string AbsolutePath { get { return System.IO.Path.GetFullPath(_path); } }
        public string Path { get { return _path; } }
        public string Name { get { return System.IO.Path.GetFileName(_path); } }

        public bool Exists()
        {
            return System.IO.File.Exists(_path) || System.IO.Directory.Exists(_path);
        }

        public override string ToString()
        {
            return _path;
        }
    }
}
