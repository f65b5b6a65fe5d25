// Stand-in for the Android platform (Mono.Android): Android.Locations, .Net, .Media, .Text, .Util, and the
// namespaces the code only imports (Android.Preferences, .Telephony, .Hardware.Camera2).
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

    public enum Availability
    {
        OutOfService = 0,
        TemporarilyUnavailable = 1,
        Available = 2
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Android.OS.Bundle extras);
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

        /// <summary>
        /// The criteria are ignored: the list always holds the three providers, filtered only by
        /// the shared switch when enabledOnly is set.
        /// </summary>
        public IList<string> GetProviders(Criteria criteria, bool enabledOnly)
        {
            return new[] { GpsProvider, NetworkProvider, PassiveProvider }.Where(p => !enabledOnly || IsProviderEnabled(p)).ToList();
        }

        /// <summary>
        /// Provider, minimum time and minimum distance are ignored, and listeners are held in one
        /// static list shared by every manager. On Android, updates follow the provider and its
        /// limits.
        /// </summary>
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
    /// <summary>A URI as text: http pages, file:// paths, content:// rows.</summary>
    public class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        private readonly string _texto;

        private Uri(string texto)
        {
            _texto = texto;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public static Uri FromFile(Java.IO.File file)
        {
            return new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);
        }

        public string Scheme
        {
            get { int i = _texto.IndexOf(':'); return i < 0 ? null : _texto.Substring(0, i); }
        }

        /// <summary>The decoded path: for file:// the file's path.</summary>
        public string Path
        {
            get
            {
                System.Uri uri;
                if (!System.Uri.TryCreate(_texto, UriKind.Absolute, out uri))
                    return _texto;
                return uri.IsFile ? uri.LocalPath : System.Uri.UnescapeDataString(uri.AbsolutePath);
            }
        }

        public override string ToString()
        {
            return _texto;
        }
    }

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

    /// <summary>The device's network: Wi-Fi on or off (the device's "net" command); a Wi-Fi-only tablet, so no mobile network info.</summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        public static bool Ligado = true;

        public NetworkInfo GetNetworkInfo(ConnectivityType type)
        {
            if (type == ConnectivityType.Mobile)
                return null;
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

    /// <summary>
    /// Reads and writes the EXIF tags the app uses in a JPEG's APP1 segment, in Android's text forms
    /// (GPS coordinates as "30/1,2/1,1234/100"); a missing tag reads as null. SaveAttributes writes the
    /// tags that are set into the file (other EXIF content is not kept).
    /// </summary>
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";
        public const string TagMake = "Make";
        public const string TagModel = "Model";
        public const string TagDatetime = "DateTime";
        public const string TagGpsLatitude = "GPSLatitude";
        public const string TagGpsLatitudeRef = "GPSLatitudeRef";
        public const string TagGpsLongitude = "GPSLongitude";
        public const string TagGpsLongitudeRef = "GPSLongitudeRef";

        private const int GpsIfd = 0x8825;

        // tag -> EXIF id, type (2 ASCII, 3 SHORT, 5 RATIONAL), in the GPS IFD (1) or IFD0 (0)
        private static readonly Dictionary<string, int[]> _tags = new Dictionary<string, int[]>
        {
            { TagMake, new[] { 0x010F, 2, 0 } },
            { TagModel, new[] { 0x0110, 2, 0 } },
            { TagOrientation, new[] { 0x0112, 3, 0 } },
            { TagDatetime, new[] { 0x0132, 2, 0 } },
            { TagGpsLatitudeRef, new[] { 0x0001, 2, 1 } },
            { TagGpsLatitude, new[] { 0x0002, 5, 1 } },
            { TagGpsLongitudeRef, new[] { 0x0003, 2, 1 } },
            { TagGpsLongitude, new[] { 0x0004, 5, 1 } }
        };

        private readonly string _arquivo;
        private readonly Dictionary<string, string> _valores = new Dictionary<string, string>();

        public ExifInterface(string filename)
        {
            _arquivo = filename;
            var jpeg = System.IO.File.ReadAllBytes(filename);
            int inicio, tamanho;
            if (AchaExif(jpeg, out inicio, out tamanho))
                LeTiff(new ArraySegment<byte>(jpeg, inicio + 10, tamanho - 8));
        }

        /// <summary>The tag's value, or null when the file lacks it.</summary>
        public string GetAttribute(string tag)
        {
            string v;
            return _valores.TryGetValue(tag, out v) ? v : null;
        }

        public int GetAttributeInt(string tag, int defaultValue)
        {
            int v;
            return int.TryParse(GetAttribute(tag), out v) ? v : defaultValue;
        }

        /// <summary>
        /// Any tag name is kept in memory and read back, but SaveAttributes writes only the eight
        /// tags in the table, where Android's ExifInterface writes every tag it supports.
        /// </summary>
        public void SetAttribute(string tag, string value)
        {
            if (value == null)
                _valores.Remove(tag);
            else
                _valores[tag] = value;
        }

        public void SaveAttributes()
        {
            var jpeg = System.IO.File.ReadAllBytes(_arquivo);
            int inicio, tamanho;
            var resto = AchaExif(jpeg, out inicio, out tamanho)
                ? jpeg.Take(inicio).Concat(jpeg.Skip(inicio + 2 + tamanho))
                : jpeg;
            var tiff = EscreveTiff();
            var app1 = new List<byte> { 0xFF, 0xE1, (byte)((tiff.Length + 8) >> 8), (byte)(tiff.Length + 8) };
            app1.AddRange(System.Text.Encoding.ASCII.GetBytes("Exif\0\0"));
            app1.AddRange(tiff);
            var lista = resto.ToList();
            lista.InsertRange(2, app1);
            System.IO.File.WriteAllBytes(_arquivo, lista.ToArray());
        }

        /// <summary>Finds the APP1 "Exif" segment: offset of its marker and its length field.</summary>
        private static bool AchaExif(byte[] jpeg, out int inicio, out int tamanho)
        {
            int i = 2;
            while (i + 4 <= jpeg.Length && jpeg[i] == 0xFF && jpeg[i + 1] != 0xDA)
            {
                tamanho = (jpeg[i + 2] << 8) | jpeg[i + 3];
                if (jpeg[i + 1] == 0xE1 && i + 10 <= jpeg.Length && System.Text.Encoding.ASCII.GetString(jpeg, i + 4, 4) == "Exif")
                {
                    inicio = i;
                    return true;
                }
                i += 2 + tamanho;
            }
            inicio = tamanho = 0;
            return false;
        }

        private void LeTiff(ArraySegment<byte> seg)
        {
            var t = seg.Array;
            int b = seg.Offset;
            bool intel = t[b] == 'I';
            Func<int, int> u16 = o => intel ? t[b + o] | (t[b + o + 1] << 8) : (t[b + o] << 8) | t[b + o + 1];
            Func<int, uint> u32 = o => intel ? (uint)(u16(o) | (u16(o + 2) << 16)) : (uint)((u16(o) << 16) | u16(o + 2));
            Action<int, int> leIfd = null;
            leIfd = (ifd, qual) =>
            {
                int n = u16(ifd);
                for (int k = 0; k < n; k++)
                {
                    int e = ifd + 2 + k * 12, id = u16(e), tipo = u16(e + 2);
                    int conta = (int)u32(e + 4);
                    if (qual == 0 && id == GpsIfd)
                    {
                        leIfd((int)u32(e + 8), 1);
                        continue;
                    }
                    var tag = _tags.FirstOrDefault(x => x.Value[0] == id && x.Value[2] == qual).Key;
                    if (tag == null)
                        continue;
                    int tamanho = tipo == 5 ? 8 * conta : tipo == 3 ? 2 * conta : tipo == 4 ? 4 * conta : conta;
                    int dados = tamanho <= 4 ? e + 8 : (int)u32(e + 8);
                    if (tipo == 2)
                        _valores[tag] = System.Text.Encoding.ASCII.GetString(t, b + dados, conta).TrimEnd('\0');
                    else if (tipo == 3)
                        _valores[tag] = u16(dados).ToString();
                    else if (tipo == 4)
                        _valores[tag] = u32(dados).ToString();
                    else if (tipo == 5)
                        _valores[tag] = string.Join(",", Enumerable.Range(0, conta).Select(r => u32(dados + 8 * r) + "/" + u32(dados + 8 * r + 4)));
                }
            };
            leIfd((int)u32(4), 0);
        }

        /// <summary>Little-endian TIFF: IFD0 (with the GPS IFD pointer when there are GPS tags), then the GPS IFD, then the data.</summary>
        private byte[] EscreveTiff()
        {
            var ifds = new[] { new List<int[]>(), new List<int[]>() };
            var valores = new Dictionary<int[], byte[]>();
            foreach (var t in _tags.Where(t => _valores.ContainsKey(t.Key)))
            {
                var texto = _valores[t.Key];
                ifds[t.Value[2]].Add(t.Value);
                valores[t.Value] = t.Value[1] == 2 ? System.Text.Encoding.ASCII.GetBytes(texto + "\0")
                    : t.Value[1] == 3 ? BitConverter.GetBytes(ushort.Parse(texto))
                    : texto.Split(',').SelectMany(r => r.Split('/')).SelectMany(n => BitConverter.GetBytes(uint.Parse(n.Trim()))).ToArray();
            }
            bool gps = ifds[1].Count > 0;
            int tam0 = 2 + 12 * (ifds[0].Count + (gps ? 1 : 0)) + 4;
            int tam1 = gps ? 2 + 12 * ifds[1].Count + 4 : 0;
            var saida = new List<byte> { (byte)'I', (byte)'I', 42, 0, 8, 0, 0, 0 };
            var dados = new List<byte>();
            int inicioDados = 8 + tam0 + tam1;
            Action<int, int, int, byte[]> entrada = (id, tipo, conta, valor) =>
            {
                saida.AddRange(BitConverter.GetBytes((ushort)id));
                saida.AddRange(BitConverter.GetBytes((ushort)tipo));
                saida.AddRange(BitConverter.GetBytes(conta));
                if (valor.Length <= 4)
                    saida.AddRange(valor.Concat(new byte[4 - valor.Length]));
                else
                {
                    saida.AddRange(BitConverter.GetBytes(inicioDados + dados.Count));
                    dados.AddRange(valor);
                    if (dados.Count % 2 == 1)
                        dados.Add(0);
                }
            };
            for (int qual = 0; qual < 2; qual++)
            {
                if (qual == 1 && !gps)
                    break;
                saida.AddRange(BitConverter.GetBytes((ushort)(ifds[qual].Count + (qual == 0 && gps ? 1 : 0))));
                foreach (var t in ifds[qual])
                {
                    var v = valores[t];
                    entrada(t[0], t[1], t[1] == 2 ? v.Length : t[1] == 3 ? 1 : v.Length / 8, v);
                }
                if (qual == 0 && gps)
                    entrada(GpsIfd, 4, 1, BitConverter.GetBytes(8 + tam0));
                saida.AddRange(new byte[4]);
            }
            saida.AddRange(dados);
            return saida.ToArray();
        }
    }
}

