// Stand-in for the Android platform (Mono.Android): Android.OS.
using System;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }

    /// <summary>Posts work to the device's UI queue; a delayed post runs when the device's clock reaches it.</summary>
    public class Handler : Java.Lang.Object
    {
        public bool Post(Action action)
        {
            Runtime.Device.Post(action, 0);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Runtime.Device.Post(action, delayMillis);
            return true;
        }
    }

    public static class Environment
    {
        public static Java.IO.File ExternalStorageDirectory
        {
            get { return new Java.IO.File(Runtime.Device.StorageRoot); }
        }
    }
}
