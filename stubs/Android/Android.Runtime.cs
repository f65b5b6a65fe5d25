// Stand-in for the Android platform (Mono.Android): Android.Runtime, and the device the app runs on.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute
    {
    }

    /// <summary>
    /// Called by every generated Resource class: once, runs the app's Resource.UpdateIdValues(), which copies the
    /// app's ids into the libraries' Resource classes. The app's class is the loaded Resource type that has it.
    /// </summary>
    public static class ResourceIdManager
    {
        private static bool _atualizado;

        public static void UpdateIdValues()
        {
            lock (typeof(ResourceIdManager))
            {
                if (_atualizado)
                    return;
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (asm.IsDynamic || asm.GlobalAssemblyCache)
                        continue;
                    Type[] tipos;
                    try { tipos = asm.GetTypes(); }
                    catch (System.Reflection.ReflectionTypeLoadException) { continue; }
                    foreach (var t in tipos)
                    {
                        var metodo = t.Name == "Resource" && !t.IsNested ? t.GetMethod("UpdateIdValues", Type.EmptyTypes) : null;
                        if (metodo != null && metodo.IsStatic)
                        {
                            _atualizado = true;
                            metodo.Invoke(null, null);
                            return;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The tablet the app runs on: its UI thread and queue, its clock for delayed posts, its storage root.
    /// </summary>
    public static class Device
    {
        private class Trabalho
        {
            public Action Acao;
            public long Quando;
        }

        private static readonly object _trava = new object();
        private static readonly List<Trabalho> _fila = new List<Trabalho>();
        private static long _relogio;

        public static string StorageRoot = "/sdcard";

        /// <summary>The app's package, as its manifest names it.</summary>
        public static string PackageName = "TabFisc.Mobile";
        public static string VersionName = "1.0";

        /// <summary>The thread that plays the UI thread; the first thread to touch the device.</summary>
        public static Thread UiThread { get; set; } = Thread.CurrentThread;

        public static bool OnUiThread { get { return Thread.CurrentThread == UiThread; } }

        /// <summary>What the device printed (toasts, pop-ups, opened URLs), newest last.</summary>
        public static readonly List<string> Log = new List<string>();

        public static void Show(string tipo, string texto)
        {
            lock (Log)
                Log.Add(tipo + ": " + texto);
        }

        public static Java.Lang.Object GetService(Content.Context context, string name)
        {
            switch (name)
            {
                case Content.Context.LayoutInflaterService: return new Views.LayoutInflater(context);
                case Content.Context.InputMethodService: return new Views.InputMethods.InputMethodManager();
                case Content.Context.LocationService: return new Locations.LocationManager();
                case Content.Context.ConnectivityService: return new Net.ConnectivityManager();
            }
            return null;
        }

        public static readonly List<App.Dialog> Dialogs = new List<App.Dialog>();

        public static void ShowDialog(App.Dialog dialog)
        {
            lock (Dialogs)
                if (!Dialogs.Contains(dialog))
                    Dialogs.Add(dialog);
        }

        public static void DismissDialog(App.Dialog dialog)
        {
            lock (Dialogs)
                Dialogs.Remove(dialog);
        }

        /// <summary>Builds the view tree of a layout of the app.</summary>
        public static Func<Content.Context, int, Views.View> Inflater;

        public static Views.View Inflate(Content.Context context, int layout)
        {
            if (Inflater == null)
                throw new InvalidOperationException("No layouts are loaded on this device");
            return Inflater(context, layout);
        }

        /// <summary>The value (string, string[] or ARGB int) of a values resource of the app.</summary>
        public static Func<int, object> ValueLoader;

        public static object GetValue(int id)
        {
            if (ValueLoader == null)
                throw new InvalidOperationException("No resource values are loaded on this device");
            return ValueLoader(id);
        }

        /// <summary>Fills an options menu from a menu resource of the app.</summary>
        public static Action<int, Views.IMenu> MenuLoader;

        public static void InflateMenu(int menuRes, Views.IMenu menu)
        {
            if (MenuLoader == null)
                throw new InvalidOperationException("No menus are loaded on this device");
            MenuLoader(menuRes, menu);
        }

        /// <summary>Starts the activity an intent names; the device's activity manager plugs in here.</summary>
        public static Action<App.Activity, Content.Intent, int?> ActivityStarter;

        public static void StartActivity(App.Activity from, Content.Intent intent, int? requestCode)
        {
            if (ActivityStarter == null)
                throw new InvalidOperationException("No activity manager on this device");
            ActivityStarter(from, intent, requestCode);
        }

        /// <summary>Closes an activity (true: with every activity of its task); the activity manager plugs in here.</summary>
        public static Action<App.Activity, bool> ActivityFinisher;

        public static void FinishActivity(App.Activity activity, bool affinity)
        {
            if (ActivityFinisher != null)
                ActivityFinisher(activity, affinity);
        }

        /// <summary>The app's task went to the background (Activity.MoveTaskToBack).</summary>
        public static bool InBackground;

        public static void Post(Action action, long delayMillis)
        {
            lock (_trava)
            {
                _fila.Add(new Trabalho { Acao = action, Quando = _relogio + delayMillis });
                Monitor.PulseAll(_trava);
            }
        }

        /// <summary>Runs the queued work that is due, on the calling (UI) thread; true when something ran.</summary>
        public static bool RunPending(bool incluiAtrasados = false)
        {
            bool rodou = false;
            while (true)
            {
                Trabalho proximo = null;
                lock (_trava)
                {
                    foreach (var t in _fila)
                    {
                        if (t.Quando <= _relogio || incluiAtrasados)
                        {
                            proximo = t;
                            break;
                        }
                    }
                    if (proximo == null)
                        return rodou;
                    _fila.Remove(proximo);
                    if (proximo.Quando > _relogio)
                        _relogio = proximo.Quando;
                }
                proximo.Acao();
                rodou = true;
            }
        }
    }
}
