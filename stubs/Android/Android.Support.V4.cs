// Stand-in for the Android Support Library v4 (Xamarin.Android.Support.v4): Android.Support.V4.App, .View, .Widget.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Support.V4.App
{
    using View = Android.Views.View;

    /// <summary>
    /// Fragments join a FragmentActivity through its FragmentManager, which keeps them in a list
    /// whose indexes go into request codes. DialogFragment and FragmentPagerAdapter add fragments
    /// through that manager, and ViewPager asks its adapter for pages.
    /// </summary>
    public class Fragment : Java.Lang.Object
    {
        public FragmentActivity Activity { get; private set; }
        public Context Context { get { return Activity; } }
        /// <summary>
        /// Before attachment Activity is null, so this throws NullReferenceException; the library
        /// throws IllegalStateException for a fragment that is not attached.
        /// </summary>
        public Resources Resources { get { return Activity.Resources; } }
        public View View { get; private set; }
        public FragmentManager FragmentManager { get; private set; }
        public bool RetainInstance { get; set; }

        internal string Tag;
        internal bool Retomado;

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        public virtual void OnActivityCreated(Bundle savedInstanceState)
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        /// <summary>A result for this fragment's StartActivityForResult; by default handed to the int overload.</summary>
        public virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, (int)resultCode, data);
        }

        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
        }

        public void StartActivity(Intent intent)
        {
            Activity.StartActivity(intent);
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Activity.StartActivityFromFragment(this, intent, requestCode);
        }

        /// <summary>Runs the fragment up to the host's state: create, create view (added to container), activity created, resume.</summary>
        internal void Anexa(FragmentManager manager, FragmentActivity activity, string tag, ViewGroup container, bool retomar)
        {
            FragmentManager = manager;
            Activity = activity;
            Tag = tag;
            OnCreate(null);
            View = OnCreateView(CriaInflater(), container, null);
            if (View != null && container != null && View != container && View.Parent == null)
                container.AddView(View);
            OnActivityCreated(null);
            AoIniciar();
            if (retomar)
                Retoma();
        }

        internal virtual LayoutInflater CriaInflater()
        {
            return Activity.LayoutInflater;
        }

        internal virtual void AoIniciar()
        {
        }

        internal void Retoma()
        {
            if (Retomado)
                return;
            Retomado = true;
            OnResume();
        }

        internal void Pausa()
        {
            if (!Retomado)
                return;
            Retomado = false;
            OnPause();
        }
    }

    public class FragmentActivity : Android.App.Activity
    {
        private FragmentManager _fragmentManager;

        public FragmentManager SupportFragmentManager
        {
            get { return _fragmentManager ?? (_fragmentManager = new FragmentManager(this)); }
        }

        /// <summary>The request code carries the fragment's index in its upper 16 bits, as in the real library.</summary>
        public void StartActivityFromFragment(Fragment fragment, Intent intent, int requestCode)
        {
            if (requestCode == -1)
            {
                StartActivityForResult(intent, -1);
                return;
            }
            if ((requestCode & unchecked((int)0xffff0000)) != 0)
                throw new ArgumentException("Can only use lower 16 bits for requestCode");
            StartActivityForResult(intent, ((SupportFragmentManager.Indice(fragment) + 1) << 16) + (requestCode & 0xffff));
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            int indice = requestCode >> 16;
            if (indice != 0)
            {
                var fragment = SupportFragmentManager.Ativo(indice - 1);
                if (fragment != null)
                    fragment.OnActivityResult(requestCode & 0xffff, resultCode, data);
                return;
            }
            base.OnActivityResult(requestCode, resultCode, data);
        }

        protected override void OnResume()
        {
            base.OnResume();
            SupportFragmentManager.DefineRetomado(true);
        }

        protected override void OnPause()
        {
            SupportFragmentManager.DefineRetomado(false);
            base.OnPause();
        }
    }

    /// <summary>The fragments of one activity, by index (request codes) and by tag.</summary>
    public class FragmentManager : Java.Lang.Object
    {
        private readonly FragmentActivity _activity;
        private readonly List<Fragment> _ativos = new List<Fragment>();
        private bool _retomado;

        internal FragmentManager(FragmentActivity activity)
        {
            _activity = activity;
        }

        public Fragment FindFragmentByTag(string tag)
        {
            return _ativos.LastOrDefault(f => f != null && f.Tag == tag);
        }

        internal void Adiciona(Fragment fragment, string tag, ViewGroup container)
        {
            _ativos.Add(fragment);
            fragment.Anexa(this, _activity, tag, container, _retomado);
        }

        internal void Remove(Fragment fragment)
        {
            int indice = _ativos.IndexOf(fragment);
            if (indice < 0)
                return;
            _ativos[indice] = null;
            fragment.Pausa();
        }

        internal int Indice(Fragment fragment)
        {
            int indice = _ativos.IndexOf(fragment);
            if (indice < 0)
                throw new InvalidOperationException("Fragment " + fragment + " not attached to Activity");
            return indice;
        }

        internal Fragment Ativo(int indice)
        {
            return indice < _ativos.Count ? _ativos[indice] : null;
        }

        internal void DefineRetomado(bool retomado)
        {
            _retomado = retomado;
            foreach (var f in _ativos.Where(f => f != null).ToList())
            {
                if (retomado)
                    f.Retoma();
                else
                    f.Pausa();
            }
        }
    }

    /// <summary>Shows its view in a dialog of its own once added to a FragmentManager.</summary>
    public class DialogFragment : Fragment
    {
        public const int StyleNormal = 0;

        private int _tema;

        private class DialogoDoFragmento : Dialog
        {
            public DialogoDoFragmento(Context context)
            {
                Context = context;
            }
        }

        public Dialog Dialog { get; private set; }

        public virtual void SetStyle(int style, int theme)
        {
            // The style argument is ignored here; Android's DialogFragment applies it along with
            // the theme.
            _tema = theme;
        }

        public virtual void Show(FragmentManager manager, string tag)
        {
            // The fragment is added and attached at once; the library's Show commits a transaction
            // that runs later.
            manager.Adiciona(this, tag, null);
        }

        public virtual void Dismiss()
        {
            if (Dialog != null)
                Dialog.Dismiss();
            // Removal here only pauses the fragment; the library's Dismiss also destroys its view
            // and the fragment.
            FragmentManager.Remove(this);
        }

        internal override LayoutInflater CriaInflater()
        {
            Dialog = new DialogoDoFragmento(Activity);
            return base.CriaInflater();
        }

        internal override void AoIniciar()
        {
            if (View != null)
                ((ViewGroup)Dialog.Window.DecorView).AddView(View);
            Dialog.Show();
        }
    }

    /// <summary>Each page is a fragment, tagged "android:switcher:&lt;pager id&gt;:&lt;item id&gt;" in the FragmentManager.</summary>
    public abstract class FragmentPagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        private readonly FragmentManager _fragmentManager;

        public FragmentPagerAdapter(FragmentManager fm)
        {
            _fragmentManager = fm;
        }

        public abstract Fragment GetItem(int position);

        public virtual long GetItemId(int position)
        {
            return position;
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            string nome = "android:switcher:" + container.Id + ":" + GetItemId(position);
            var fragment = _fragmentManager.FindFragmentByTag(nome);
            if (fragment == null)
            {
                fragment = GetItem(position);
                _fragmentManager.Adiciona(fragment, nome, container);
            }
            return fragment;
        }
    }
}

