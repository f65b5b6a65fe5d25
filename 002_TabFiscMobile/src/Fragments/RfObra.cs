/*
 * Backs one tab of a field report form. It inflates the layout, wires handlers to the fields,
 * copies a stored report row into the controls, and writes the controls back to the local SQLite
 * database. Data comes in from several places: lookup screens return through OnActivityResult, the
 * postcode and CPF/CNPJ handlers reformat and check fields, and the location listener fills the
 * coordinates. Most of these paths end in Save2(2), which saves without a toast, while Save checks
 * the required fields before calling Save2(0). pesquisaExecutante and pesquisaCidade must be set
 * before a lookup opens, because the result handler reads them to choose which block of fields to
 * fill.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Android.App;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using TELMETRO.Mobile.Core.Android.Extensions;
using TELMETRO.Mobile.Core.Android.Util;
using TELMETRO.Mobile.Core.DTO;
using TELMETRO.Mobile.Core.Extensions;
using Java.Util;
using SQLite;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;
using TabFisc.Mobile.Core.Repositories;
using TabFisc.Mobile.Util;
using Android.Content;
using Java.Lang;
using System.Net;
using System.Web.Services.Protocols;
using Android.Locations;
using Location = Android.Locations.Location;
using System.Threading;

namespace TabFisc.Mobile.Fragments
{
    /// <summary>
    /// Passed as the location listener to the GPS capture helper, so fixes arrive in
    /// OnLocationChanged on this instance. RfId from the base class stays null until Save2 inserts
    /// the first row and assigns it.
    /// </summary>
    public class RfObra : RfBase, ILocationListener
    {
        public const int TAB_NUMBER = 0;

        /// <summary>
        /// The inflated root is kept so the postcode import dialog can be given the same view after
        /// OnCreateView returns.
        /// </summary>
        private View view;
        
        /// <summary>
        /// Header, coordinate, visit date, special action and informant controls, all located by id
        /// in BindControls.
        /// </summary>
        private TextView lblNumRF;
        private Button cmdGps;
        private EditText txtLatitude;
        private EditText txtLongitude;
        private EditText txtPrecisao;
        private EditText txtDataVisita;
        private ImageView imgDataVisita;
        private Spinner ddlAcaoEspecial;
        private EditText txtInformante;
        private EditText txtQualificacao;

        /// <summary>
        /// Work site block. Lookup results and inserirCEP fill it, but Save2 copies only the owner
        /// block and the header fields into the report row.
        /// </summary>
        private EditText txtExecutanteObra;
        private EditText txtRel_NmeExe_2;
        private EditText txtRel_CpfExe_2;
        private EditText txtRel_CtrReg_2;
        private EditText txtRegistrProprietario;
        private RadioButton optPFObra;
        private RadioButton optPJObra;
        private EditText txtRegistroObra;
        private TextView lblExecutanteStatus;
        private EditText txtCepObra;
        private ImageView imgCopiarEnderecoProprietario;
        private EditText txtRuaObra;
        private EditText txtNumeroObra;
        private EditText txtComplementoObra;
        private EditText txtBairroObra;
        private TextView txtCidadeObra;
        private ImageView imgPesquisaCidadeObra;
        private TableRow tableRowCidadeObra;

        /// <summary>
        /// Owner block: these are the fields Save2 copies into the report row and Save checks
        /// before saving.
        /// </summary>
        private EditText txtProprietario;
        private RadioButton optPFProp;
        private RadioButton optPJProp;
        private EditText txtCpfCnpjProp;
        private EditText txtCepProp;
        private ImageView imgCopiarEnderecoObra;
        private Button imgImportarCep2;
        private EditText txtRuaProp;
        private EditText txtNumeroProp;
        private EditText txtComplementoProp;
        private EditText txtBairroProp;
        private TextView txtCidadeProp;
        private ImageView imgPesquisaCidadeProp;
        private TableRow tableRowCidadeProp;
        private EditText txtTelefone;

        /// <summary>
        /// CepProp mirrors the owner postcode text after every run of the postcode handler, and the
        /// import button clears it first.
        /// </summary>
        public string CepObra { get; set; }
        public string CepProp { get; set; }
        private IList<Bindable> lstNucleos = new List<Bindable>();
        private IList<Bindable> lstDeptos = new List<Bindable>();

        /// <summary>
        /// Company id resolved from the work site registration number. Save2 stores it as
        /// EmpresaProprietario, and it is null when the text is not numeric or matches no company.
        /// </summary>
        public int? CodigoEmpresa { get; set; }
        public int? Depto { get; set; }

        /// <summary>
        /// Picks the block that a company or professional lookup fills: 1 means the work site
        /// block, any other value the owner block. The owner long-press handlers set it to 0 before
        /// opening the lookup.
        /// </summary>
        public int pesquisaExecutante = 0;
        /// <summary>
        /// Picks the city field that a city lookup fills: 1 is the owner city, 2 the work site
        /// city. The result handler resets it to 0.
        /// </summary>
        public int pesquisaCidade = 0;

        public static RfObraAux rfObraAuxPage;

        /// <summary>
        /// Ten-element snapshot of the owner block, rebuilt on each call to CarregaProp.
        /// </summary>
        public string[] NomePropPage;
        /// <summary>
        /// "F" or "J", taken from the owner radio buttons by CarregaProp.
        /// </summary>
        public string txtoptObra;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Both selectors are zeroed so that a value left from an earlier view cannot route the
            // next lookup result to the wrong block.
            pesquisaExecutante = 0;
            pesquisaCidade = 0;

            // The layout must be inflated and the controls bound before CarregaRF runs, because
            // CarregaRF writes into them and ends with a save.
            view = inflater.Inflate(Resource.Layout.Rf1Aba1, container, false);
            BindControls(view);
            BindObjects(view);
            // Publishes this instance through a static field on the auxiliary page so that page
            // can reach this fragment.
            RfObraAux.rfObraPage = this;

            CarregaRF();

           
            // A new report with no coordinates starts capture at once if GPS is on; otherwise the
            // button shows the off state in red. CarregaRF handles GPS for an existing report.
            if (!RfId.HasValue)
            {
                if (string.IsNullOrEmpty(txtLatitude.Text) || string.IsNullOrEmpty(txtLongitude.Text))
                {
                    if (!UtilActivity.GPSLigado(Activity))
                    {
                        AlteraMensagemBotaoGPS("GPS desligado!", false);
                    }
                    else
                    {
                        UtilActivity.IniciarCapturaPontoGPS(Activity, this);
                    }
                }
            }

            return view;
        }

        /// <summary>
        /// Uses the GPS button as a three-state indicator: null gives gray while a capture runs,
        /// true gives dark green once a point is captured, and false gives dark red for off or
        /// failed. A call with only a message therefore shows success.
        /// </summary>
        protected void AlteraMensagemBotaoGPS(string msg, bool? sucesso = true)
        {
            if (sucesso == null)
            {
                cmdGps.SetTextColor(Android.Graphics.Color.Gray);
            }
            else
            {
                if (sucesso == true)
                {
                    cmdGps.SetTextColor(Android.Graphics.Color.DarkGreen);
                }
                else
                {
                    cmdGps.SetTextColor(Android.Graphics.Color.DarkRed);
                }
            }
            cmdGps.Text = msg;
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            // The request code is the enTipoDeConsulta value of the lookup that was opened.
            // pesquisaExecutante and pesquisaCidade record which block of fields the result belongs to.
            var tipo = (enTipoDeConsulta)requestCode;

            //Checa se o botão cancelar não foi acionado.
            if (resultCode != 0)
            {
                // A postcode picked in the lookup replaces the field and is resolved at once.
                // GetIntExtra returns 0 when the extra is missing, so the field would show "0".
                if (tipo == enTipoDeConsulta.CepProprietario)
                {
                    int id = data.GetIntExtra("id", 0);
                    txtCepProp.Text = id.ToString();
                    txtCepProp_FocusChange(null, null, 0);
                }

                // Company result. First throws if the id is not in the table. The address is split
                // on commas, so "Rua X,123" gives the street "Rua X" and the number "123". When
                // the part after the comma is not numeric, the number field keeps its old value.
                if (tipo == enTipoDeConsulta.Empresa)
                {

                    var id = data.GetIntExtra("id", 0);
                    using (var db = new Database())
                    {
                        var item = db.Table<Empresa>().Where(x => x.Id == id).First();

                        if (pesquisaExecutante == 1) // Profissional OBRA
                        {
                            string CepObrax = "";

                            txtRegistroObra.Text = item.Id + "";
                            txtExecutanteObra.Text = item.RazaoSocial;
                            // A zero or empty postcode leaves the postcode already in the field
                            // unchanged.
                            CepObrax = Convert.ToString(item.Cep);
                            if (CepObrax != "0" && CepObrax != "")
                            {
                                txtCepObra.Text = CepObrax;
                            }
                            string[] enderecoOB = item.Endereco.Split(',');

                            if (enderecoOB.Count() > 1 && enderecoOB[1].IsNumeric())
                                txtNumeroObra.Text = enderecoOB[1];

                            txtRuaObra.Text = enderecoOB[0];
                            txtBairroObra.Text = item.Bairro;
                        }
                        else // Profissional PROPRIETARIO
                        {
                            // Owner branch: the CNPJ is copied and then passed through the
                            // CPF/CNPJ handler. Called with null arguments, that handler formats
                            // the text and checks it against the selected person type.
                            txtRegistrProprietario.Text = item.Id + "";
                            txtCpfCnpjProp.Text = item.CNPJ;

                            txtProprietario.Text = item.RazaoSocial;
                            string CepPropx = Convert.ToString(item.Cep);
                            if (CepPropx != "0" && CepPropx != "")
                            {
                                txtCepProp.Text = CepPropx;
                            }
                            string[] enderecoPO = item.Endereco.Split(',');
                            if (enderecoPO.Count() > 1 && enderecoPO[1].IsNumeric())
                                txtNumeroProp.Text = enderecoPO[1];

                            txtRuaProp.Text = enderecoPO[0];
                            txtBairroProp.Text = item.Bairro;
                            txtCpfCnpjProp_FocusChange(null, null);
                        }
                    }
                }

                if (tipo == enTipoDeConsulta.Profissional)
                {
                    Profissional prof;

                    // First throws if the chosen professional id is not in the table.
                    var id = data.GetIntExtra("id", 0);
                    using (var db = new Database())
                    {
                        prof = db.Table<Profissional>().Where(x => x.Id == id).First();

                        //Pesquisa feito em obra
                        if (pesquisaExecutante == 1)
                        {
                            txtExecutanteObra.Text = prof.Nome;
                            // The status label shows the description of the professional's
                            // situation enum value.
                            lblExecutanteStatus.Text =
                                "Status " + ((Profissional.enSituacao)prof.Situacao).GetDescriptionOrNull();
                            txtRegistroObra.Text = prof.Carteira;

                            if (prof.Cidade != "")
                            {
                                // Cities are stored as "NAME - UF". Both lookups build that
                                // form. The city is filled only when exactly one row matches.
                                var cidade = prof.Cidade.ToUpper() + " - " + prof.Uf;
                                var cidadePesquisada = db.Table<CidadesPR>().Where(x => x.Cidade == cidade).ToList();

                                if (cidadePesquisada.Count() == 1)
                                {
                                    txtCidadeObra.Text = cidadePesquisada[0].Id + "-" + cidadePesquisada[0].Cidade;
                                }
                            }
                            // Marks the work site executor as a natural person and clears the
                            // selector, so a later lookup goes to the owner block unless it is set
                            // to 1 again.
                            optPFObra.Checked = true;
                            pesquisaExecutante = 0;
                        }
                        else //Pesquisa é feito em PROPRIETARIO
                        {
                            // Carteira can be null here, and the ?? turns it into an empty
                            // registration text.
                            txtRegistrProprietario.Text = prof.Carteira ?? "";
                            txtProprietario.Text = prof.Nome;
                            txtCpfCnpjProp.Text = prof.CPF;

                            if (prof.Cidade != "")
                            {
                                var cidade = prof.Cidade + " - " + prof.Uf;
                                var cidadePesquisada =
                                    db.Table<CidadesPR>().Where(x => x.Cidade == cidade).ToList();
                                if (cidadePesquisada.Count() == 1)
                                {
                                    txtCidadeProp.Text = cidadePesquisada[0].Id + "-" + cidadePesquisada[0].Cidade;
                                }
                            }

                            // The phone is written as "area number" when an area code exists, for
                            // example "41 99999-0000"; with an empty area code only the number is
                            // used.
                            if (prof.DDDCelular == "")
                            {
                                txtTelefone.Text = prof.FoneCelular;
                            }
                            else
                            {
                                txtTelefone.Text = prof.DDDCelular + " " + prof.FoneCelular;
                            }

                            txtCpfCnpjProp_FocusChange(null, null);
                        }
                    }
                }

                //PESQUISA CIDADE
                if (tipo == enTipoDeConsulta.Cidades)
                {
                    // The city text is stored as id, a dash, then the stored name, for example
                    // "7-NAME - UF". That same text is what Save2 later writes to
                    // CidadeProprietario.
                    var id = data.GetIntExtra("id", 0);

                    using (var db = new Database())
                    {
                        var cidade = db.Table<CidadesPR>().Where(x => x.Id == id).First();
                        if (pesquisaCidade == 1)
                        {
                            txtCidadeProp.Text = id + "-" + cidade.Cidade;
                        }
                        else if (pesquisaCidade == 2)
                        {
                            txtCidadeObra.Text = id + "-" + cidade.Cidade;
                        }

                        pesquisaCidade = 0;
                    }
                }
                // Every result that was not cancelled is saved silently; a cancelled lookup
                // (resultCode 0) skips all of the handling above, including this save.
                Save2(2);
            }
        }

        /// <summary>
        /// Locates every control by id and attaches the handlers. This must run before CarregaRF or
        /// any other code that touches these fields.
        /// </summary>
        protected override void BindControls(View view)
        {
            lblNumRF = view.FindViewById<TextView>(Resource.Id.txtRelatorioTecnico);
            txtInformante = view.FindViewById<EditText>(Resource.Id.txtInformante);
            txtQualificacao = view.FindViewById<EditText>(Resource.Id.txtFuncao);
            cmdGps = view.FindViewById<Button>(Resource.Id.cmdGps);
            txtDataVisita = view.FindViewById<EditText>(Resource.Id.txtDataVisita);
            imgDataVisita = view.FindViewById<ImageView>(Resource.Id.imgDataVisita);
            ddlAcaoEspecial = view.FindViewById<Spinner>(Resource.Id.ddlAcaoEspecial);
            txtLatitude = view.FindViewById<EditText>(Resource.Id.txtLatitude);
            txtLongitude = view.FindViewById<EditText>(Resource.Id.txtLongitude);
            txtPrecisao = view.FindViewById<EditText>(Resource.Id.txtPrecisao);

            txtExecutanteObra = view.FindViewById<EditText>(Resource.Id.txtObracaoNome);
            optPFObra = view.FindViewById<RadioButton>(Resource.Id.optPFObra);
            optPJObra = view.FindViewById<RadioButton>(Resource.Id.optPJObra);
            txtRegistroObra = view.FindViewById<EditText>(Resource.Id.txtObracaoReg);
            lblExecutanteStatus = view.FindViewById<TextView>(Resource.Id.lblObracaoStatus);
            txtCepObra = view.FindViewById<EditText>(Resource.Id.txtObracaoCEP);
            imgCopiarEnderecoProprietario =
                view.FindViewById<ImageView>(Resource.Id.imgCopiarEnderecoProprietario);
            txtRuaObra = view.FindViewById<EditText>(Resource.Id.txtObracaoRua);
            txtNumeroObra = view.FindViewById<EditText>(Resource.Id.txtObracaoNro);
            txtComplementoObra = view.FindViewById<EditText>(Resource.Id.txtObracaoCompl);
            txtBairroObra = view.FindViewById<EditText>(Resource.Id.txtObracaoBairro);
            txtCidadeObra = view.FindViewById<TextView>(Resource.Id.txtObracaoCidade);
            imgPesquisaCidadeObra = view.FindViewById<ImageView>(Resource.Id.btObracaopesquisaCidade);
            tableRowCidadeObra = view.FindViewById<TableRow>(Resource.Id.tableRowCidadeObra);

            txtRegistrProprietario = view.FindViewById<EditText>(Resource.Id.txtEmpreendedorReg);
            txtProprietario = view.FindViewById<EditText>(Resource.Id.txtProprietario);
            optPFProp = view.FindViewById<RadioButton>(Resource.Id.optPFProp);
            optPJProp = view.FindViewById<RadioButton>(Resource.Id.optPJProp);
            txtCpfCnpjProp = view.FindViewById<EditText>(Resource.Id.txtProprietarioCpfOuCnpj);
            txtCepProp = view.FindViewById<EditText>(Resource.Id.txtPropCep);
            imgImportarCep2 = view.FindViewById<Button>(Resource.Id.imgImportarCep2);
            txtRuaProp = view.FindViewById<EditText>(Resource.Id.txtPropRua);
            txtNumeroProp = view.FindViewById<EditText>(Resource.Id.txtPropNro);
            txtComplementoProp = view.FindViewById<EditText>(Resource.Id.txtPropCompl);
            txtBairroProp = view.FindViewById<EditText>(Resource.Id.txtPropBairro);
            txtCidadeProp = view.FindViewById<TextView>(Resource.Id.txtPropCidade);
            imgPesquisaCidadeProp = view.FindViewById<ImageView>(Resource.Id.btPropPesquisaCidade);
            tableRowCidadeProp = view.FindViewById<TableRow>(Resource.Id.tableRowCidadeProp);
            txtTelefone = view.FindViewById<EditText>(Resource.Id.txtPropFoneCel);

            cmdGps.Click += cmdGps_Click;

            // The CPF/CNPJ field has two focus handlers. This one strips the text to digits while
            // editing, formats it on blur and sets the error text; the handler attached further
            // down saves on blur.
            txtCpfCnpjProp.FocusChange += txtCpfCnpjProp_FocusChange;
            // This handler is attached in addition to the FocusChange handler that saves, so leaving
            // the field runs the postcode lookup and then a save.
            txtCepProp.FocusChange += (s, e) => txtCepProp_FocusChange(null, null, 1);
            
            // Long-pressing the postcode opens the postcode lookup, and its result comes back
            // tagged as enTipoDeConsulta.CepProprietario.
            txtCepProp.LongClick += (s, e) =>
            {
                Uteis.AbrePesquisaPadrao(this, enTipoDeConsulta.CepProprietario, "");

            };

            imgImportarCep2.Click += imgImportarCep2_Click;

            // The city row and its search icon both set pesquisaCidade to 1, so the chosen city
            // lands in the owner city field.
            tableRowCidadeProp.Click += (s, e) =>
            {
                pesquisaCidade = 1;
                Uteis.AbrePesquisaPadrao(this, enTipoDeConsulta.Cidades, "");
            };

            imgPesquisaCidadeProp.Click += (s, e) =>
            {
                pesquisaCidade = 1;
                Uteis.AbrePesquisaPadrao(this, enTipoDeConsulta.Cidades, "");
            };

            // Long-pressing the owner name or document opens the company lookup when the
            // legal-entity option is checked, otherwise the professional lookup. Zeroing
            // pesquisaExecutante routes the result to the owner block.
            txtProprietario.LongClick += (s, e) =>
            {
                pesquisaExecutante = 0;

                if (optPJProp.Checked)
                {
                    Uteis.AbrePesquisaPadrao(this, enTipoDeConsulta.Empresa, "");
                }
                else { Uteis.AbrePesquisaPadrao(this, enTipoDeConsulta.Profissional, ""); }
            };

            txtCpfCnpjProp.LongClick += (s, e) =>
            {
                pesquisaExecutante = 0;

                if (optPJProp.Checked)
                {
                    Uteis.AbrePesquisaPadrao(this, enTipoDeConsulta.Empresa, "");
                }
                else { Uteis.AbrePesquisaPadrao(this, enTipoDeConsulta.Profissional, ""); }
            };

            // The date picker writes into txtDataVisita directly; CarregaRF disables that field
            // for typing.
            imgDataVisita.Click += (s, e) => { UtilActivity.SelecionaData(Activity, txtDataVisita); };

            // Autosave: these fields save on every focus change, whether they gain or lose focus.
            // The CPF/CNPJ handler saves only on blur, after the reformatting handler attached
            // above.
            txtInformante.FocusChange += (s, e) => Save2(2);
            txtQualificacao.FocusChange += (s, e) => Save2(2);
            txtProprietario.FocusChange += (s, e) => Save2(2);
            txtCpfCnpjProp.FocusChange += (s, e) => { if (!e.HasFocus) Save2(2); };
            txtCepProp.FocusChange += (s, e) => Save2(2);
            txtRuaProp.FocusChange += (s, e) => Save2(2);
            txtNumeroProp.FocusChange += (s, e) => Save2(2);
            txtComplementoProp.FocusChange += (s, e) => Save2(2);
            txtBairroProp.FocusChange += (s, e) => Save2(2);
            txtCidadeProp.FocusChange += (s, e) => Save2(2);
            txtTelefone.FocusChange += (s, e) => Save2(2);

            // Switching person type saves as well. Save2 derives TipoProprietario from optPFProp
            // alone, so anything other than natural person is stored as a legal entity.
            optPJProp.Click += (s, e) => Save2(2);
            optPFProp.Click += (s, e) => Save2(2);

        }

        /// <summary>
        /// Returns the owner fields in this order: name, postcode, street, city, district, number,
        /// complement, CPF/CNPJ, registration and the "F"/"J" type. The array is also kept in
        /// NomePropPage. When neither radio button is checked, the type comes out as "J".
        /// </summary>
        public string[] CarregaProp()
        {
            if (optPFProp.Checked == true)
            {
                txtoptObra = "F";
            }
            else
            {
                txtoptObra = "J";
            }

            NomePropPage = new string[] {txtProprietario.Text, txtCepProp.Text, txtRuaProp.Text, txtCidadeProp.Text, txtBairroProp.Text,
                txtNumeroProp.Text, txtComplementoProp.Text, txtCpfCnpjProp.Text, this.txtRegistrProprietario.Text, txtoptObra};

            return NomePropPage;
        }

        public void imgDataVisita_Click(object sender, EventArgs e)
        {
            // Opens a calendar dialog bound to the DataFiscalizacao column of the current report,
            // so a saved report is required: RfId.Value throws while RfId is null. The dialog's
            // callback reloads the stored date into the field.
            var cal = new Activities.Calendario2(this
                , View
                , txtDataVisita.Text
                , "DataFiscalizacao"
                , RfId.Value
                , () =>
                {
                    finaliza();
                }
                );
            cal.SetStyle(DialogFragment.StyleNormal, Resource.Style.CalendarDayContainerInactive);
            cal.Show(FragmentManager, "dialog");
        }

        /// <summary>
        /// Rereads the report row and shows its inspection date as dd/MM/yyyy.
        /// DataFiscalizacao.Value throws if the stored date is null.
        /// </summary>
        void finaliza()
        {
            using (var db = new Database())
            {
                var relTecDb = new Repositorio<RfTablet>(db);
                var relTec = relTecDb.Get(RfId.Value);
                txtDataVisita.Text = relTec.DataFiscalizacao.Value.ToString("dd/MM/yyyy");
            }
        }

        /// <summary>
        /// With GPS off this only shows the red status. Otherwise, after the user confirms, the
        /// coordinate fields are cleared before capture starts. The clearing is needed because
        /// OnLocationChanged ignores every fix while either coordinate field has text.
        /// </summary>
        private void cmdGps_Click(object sender, EventArgs e)
        {
            if (!UtilActivity.GPSLigado(Activity))
            {
                AlteraMensagemBotaoGPS("GPS desligado!", false);
                return;
            }

            if (NetworkUtil.Conexao3GAtiva(Activity) || NetworkUtil.ConexaoWiFiAtiva(Activity))
            {
                UtilActivity.MensagemDeConfirmacao(Activity, "Atenção", "Deseja alterar as coordenadas?", () =>
                {
                    txtLatitude.Text = "";
                    txtLongitude.Text = "";
                    txtPrecisao.Text = "";
                    AlteraMensagemBotaoGPS("Capturando ponto GPS...", null);
                    UtilActivity.IniciarCapturaPontoGPS(Activity, this);
                }, null);
            }
            else
            {
                UtilActivity.MensagemDeConfirmacao(Activity, "Atenção", "Deseja alterar as coordenadas?", () =>
                {
                    txtLatitude.Text = "";
                    txtLongitude.Text = "";
                    txtPrecisao.Text = "";
                    AlteraMensagemBotaoGPS("Capturando ponto GPS...", null);
                    UtilActivity.IniciarCapturaPontoGPS(Activity, this);
                }, null);

            }
        }

        /// <summary>
        /// Stops location updates while the fragment is paused. They start again only from
        /// OnCreateView, CarregaRF or the GPS button.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            UtilActivity.PararCapturaPontoGPS(Activity, this);
        }

        /// <summary>
        /// Fills the special action spinner with every action, ordered by description, with a
        /// "--Selecione--" entry inserted first. Save rejects a selected id of 0.
        /// </summary>
        protected override void BindObjects(View view)
        {
            using (var db = new Database())
            {
                var dto = new Repositorio<acoesEspeciais>(db).ListarTodos<string>(x => x.Descricao);

                UtilMobileBind
                    .BindSpinnerAndInsertSelect(
                        ddlAcaoEspecial
                        , Activity
                        , dto.Select(x => new Bindable(x.Id, x.Descricao))
                        , "--Selecione--");
            }
        }

        /// <summary>
        /// Opens the postcode import dialog only when the field holds exactly 8 characters and
        /// already shows an error; the dialog's callback reruns the postcode lookup. Any other
        /// length just clears the error. In every case focus goes back to the field and the report
        /// is saved silently.
        /// </summary>
        private void imgImportarCep2_Click(object sender, EventArgs e)
        {
            CepProp = "";
            if (txtCepProp.Length() == 8)
            {
                if (txtCepProp.Error != null)
                {
                    var cal = new ImportaCEP(this
                        , this.view
                        , this.txtCepProp.Text
                        , () =>
                        {
                            txtCepProp_FocusChange(null,null,1);
                        }
                        );
                    cal.SetStyle(DialogFragment.StyleNormal, Resource.Style.CalendarDayContainerInactive);
                    cal.Show(FragmentManager, "dialog");
                }
            }
            else
            {
                txtCepProp.Error = null;
            }
            txtCepProp.RequestFocus();
            Save2(2);
        }

        /// <summary>
        /// Fills the work site status label. For a natural person it upper-cases the registration,
        /// writes it back and looks it up by card number. For a legal entity it reads the text as a
        /// company id. Exactly one match is required: zero or several matches show the not-found
        /// text, and an empty registration clears the label.
        /// </summary>
        void PreencheStatus(string obj)
        {
            //Obra
            if (obj == "Obra")
            {
                if (txtRegistroObra.Text != "")
                {
                    //PF
                    if (optPFObra.Checked == true)
                    {
                        using (var db = new Database())
                        {
                            string registro = txtRegistroObra.Text.ToUpper();

                            txtRegistroObra.Text = registro;

                            var prof = db.Table<Profissional>().Where(x => x.Carteira == registro).ToList();

                            if (prof.Count() == 1)
                            {
                                lblExecutanteStatus.Text = "Status " + ((Profissional.enSituacao)prof[0].Situacao).GetDescriptionOrNull();
                            }
                            else
                            {
                                lblExecutanteStatus.Text = "Profissional não Encontrado";
                            }
                        }
                    }
                    //PJ
                    else if (optPJObra.Checked == true)
                    {
                        using (var db = new Database())
                        {
                            if (txtRegistroObra.Text.IsNumeric())
                            {
                                int idEmpresa = Convert.ToInt32(txtRegistroObra.Text);
                                var empresa = db.Table<Empresa>().Where(x => x.Id == idEmpresa).ToList();

                                if (empresa.Count() == 1)
                                {
                                    var status = ((Empresa.enSituacaoEmpresa)empresa[0].Situacao).GetDescription();
                                    lblExecutanteStatus.Text = "Status " + status;
                                }
                                else
                                {
                                    lblExecutanteStatus.Text = "Empresa não Encontrada";
                                }
                            }
                            else
                            {
                                lblExecutanteStatus.Text = "Empresa não Encontrada";
                            }
                        }
                    }
                }
                else
                {
                    lblExecutanteStatus.Text = "";
                }

            }
        }

        //Busca as informações do profissional
        private void txtRegistroObra_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Resolves the work site registration into CodigoEmpresa by matching NumRegistroVisto.
            // Gaining focus does nothing, and text that is not numeric clears the code.
            if (e != null && e.HasFocus)
                return;

            //Busca Empresa
            if (!txtRegistroObra.Text.IsNumeric())
            {
                CodigoEmpresa = null;
                return;
            }

            using (var db = new Database())
            {
                int regVisto = txtRegistroObra.Text.ToInt();

                var dto = new Repositorio<Empresa>(db);

                var emp = dto.ListarPorFiltro<string>(x => x.NumRegistroVisto == regVisto, x => x.RazaoSocial);

                // No matching company: the code is cleared and the field shows an error.
                if (emp.Count() == 0)
                {
                    CodigoEmpresa = null;
                    txtRegistroObra.Error = "Empresa não encontrada";
                    return;
                }
                // A single match is taken without asking the user.
                if (emp.Count() == 1)
                {
                    var empresa = emp.First();
                    CodigoEmpresa = empresa.Id;

                    return;
                }

                // Several matches: if the current code is one of them, it is kept and no dialog is
                // shown.
                var empresaSelecionada = emp.FirstOrDefault(x => x.Id == CodigoEmpresa);
                if (CodigoEmpresa != null && empresaSelecionada != null)
                {
                    CodigoEmpresa = empresaSelecionada.Id;
                    return;
                }

                // Otherwise the companies are offered in a single-choice dialog, ordered by
                // company name. Picking one sets CodigoEmpresa and dismisses the dialog.
                var empresasEncontradas = emp.ToArray();

                var adapter =
                new ArrayAdapter<Empresa>(Activity, Android.Resource.Layout.SelectDialogSingleChoice, empresasEncontradas);

                // By this point the current code matched none of the companies, so this expression
                // always yields 0 and the first company is preselected.
                var checkedItem = empresaSelecionada == null || !CodigoEmpresa.HasValue
                    ? 0
                    : Array.IndexOf(empresasEncontradas, empresasEncontradas.First(x => x.Id == CodigoEmpresa.Value));

                var alertBuilder = new AlertDialog.Builder(Activity);
                alertBuilder.SetIcon(Resource.Drawable.Logo);
                alertBuilder.SetTitle("Selecione a empresa");
                alertBuilder.SetSingleChoiceItems(adapter, checkedItem, (s, a) =>
                {
                    ((AlertDialog)s).Dismiss();

                    var empresa = empresasEncontradas[a.Which];
                    CodigoEmpresa = empresa.Id;

                }
                );

                alertBuilder.Show();
            }
        }

        //Busca as informações do proprietário
        private void txtCpfCnpjProp_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Gaining focus strips the text to digits for editing. Losing focus, or a call with
            // null arguments, formats non-empty text as a CPF or CNPJ.
            if (e != null && e.HasFocus)
            {
                txtCpfCnpjProp.Text = txtCpfCnpjProp.Text.SomenteNumeros();
            }
            else if (txtCpfCnpjProp.Text != "")
            {
                txtCpfCnpjProp.Text = txtCpfCnpjProp.Text.FormataCpfOuCnpj();
            }

            // The number is checked against the selected person type. Empty text, or neither radio
            // button checked, clears the error.
            if (optPFProp.Checked == true && txtCpfCnpjProp.Text != "" && !txtCpfCnpjProp.Text.ValidaCPF())
            {
                txtCpfCnpjProp.Error = "CPF inválido";
            }
            else if (optPJProp.Checked == true && txtCpfCnpjProp.Text != "" && !txtCpfCnpjProp.Text.ValidaCNPJ())
            {
                txtCpfCnpjProp.Error = "CNPJ inválido";
            }
            else
            {
                txtCpfCnpjProp.Error = null;
            }
        }

        /// <summary>
        /// Callers in code pass null arguments, which skips the focus check and always runs the
        /// lookup. Afterwards CepProp mirrors the field text.
        /// </summary>
        private void txtCepProp_FocusChange(object sender, View.FocusChangeEventArgs e , int obj)
        {
            //Caso provenha da mudança de foco do campo, espera-se a perda de foco para que seja procurado o CEP.
            if (e != null && e.HasFocus)
                return;

            //Preenche os demais campos a partir do CEP.
            Uteis.PesquisaCep(Activity, this.txtCepProp, this.txtRuaProp, this.txtBairroProp, this.txtCidadeProp, this.imgImportarCep2);

            CepProp = this.txtCepProp.Text;
        }

        /// <summary>
        /// Prepares the form and, for an existing report, copies its stored values into the
        /// controls. The city, date and import button are disabled, so their values come from
        /// lookups, the date picker and the postcode handler instead of typing.
        /// </summary>
        public override void CarregaRF()
        {
            //Desabilita campos...
            txtCidadeProp.Enabled = false;
            txtDataVisita.Enabled = false;
            imgDataVisita.Enabled = false;
            imgImportarCep2.Enabled = false;
            cmdGps.SetTextColor(Android.Graphics.Color.Gray);

            //Não havendo rf associada, data de fiscalização será a data corrente.
            txtDataVisita.Text = DateTime.Now.ToString("dd/MM/yyyy");

            // A new report stops here and keeps today's date; OnCreateView starts its GPS capture.
            if (!RfId.HasValue)
                return;

            using (var db = new Database())
            {
                
                var relTecDb = new Repositorio<RfTablet>(db);
                var relTec = relTecDb.Get(RfId.Value);
                AlteraNumeroRF(relTec.NumeroProcesso);
                // Coordinates missing: capture restarts if the GPS provider is on and the button
                // asks the user to retry. The fields are cleared so OnLocationChanged accepts the
                // next fix.
                if (string.IsNullOrEmpty(relTec.Latitute) || string.IsNullOrEmpty(relTec.Longitude))
                {

                    if (((LocationManager)Context.GetSystemService(Context.LocationService)).IsProviderEnabled(LocationManager.GpsProvider))
                    {
                        UtilActivity.IniciarCapturaPontoGPS(Activity, this);
                        AlteraMensagemBotaoGPS("GPS não capturado. \nClique aqui para tentar novamente!", false);
                    }
                    else
                    {
                        AlteraMensagemBotaoGPS("Ponto GPS não capturado. \n'Local' está Desligado!", false);
                    }                  

                    txtLatitude.Text = "";
                    txtLongitude.Text = "";
                    txtPrecisao.Text = "";
                }
                else
                {
                    relTec.Latitute.Replace(",", ".");
                    relTec.Longitude.Replace(",", ".");

                    txtLatitude.Text = relTec.Latitute;
                    txtLongitude.Text = relTec.Longitude;
                    txtPrecisao.Text = relTec.AccuracyGPS;

                    // Only the part before the first comma of the accuracy is shown. For example,
                    // "12,5" shows "12m", while a value with a dot such as "12.5" is shown whole.
                    var precisao = txtPrecisao.Text.Split(',');

                    AlteraMensagemBotaoGPS("Ponto GPS capturado. \nPrecisão: " + precisao[0] + "m");
                }
                
                txtDataVisita.Text = relTec.DataFiscalizacao.Value.ToString("dd/MM/yyyy");
                // The stored special action is selected only if it still exists in acoesEspeciais.
                // ExecuteScalar yields 0 when no row matches, so a removed action leaves the
                // placeholder selected.
                if (relTec.AcaoEspecial != null && db.ExecuteScalar<int>("SELECT Id FROM acoesEspeciais WHERE Id=?", relTec.AcaoEspecial) != 0)
                {
                    ddlAcaoEspecial.SelectItemById(relTec.AcaoEspecial);
                }                
                txtInformante.Text = relTec.NomeInformante;
                txtQualificacao.Text = relTec.QualificacaoInformante;
                //------------ FORMULARIO PROPRIETARIO
                txtProprietario.Text = relTec.Proprietario;

                // When the stored type is null, both radio buttons end up unchecked.
                optPFProp.Checked = relTec.TipoProprietario != null && relTec.TipoProprietario == Rf.enTipoProprietario.Fisica;
                optPJProp.Checked = relTec.TipoProprietario != null && relTec.TipoProprietario == Rf.enTipoProprietario.Juridica;                

                // The document and postcode go through their handlers to be formatted, checked and
                // resolved. The stored street, district and city are assigned after the postcode
                // lookup call.
                txtCpfCnpjProp.Text = string.IsNullOrEmpty(relTec.CnpjCpfProprietario) ? "" : relTec.CnpjCpfProprietario.FormataCpfOuCnpj();
                txtCpfCnpjProp_FocusChange(null, null);
                txtCepProp.Text = relTec.CepProprietario.HasValue
                    ? relTec.CepProprietario.ToString()
                    : "";
                txtCepProp_FocusChange(null, null,0);
                txtRuaProp.Text = relTec.LogradouroProprietario;
                txtNumeroProp.Text = relTec.NumeroLogradouroProprietario;
                txtComplementoProp.Text = relTec.ComplementoProprietario;
                txtBairroProp.Text = relTec.BairroProprietario;
                txtTelefone.Text = relTec.Telefone;
                txtCidadeProp.Text = relTec.CidadeProprietario;
                txtRegistrProprietario.Text = relTec.RegistrProprietario;

                PreencheStatus("Prop");
                // Saving at load writes the loaded values back, and through Save2 it also resets
                // the transmission state to pending.
                Save2(2);
            }
        }

        /// <summary>
        /// Silent save for callers outside this form; it behaves like an autosave.
        /// </summary>
        public override void Save3()
        {
            Save2(2);
        }
        
        /// <summary>
        /// Explicit save. Every missing required item is collected into one message, one item per
        /// line; for example, no action and no street give two lines. The message is shown instead
        /// of saving. Save2(0) runs only when all four checks pass, and it shows the success toast
        /// when an existing report is updated.
        /// </summary>
        public override void Save()
        {
            // validacao
            string mensagem = "";

            // Convert.ToInt16 of the selected Bindable id; 0 is the placeholder entry.
            if (Convert.ToInt16(ddlAcaoEspecial.SelectedItem.Cast<Bindable>().Id) == 0)
            {
                mensagem = "Seleciona uma Ação Especial";
            }
            
            if (txtProprietario.Text.Trim() == "")
            {
                
                if (mensagem != "") { mensagem += " \n"; }
                mensagem += "Nome/Razão Social não informado";
            }


            if (txtCidadeProp.Text.Trim() == "")
            {
                if (mensagem != "") { mensagem += " \n"; }
                mensagem += "Município da pessoa física ou jurídica não informado";
            }
            if (txtRuaProp.Text.Trim() == "")
            {
                if (mensagem != "") { mensagem += " \n"; }
                mensagem += "Rua da pessoa física ou jurídica não informado";
            }

            if (mensagem != "")
            {
                UtilActivity.PopUp(Activity, mensagem, false);
                return;
            }

            Save2(0);
        }

        //Salva no banco de dados SQLite
        private void Save2(int obj)
        {
            txtCepProp_FocusChange(null, null, 0);
            txtCpfCnpjProp_FocusChange(null, null);

            RfTablet rf = new RfTablet();

            using (var db = new Database())
            {

                // An existing report is reloaded, so columns this tab does not touch keep their
                // stored values; a new report starts from an empty RfTablet.
                if (RfId.HasValue)
                {
                    rf = db.Get<RfTablet>(RfId.Value);
                }

                // The working-hours check applies only while the row has no inspection date, which
                // covers new reports. If the check fails, the save aborts with a popup and nothing
                // is written.
                if (!rf.DataFiscalizacao.HasValue)
                {
                    if (!rf.HorarioLiberadoParaFinalizar())
                    {
                        UtilActivity.PopUp(this.Activity, "Usuário sem permissão para a criação e/ou envio de relatórios fora do horário de expediente.");
                        return;
                    }
                }

                var dataFisc = txtDataVisita.Text.ValorDateOuNulo();
                
                #region Preenche os campos de rf

                // An existing report takes ToDateTime of the field text, and a new report takes
                // ValorDateOuNulo of it.
                if (RfId != null) rf.DataFiscalizacao = txtDataVisita.Text.ToDateTime();
                else rf.DataFiscalizacao = dataFisc;

                // The validity window is checked only when the selected action changed, so a
                // report keeps an action that has since expired. An id of 0 skips the check.
                var acaoEspecial = rf.AcaoEspecial;
                rf.AcaoEspecial = ddlAcaoEspecial.SelectedItem.Cast<Bindable>().Id;

                if (acaoEspecial != rf.AcaoEspecial)
                {
                    if (rf.AcaoEspecial != 0)
                    {
                        // Two scalar queries read the window. The save aborts if the current time
                        // is before DataInicial or after DataFinal; for example, a window that
                        // ended yesterday is rejected.
                        var dataInicialAcaoEspecial = db.ExecuteScalar<DateTime>("SELECT DataInicial FROM acoesEspeciais WHERE Id=?", rf.AcaoEspecial);
                        var dataFinalAcaoEspecial = db.ExecuteScalar<DateTime>("SELECT DataFinal FROM acoesEspeciais WHERE Id=?", rf.AcaoEspecial);

                        if ((dataInicialAcaoEspecial > DateTime.Now || dataFinalAcaoEspecial < DateTime.Now))
                        {
                            UtilActivity.PopUp(Activity, "Altere Ação Especial, fora da validade!", false);
                            return;
                        }
                    }
                }

                // The current inspector from AppControl is recorded on every save.
                rf.Funcionario = AppControl.Fiscal.Value;
                #region GPS

                // Coordinates are written only when at least one field has text, so a save with
                // both fields empty keeps the stored values. Each value is cut to 10 characters,
                // for example "-25.4284170" becomes "-25.428417".
                if (txtLatitude.Text != "" || txtLongitude.Text != "")
                {
                    rf.Latitute = txtLatitude.Text.Truncate(10);
                    rf.Longitude = txtLongitude.Text.Truncate(10);
                    rf.AccuracyGPS = txtPrecisao.Text.Truncate(10);
                }

                // Every save, including autosaves, puts the transmission state back to RfPendenteNoTablet.
                rf.SituacaoTransmissao = RfTablet.enSituacaoTransmissao.RfPendenteNoTablet;
                #endregion

                //Proprietario
                rf.NomeInformante = txtInformante.Text;
                rf.QualificacaoInformante = txtQualificacao.Text;
                rf.Proprietario = this.txtProprietario.Text;
                rf.RegistrProprietario = this.txtRegistrProprietario.Text;
                rf.TipoProprietario = this.optPFProp.Checked
                        ? Rf.enTipoProprietario.Fisica
                        : Rf.enTipoProprietario.Juridica;
                // The document is stored as digits only, whatever formatting the field shows.
                rf.CnpjCpfProprietario = this.txtCpfCnpjProp.Text.SomenteNumeros();
                rf.EmpresaProprietario = this.CodigoEmpresa;
                rf.CepProprietario = this.txtCepProp.Text.ValorIntOuNulo();
                rf.LogradouroProprietario = this.txtRuaProp.Text;
                rf.NumeroLogradouroProprietario = this.txtNumeroProp.Text;
                rf.ComplementoProprietario = this.txtComplementoProp.Text;
                rf.BairroProprietario = this.txtBairroProp.Text;
                rf.CidadeProprietario = this.txtCidadeProp.Text;
                rf.Telefone = this.txtTelefone.Text;

                // DataDigitacao is set only when the report is first created.
                if (RfId == null) rf.DataDigitacao = DateTime.Now;
                #endregion

                // Inserting the row and reserving its process number run in one transaction, so
                // they are committed together.
                db.RunInTransaction(() =>
                {
                    if (RfId == null)
                    {
                        // A new report takes the lowest NumeroProcesso not yet linked to a report;
                        // free numbers 105 and 107 give 105. The row is inserted, RfId takes the
                        // generated id so later saves update instead of inserting, and the number
                        // row is linked to it. With no free number, nothing is inserted and a
                        // popup explains why.
                        var numeros = db.Table<NumeracaoRfTablet>();
                        var numeroDisponivel = numeros.Where(x => x.IdRfTablet == null).OrderBy(x => x.NumeroProcesso).FirstOrDefault();

                        if (numeroDisponivel != null)
                        {
                            rf.NumeroProcesso = numeroDisponivel.NumeroProcesso;

                            db.Insert(rf);
                            this.RfId = rf.Id;

                            numeroDisponivel.IdRfTablet = rf.Id;

                            db.Update(numeroDisponivel);

                            AlteraNumeroRF(rf.NumeroProcesso);
                        }
                        else
                        {
                            UtilActivity.PopUp(Activity, "Nenhuma numeração disponível. Processo não gravado", false);
                        }
                    }
                    else
                    {
                        // Existing report: a plain update of the reloaded row; mode 2 suppresses
                        // the toast.
                        db.Update(rf);

                        if (obj != 2)
                        {
                            UtilActivity.PopUp(Activity, string.Format("RF alterado com sucesso", rf.Id), false, TipoToaster.Information);
                        }
                    }

                });


            }
        }

        /// <summary>
        /// Shows the process number in white in the header through an HTML span; the number goes
        /// into the markup as it is.
        /// </summary>
        private void AlteraNumeroRF(string rf)
        {
            lblNumRF.SetText(Android.Text.Html.FromHtml($"Dados do Relatório: <font color=\"white\">{rf}</font>"), TextView.BufferType.Spannable);
        }

        /// <summary>
        /// Moves the item with id 6 to the front of the list, changing the list passed in. Returns
        /// null when no item has that id.
        /// </summary>
        private IEnumerable<Bindable> MudaOrdemListaTiposDeFiscalizacaoPda(IList<Bindable> lst)
        {
            var itemTrue = lst.FirstOrDefault(x => x.Id == 6);
            if (itemTrue == null)
                return null;
            lst.Remove(itemTrue);
            lst.Insert(0, itemTrue);

            return lst;
        }
        #region LOCATIONSERVICE

        /// <summary>
        /// Accepts only the first fix. Once either coordinate field has text, later updates are
        /// ignored until cmdGps_Click or CarregaRF clears the fields. The UI work runs on the UI
        /// thread.
        /// </summary>
        public void OnLocationChanged(Location location)
        {
            if (!string.IsNullOrEmpty(txtLatitude.Text) || !string.IsNullOrEmpty(txtLongitude.Text))
                return;

            Activity.RunOnUiThread(() =>
            {
               // A null location, or a latitude of exactly 0, counts as a failure. Commas become
               // dots, so a locale with a decimal comma still produces "-25.43" rather than
               // "-25,43".
               if (location != null && location.Latitude != 0)
                {

                    var lat = location.Latitude.ToString().Replace(",", ".");
                    var lon = location.Longitude.ToString().Replace(",", ".");
                    
                    txtLatitude.Text = lat;
                    txtLongitude.Text = lon;
                    txtPrecisao.Text = location.Accuracy.ToString();
                    // The button shows the accuracy cut to four characters, for example
                    // "12.345678" shows "12.3m"; the field keeps the longer value for Save2.
                    AlteraMensagemBotaoGPS("Ponto GPS capturado. \nPrecisão: " + UtilText.Truncate(txtPrecisao.Text, 4) + "m");
                    // Each accepted fix is saved at once, without a toast.
                    Save2(2);
                }
                else
                {
                    AlteraMensagemBotaoGPS("Erro ao recuperar Ponto GPS!", false);
                }

            });
        }

        //Metodo de busca do endereço atraves do ponto de GPS
        public void buscaCepGps(string lat, string lon)
        {
            string cep = "";
            string cep2 = "";
            string rua = "";
            string bairro = "";
            ProgressDialog prgDlg = null;

            Activity.RunOnUiThread(() => prgDlg = ProgressDialog.Show(Activity, "Coordenadas capturadas",
               "Buscando CEP...", true));

            ThreadPool.QueueUserWorkItem(o =>
            {
                try
                {
                    //Connection with "Google maps api"
                    var clientMaps = new WebClient();
                    // The request is a POST whose body is a single space, sent to a URL built from
                    // lat and lon.
                    clientMaps.Headers.Add("Content-Type", "binary/octet-stream");
                    var resultMaps = clientMaps.UploadString("https://maps.googleapis.com/maps/api/geocode/json?latlng=" +
                           lat + "," + lon + "&key=YOUR_GOOGLE_MAPS_API_KEY", " ");

                    // The address is pulled out by splitting the raw JSON text on key names, not
                    // by parsing it. Each step indexes [1], so a response missing one of those
                    // keys throws IndexOutOfRange, and that is reported by the general catch; only
                    // a missing street number just leaves the street empty.
                    var enderecoAux = resultMaps.Split(new string[] { "]," }, StringSplitOptions.None);

                    if (enderecoAux[0] != "")
                    {
                        // cep comes from the first "long_name" after "country", up to the next
                        // comma, with dashes, " : " and quotes removed and then trimmed. For
                        // "long_name" : "80010-000", the steps give " : "80010000"", then quotes
                        // become spaces, and trimming leaves 80010000.
                        var splitBrasil = enderecoAux[0].Split(new string[] { "country" }, StringSplitOptions.None);

                        if (splitBrasil[1] != "")
                        {
                            var splitCep = splitBrasil[1].Split(new string[] { "long_name" }, StringSplitOptions.None);

                            if (splitCep[1] != "")
                            {
                                var splitCepFim = splitCep[1].Split(new string[] { "," }, StringSplitOptions.None);

                                if (splitCepFim[0] != "")
                                {
                                    cep = splitCepFim[0].Replace("-", "");
                                    cep = cep.Replace(" : ", "");
                                    cep = cep.Replace('"', ' ');
                                    cep = cep.Trim();

                                    // A 5-character result means only the prefix was found. The
                                    // code then searches the whole response for that prefix
                                    // followed by a dash and appends what follows it up to the
                                    // next comma; for example, 80010 and "80010-000" give
                                    // 80010000. Any result that is not 8 characters long is then
                                    // emptied.
                                    if (cep.Length != 8 && cep.Length == 5)
                                    {
                                        var splitCepAux = resultMaps.Split(new string[] { cep + "-" }, StringSplitOptions.None);

                                        if (splitCepAux[1] != "")
                                        {
                                            var splitCepFim2 = splitCepAux[1].Split(new string[] { "," }, StringSplitOptions.None);
                                            cep2 = splitCepFim2[0].Replace("-", "");
                                            cep2 = cep2.Replace('"', ' ');
                                            cep2 = cep2.Trim();

                                            cep += cep2;

                                            if (cep.Length != 8)
                                            {
                                                cep = "";
                                                cep2 = "";
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // bairro is the first "long_name" after "route", cleaned the same way but
                        // not trimmed, and dashes inside the name are removed as well.
                        var splitBairro = enderecoAux[0].Split(new string[] { "route" }, StringSplitOptions.None);

                        if (splitBairro[1] != "")
                        {
                            var splitBairro2 = splitBairro[1].Split(new string[] { "long_name" }, StringSplitOptions.None);

                            if (splitBairro2[1] != "")
                            {
                                var splitBairroFim = splitBairro2[1].Split(new string[] { "," }, StringSplitOptions.None);
                                if (splitBairroFim[0] != "")
                                {
                                    bairro = splitBairroFim[0].Replace("-", "");
                                    bairro = bairro.Replace(" : ", "");
                                    bairro = bairro.Replace('"', ' ');
                                }
                            }
                        }

                        // rua uses the same extraction and cleaning as bairro, keyed on
                        // "street_number".
                        var splitRua = enderecoAux[0].Split(new string[] { "street_number" }, StringSplitOptions.None);

                        if (splitRua.Length > 1 && splitRua[1] != "")
                        {
                            var splitRua2 = splitRua[1].Split(new string[] { "long_name" }, StringSplitOptions.None);

                            if (splitRua2[1] != "")
                            {
                                var splitRuaFim = splitRua2[1].Split(new string[] { "," }, StringSplitOptions.None);

                                if (splitRuaFim[0] != "")
                                {
                                    rua = splitRuaFim[0].Replace("-", "");
                                    rua = rua.Replace(" : ", "");
                                    rua = rua.Replace('"', ' ');
                                }
                            }
                        }
                    }

                    //Popup para escolha dos inserção
                    Activity.RunOnUiThread(() =>
                    {
                        // Option 0 fills only the work site fields and option 1 fills both blocks.
                        // The progress dialog is dismissed once the choice dialog has been opened.
                        UtilActivity.MensagemComDuasOpcoes(Activity, "CEP encontrado",
                                        "Deseja usar CEP " + cep + " em:", "Apenas Obra", () =>
                                        {
                                            inserirCEP(cep, rua, bairro, 0);
                                        },
                                        "Obra e PF/PJ", () =>
                                        {
                                            inserirCEP(cep, rua, bairro, 1);
                                        }, null);

                                        prgDlg.Dismiss();
                    });
                }
                catch (SoapException erro)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        prgDlg.Dismiss();
                        UtilActivity.PopUp(Activity, erro.Actor ?? erro.Message, true, TipoToaster.Information);

                    });
                }
                catch (System.Exception erro)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        prgDlg.Dismiss();
                        UtilActivity.PopUp(Activity, erro.Message, true, TipoToaster.Information);

                    });
                }
            });
        }

        /// <summary>
        /// With obj2 equal to 1, the postcode, street and district go to both blocks and the owner
        /// postcode is resolved through its handler; any other value fills only the work site
        /// fields. Both paths then save silently, and Save2 reruns the postcode handler in any
        /// case.
        /// </summary>
        private void inserirCEP(string cep, string rua, string bairro, int obj2)
        {
            if (obj2 == 1)
            {
                txtCepProp.Text = cep;
                txtRuaProp.Text = rua;
                txtBairroProp.Text = bairro;

                txtCepObra.Text = cep;
                txtRuaObra.Text = rua;
                txtBairroObra.Text = bairro;

                txtCepProp_FocusChange(null, null, 1);

                Save2(2);
            }
            else
            {
                txtCepObra.Text = cep;
                txtRuaObra.Text = rua;
                txtBairroObra.Text = bairro;

                Save2(2);
            }
        }

        /// <summary>
        /// Provider changes are ignored here. GPS availability is checked only when a capture is
        /// started, through GPSLigado or IsProviderEnabled.
        /// </summary>
        public void OnProviderDisabled(string provider)
        {

        }

        public void OnProviderEnabled(string provider)
        {

        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {

        }
        #endregion
    }
}
