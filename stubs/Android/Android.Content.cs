// Stand-in for the Android platform (Mono.Android): Android.Content, .Res, .PM.
using System;
using System.Collections.Generic;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";
        public const string LocationService = "location";
        public const string LayoutInflaterService = "layout_inflater";

        /// <summary>
        /// Returns this same context, where Android returns the single context of the whole
        /// application, a distinct object from an activity.
        /// </summary>
        public virtual Context ApplicationContext { get { return this; } }

        public virtual Res.Resources Resources { get { return Res.Resources.System; } }

        public virtual PM.PackageManager PackageManager { get { return PM.PackageManager.Device; } }

        public virtual string PackageName { get { return Android.Runtime.Device.PackageName; } }

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            return Android.Runtime.Device.GetService(this, name);
        }

        public string GetString(int resId)
        {
            return Resources.GetString(resId);
        }
    }

    public class ContextWrapper : Context
    {
        protected ContextWrapper()
        {
        }

        public ContextWrapper(Context @base)
        {
            BaseContext = @base;
        }

        public Context BaseContext { get; private set; }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; private set; }
    }

    /// <summary>Extras are kept by key with the type they were put with; a getter of another type sees the default.</summary>
    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        public Type ComponentType { get; private set; }
        public Dictionary<string, object> Extras { get; } = new Dictionary<string, object>();

        public Intent()
        {
        }

        public Intent(Context context, Type type)
        {
            ComponentType = type;
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public string Action { get; private set; }
        public Net.Uri Data { get; private set; }
        public string Type { get; private set; }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Net.Uri data)
        {
            Data = data;
            Type = null;
            return this;
        }

        public Intent SetDataAndType(Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        private Intent Put(string name, object value)
        {
            Extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, string value) { return Put(name, value); }
        public Intent PutExtra(string name, int value) { return Put(name, value); }
        public Intent PutExtra(string name, bool value) { return Put(name, value); }
        public Intent PutExtra(string name, short value) { return Put(name, value); }
        public Intent PutExtra(string name, OS.IParcelable value) { return Put(name, value); }

        private T Get<T>(string name, T defaultValue)
        {
            object valor;
            return Extras.TryGetValue(name, out valor) && valor is T ? (T)valor : defaultValue;
        }

        public string GetStringExtra(string name) { return Get<string>(name, null); }
        public int GetIntExtra(string name, int defaultValue) { return Get(name, defaultValue); }
        public bool GetBooleanExtra(string name, bool defaultValue) { return Get(name, defaultValue); }
        public short GetShortExtra(string name, short defaultValue) { return Get(name, defaultValue); }

        public static Intent CreateChooser(Intent target, string title)
        {
            return new Intent(ActionChooser).Put(ExtraIntent, target).Put(ExtraTitle, title);
        }
    }
}

namespace Android.Content.Res
{
    public enum Orientation
    {
        Undefined = 0,
        Portrait = 1,
        Landscape = 2
    }

    public class Configuration : Java.Lang.Object
    {
        /// <summary>
        /// Always landscape until set, with no link to the device; Android reports the current
        /// orientation.
        /// </summary>
        public Orientation Orientation { get; set; } = Orientation.Landscape;
    }

    public class ColorStateList : Java.Lang.Object
    {
        internal ColorStateList(int defaultColor)
        {
            DefaultColor = defaultColor;
        }

        public int DefaultColor { get; private set; }
    }

    /// <summary>The app's values (strings, arrays, colours), looked up through the device.</summary>
    public class Resources : Java.Lang.Object
    {
        public static readonly Resources System = new Resources();

        public Configuration Configuration { get; } = new Configuration();

        public string GetString(int id)
        {
            return (string)Runtime.Device.GetValue(id);
        }

        public string[] GetStringArray(int id)
        {
            return (string[])Runtime.Device.GetValue(id);
        }

        public Graphics.Color GetColor(int id)
        {
            return new Graphics.Color((int)Runtime.Device.GetValue(id));
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1
    }

    [Flags]
    public enum ConfigChanges
    {
        KeyboardHidden = 32,
        Orientation = 128,
        ScreenLayout = 256
    }

    [Flags]
    public enum PackageInfoFlags
    {
        Configurations = 16384,
        MatchDefaultOnly = 65536
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName;
    }

    public class ResolveInfo : Java.Lang.Object
    {
    }

    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Device = new PackageManager();

        /// <summary>
        /// Both arguments are ignored: any package name gives the device's version name, where
        /// Android throws NameNotFoundException for a package that is not installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            return new PackageInfo { VersionName = Runtime.Device.VersionName };
        }

        /// <summary>The device answers every action and every activity of the app.</summary>
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
        {
            var lista = new List<ResolveInfo>();
            if (intent.Action != null || intent.ComponentType != null)
                lista.Add(new ResolveInfo());
            return lista;
        }
    }
}
