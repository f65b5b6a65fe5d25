/*
 * Takes ART records passed in as JSON in the "arts" extra and, depending on the Caller value,
 * prepares either a new RF from them ("rfViaART") or the attaching of their services to an RF
 * ("docViaART"). OnCreate binds the views, then adds the action that matches the mode, then fills
 * the screen from the selected ARTs. The action button runs the import on a ThreadPool thread
 * behind a progress dialog. The "pesquisaOnline" flag picks the web-service path or the on-device
 * database path. Afterwards the rfViaART mode may open the RF screen, and the docViaART mode
 * returns Result.Ok and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using System.Threading;
using TELMETRO.Mobile.Core.Android.Extensions;
using TELMETRO.Mobile.Core.Android.Util;
using TabFisc.Mobile.Adapters;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.DTO;
using TabFisc.Mobile.Core.Infra;
using TabFisc.Mobile.Core.Service;
using TabFisc.Mobile.Util;

namespace TabFisc.Mobile.Activities
{
    /// <summary>
    /// Because keyboard and orientation changes are declared as handled here, Android does not
    /// recreate the activity on rotation, so OnCreate does not run again and the table rows are not
    /// rebuilt.
    /// </summary>
    [Activity(Theme = "@style/Theme.PadraoOBTELIO", ConfigurationChanges = Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation) ]
    public class ARTImport : OBTELIOBarActivity
    {
        LinearLayout layoutArtPrinc;
        LinearLayout layoutSecundario;
        TableLayout layoutARTsSecundarias;
        EditText txtNumART;
        EditText txtProprietario;
        TextView txtServicos;
        TextView lblTituloArtSec;
        TextView textViewARTsSelecionadas;
        View viewARTsSelecionadas;
        ListaRFsAdapter listaDeRFs;
        /// <summary>
        /// Splits an ART's SERVICOS text into single services; with StringSplitOptions.None,
        /// "A&lt;br/&gt;B" gives ["A","B"], and a null SERVICOS, replaced by "", gives one empty
        /// entry.
        /// </summary>
        readonly string[] separador = new string[] { "<br/>" };
        /// <summary>
        /// Each key is a checkbox's Tag followed by its Text; unchecking adds the key and checking
        /// it again removes one occurrence.
        /// </summary>
        public IList<string> ListaDeServicosRemovidos { get; set; }

        public bool PesquisaOnline
        {
            // If the extra is absent this yields false, so the on-device database path is used.
            get { return Intent.GetBooleanExtra("pesquisaOnline", false); }
        }

        public List<ArtResultDTO> ARTsSelecionadas
        {
            // Parses the JSON extra again on every access, so each read returns a new list; the
            // First() calls below need it to hold at least one ART.
            get { return JsonConvert.DeserializeObject<IList<ArtResultDTO>>(Intent.GetStringExtra("arts")).ToList(); }
        }

        /// <summary>
        /// Read after the RF import finishes; when it has a value, its Value goes to the RF screen
        /// as "rf_id".
        /// </summary>
        public int? NovoRFID { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ARTImport);
            this.RecuperaAnimacaoViaIntent();
            // Created before any handler can add or remove service keys.
            ListaDeServicosRemovidos = new List<string>();
            // BindControls must run before BindObjects, because BindObjects writes to LegacyBar,
            // layoutArtPrinc and lblTituloArtSec. A Caller other than the two cases gets only the
            // home action and no data.
            BindControls();
            BindObjects();
            switch (Caller)
            {
                case "rfViaART":
                    CarregaDadosParaGeracaoDeRfViaARt();
                    break;
                case "docViaART":
                    CarregaDadosParaGeracaoDeServicosViaARt();
                    break;
            }
        }

        void BindControls()
        {
            LegacyBar = FindViewById<LegacyBar.Library.Bar.LegacyBar>(Resource.Id.ART_Import_LegacyBar);
            layoutArtPrinc = FindViewById<LinearLayout>(Resource.Id.layoutARTPrinc);
            layoutSecundario = FindViewById<LinearLayout>(Resource.Id.layoutARTsSecundarias);
            layoutARTsSecundarias = FindViewById<TableLayout>(Resource.Id.layoutTableARTsSecundarias);
            txtNumART = FindViewById<EditText>(Resource.Id.txtARTExist);
            txtProprietario = FindViewById<EditText>(Resource.Id.txtProprietario);
            txtServicos = FindViewById<TextView>(Resource.Id.txtServicos);
            textViewARTsSelecionadas = FindViewById<TextView>(Resource.Id.textViewARTsSelecionadas);
            // The title of the selected-ARTs section, which the service-attach mode rewords.
            lblTituloArtSec = FindViewById<TextView>(Resource.Id.textViewARTsSelecionadas);
            viewARTsSelecionadas = FindViewById<View>(Resource.Id.viewARTsSelecionadas);
        }

        void BindObjects()
        {
            // In every mode the home action simply closes this screen.
            AddHomeAction(() => Finish());
            switch (Caller)
            {
                case "rfViaART":
                    LegacyBar.AddAction(new CustomActionBar(this, Resource.Drawable.icon_rf_topo, v => mnuGerarNovoRF()));
                    break;
                case "docViaART":
                    LegacyBar.AddAction(new CustomActionBar(this, Resource.Drawable.icon_documentos, v => mnuAdicionarServicosNoRF()));
                    // In this mode no principal ART is shown, so its panel is hidden and only the
                    // list of selected ARTs stays.
                    layoutArtPrinc.Visibility = ViewStates.Gone;
                    LegacyBar.Title = "Importar Serviços via ART";
                    lblTituloArtSec.Text = "Selecione o RF no qual sera anexado a(as) ART's:";
                    break;
            }
        }

        /// <summary>
        /// The first selected ART is the principal, and its number and owner fill the two edit
        /// fields. With one ART, the header and divider of the secondary list are hidden.
        /// </summary>
        void CarregaDadosParaGeracaoDeRfViaARt()
        {
            var art = ARTsSelecionadas.First();
            txtNumART.Text = art.ART;
            txtProprietario.Text = art.PROPRIETARIO;
            var servicos = "";

            if (ARTsSelecionadas.Count() < 2)
            {
                txtServicos.Visibility = ViewStates.Gone;
                textViewARTsSelecionadas.Visibility = ViewStates.Gone;
                viewARTsSelecionadas.Visibility = ViewStates.Gone;
            }
            else
            {
                // Starts at index 1 so the principal is left out; for ARTs "10", "20", "30" the
                // loop builds "20, 30".
                for(var i = 1; i <= ARTsSelecionadas.Count()-1; i++)
                {
                    if (i == 1)
                    {
                        servicos = ARTsSelecionadas[i].ART;
                    }
                    else
                    {
                        servicos += ", " + ARTsSelecionadas[i].ART;
                    }
                    
                }
            }
            
            // The services text view is hidden after either branch, so it never shows in this
            // mode.
            txtServicos.Visibility = ViewStates.Gone;

            using (var db = new Database())
            {
                // Lists only RFs with no transmission date, ordered by process number; ToList runs
                // the query before the database is disposed.
                listaDeRFs = new ListaRFsAdapter(this, db.Table<RfTablet>()
                        .Where(x => x.DataTransmicao == null)
                        .OrderBy(x => x.NumeroProcesso)
                        .ToList());

                layoutSecundario.Visibility = ViewStates.Visible;
                // Each selected ART, the principal included, gets one row.
                foreach (var artDTO in ARTsSelecionadas)
                {
                    AdicionaLinhaDeArtsComServico(artDTO);
                }
            }
        }

        void CarregaDadosParaGeracaoDeServicosViaARt()
        {
            layoutSecundario.Visibility = ViewStates.Visible;
            foreach (var artDTO in ARTsSelecionadas)
            {
                AdicionaLinhaDeArtsComServico(artDTO);
            }
        }

        /// <summary>
        /// Inflates one ARTImportLinha row whose label reads "ART - PROPRIETARIO ", for example
        /// "123 - Maria ", and appends it straight to the table.
        /// </summary>
        void AdicionaLinhaDeArtsComServico(ArtResultDTO art)
        {
            var linha = new TableRow(this);

            var layout = new View(this);

            var servicos_art = (art.SERVICOS??"").Split(separador, StringSplitOptions.None);

            layout = LayoutInflater.Inflate(Resource.Layout.ARTImportLinha, null);
            
            var txt1 = layout.FindViewById<TextView>(Resource.Id.txtListareferenciaitem);
            txt1.Text = string.Format("{0} - {1} ", art.ART, art.PROPRIETARIO);

            layoutARTsSecundarias.AddView(layout);
        }

        /// <summary>
        /// The key joins Tag and Text, so services with the same text under different tags stay
        /// apart.
        /// </summary>
        void chkServico_Click(object sender, EventArgs e)
        {
            var chkServico = (CheckBox)sender;

            if (!chkServico.Checked)
            {
                ListaDeServicosRemovidos.Add(chkServico.Tag + chkServico.Text);
            }
            else
            {
                ListaDeServicosRemovidos.Remove(chkServico.Tag + chkServico.Text);
            }
        }

        /// <summary>
        /// Both guards run on the UI thread before any dialog shows: first that an RF number is
        /// still available, then that the current time allows creating an RF (the message says 7h
        /// to 19h).
        /// </summary>
        void mnuGerarNovoRF()
        {
            using (var db = new Database())
            {
                if (new ConfiguracaoService(db).NumeracoesDeRFsDisponiveis() == 0)
                {
                    this.Toaster("Não existe nenhuma numeração de RF disponível!", TipoToaster.Information);
                    return;
                }
            }

            if (!new RfTablet().HorarioLiberadoParaFinalizar())
            {
                this.Toaster("Só é possível criar RF's entre 7h e 19h", TipoToaster.Information);
                return;
            }

            ProgressDialog prgDlg = null;
            // Called from the UI thread, RunOnUiThread runs the action at once, so prgDlg is set
            // before the worker is queued.
            this.RunOnUiThread(() => prgDlg = ProgressDialog.Show(this, "Aguarde", "Importando ART's...", true));
            ThreadPool.QueueUserWorkItem(o =>
            {
                if (PesquisaOnline)
                {
                    ImportaARTViaWebService(prgDlg);
                }
                else
                {
                    ImportaARTEmbarcada(prgDlg);
                }
                // The dialog has to be dismissed on the UI thread; the worker cannot dismiss it
                // itself.
                RunOnUiThread(() => prgDlg.Dismiss());
                if (NovoRFID != null)
                    this.AbreActivityParaEsquerda<RF>(new Intent(this, typeof(RF)).PutExtra("rf_id", NovoRFID.Value));
            });
        }

       /// <summary>
       /// Works like mnuGerarNovoRF, but without the guards. When the worker finishes, it returns
       /// Result.Ok with an empty intent to the calling activity whichever path ran.
       /// </summary>
       void mnuAdicionarServicosNoRF()
        {
            ProgressDialog prgDlg = null;
            this.RunOnUiThread(() => prgDlg = ProgressDialog.Show(this, "Aguarde", "Importando Serviços...", true));
            ThreadPool.QueueUserWorkItem(o =>
            {
                if (PesquisaOnline)
                {
                    ImportaServicosViaWebService();
                }
                else
                {
                    ImportaServicosViaArtEmbarcada();
                }
                RunOnUiThread(() => prgDlg.Dismiss());
                var intent = new Intent();
                SetResult(Result.Ok, intent);
                Finish();
            });
        }

        /// <summary>
        /// Runs on the worker thread. It finds the local Art row matching the first ART's number,
        /// sequence and contractor sequence and projects it into a DadosArtDTO, narrowing SEQUENCIA
        /// to short.
        /// </summary>
        void ImportaARTEmbarcada(Android.App.ProgressDialog prgDlg)
        {
            var numART = ARTsSelecionadas.First().ART;
            var seqART = ARTsSelecionadas.First().SEQUENCIA;
            var seqCTR = ARTsSelecionadas.First().SEQUENCIA_CONTRATANTE;

            using (var db = new Database())
            {
                // First() throws if no Fiscal row matches the logged-in fiscal id.
                var fiscal = db.Table<Fiscal>().Where(x => x.Id_fiscal == AppControl.Fiscal.Value).First();
                
                var artPrincipal = db.Table<Art>().Where(x => x.NUMERO_ART == numART && x.SEQUENCIA == seqART && x.SEQ_CONTRATANTE == seqCTR).Select(a =>
                new DadosArtDTO
                {
                    NUMERO_ART = a.NUMERO_ART,
                    SEQUENCIA_ART = (short)a.SEQUENCIA,
                    PROFISSIONAL = a.PROFISSIONAL,
                    EMPRESA = a.EMPRESA,
                    DATA_PAGTO = a.DATA_PAGTO,
                    PROPRIETARIO = a.PROPRIETARIO,
                    OBRA_ENDERECO = a.OBRA_ENDERECO,
                    OBRA_ENDERECO_NUMERO = a.OBRA_ENDERECO_NUMERO,
                    OBRA_BAIRRO = a.OBRA_BAIRRO,
                    OBRA_CIDADE = a.OBRA_CIDADE
                }).FirstOrDefault();

                // The toast and the dismissal go to the UI thread; mnuGerarNovoRF dismisses the
                // same dialog again afterwards.
                if(artPrincipal == null)
                {
                    RunOnUiThread(() =>
                    {
                        this.Toaster("ART Principal não encontrada", TipoToaster.Information);
                        prgDlg.Dismiss();
                    });
                }
            }
        }

        void ImportaARTViaWebService(Android.App.ProgressDialog prgDlg)
        {
            var numART = ARTsSelecionadas.First().ART;
            // In this path the sequences are converted to strings.
            var seqART = ARTsSelecionadas.First().SEQUENCIA.ToString();
            var seqCTR = ARTsSelecionadas.First().SEQUENCIA_CONTRATANTE.ToString();
        }

        void ImportaServicosViaArtEmbarcada()
        {
            var rfService = new RfTabletService();

            var arts = ARTsSelecionadas;
       }

        void ImportaServicosViaWebService()
        {
            var rfService = new RfTabletService();

            var arts = ARTsSelecionadas;

            // Errors are caught here so they don't escape the worker thread. A SoapException shows
            // its Actor if set, otherwise its Message, and is logged under "art_sync"; any other
            // exception is only shown.
            try
            {
                using (var db = new Database())
                {
                    var fiscal = db.Table<Fiscal>().Where(x => x.Id_fiscal == AppControl.Fiscal.Value).First();
                }
            }
            catch (System.Web.Services.Protocols.SoapException erro)
            {
                RunOnUiThread(() => this.PopUp(erro.Actor ?? erro.Message, true, TipoToaster.Exclamation));
                LogMobileControl.GerarLog(erro, "art_sync", erro.Message);
            }
            catch (Exception erro)
            {
                RunOnUiThread(() => this.PopUp(erro.Message, true, TipoToaster.Exclamation));
            }
        }
        
    }
}
