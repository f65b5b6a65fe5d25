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

        public virtual Context ApplicationContext { get { return this; } }

        public virtual Res.Resources Resources { get { return Res.Resources.System; } }

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            return Android.Runtime.Device.GetService(this, name);
        }
    }

    public class ContextWrapper : Context
    {
    }

    public class Intent : Java.Lang.Object
    {
        public Type ComponentType { get; private set; }
        public Dictionary<string, object> Extras { get; } = new Dictionary<string, object>();

        public Intent()
        {
        }

        public Intent(Context context, Type type)
        {
            ComponentType = type;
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
        public Orientation Orientation { get; set; } = Orientation.Landscape;
    }

    public class Resources : Java.Lang.Object
    {
        public static readonly Resources System = new Resources();

        public Configuration Configuration { get; } = new Configuration();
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
}
