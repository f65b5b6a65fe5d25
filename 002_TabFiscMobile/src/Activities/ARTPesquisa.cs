/*
 * Drives an ART search screen, either online or offline: it collects criteria such as ART number,
 * owner, contractor, site address, professional and company, then hands them on as JSON to the
 * results screen. OnCreate binds the widgets, fills in a fixed date range, lists the sync status
 * of each ART table and loads the city autocomplete on a pool thread. Focus and long-click
 * handlers resolve the professional and company codes from the local database or from picker
 * screens. The search button validates the input, with stricter rules online, and starts
 * ARTPesquisaResult. When that screen returns a chosen ART, OnActivityResult passes it back to
 * this activity's own caller and finishes.
 */
using System;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using TELMETRO.Mobile.Core.Android.Extensions;
using TELMETRO.Mobile.Core.Extensions;
using LegacyBar.Library.Bar;
using Newtonsoft.Json;
using SQLite;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;
using TabFisc.Mobile.Core.Repositories;
using TabFisc.Mobile.TabFiscSyncWS;
using TabFisc.Mobile.Util;
using Orientation = Android.Content.PM.ScreenOrientation;

namespace TabFisc.Mobile.Activities
{
    /// <summary>
    /// Locked to portrait, so a rotation never recreates the activity and the typed criteria are
    /// not lost that way.
    /// </summary>
    [Activity(Theme = "@style/Theme.PadraoOBTELIO", ScreenOrientation = Orientation.Portrait)]
    public class ARTPesquisa : OBTELIOBarActivity
    {
        #region properties

        /// <summary>
        /// Picks online or offline mode: it sets the bar title, adds the ValidaCriterio checks and
        /// is passed on to the results screen.
        /// </summary>
        public bool PesquisaARTsOnline { get; set; }
        /// <summary>
        /// Code returned by Uteis.PesquisaProfissional for the typed card number.
        /// </summary>
        public int? CodigoProfissional { get; set; }
        /// <summary>
        /// Id of the chosen company, or null when the registration is blank, not numeric or not
        /// found; with several matches it also picks the dialog's preselection.
        /// </summary>
        public int? CodigoEmpresa { get; set; }

        private View view;

        private EditText txtNumeroART { get; set; }
        private EditText txtProprietario { get; set; }
        private EditText txtContratante { get; set; }
        private EditText txtNumeroObra { get; set; }
        private EditText txtEnderecoObra { get; set; }
        private EditText txtBairro { get; set; }
        private AutoCompleteTextView txtAutoCompleteCidade { get; set; }

        private EditText txtNumeroCarteira { get; set; }
        private TextView lblNomeProf { get; set; }

        private EditText txtRegistroEmp { get; set; }
        private TextView lblSituacaoEmp { get; set; }
        private TextView lblRazaoSocialEmp { get; set; }

        private EditText txtDataInicio { get; set; }
        private EditText txtDataFim { get; set; }
        private ImageView imgDataInicio { get; set; }
        private ImageView imgDataFim { get; set; }
        private ImageView imgDatas { get; set; }

        private Button cmdPesquisarART { get; set; }

        private LinearLayout lblUltimaAtualizacao { get; set; }

        /// <summary>
        /// Names of the enEstados members, in declaration order.
        /// </summary>
        private string[] lstUFs = Enum.GetNames(typeof (enEstados));

        private string[] lstTipoCarteira = new string[] {"AP", "D", "P", "TD"};

        #endregion

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ARTPesquisa);

            this.RecuperaAnimacaoViaIntent();

