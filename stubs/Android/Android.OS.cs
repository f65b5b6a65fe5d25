// Stand-in for the Android platform (Mono.Android): Android.OS.
using System;

namespace Android.OS
{
    /// <summary>
    /// Handler queues work on Runtime.Device; Environment builds its paths under the device's
    /// StorageRoot.
    /// </summary>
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

    public interface IParcelable
    {
    }

    public interface IBinder
    {
    }

    public class Binder : Java.Lang.Object, IBinder
    {
    }

    public static class Build
    {
        /// <summary>
        /// This is a fixed value here; Android gives the device's real model name.
        /// </summary>
        public static string Model { get { return "Tablet"; } }
    }

    public static class Environment
    {
        public const string DirectoryDcim = "DCIM";
        public const string DirectoryPictures = "Pictures";

        public static Java.IO.File ExternalStorageDirectory
        {
            get { return new Java.IO.File(Runtime.Device.StorageRoot); }
        }

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            return new Java.IO.File(ExternalStorageDirectory, type);
        }
    }
}
