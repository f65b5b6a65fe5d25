/*
 * Hosts the photos-and-attachments page of a diligence (a FotosDlg tab) together with the bar
 * actions that act on it. BindObjects builds the shared TabsAdapter and adds the tab. OnTabChanged
 * then selects the pager page and rebuilds the bar with camera, gallery and upload actions.
 * Camera, gallery and menu commands are forwarded to the fragment on screen, which is found by the
 * tag GetFragmentName rebuilds. The upload action, validar, records an event 31 movement in the
 * local database and opens DlgMov for the same diligence, which lists that movement.
 * OnActivityResult passes results to the page 2 fragment or resolves them to a file path.
 */
using System;
using System.Linq;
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
    public class DLG_Main : LegacyBarFragmentActivity, TabHost.IOnTabChangeListener
    {
        /// <summary>
        /// Static, so a single adapter is shared by every instance of this activity, and each
        /// BindObjects call replaces it.
        /// </summary>
        public static TabsAdapter tabsAdapter;
        TabHost tabHost;
        ViewPager viewPager;
        /// <summary>
        /// File path of the image returned with request code 1, filled in by OnActivityResult.
        /// </summary>
        string selectedImagePath;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.DLG_Main);
            UtilActivity.RecuperaAnimacaoViaIntent(this);
            this.BindControls();
            this.BindObjects();
        }

        public override void OnBackPressed()
        {
            // The caller extra decides where back leads: EnviaRFs when it is "enviaRF", and
            // ListaDLGs for any other value, including none.
            if (Intent.GetStringExtra("caller") == "enviaRF")
            {
                this.AbreActivityParaDireita<EnviaRFs>();
            }
            else
            {
                this.AbreActivityParaDireita<ListaDLGs>();
            }
        }
        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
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

            tabHost.Setup();

            tabsAdapter = new TabsAdapter(this, tabHost, viewPager);

            TabHost.TabSpec spec = tabHost.NewTabSpec(enTabsDlgMain.RFObraProp.GetDescription());
            // The diligence number arrives as the dlg_id string extra. validar reads it again from
            // the same intent.
            var dlg_id = Intent.GetStringExtra("dlg_id");
            var obraData = new Intent(this, typeof(TabFisc.Mobile.Fragments.FotosDlg));

            obraData.PutExtra("dlg_id", dlg_id);
            obraData.PutExtra("caller", "listaRF");

            spec = tabHost.NewTabSpec(enTabsDlgMain.FotosAnexos.GetDescription());
            spec.SetIndicator(LayoutInflater.Inflate(Resource.Layout.TabIndicator, null));
            // The tab added to the pager; its page fragment is FotosDlg.
            tabsAdapter.AddTab(spec, Java.Lang.Class.FromType(typeof(FotosDlg)), null);

            tabHost.SetOnTabChangedListener(this);

            // Called directly so that the bar actions and title exist before the user changes
            // tabs.
            this.OnTabChanged(enTabsDlgMain.RFObraProp.GetDescription());
        }

        void validar(View view)
        {

            // A movement is recorded only when the diligence has at least one attachment with
            // Origem "D". Otherwise a popup reports that no image was found.
            using (var db = new Database())
            {
                var dlg_id = Intent.GetStringExtra("dlg_id");
                // Maps the diligence number to the Id of its DlgRfTablet row, which attachments
                // reference through IdRF.
                var Id = db.ExecuteScalar<int>("SELECT Id FROM DlgRfTablet WHERE Diligencia=?", dlg_id);
                AnexoTablet _anexo = db.Table<AnexoTablet>().Where(x => x.IdRF == Id && x.Origem == "D").FirstOrDefault();

                if (_anexo != null)
                {
                    TabFisc.Mobile.Core.Domain.DlgTabletMov rf = new TabFisc.Mobile.Core.Domain.DlgTabletMov();

                    ///INSERE MOVIMENTO DE ENVIO NA DATABASE ANTES DE CHAMAR TELA DE MOVIMENTO.
                    using (new Database())
                    {
                        // VERIFICA QTDE DE MOVIMENTO DE ENVIO DE IMAGEM
                        if (db.ExecuteScalar<int>("SELECT count(*) FROM DlgTabletMov WHERE Diligencia=? and Evento = 31", dlg_id) > 100)
                        {
                            // More than 100 event 31 movements for this diligence end the action
                            // here with no message. At exactly 100, one more is still recorded.
                            return;
                        }
                        else
                        {
                            // Event 31 is the image-sending movement this action records. The
                            // other numbers and texts are fixed fill values, and DateTime.MinValue
                            // is used for the deadline and transmission dates.
                            rf.Diligencia = dlg_id;
                            rf.MarcaModelo = "Marca";
                            rf.NroMov = 99;
                            rf.Evento = 31;
                            rf.RelNro = 0;
                            rf.Protocolo = 0;
                            rf.Trdp = 0;
                            rf.Notificacao = 0;
                            rf.Supervisor = 0;
                            rf.latitude = "";
                            rf.longitude = "";
                            rf.AccuracyGPS = "";
                            // DataMovimento is the key DlgMov sorts its list by, so this row
                            // follows the movements recorded earlier.
                            rf.DataMovimento = DateTime.Now;
                            rf.DatadoPrazo = DateTime.MinValue;
                            rf.DataTransmicao = DateTime.MinValue;
                            rf.ObsMovimento = "Envio de imagens";
                            // The insert runs in a transaction on the outer connection, db.
                            db.RunInTransaction(() => db.Insert(rf));
                            var intent = new Intent(this, typeof(DlgMov));
                            // DlgMov reads the diligence number from rf_id, so dlg_id is passed on
                            // under that name.
                            intent.PutExtra("rf_id", dlg_id);
                            intent.PutExtra("caller", "listaRF");
                            this.AbreActivityParaDireita<DlgMov>(intent);
                        }
                    }
                }
                else
                {
                    //Fluxo alternativo - nao permite criar RF sem uma foto anexada ao relatorio.
                    this.PopUp(String.Format("Erro: não foi encontrada imagem para ser anexada.", dlg_id));
                }

            }
        }

        /// <summary>
        /// Bar action: record the "images sent" movement (validar).
        /// </summary>
        void AdicionaAcoesBarraDeTarefas()
        {
            // Each tap on this action runs validar.
            this.LegacyBar.AddAction(new CustomActionBar(this, Resource.Drawable.img_upload_mov, validar));
        }

        /// <summary>
        /// Bar actions of the photos page: camera and gallery, then the movement action.
        /// </summary>
        void AdicionaAcaoTirarFotoBarraDeTarefas()
        {
            this.LegacyBar.AddAction(new CustomActionBar(this, Resource.Drawable.img_foto, TirarFoto));
            this.LegacyBar.AddAction(new CustomActionBar(this, Resource.Drawable.img_galeria, TirarFoto2));
            // Added last, so the upload action comes after the camera and gallery actions.
            this.AdicionaAcoesBarraDeTarefas();
        }

        void TirarFoto(View view)
        {
            Intent intent = new Intent(this, typeof(FotosDlg));
            var ID = this.Intent.GetStringExtra("rf_id");
            intent.PutExtra("DlgId", ID);
            intent.PutExtra("caller", "listaRF");

            // The current page must hold a FotosDlg for this cast to succeed.
            var fragment = (FotosDlg)this.SupportFragmentManager.FindFragmentByTag(GetFragmentName(viewPager));
            fragment.TirarFoto();
        }

        void TirarFoto2(View view)
        {
            Intent intent = new Intent(this, typeof(FotosDlg));
            var ID = this.Intent.GetStringExtra("rf_id");
            intent.PutExtra("DlgId", ID);
            intent.PutExtra("caller", "listaRF");

            // Same lookup as TirarFoto, but it calls the fragment's second photo method.
            var fragment = (FotosDlg)this.SupportFragmentManager.FindFragmentByTag(GetFragmentName(viewPager));
            fragment.TirarFoto2();
        }

        public void OnTabChanged(string tabId)
        {
            enTabsDlgMain tab = tabId.GetEnumValueFromDescription<enTabsDlgMain>();
            viewPager.CurrentItem = tab.ToInt();
            // Clearing first stops repeated tab changes from piling up duplicate actions on the
            // bar.
            this.LegacyBar.RemoveAllActions();
            this.AdicionaAcaoTirarFotoBarraDeTarefas();
            this.LegacyBar.Title = tabId;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            Android.Support.V4.App.Fragment fragment = null;
            this.EscondeTeclado();

            // Each menu id is matched against an enMenuItemDlgMain value's integer form and
            // forwarded to the current page's fragment, cast to DlgBase.
            if (item.ItemId == enMenuItemDlgMain.SalvarRF.ToInt())
            {
                if (viewPager.CurrentItem == 0)
                    fragment = SupportFragmentManager.FindFragmentByTag(GetFragmentName(viewPager));
                if (viewPager.CurrentItem == 1)
                    fragment = SupportFragmentManager.FindFragmentByTag(GetFragmentName(viewPager));

                ((DlgBase)fragment).Save();
            }

            if (item.ItemId == enMenuItemDlgMain.ValidarRF.ToInt())
            {
                fragment = SupportFragmentManager.FindFragmentByTag(GetFragmentName(viewPager));

                ((DlgBase)fragment).Validate();
            }

            if (item.ItemId == enMenuItemDlgMain.TirarFoto.ToInt())
            {
                fragment = SupportFragmentManager.FindFragmentByTag(GetFragmentName(viewPager));

                ((DlgBase)fragment).TirarFoto();
            }
            if (item.ItemId == enMenuItemDlgMain.TirarFoto2.ToInt())
            {
                fragment = SupportFragmentManager.FindFragmentByTag(GetFragmentName(viewPager));

                ((DlgBase)fragment).TirarFoto2();
            }

            if (item.ItemId == enMenuItemDlgMain.RetornaAnexos.ToInt())
            {
                fragment = SupportFragmentManager.FindFragmentByTag(GetFragmentName(viewPager));

                ((DlgBase)fragment).RetornaAnexos();
            }
            // Returning true marks the item as handled, whichever branch ran.
            return true;
        }

        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Results that are not Ok are dropped before any page sees them.
            if (resultCode != Result.Ok)
                return;

            if (viewPager.CurrentItem == 2)
            {
                // The page 2 fragment handles the result itself. The result code is converted to
                // int, the type the support fragment method takes.
                SupportFragmentManager.FindFragmentByTag(GetFragmentName(viewPager)).OnActivityResult(requestCode, resultCode.ToInt(), data);
            }
            else
            {
                // For request code 1, the image uri in data.Data is resolved to a file path
                // through getPath.
                if (requestCode == 1)
                {
                    Android.Net.Uri selectedImageUri = data.Data;
                    selectedImagePath = getPath(selectedImageUri);
                }
            }
        }

        /// <summary>
        /// Queries the uri for the media data column, moves to the first row and returns that row's
        /// value, which is the file path.
        /// </summary>
        public string getPath(Android.Net.Uri uri)
        {
            string[] projection = { MediaStore.Images.Media.InterfaceConsts.Data };
            ICursor cursor = base.ManagedQuery(uri, projection, null, null, null);
            int column_index;
            column_index = cursor.GetColumnIndexOrThrow(MediaStore.Images.Media.InterfaceConsts.Data);
            cursor.MoveToFirst();
            return cursor.GetString(column_index);
        }

        /// <summary>
        /// For example, a pager with id 42 showing page 1 gives "android:switcher:42:1". A given
        /// pagina overrides the current page.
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
