/*
 * Lists the movements recorded for one diligence, whose number comes from the rf_id extra, in date
 * order. From here the user can add a movement or open a web page for certain rows. OnCreate runs
 * BindControls before BindObjects, because BindObjects needs the bar and ListarDlg fills the list
 * and label found there. The add action opens DlgMovimento once permission and database checks
 * pass. The home action maps the diligence number to its DlgRfTablet Id and opens DLG.
 */
using System;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Content.PM;
using Android.Widget;
using Android.Views;
using LegacyBar.Library.BarActions;
using TabFisc.Mobile.Adapters;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Util;
using LegacyBar.Library.Bar;
using LegacyBar.Library;
using TELMETRO.Mobile.Core.Android.Extensions;
using TabFisc.Mobile.Core.Infra;
using Android.Preferences;

namespace TabFisc.Mobile.Activities
{

    /// <summary>
    /// NoHistory keeps this activity out of the back stack once the user leaves it.
    /// </summary>
    [Activity(
Theme = "@style/Theme.PadraoOBTELIO",
ScreenOrientation = ScreenOrientation.Portrait, NoHistory = true)]
    public class DlgMov : DLGBarActivity
    {
        private ListaEnviarDLGsAdapter listaDeDLGs;
        private Button cmdDlgMov;
        private ListView lstDlgMov;
        public TextView lblmsg;
        public Spinner ddlSituacaoRF;
        private readonly Intent nrodil;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.DlgMov);
            this.RecuperaAnimacaoViaIntent();

            BindControls();
            BindObjects();
        }
        #region Eventos

        private void BindControls()
        {
            this.LegacyBar = FindViewById<LegacyBar.Library.Bar.LegacyBar>(Resource.Id.legacyBar1);
            lstDlgMov = FindViewById<ListView>(Resource.Id.lstDlgMov);
            lblmsg = FindViewById<TextView>(Resource.Id.LabelStatus);
            cmdDlgMov = FindViewById<Button>(Resource.Id.cmdDlgAddMov);
            ddlSituacaoRF = FindViewById<Spinner>(Resource.Id.ddlSituacaoRF);

            lstDlgMov.ItemClick += lstDlgMov_ItemClick;
        }

        void BindObjects()
        {
            base.AddHomeAction(() =>
            {
                // Home maps the rf_id diligence number to its DlgRfTablet Id and passes that Id to
                // DLG as an int dlg_id, together with caller "listaDLG".
                int rfIdentity;
                var Id = this.Intent.GetStringExtra("rf_id");
                using (var _database = new Database())
                    rfIdentity = _database.ExecuteScalar<int>("SELECT Id FROM DlgRfTablet WHERE Diligencia=?", Id);

                Intent intent = new Intent(this, typeof(DLG));
                intent.PutExtra("dlg_id", rfIdentity);
                intent.PutExtra("caller", "listaDLG");

                this.AbreActivityParaEsquerda<DLG>(intent);
            }, Resource.Drawable.ic_home, true);

            this.LegacyBar.RemoveAllActions();
            this.LegacyBar.AddAction(new CustomActionBar(this, Resource.Drawable.ic_add, NovoDLGMov));

            this.ListarDlg();
        }

        private void NovoDLGMov(View view)
        {
            // Outside the hours allowed by HorarioLiberadoParaFinalizar, a warning is shown and no
            // movement can be added.
            if (!new DlgTabletMov().HorarioLiberadoParaFinalizar())
            {
                this.Toaster("Usuário sem permissão para criação de relatórios fora do horário de expediente.", TipoToaster.Exclamation);
                return;
            }

            Intent intent = new Intent(this, typeof(DlgMovimento));
            var numDlg = this.Intent.GetStringExtra("rf_id");
            intent.PutExtra("rf_id", numDlg);

            using (var database = new Database())
            {
                // Blocks the movement when a DlgRfTablet row for the diligence has FunExe 0 or
                // null, or a DataTransmicao later than 1901-01-01. The test counts all matching
                // rows, so a single one is enough.
                if (database.ExecuteScalar<int>("SELECT count(*) FROM DlgRfTablet WHERE (FunExe = 0 or FunExe is null or DataTransmicao > '1901-01-01') and Diligencia=?", numDlg) != 0)
                {
                    this.Toaster("Diligência não está em EXECUÇÃO. Não é possível inserir movimento.", TipoToaster.Exclamation);
                    return;
                }

                // Any existing movement with event 4, 6 or 25 also blocks a new one.
                if (database.ExecuteScalar<int>("SELECT count(*) FROM DlgTabletMov WHERE Evento in (4, 6, 25) and Diligencia=?", numDlg) != 0)
                {
                    this.Toaster("Diligência já possui EVENTO de fechamento. Não é possível inserir movimento.", TipoToaster.Exclamation);
                    return;
                }
            }

            // Reached only after every check passes. The prepared intent carries the diligence
            // number in rf_id.
            this.AbreActivityParaDireita<DlgMovimento>(intent);
        }

        private void lstDlgMov_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The tapped row is read by its position from the adapter built in ListarDlg. Event 31
            // rows are the ones DLG_Main's upload action records. Rows with any event other than
            // 31 or 32 do nothing.
            if (listaDeDLGs[e.Position].Evento == 31)
            {
                Android.Net.Uri uri = Android.Net.Uri.Parse("http://uploads.example/UploadObras/visualiza_thumbsdf2.php?relatorio=" + listaDeDLGs[e.Position].Diligencia);
                Intent intent = new Intent(Intent.ActionView, uri);
                this.StartActivity(intent);
            }

            if (listaDeDLGs[e.Position].Evento == 32)
            {
                // Event 32 opens a report address whose query is the row's diligence number
                // followed by a fixed suffix.
                Android.Net.Uri uri = Android.Net.Uri.Parse("http://reports.example:8080/apoloaplsrv01/servlet/hsdf_infofiscpdf?" + listaDeDLGs[e.Position].Diligencia + ",SDF");
                Intent intent = new Intent(Intent.ActionView, uri);
                this.StartActivity(intent);
            }
        }

        #endregion

        private void ListarDlg()
        {
            using (var database = new Database())
            {
                var numDlg = this.Intent.GetStringExtra("rf_id");

                // The diligence number is wrapped in a white font tag, so FromHtml shows it in
                // white after the label text.
                lblmsg.SetText(Android.Text.Html.FromHtml("Relação de Movimentos da Diligência: " + string.Format("<font color=\"white\">{0}</font>", numDlg)), TextView.BufferType.Spannable);


                // ToList loads the matching rows before OrderBy, so the oldest-first sort by
                // DataMovimento happens in memory. The adapter therefore holds a list that
                // outlives the closed connection.
                this.listaDeDLGs = new ListaEnviarDLGsAdapter(this, database.Table<DlgTabletMov>().Where(x => x.Diligencia == numDlg).ToList().OrderBy(x => x.DataMovimento).ToList());
                lstDlgMov.Adapter = listaDeDLGs;
            }
        }
    }
}
