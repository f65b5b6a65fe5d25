/*
 * Context extensions that read Wi-Fi and mobile data state from ConnectivityManager; the boolean
 * helpers count a link as active only when its state equals Connected, so Connecting, Suspended
 * and Disconnected all read as inactive.
 */
using Android.Content;
using Android.Net;

namespace TELMETRO.Mobile.Core.Android.Util
{
    public static class NetworkUtil
    {
        public static NetworkInfo.State StatusWiFi(this Context context)
        {
            var connectivityManager = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
            // The network info is null when the device has no Wi-Fi, which counts as disconnected.
            return connectivityManager.GetNetworkInfo(ConnectivityType.Wifi)?.GetState() ?? NetworkInfo.State.Disconnected;
        }

        public static NetworkInfo.State Status3G(this Context context)
        {
            var connectivityManager = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
            // Same fallback as the Wi-Fi check: a device with no mobile network reports
            // Disconnected.
            return connectivityManager.GetNetworkInfo(ConnectivityType.Mobile)?.GetState() ?? NetworkInfo.State.Disconnected;
        }

        public static bool Conexao3GAtiva(this Context context)
        {
            return Status3G(context) == NetworkInfo.State.Connected;
        }

        public static bool ConexaoWiFiAtiva(this Context context)
        {
            return StatusWiFi(context) == NetworkInfo.State.Connected;
        }

        public static bool ConexaoDeDadosAtiva(this Context context)
        {
            // Both states are queried on every call, and the result is true when either link is
            // Connected.
            bool conexao3g = Status3G(context) == NetworkInfo.State.Connected;
            bool conexaoWifi = StatusWiFi(context) == NetworkInfo.State.Connected;

            return conexao3g || conexaoWifi;
        }
    }
}
