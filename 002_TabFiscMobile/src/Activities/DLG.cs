/*
 * Hosts one tabbed page for a diligence, holding a DlgObra fragment. BindControls finds the tab
 * host, pager and bar, and BindObjects then wires a TabsAdapter over them, adds the tab and
 * selects it. The bar's save action and the save menu item both reach the page on screen the same
 * way: they rebuild its fragment tag with GetFragmentName and call Save on it as a DlgBase.
 * OnTabChanged turns a tab id back into a pager index, which keeps the pager and bar title in step
 * with the tab host.
 */
using System;
using System.Text;
using Android.OS;
using Android.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Database;
using TabFisc.Mobile.Core.Domain;
using LegacyBar.Library.Adapters;
using Android.Support.V4.View;
using LegacyBar.Library;
using Android.Support.V4.App;
using LegacyBar.Library.BarActions;
using LegacyBar.Library.Utils;
using TELMETRO.Mobile.Core.Android.Extensions;
using Android.Content.PM;
using Android.Net;
using Android.Provider;
using TabFisc.Mobile.Fragments;
using TabFisc.Mobile.Core.Infra;
using System.Linq.Expressions;
using TabFisc.Mobile.Util;
using LegacyBar.Library.BarBase;

namespace TabFisc.Mobile.Activities
{
    [Activity(
        Theme = "@style/Theme.PadraoOBTELIO",
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class DLG : LegacyBarFragmentActivity, TabHost.IOnTabChangeListener
    {
        /// <summary>
        /// The adapter of this instance's TabHost and ViewPager, made by BindObjects.
        /// </summary>
        public TabsAdapter tabsAdapter;
        /// <summary>
        /// Spinner shown by OnBackPressed while the list activity opens.
        /// </summary>
        ProgressDialog dialog;
        TabHost tabHost;
        ViewPager viewPager;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.DLG);
            UtilActivity.RecuperaAnimacaoViaIntent(this);
            // BindControls must run first, because BindObjects and the bar action use the tab
            // host, pager and bar that it finds.
            this.BindControls();
            this.BindObjects();
        }

        public override void OnBackPressed()
        {
            dialog = new ProgressDialog(this);
            dialog.SetMessage("Carregando...");
            dialog.SetProgressStyle(ProgressDialogStyle.Spinner);
            dialog.Show();

            if (Intent.GetStringExtra("caller") == "listaDLG")
            {
                this.AbreActivityParaDireita<ListaDLGs>();
            }
            else
            {
                this.AbreActivityParaDireita<ListaDLGs>();
            }
        }
        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            // Returning true lets the menu be shown as it is.
            return true;
        }

        void BindControls()
        {
            tabHost = FindViewById<TabHost>(Android.Resource.Id.TabHost);
            this.LegacyBar = FindViewById<LegacyBar.Library.Bar.LegacyBar>(Resource.Id.legacyBar1);
            viewPager = FindViewById<ViewPager>(Resource.Id.pager);
        }

        void BindObjects()
        {
            this.AdicionaAcoesBarraDeTarefas();

            // A TabHost found by id needs Setup before any tab is added to it.
            tabHost.Setup();

            tabsAdapter = new TabsAdapter(this, tabHost, viewPager);

            // The tab id is the enum value's description. OnTabChanged maps that same text back to
            // the enum, so the two must match.
            TabHost.TabSpec spec = tabHost.NewTabSpec(enTabsDlg.DlgSolicitacao.GetDescription());
            spec.SetIndicator(LayoutInflater.Inflate(Resource.Layout.TabIndicator, null));
            tabsAdapter.AddTab(spec, Java.Lang.Class.FromType(typeof(DlgObra)), null);

            tabHost.SetOnTabChangedListener(this);

            // Called directly so that the pager page and the bar title are set for the first tab
            // before the user changes tabs.
            this.OnTabChanged(enTabsDlg.DlgSolicitacao.GetDescription());
        }

        /// <summary>
        /// Bar action: save the page on screen (DlgObra).
        /// </summary>
        void AdicionaAcoesBarraDeTarefas()
        {
            // On tap, the keyboard is hidden and the fragment on screen is found by its pager tag.
            // The cast requires that page to derive from DlgBase.
            this.LegacyBar.AddAction(new CustomActionBar(this, Resource.Drawable.img_save, v =>
            {
                this.EscondeTeclado();
                ((DlgBase)SupportFragmentManager.FindFragmentByTag(GetFragmentName(viewPager))).Save();
            }));
        }

        void TirarFoto(View view)
        {
            // Forwards to the photo method of the fragment on the current page. That fragment must
            // derive from RfBase for the cast to succeed.
            var fragment = (RfBase)this.SupportFragmentManager.FindFragmentByTag(GetFragmentName(viewPager));
            fragment.TirarFoto();
        }

        void TirarFoto2(View view)
        {
            var fragment = (RfBase)this.SupportFragmentManager.FindFragmentByTag(GetFragmentName(viewPager));
            fragment.TirarFoto2();
        }

        public void OnTabChanged(string tabId)
        {
            // For example, a tab id equal to the description of a value whose ToInt is 0 moves the
            // pager to its first page.
            enTabsDlg tab = tabId.GetEnumValueFromDescription<enTabsDlg>();
            viewPager.CurrentItem = tab.ToInt();
            this.LegacyBar.Title = tabId;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            Android.Support.V4.App.Fragment fragment = null;
            this.EscondeTeclado();

            // Menu ids are matched to enMenuItemDlg values by their integer form.
            if (item.ItemId == enMenuItemDlg.SalvarRF.ToInt())
            {
                if (viewPager.CurrentItem == 0)
                    fragment = SupportFragmentManager.FindFragmentByTag(GetFragmentName(viewPager));

                ((DlgBase)fragment).Save();
            }

            // Returning true marks the item as handled.
            return true;
        }

        /// <summary>
        /// Reads the data column (the file path) from the first row the content resolver returns
        /// for the uri.
        /// </summary>
        public string getPath(Android.Net.Uri uri)
        {
            string[] projection = { MediaStore.Images.Media.InterfaceConsts.Data };
            // ManagedQuery lets the activity manage the returned cursor's lifecycle.
            ICursor cursor = base.ManagedQuery(uri, projection, null, null, null);
            int column_index;
            column_index = cursor.GetColumnIndexOrThrow(MediaStore.Images.Media.InterfaceConsts.Data);
            cursor.MoveToFirst();
            return cursor.GetString(column_index);
        }

        /// <summary>
        /// Rebuilds the tag under which the pager's fragments are found. For example, a pager with
        /// id 42 on page 0 gives "android:switcher:42:0", and pagina 1 gives
        /// "android:switcher:42:1" whatever page is showing.
        /// </summary>
        public string GetFragmentName(ViewPager viewPager, int? pagina = null)
        {
            if (pagina == null)
            {
                return "android:switcher:" + viewPager.Id + ":" + viewPager.CurrentItem;
            }
            else
            {
                return "android:switcher:" + viewPager.Id + ":" + pagina;
            }
        }
    }
}