            BindControls();
            BindObjects();
        }

        /// <summary>
        /// Every request code started from here is an enTipoDeConsulta value, so the cast picks
        /// which picker or results screen answered.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            enTipoDeConsulta tpSelecao = (enTipoDeConsulta) requestCode;

            // A cancelled child may return a null Intent, so this exit comes before any extra is
            // read.
            if (resultCode == Result.Canceled) return;

            if (tpSelecao == enTipoDeConsulta.Profissional)
            {
                // With no "id" extra the lookup uses id 0.
                var id = data.GetIntExtra("id", 0);
                using (Database db = new Database())
                {
                    var repo = new Repositorio<Profissional>(db);
                    var cont = repo.Get(id);

                    txtNumeroCarteira.Text = cont.Carteira;
                    // Null arguments run the professional lookup as if the field had just lost
                    // focus, so the name label updates at once.
                    profissional_FocusChange(null, null);
                }
            }

            if (tpSelecao == enTipoDeConsulta.Empresa)
            {
                var id = data.GetIntExtra("id", 0);
                using (Database db = new Database())
                {
                    var repo = new Repositorio<Empresa>(db);
                    var cont = repo.Get(id);

                    // The company's Id is what the registration field holds, so writing it back
                    // and running the lookup fills the labels.
                    txtRegistroEmp.Text = cont.Id.ToString();
                    // A null event args passes the focus guard in txtRegistroEmp_FocusChange, so
                    // the lookup runs at once.
                    txtRegistroEmp_FocusChange(null, null);
                }
            }

            if (tpSelecao == enTipoDeConsulta.ART)
            {
                // Passes the picked ART back to this activity's own caller; missing sequence
                // extras become -1 and a missing online flag becomes false.
                Intent rIntent = new Intent();
                rIntent.PutExtra("num_art", data.GetStringExtra("obj"));
                rIntent.PutExtra("seq_art", data.GetShortExtra("seq_art", -1));
                rIntent.PutExtra("seq_ctr", data.GetShortExtra("seq_ctr", -1));
                rIntent.PutExtra("pesquisaOnline", data.GetBooleanExtra("pesquisaOnline", false));

                SetResult(Result.Ok, rIntent);
                Finish();
            }
        }

        #region controls

        /// <summary>
        /// Must run before BindObjects, which writes to these fields.
        /// </summary>
        private void BindControls()
        {
            LegacyBar = FindViewById<LegacyBar.Library.Bar.LegacyBar>(Resource.Id.actionBar);

            txtNumeroART = FindViewById<EditText>(Resource.Id.txtNumeroART);
            txtProprietario = FindViewById<EditText>(Resource.Id.txtProprietario);
            txtContratante = FindViewById<EditText>(Resource.Id.txtContratante);
            txtEnderecoObra = FindViewById<EditText>(Resource.Id.txtEnderecoObra);
            txtNumeroObra = FindViewById<EditText>(Resource.Id.txtNumeroObra);
            txtBairro = FindViewById<EditText>(Resource.Id.txtBairro);
            txtAutoCompleteCidade = FindViewById<AutoCompleteTextView>(Resource.Id.txtCidade);

            txtNumeroCarteira = FindViewById<EditText>(Resource.Id.txtPesquisarCarteira);
            lblNomeProf = FindViewById<TextView>(Resource.Id.lblNomeProf);

            txtRegistroEmp = FindViewById<EditText>(Resource.Id.txtRegistroEmp);
            lblSituacaoEmp = FindViewById<TextView>(Resource.Id.lblSituacaoEmp);
            lblRazaoSocialEmp = FindViewById<TextView>(Resource.Id.lblRazaoSocialEmp);

            txtDataInicio = FindViewById<EditText>(Resource.Id.txtDataInicio);
            txtDataFim = FindViewById<EditText>(Resource.Id.txtDataFim);
            imgDataInicio = FindViewById<ImageView>(Resource.Id.imgDataInicio);
            imgDataFim = FindViewById<ImageView>(Resource.Id.imgDataFim);
            imgDatas = FindViewById<ImageView>(Resource.Id.imgDatas);

            cmdPesquisarART = FindViewById<Button>(Resource.Id.btnPesquisarART);

            lblUltimaAtualizacao = FindViewById<LinearLayout>(Resource.Id.lblUltimaAtualizacao);

            txtNumeroCarteira.FocusChange += profissional_FocusChange;
            // A long press opens the standard professional picker; its answer comes back to
            // OnActivityResult under the Profissional code.
            txtNumeroCarteira.LongClick += delegate { Uteis.AbrePesquisaPadrao(this, enTipoDeConsulta.Profissional); };

            txtRegistroEmp.FocusChange += txtRegistroEmp_FocusChange;
            txtRegistroEmp.LongClick += delegate { Uteis.AbrePesquisaPadrao(this, enTipoDeConsulta.Empresa); };

            txtDataInicio.FocusChange += Uteis.txtData_FocusChange;
            // The date fields are disabled later in BindObjects, so the icons and the preset
            // dialog are the ways to change the dates.
            txtDataInicio.LongClick += delegate { this.SelecionaData(txtDataInicio); };

            txtDataFim.FocusChange += Uteis.txtData_FocusChange;
            txtDataFim.LongClick += delegate { this.SelecionaData(txtDataFim); };
            imgDatas.Click += imgDatas_Click;

            imgDataInicio.Click += delegate { this.SelecionaData(txtDataInicio); };

            imgDataFim.Click += delegate { this.SelecionaData(txtDataFim); };

            // All validation and the start of the results screen go through mnuPesquisarART.
            cmdPesquisarART.Click += delegate { mnuPesquisarART(); };
        }

        private void BindObjects()
        {
            CriaOpcoesMenu();

            // The record read here is not used later in this method.
            using (Database db = new Database())
            {
                var rfRepository = new Repositorio<RfTablet>(db);
                var rf = rfRepository.Get(RfID);

            }

            // Sugere período para busca de ART.
            txtDataFim.Text = @"01/01/2050";
            // Wide default range so a search with no date input covers everything the tablet
            // holds.
            txtDataInicio.Text = @"01/01/2010";
            txtDataInicio.Enabled = false; // Desabilita opção de editar as datas de pesquisa.
            txtDataFim.Enabled = false;

            // Exibe a última atualização em cada tabela utilizada para a pesquisa.
            using (var db = new Database())
            {
                // Looks up the ART entries of LogTabelas whose complemento is the text "1" to
                // "55"; each one found adds a label to lblUltimaAtualizacao.
                for (var i = 1; i <= 55; i++)
                {
                    var statusSincAtual = db.ExecuteScalar<string>(
                        "SELECT statusSincronia FROM LogTabelas WHERE nomeTabela ='ART' " +
                        "AND complemento=?", i.ToString());

                    if (statusSincAtual != null)
                    {
                        // The status is read as '-'-separated parts: the first two form the header
                        // and each further part is either a four-character year or an 'a/b/c'
                        // date.
                        var slices = statusSincAtual.Split('-');
                        // Assumes the status has at least two leading parts; the array size is the
                        // part count minus those two.
                        var anos = new string[slices.Length - 2];
                        var iAno = 0;

                        for (var j = 2; j < slices.Length; j++)
                        {
                            if (slices[j].Trim().Length == 4)
                                anos[iAno] = slices[j].Trim();
                            else
                            {
                                var datas = slices[j].Trim().Split('/');
                                // A part 'dd/mm/yyyy' becomes 'yyyy (até dd/mm)', so every entry
                                // starts with its year and the string sort below groups entries by
                                // year.
                                anos[iAno] = datas[2].Trim() + " (até " + datas[0].Trim() + "/" + datas[1].Trim() + ")";
                            }

                            iAno++;
                        }

                        anos = anos.OrderBy(d => d).ToArray();

                        // Each entry is then put on its own indented line under the header 'first
                        // - second:'.
                        statusSincAtual = slices[0].Trim() + " - " + slices[1].Trim() + ":";

                        for (var j = 0; j < anos.Length; j++)
                        {
                            statusSincAtual = statusSincAtual + " \n   - " + anos[j];
                        }

                        TextView lblAtualizaDados = new TextView(this);
                        lblAtualizaDados.SetMinWidth(350);
                        lblAtualizaDados.SetMinHeight(50);

                        lblAtualizaDados.SetPadding(10, 5, 0, 5);
                        lblAtualizaDados.Text = statusSincAtual;
                        lblAtualizaDados.SetTextColor(Color.DarkGray);

                        lblUltimaAtualizacao.AddView(lblAtualizaDados);
                    }
                }
            }

            // Carrega as cidades para o autocomplete sem travar a thread principal.
            ThreadPool.QueueUserWorkItem(o =>
            {
                // Runs on a pool thread, so this opens its own Database instead of sharing one
                // with the UI thread.
                using (var db = new Database())
                {
                    var cidades = db.Table<CidadesPR>().ToList().OrderBy(x => x.Cidade)
                        .Select(dto => dto.Cidade);

                    var adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleDropDownItem1Line,
                        cidades.ToArray());

                    // The adapter is built off the UI thread but only attached to the view on it.
                    RunOnUiThread(() => { txtAutoCompleteCidade.Adapter = adapter; });
                }
            });
        }

        #endregion

        #region events        

        /// <summary>
        /// With RfID 0 the back action closes according to Caller; otherwise it goes back to the RF
        /// screen.
        /// </summary>
        private void CriaOpcoesMenu()
        {
            if (RfID == 0)
                AddHomeAction(() => mnuFechar(), Resource.Drawable.ic_action_back, true);
            else
                AddHomeAction(() => mnuFecharVoltaRF(), Resource.Drawable.ic_action_back, true);

            LegacyBar.RemoveAllActions();
            // The title shows the mode, so running this again after PesquisaARTsOnline changes
            // keeps the bar in step.
            LegacyBar.Title = PesquisaARTsOnline ? "Pesquisa ARTs - Online" : "Pesquisa ARTs - Offline";
        }

        private void mnuFecharVoltaRF()
        {
            using (var db = new Database())
            {
                // Finds the RfTablet row whose NumeroProcesso equals RfID as text and takes the
                // lowest id when there are several.
                var id = db.ExecuteScalar<int>("SELECT id FROM RfTablet WHERE NumeroProcesso=? ORDER BY id ", RfID.ToString());

                var it = new Intent(this, typeof(RF));

                it.PutExtra("rf_id", id);
                this.AbreActivityParaEsquerda<RF>(it);
            }
        }

        private void mnuFechar()
        {
            // Each known Caller value leaves the screen in its own way; any other value makes the
            // back action do nothing.
            if (Caller == "rfViaART")
                this.AbreActivityParaDireita<MainActivity>();
            else if (Caller == "docViaART")
            {
                Finish();
                this.AnimacaoDeslizaParaDireita();
            }
            else if (Caller == "selecionaART")
            {
                // Tells the activity that asked for an ART pick that nothing was chosen.
                SetResult(Result.Canceled, new Intent());
                Finish();
            }
        }

        private void mnuPesquisarART()
        {
            // The date checks come first; the online-only rules run only when the date range
            // parses and is in order.
            if (!ValidaCampos())
                return;

            if (PesquisaARTsOnline && !ValidaCriterio())
                return;

            this.EscondeTeclado();

            Intent intPesquisa = new Intent(this, typeof(ARTPesquisaResult));
            string paramsPesquisa = CriaObjetoJSONComParametros();

            intPesquisa.PutExtra("query", paramsPesquisa);
            intPesquisa.PutExtra("pesquisaOnline", PesquisaARTsOnline);
            intPesquisa.PutExtra("caller", Caller);
            // The request code is ART, so a pick made on the results screen comes back to the ART
            // branch of OnActivityResult.
            intPesquisa.PutExtra("rf_id", RfID);

            StartActivityForResult(intPesquisa, (int) enTipoDeConsulta.ART);
        }

        private void profissional_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Runs on focus gain and on focus loss alike; the card number is upper-cased before
            // the shared lookup gets the field and the event args.
            txtNumeroCarteira.Text = txtNumeroCarteira.Text.ToUpper();
            CodigoProfissional = Uteis.PesquisaProfissional(this, txtNumeroCarteira, lblNomeProf, e);
        }

        private void txtRegistroEmp_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Skips focus gain; focus loss and direct calls with null args run the lookup.
            if (e != null && e.HasFocus) return;

            // Blank or non-numeric input clears the labels and the code, so no stale company stays
            // selected.
            if (!txtRegistroEmp.Text.IsNumeric())
            {
                lblSituacaoEmp.Text = "";
                lblRazaoSocialEmp.Text = "";
                CodigoEmpresa = null;

                return;
            }

            using (var db = new Database())
            {
                var regVisto = txtRegistroEmp.Text.ToInt();
                var vwEmpRepository = new Repositorio<Empresa>(db);
                // Matches on Id sorted by RazaoSocial; zero, one or many results take separate
                // paths below.
                var empresasEncontradas = vwEmpRepository.ListarPorFiltro(x => x.Id == regVisto, x => x.RazaoSocial);

                if (empresasEncontradas.Count() == 0)
                {
                    CodigoEmpresa = null;
                    lblRazaoSocialEmp.Text = "";
                    lblSituacaoEmp.Text = "";

                    // Shows the error on the field and leaves the typed text in place.
                    txtRegistroEmp.Error = "Empresa não encontrada";
                }
                else if (empresasEncontradas.Count() == 1)
                {
                    var empresa = empresasEncontradas.First();

                    lblRazaoSocialEmp.Text = empresa.RazaoSocial;
                    lblSituacaoEmp.Text = empresa.RetornaResumo();
                    CodigoEmpresa = empresa.Id;
                }
                else
                {
                    // With several matches, a company already chosen for this number is reused
                    // without asking again.
                    var empresa = empresasEncontradas.FirstOrDefault(x => x.Id == CodigoEmpresa);

                    if (CodigoEmpresa == null || empresa == null)
                    {
                        var empresasEncontradasArray = empresasEncontradas.ToArray();
                        // Inside this branch CodigoEmpresa or the match is null, so the dialog
                        // always opens with the first company selected.
                        var itemAtual = empresa == null || CodigoEmpresa == null
                            ? 0
                            : Array.IndexOf(empresasEncontradasArray,
                                empresasEncontradasArray.First(x => x.Id == CodigoEmpresa.Value));

                        var adapter = new ArrayAdapter<Empresa>(this, Android.Resource.Layout.SelectDialogSingleChoice,
                            empresasEncontradasArray);

                        var selecionaEmpresa = new AlertDialog.Builder(this)
                            .SetIcon(Resource.Drawable.ic_action_edit)
                            .SetTitle("Selecione a empresa")
                            .SetSingleChoiceItems(adapter, itemAtual, (s, a) =>
                            {
                                ((AlertDialog) s).Dismiss();

                                // a.Which indexes the same array the adapter shows, so the clicked
                                // row maps to its Empresa.
                                var empresaSelecionada = empresasEncontradasArray[a.Which];

                                CodigoEmpresa = empresaSelecionada.Id;

                                lblRazaoSocialEmp.Text = empresaSelecionada.RazaoSocial;
                                lblSituacaoEmp.Text = empresaSelecionada.RetornaResumo();
                            });

                        selecionaEmpresa.Show();
                    }
                    else
                    {
                        CodigoEmpresa = empresa.Id;
                        lblRazaoSocialEmp.Text = empresa.RazaoSocial;
                        lblSituacaoEmp.Text = empresa.RetornaResumo();
                    }
                }
            }
        }

        /// <summary>
        /// Offers preset ranges; every option sets the end date to today and only the start date
        /// differs.
        /// </summary>
        private void imgDatas_Click(object sender, EventArgs e)
        {
            string[] opcoes = Resources.GetStringArray(Resource.Array.datas);

            var selecionaData = new AlertDialog.Builder(this)
                .SetIcon(Resource.Drawable.ic_action_information)
                .SetTitle("Selecione a opção desejada")
                .SetSingleChoiceItems(opcoes, 0, (s, a) =>
                {
                    ((AlertDialog) s).Dismiss();

                    var day = DateTime.Today.Day;
                    var month = DateTime.Today.Month;
                    var year = DateTime.Today.Year;

                    // Day and month are not zero-padded here, unlike the fixed defaults.
                    txtDataFim.Text = day + "/" + month + "/" + year;

                    switch (a.Which)
                    {
                        // Opção 'Mês Atual'
                        case 0:
                            txtDataInicio.Text = "01" + "/" + month + "/" + year;
                            break;

                        // Opção '12 Meses'
                        case 7:
                            // Option 7 goes back one year with the same day and month.
                            year -= 1;
                            txtDataInicio.Text = day + "/" + month + "/" + year;
                            break;

                        // Demais opções de meses anteriores.
                        default:
                            // Any other option n sets the start n months back; AddMonths clamps
                            // the day, so going back one month from a 31st into a 30-day month
                            // lands on the 30th.
                            var indice = a.Which*-1;
                            var data = DateTime.Today.AddMonths(indice);

                            day = data.Day;
                            month = data.Month;
                            year = data.Year;

                            txtDataInicio.Text = day + "/" + month + "/" + year;
                            break;
                    }
                });

            selecionaData.Show();
        }

        private void cmdSincronizarARTs_Click(object sender, EventArgs e)
        {
            this.AbreActivityParaEsquerda<ARTSincronizacao>();
        }

        #endregion

        #region callbacks

        #endregion

        #region methodos

        protected bool ValidaCampos()
        {
            // Only the start date is checked for blank; both dates go to DateTime.Parse with the
            // device culture and an unparseable text throws.
            if (txtDataInicio.Text == "")
            {
                this.Toaster("Informe uma Data de Início", TipoToaster.Information);
                return false;
            }

            DateTime dtIni = DateTime.Parse(txtDataInicio.Text);
            DateTime dtFim = DateTime.Parse(txtDataFim.Text);
            if (dtIni > dtFim)
            {
                this.Toaster("Data de Início maior que data fim", TipoToaster.Information);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Online-only rules, checked in order; the first rule that fails shows its toast and
        /// returns false.
        /// </summary>
        protected bool ValidaCriterio()
        {
            var dtIni = txtDataInicio.Text.Split('/');
            // Splits and rejoins with '/' so the date is read as exactly three parts by the
            // current culture.
            var dtI = Convert.ToDateTime(dtIni[0] + "/" + dtIni[1] + "/" + dtIni[2]);

            var dtFim = txtDataFim.Text.Split('/');
            var dtF = Convert.ToDateTime(dtFim[0] + "/" + dtFim[1] + "/" + dtFim[2]);

            var totaldias = (dtF - dtI).Days;
            // Up to 366 days is allowed, so a full leap year still passes.
            if (totaldias > 366)
            {
                this.Toaster("Online: O intervalo entre datas não pode ser maior que 1 ano.", TipoToaster.Information);
                return false;
            }

            #region PESQUISA ONLINE

            // A leading '%' wildcard is refused for owner and city, and for the address only when
            // no city is given.
            if (txtProprietario.Text.Trim().StartsWith("%"))
            {
                this.Toaster("Online: Não é possível filtrar o proprietário utilizando o caracter coringa no início do critério" , TipoToaster.Information);
                return false;
            }

            if (txtAutoCompleteCidade.Text.Trim() == "" && txtEnderecoObra.Text.Trim().StartsWith("%"))
            {
                this.Toaster("Online: O endereço só pode conter o caracter coringa no início do critério se for informada a cidade", TipoToaster.Information);
                return false;
            }

            if (txtAutoCompleteCidade.Text.Trim().StartsWith("%"))
            {
                this.Toaster("Online: Não é possível filtrar a cidade utilizando o caracter coringa no início do critério", TipoToaster.Information);
                return false;
            }

            // The length check uses the untrimmed text, while the empty check trims it.
            if (txtProprietario.Text.Trim() != "" && txtProprietario.Text.Length < 5)
            {
                this.Toaster("Online: Proprietário deve conter no mínimo 5 caracteres",
                    TipoToaster.Information);
                return false;
            }

            if (txtEnderecoObra.Text.Trim() != "" || txtBairro.Text.Trim() != "")
            {
                if (txtAutoCompleteCidade.Text.Trim() == "")
                {
                    this.Toaster("Online: Ao informar o endereço/bairro é obrigatório informar a cidade",
                        TipoToaster.Information);
                    return false;
                }
            }

            // City as the only criterion, checked without trimming the ART number or city, narrows
            // the range to 93 days: a city-only search over 100 days is refused.
            if (txtNumeroART.Text == "" && txtAutoCompleteCidade.Text != "" &&
                txtNumeroCarteira.Text.Trim() == "" &&
                !txtRegistroEmp.Text.IsNumeric() &&
                txtContratante.Text.Trim() == "" &&
                txtProprietario.Text.Trim() == "" &&
                txtEnderecoObra.Text.Trim() == "" &&
                txtNumeroObra.Text.Trim() == "" &&
                txtBairro.Text.Trim() == "")
            {
                if ((dtF - dtI).Days > 93)
                {
                    this.Toaster("Online: Ao informar somente a cidade o período máximo de pesquisa é de 3 meses",
                        TipoToaster.Information);
                    return false;
                }
            }

            // Without city, ART number or contractor, a numeric card number or company
            // registration must be present.
            if (txtNumeroART.Text == "" && txtAutoCompleteCidade.Text == "" &&
                !txtNumeroCarteira.Text.IsNumeric() &&
                !txtRegistroEmp.Text.IsNumeric() && txtContratante.Text == "")
            {
                this.Toaster(
                    "Online: Critério de pesquisa insuficiente. Ao não informar a cidade é obrigatório informar profissional ou empresa ou contratante",
                    TipoToaster.Information);
                return false;
            }

            #endregion

            return true;
        }

        /// <summary>
        /// Rebuilds both dates the way ValidaCriterio does; Convert.ToString writes them in the
        /// current culture's format.
        /// </summary>
        string CriaObjetoJSONComParametros()
        {
            var dtIni = txtDataInicio.Text.Split('/');
            var dtI = Convert.ToDateTime(dtIni[0] + "/" + dtIni[1] + "/" + dtIni[2]);

            var dtFim = txtDataFim.Text.Split('/');
            var dtF = Convert.ToDateTime(dtFim[0] + "/" + dtFim[1] + "/" + dtFim[2]);

            var tipoCarteira = "";

            // Carries the card number text as typed.
            tipoCarteira = txtNumeroCarteira.Text;

            return JsonConvert.SerializeObject(new ArtParametrosDTO
            {
                DataInicio = Convert.ToString(dtI),
                DataFim = Convert.ToString(dtF),
                NumeroART = txtNumeroART.Text,
                Proprietario = txtProprietario.Text,
                Contratante = txtContratante.Text,
                EnderecoObra = txtEnderecoObra.Text,
                NumeroObra = txtNumeroObra.Text,
                Bairro = txtBairro.Text,
                Cidade = txtAutoCompleteCidade.Text,
                Carteira = tipoCarteira,
                RegistroVisto = txtRegistroEmp.Text.ValorIntOuNulo()
            });
        }

        /// <summary>
        /// Only rebuilds the bar, so the title follows the current PesquisaARTsOnline value.
        /// </summary>
        private void mnuAtivaDesativaPesquisaOnline(View v = null)
        {
            CriaOpcoesMenu();
        }

        #endregion



    }
}
