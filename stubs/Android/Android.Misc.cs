// Stand-in for the Android platform (Mono.Android): Android.Locations, .Net, .Media, .Text, .Util.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Locations
{
    public enum Accuracy
    {
        NoRequirement = 0,
        Fine = 1,
        Coarse = 2
    }

    public enum Power
    {
        NoRequirement = 0,
        Low = 1,
        Medium = 2,
        High = 3
    }

    public class Criteria : Java.Lang.Object
    {
        public Accuracy Accuracy { get; set; }
        public Power PowerRequirement { get; set; }
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider)
        {
            Provider = provider;
        }

        public string Provider { get; private set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public float Accuracy { get; set; }
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
    }

    /// <summary>The device's GPS: fixes it is told reach every listener.</summary>
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";
        public const string PassiveProvider = "passive";

        private static readonly List<ILocationListener> _ouvintes = new List<ILocationListener>();

        public static bool Ligado = true;

        public bool IsProviderEnabled(string provider)
        {
            return Ligado && (provider == GpsProvider || provider == NetworkProvider || provider == PassiveProvider);
        }

        public IList<string> GetProviders(Criteria criteria, bool enabledOnly)
        {
            return new[] { GpsProvider, NetworkProvider, PassiveProvider }.Where(p => !enabledOnly || IsProviderEnabled(p)).ToList();
        }

        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            lock (_ouvintes)
                if (!_ouvintes.Contains(listener))
                    _ouvintes.Add(listener);
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            lock (_ouvintes)
                _ouvintes.Remove(listener);
        }

        /// <summary>A fix from the device: each listener hears it on the UI queue.</summary>
        public static void Fix(double latitude, double longitude, float accuracy)
        {
            List<ILocationListener> ouvintes;
            lock (_ouvintes)
                ouvintes = _ouvintes.ToList();
            foreach (var o in ouvintes)
                Runtime.Device.Post(() => o.OnLocationChanged(new Location(GpsProvider) { Latitude = latitude, Longitude = longitude, Accuracy = accuracy }), 0);
        }
    }
}

namespace Android.Net
{
    public enum ConnectivityType
    {
        Mobile = 0,
        Wifi = 1
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public enum State
        {
            Connecting,
            Connected,
            Suspended,
            Disconnecting,
            Disconnected,
            Unknown
        }

        private readonly State _estado;

        public NetworkInfo(State estado)
        {
            _estado = estado;
        }

        public State GetState()
        {
            return _estado;
        }

        public bool IsConnected { get { return _estado == State.Connected; } }
    }

    /// <summary>The device's network: Wi-Fi on or off (the device's "net" command); no mobile data.</summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        public static bool Ligado = true;

        public NetworkInfo GetNetworkInfo(ConnectivityType type)
        {
            bool conectado = type == ConnectivityType.Wifi && Ligado;
            return new NetworkInfo(conectado ? NetworkInfo.State.Connected : NetworkInfo.State.Disconnected);
        }

        public NetworkInfo ActiveNetworkInfo
        {
            get { return Ligado ? new NetworkInfo(NetworkInfo.State.Connected) : null; }
        }
    }
}

namespace Android.Media
{
    public enum Orientation
    {
        Undefined = 0,
        Normal = 1,
        Rotate180 = 3,
        Rotate90 = 6,
        Rotate270 = 8
    }

    /// <summary>Reads the EXIF orientation tag (0x0112) of a JPEG through System.Drawing.</summary>
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";

        private readonly string _arquivo;

        public ExifInterface(string filename)
        {
            _arquivo = filename;
        }

        public int GetAttributeInt(string tag, int defaultValue)
        {
            using (var img = System.Drawing.Image.FromFile(_arquivo))
            {
                if (tag == TagOrientation && img.PropertyIdList.Contains(0x0112))
                    return BitConverter.ToUInt16(img.GetPropertyItem(0x0112).Value, 0);
            }
            return defaultValue;
        }
    }
}

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string text, int start, int before, int after)
        {
            Text = text;
            Start = start;
            BeforeCount = before;
            AfterCount = after;
        }

        public string Text { get; private set; }
        public int Start { get; private set; }
        public int BeforeCount { get; private set; }
        public int AfterCount { get; private set; }
    }
}

namespace Android.Text.Method
{
    public interface IKeyListener
    {
    }

    public class DigitsKeyListener : Java.Lang.Object, IKeyListener
    {
        public DigitsKeyListener(bool sign, bool decimalPoint)
        {
        }
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static int Info(string tag, string msg)
        {
            Console.Error.WriteLine("I/" + tag + ": " + msg);
            return 0;
        }
    }
}

namespace Android
{
    /// <summary>Framework resource ids.</summary>
    public static class Resource
    {
        public static class Drawable
        {
            public const int IcDialogInfo = 17301659;
        }

        public static class Layout
        {
            public const int SimpleSpinnerItem = 17367048;
            public const int SimpleSpinnerDropDownItem = 17367049;
        }

        public static class Style
        {
            public const int AnimationTranslucent = 16973828;
        }
    }
}
