/*
 * Runs the RF editing screen: a TabHost with eight tabs whose pages are fragments shown in a
 * ViewPager through TabsAdapter. Bar actions and menu items find the fragment of the current page
 * by the tag from GetFragmentName, cast it to RfBase and pass it save, validate, photo and
 * attachment commands. OnTabChanged keeps the pager and the bar in step: it moves the pager to the
 * selected tab's page and sets the bar actions for that page. Activity results go to the fragment
 * on page 2, or, for request code 1 on other pages, are turned into a file path by getPath.
 */
using System;
using Android.OS;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Runtime;
using Java.Lang;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using LegacyBar.Library.Adapters;
using TELMETRO.Mobile.Core.Android.Extensions;
using Android.Content.PM;
using Android.Provider;
using TabFisc.Mobile.Fragments;

namespace TabFisc.Mobile.Activities
{
    [Activity(Theme = "@style/Theme.PadraoOBTELIO", ScreenOrientation = ScreenOrientation.Portrait)]
    public partial class RF : LegacyBar.Library.BarBase.LegacyBarFragmentActivity, TabHost.IOnTabChangeListener
    {
        TabHost tabHost;
        ViewPager viewPager;
        /// <summary>
        /// Static, so it holds the adapter of the most recently created RF activity; each OnCreate
        /// replaces it.
        /// </summary>
        public static TabsAdapter tabsAdapter;
        /// <summary>
        /// Set by OnActivityResult when a request code 1 result arrives while the pager is not on
        /// page 2.
        /// </summary>
        private string selectedImagePath;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.tabs_rf);

            this.RecuperaAnimacaoViaIntent();

            // BindControls must run first, because BindObjects uses tabHost, viewPager and
            // LegacyBar.
            BindControls();