namespace Android.Support.V4.View
{
    using View = Android.Views.View;

    public abstract class PagerAdapter : Java.Lang.Object
    {
        internal event Action DataSetChanged;

        public abstract int Count { get; }

        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            throw new NotSupportedException("Required method instantiateItem was not overridden");
        }

        public virtual void NotifyDataSetChanged()
        {
            // This only creates missing neighbour pages; Android's ViewPager also asks
            // GetItemPosition about each existing page.
            if (DataSetChanged != null)
                DataSetChanged();
        }
    }

    /// <summary>
    /// Pages from the adapter: the current page and its neighbours are created as soon as they are needed
    /// (on setting the adapter, on a data change, on changing CurrentItem) and then kept.
    /// </summary>
    public class ViewPager : ViewGroup
    {
        private PagerAdapter _adapter;
        private int _atual;
        private IOnPageChangeListener _ouvinte;
        private readonly HashSet<int> _criadas = new HashSet<int>();

        public ViewPager(Context context) : base(context)
        {
        }

        public interface IOnPageChangeListener
        {
            void OnPageScrollStateChanged(int state);
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
        }

        public PagerAdapter Adapter
        {
            get { return _adapter; }
            set
            {
                if (_adapter != null)
                    _adapter.DataSetChanged -= Popula;
                _adapter = value;
                _atual = 0;
                _criadas.Clear();
                if (_adapter != null)
                {
                    _adapter.DataSetChanged += Popula;
                    Popula();
                }
            }
        }

        public int CurrentItem
        {
            get { return _atual; }
            set
            {
                if (_adapter == null || _adapter.Count <= 0)
                    return;
                int item = Math.Max(0, Math.Min(value, _adapter.Count - 1));
                bool mudou = item != _atual;
                _atual = item;
                Popula();
                if (mudou && _ouvinte != null)
                    _ouvinte.OnPageSelected(item);
            }
        }

        public void SetOnPageChangeListener(IOnPageChangeListener listener)
        {
            _ouvinte = listener;
        }

        /// <summary>
        /// Pages outside the current one and its neighbours are never destroyed here; Android's
        /// ViewPager calls DestroyItem for them.
        /// </summary>
        private void Popula()
        {
            for (int i = Math.Max(0, _atual - 1); i <= Math.Min(_atual + 1, _adapter.Count - 1); i++)
                if (_criadas.Add(i))
                    _adapter.InstantiateItem(this, i);
        }
    }
}

namespace Android.Support.V4.Widget
{
    /// <summary>Nothing of this namespace is used; it only has to exist for the code's using directives.</summary>
    internal static class NamespaceMarker
    {
    }
}