namespace Android.Text
{
    public interface ISpanned : Java.Lang.ICharSequence
    {
    }

    /// <summary>Text whose markup was taken out; ToString gives the plain text.</summary>
    public class SpannedString : Java.Lang.Object, ISpanned
    {
        private readonly string _texto;

        public SpannedString(string text)
        {
            _texto = text ?? "";
        }

        public override string ToString()
        {
            return _texto;
        }
    }

    public static class Html
    {
        /// <summary>The text without its tags (line breaks kept), entities decoded.</summary>
        public static ISpanned FromHtml(string source)
        {
            // Only br gives a line break; paragraph and block tags vanish and runs of whitespace
            // are kept. Android breaks lines at paragraphs, collapses whitespace and keeps styling
            // as spans.
            var texto = System.Text.RegularExpressions.Regex.Replace(source ?? "", @"<br\s*/?>", "\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            texto = System.Text.RegularExpressions.Regex.Replace(texto, "<[^>]*>", "");
            return new SpannedString(System.Net.WebUtility.HtmlDecode(texto));
        }
    }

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
        /// <summary>
        /// Both arguments are ignored and input is not limited. Android's listener accepts only
        /// digits and, when asked, a sign and a decimal point.
        /// </summary>
        public DigitsKeyListener(bool sign, bool decimalPoint)
        {
        }
    }
}

namespace Android.Util
{
    /// <summary>The attributes a layout gives a view.</summary>
    public interface IAttributeSet
    {
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2
    }

    public static class Log
    {
        /// <summary>
        /// Writes to standard error and returns 0, where Android writes to the system log and
        /// returns the number of bytes written.
        /// </summary>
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

        public static class Id
        {
            public const int TabHost = 16908306;
        }

        public static class Layout
        {
            public const int SimpleSpinnerItem = 17367048;
            public const int SimpleSpinnerDropDownItem = 17367049;
            public const int SimpleDropDownItem1Line = 17367050;
            public const int SimpleListItemSingleChoice = 17367055;
            public const int SelectDialogSingleChoice = 17367058;
        }

        public static class Style
        {
            public const int AnimationTranslucent = 16973828;
        }
    }
}

namespace Android.Preferences
{
    public class PreferenceManager : Java.Lang.Object
    {
    }
}

namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
    }
}

namespace Android.Hardware.Camera2
{
    public class CameraManager : Java.Lang.Object
    {
    }
}
