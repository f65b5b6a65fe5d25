// Stand-in for the Android platform (Mono.Android): the Java.Lang and Java.IO bindings the code calls.
using System;

namespace Java.Lang
{
    public interface IRunnable
    {
        void Run();
    }

    public interface ICharSequence
    {
    }

    public class Object : IDisposable
    {
        public IntPtr Handle { get; protected set; }

        /// <summary>
        /// Releases nothing, where Mono.Android's Dispose drops the Java peer's reference.
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// An int becomes an ObjectHolder here, where Mono.Android makes a Java.Lang.Integer; the
        /// explicit cast back accepts only such a holder.
        /// </summary>
        public static implicit operator Object(int value)
        {
            return new ObjectHolder(value);
        }

        public static explicit operator int(Object value)
        {
            return Convert.ToInt32(((ObjectHolder)value).Instance);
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

    /// <summary>A Java class handle for a .NET type.</summary>
    public class Class : Object
    {
        private Class(Type type)
        {
            Type = type;
        }

        public Type Type { get; private set; }

        public static Class FromType(Type type)
        {
            return new Class(type);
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

        /// <summary>
        /// A null parent throws here, where Java builds the File from name alone.
        /// </summary>
        public File(File parent, string name) : this(System.IO.Path.Combine(parent._path, name))
        {
        }

        public File(string parent, string name) : this(System.IO.Path.Combine(parent, name))
        {
        }

        /// <summary>
        /// GetFullPath also resolves . and .. segments, which Java's getAbsolutePath leaves in.
        /// </summary>
        public string AbsolutePath { get { return System.IO.Path.GetFullPath(_path); } }
        public string Path { get { return _path; } }
        public string Name { get { return System.IO.Path.GetFileName(_path); } }

        public bool Exists()
        {
            return System.IO.File.Exists(_path) || System.IO.Directory.Exists(_path);
        }

        public bool Mkdirs()
        {
            if (Exists())
                return false;
            System.IO.Directory.CreateDirectory(_path);
            return true;
        }

        public bool Delete()
        {
            if (System.IO.File.Exists(_path))
                System.IO.File.Delete(_path);
            else if (System.IO.Directory.Exists(_path) && System.IO.Directory.GetFileSystemEntries(_path).Length == 0)
                System.IO.Directory.Delete(_path);
            else
                return false;
            return true;
        }

        /// <summary>The entries of the directory, or null when it is missing.</summary>
        public File[] ListFiles()
        {
            if (!System.IO.Directory.Exists(_path))
                return null;
            return Array.ConvertAll(System.IO.Directory.GetFileSystemEntries(_path), x => new File(x));
        }

        /// <summary>Size in bytes; 0 when missing.</summary>
        public long Length()
        {
            return System.IO.File.Exists(_path) ? new System.IO.FileInfo(_path).Length : 0;
        }

        public override string ToString()
        {
            return _path;
        }
    }

    public class FileWriter : Java.Lang.Object
    {
    }

    public class StringReader : Java.Lang.Object
    {
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
    }
}