            BindObjects();
        }

        public override void OnBackPressed()
        {
            // Back leads to EnviaRFs only when the "caller" extra is "enviaRF"; a missing extra
            // gives null, which leads to ListaRFs. base.OnBackPressed is not called.
            if (Intent.GetStringExtra("caller") == "enviaRF")
                UtilActivity.AbreActivityParaDireita<TabFisc.Mobile.Activities.EnviaRFs>(this);
            else
                UtilActivity.AbreActivityParaDireita<TabFisc.Mobile.Activities.ListaRFs>(this);
        }
         

        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            // Returns true without changing the menu, so it is always shown as built.
            return true;
        }

        void BindControls()
        {
            // Looked up by the framework id, which TabHost.Setup needs in order to find its tab
            // widget and content.
            tabHost = FindViewById<TabHost>(Android.Resource.Id.TabHost);
            LegacyBar = FindViewById<LegacyBar.Library.Bar.LegacyBar>(Resource.Id.legacyBar);
            viewPager = FindViewById<ViewPager>(Resource.Id.tabs_pager_RF);
        }

        void BindObjects()
        {
            // These actions are for the first page; the OnTabChanged call at the end clears them
            // and adds them again, so they are not doubled.
            AdicionaAcoesBarraDeTarefas();

            // Setup must come before any tab is added.
            tabHost.Setup();

            tabsAdapter = new TabsAdapter(this, tabHost, viewPager);

            // Each tab id is its enum description; OnTabChanged turns that string back into the
            // enum, whose integer value becomes the pager index. The AddTab calls below must
            // therefore follow the enum order.
            var tabSpec = tabHost.NewTabSpec(enTabs.RFObraProp.GetDescription());
            tabSpec.SetIndicator(LayoutInflater.Inflate(Resource.Layout.tabitem, null));
            tabsAdapter.AddTab(tabSpec, Class.FromType(typeof(RfObra)), null);

            tabSpec = tabHost.NewTabSpec(enTabs.Obra.GetDescription());
            tabSpec.SetIndicator(LayoutInflater.Inflate(Resource.Layout.tabitem, null));
            tabsAdapter.AddTab(tabSpec, Class.FromType(typeof(RfObraAux)), null);
            
            tabSpec = tabHost.NewTabSpec(enTabs.FaseAtual.GetDescription());
            tabSpec.SetIndicator(LayoutInflater.Inflate(Resource.Layout.tabitem, null));
            tabsAdapter.AddTab(tabSpec, Class.FromType(typeof(RfFaseAtual)), null);
            
            tabSpec = tabHost.NewTabSpec(enTabs.Empreend.GetDescription());
            tabSpec.SetIndicator(LayoutInflater.Inflate(Resource.Layout.tabitem, null));
            tabsAdapter.AddTab(tabSpec, Class.FromType(typeof(RfFaseAtualAux)), null);

            tabSpec = tabHost.NewTabSpec(enTabs.Servicos.GetDescription()); 
            tabSpec.SetIndicator(LayoutInflater.Inflate(Resource.Layout.tabitem, null));
            tabsAdapter.AddTab(tabSpec, Class.FromType(typeof(RfServicos)), null);

            tabSpec = tabHost.NewTabSpec(enTabs.Art.GetDescription()); 
            tabSpec.SetIndicator(LayoutInflater.Inflate(Resource.Layout.tabitem, null));
            tabsAdapter.AddTab(tabSpec, Class.FromType(typeof(RfArt)), null);

            tabSpec = tabHost.NewTabSpec(enTabs.FotosAnexos.GetDescription());
            tabSpec.SetIndicator(LayoutInflater.Inflate(Resource.Layout.tabitem, null));
            tabsAdapter.AddTab(tabSpec, Class.FromType(typeof(RfFotos)), null);

            tabSpec = tabHost.NewTabSpec(enTabs.Localizacao.GetDescription());
            tabSpec.SetIndicator(LayoutInflater.Inflate(Resource.Layout.tabitem, null));
            tabsAdapter.AddTab(tabSpec, Class.FromType(typeof(RfGps)), null);

            // The listener is set only after all eight tabs exist.
            tabHost.SetOnTabChangedListener(this);

            // Called directly so that the pager page, bar actions and title are set for the first
            // tab when the screen opens.
            OnTabChanged(enTabs.RFObraProp.GetDescription());
        }

        private void validar(View view)
        {
            // The cast assumes every page fragment derives from RfBase.
            var fragment = (RfBase)SupportFragmentManager.FindFragmentByTag(GetFragmentName(viewPager));
            fragment.Validate();
        }

        private void TirarFoto(View view)
        {
            var fragment = (RfBase)SupportFragmentManager.FindFragmentByTag(GetFragmentName(viewPager));
            fragment.TirarFoto();
        }

        private void TirarFoto2(View view)
        {
            var fragment = (RfBase)SupportFragmentManager.FindFragmentByTag(GetFragmentName(viewPager));
            fragment.TirarFoto2();
        }

        /// <summary>
        /// Bar actions of the data pages: save and validate the page on screen.
        /// </summary>
        void AdicionaAcoesBarraDeTarefas()
        {
            LegacyBar.AddAction(new TabFisc.Mobile.Util.CustomActionBar(this, Resource.Drawable.img_save, v =>
            {
                // The keyboard is hidden before Save runs on the current page's fragment.
                this.EscondeTeclado();
                ((RfBase)SupportFragmentManager.FindFragmentByTag(GetFragmentName(viewPager))).Save();
            }));
            LegacyBar.AddAction(new TabFisc.Mobile.Util.CustomActionBar(this, Resource.Drawable.img_check, validar));
        }

        /// <summary>
        /// Bar actions of the photos page: camera, gallery and the attachments list.
        /// </summary>
        void AdicionaAcaoTirarFotoBarraDeTarefas()
        {
            LegacyBar.AddAction(new TabFisc.Mobile.Util.CustomActionBar(this, Resource.Drawable.img_foto, TirarFoto));
            LegacyBar.AddAction(new TabFisc.Mobile.Util.CustomActionBar(this, Resource.Drawable.img_galeria, TirarFoto2));
            LegacyBar.AddAction(new TabFisc.Mobile.Util.CustomActionBar(this, Resource.Drawable.img_anexo, v =>
                ((RfBase)SupportFragmentManager.FindFragmentByTag(GetFragmentName(viewPager))).RetornaAnexos()));
        }

        public void OnTabChanged(string tabId)
        {
            // For example, the FaseAtual tab moves the pager to the page whose index is
            // FaseAtual's integer value.
            var selectedPage = tabId.GetEnumValueFromDescription<enTabs>(); 
            viewPager.CurrentItem = selectedPage.ToInt();

            // The Empreend, Servicos, Localizacao and Art pages show no bar actions; the photos
            // page shows only its own three.
            if (tabId == enTabs.Empreend.GetDescription())
            {
                LegacyBar.RemoveAllActions();
            }
            else if (tabId == enTabs.Servicos.GetDescription())
            {
                LegacyBar.RemoveAllActions();
            }
            else if (tabId == enTabs.Localizacao.GetDescription())
            {
                LegacyBar.RemoveAllActions();
            }
            else if (tabId == enTabs.Art.GetDescription())
            {
                LegacyBar.RemoveAllActions();
            }
            else if (tabId == enTabs.FotosAnexos.GetDescription())
            {                
                LegacyBar.RemoveAllActions();
                AdicionaAcaoTirarFotoBarraDeTarefas();
            }            
            else
            {
                // The photos page leaves its own actions, so they are cleared before the save and
                // validate actions are added again.
                LegacyBar.RemoveAllActions();
                AdicionaAcoesBarraDeTarefas();
            }
            // The bar title is the tab's description string.
            LegacyBar.Title = tabId;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            Android.Support.V4.App.Fragment fragment =null;
            this.EscondeTeclado();
            // Item ids are compared with enum integers. Each check is a separate if, and each id
            // matches one branch at most.
            if (item.ItemId == enMenuItemId.SalvarRF.ToInt())
            {
                // Only pages 0, 1 and 3 are saved from the menu; on any other page fragment stays
                // null and nothing is saved.
                if (viewPager.CurrentItem == 0)
                    fragment = SupportFragmentManager.FindFragmentByTag(GetFragmentName(viewPager));
                if (viewPager.CurrentItem == 1)
                    fragment = SupportFragmentManager.FindFragmentByTag(GetFragmentName(viewPager));
                if (viewPager.CurrentItem == 3)
                    fragment = SupportFragmentManager.FindFragmentByTag(GetFragmentName(viewPager));
                ((RfBase)fragment)?.Save();
            }

            if (item.ItemId == enMenuItemId.ValidarRF.ToInt())
            {
                fragment = SupportFragmentManager.FindFragmentByTag(GetFragmentName(viewPager));
                ((RfBase)fragment).Validate();
            }

            if (item.ItemId == enMenuItemId.TirarFoto.ToInt())
            {
                fragment = SupportFragmentManager.FindFragmentByTag(GetFragmentName(viewPager));
                ((RfBase)fragment).TirarFoto();
            }

            if (item.ItemId == enMenuItemId.TirarFoto2.ToInt())
            {
                fragment = SupportFragmentManager.FindFragmentByTag(GetFragmentName(viewPager));
                ((RfBase)fragment).TirarFoto2();
            }            

            if (item.ItemId == enMenuItemId.RetornaAnexos.ToInt())
            {
                fragment = SupportFragmentManager.FindFragmentByTag(GetFragmentName(viewPager));
                ((RfBase)fragment).RetornaAnexos();
            }
            // Returns true for every item, handled or not.
            return true;
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Any result other than Ok is dropped, including a cancelled pick.
            if (resultCode != Result.Ok)
                return;
                        
            // Results on page 2 go to that page's fragment, with the result code turned into an
            // int.
            if (viewPager.CurrentItem == 2)
                SupportFragmentManager.FindFragmentByTag(GetFragmentName(viewPager)).OnActivityResult(requestCode, resultCode.ToInt(), data);
            else
                if (requestCode == 1)
                {
                    // For request code 1 the returned Data is the chosen image's content URI.
                    Android.Net.Uri selectedImage = data.Data;
                    selectedImagePath = getPath(selectedImage);
                }
        }

        public string getPath(Android.Net.Uri uri)
        {
            string[] projection = { MediaStore.Images.Media.InterfaceConsts.Data };

            // Queries the URI for the media Data column and reads it from the first row. If the
            // cursor is empty, MoveToFirst returns false.
            Android.Database.ICursor cursor = ManagedQuery(uri, projection, null, null, null);
            int column_index = cursor.GetColumnIndexOrThrow(MediaStore.Images.Media.InterfaceConsts.Data);
            cursor.MoveToFirst();
            return cursor.GetString(column_index);
        }

        public string GetFragmentName(ViewPager viewPager, int? pagina = null)
        {
            // The tag has the form "android:switcher:<pager id>:<position>", the form
            // FragmentPagerAdapter uses for its page fragments. With pager id 42, the current page
            // 3 gives "android:switcher:42:3"; passing pagina names that page instead of the
            // current one.
            if (!pagina.HasValue)
                return "android:switcher:" + viewPager.Id + ":" + viewPager.CurrentItem;
            else
                return "android:switcher:" + viewPager.Id + ":" + pagina.Value;
        }
    }
}
