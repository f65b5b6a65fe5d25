/*
 * Edits one tab of an RfTablet record: the main responsible party of the work site, up to four
 * extra parties (name, CPF/CNPJ, registration), and the work-site address. OnCreateView binds the
 * controls and their handlers, registers the fragment in RfObra.rfObraAuxPage, and fills the
 * screen from the local Database through CarregaRF. Long-clicks and taps open search screens
 * through Uteis.AbrePesquisaPadrao after setting pesquisaExecutante or pesquisaCidade.
 * OnActivityResult reads those markers to decide which fields receive the chosen Empresa,
 * Profissional, CEP or city. Almost every edit or focus change writes the whole tab back silently
 * through Save2(2); Save checks the required fields first and then calls Save2(0), which confirms
 * with a popup. buscaCepGps turns coordinates into a CEP, street and neighbourhood on a worker
 * thread and offers them to the user.
 */
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using TabFisc.Mobile.Activities;
using TabFisc.Mobile.Core.Infra;
using TabFisc.Mobile.Core.Repositories;
using TabFisc.Mobile.Util;
using TabFisc.Mobile.Core.Domain;
using Android.Support.V4.App;
using TELMETRO.Mobile.Core.DTO;
using TELMETRO.Mobile.Core.Extensions;
using TELMETRO.Mobile.Core.Android.Extensions;

namespace TabFisc.Mobile.Fragments
{
    /// <summary>
    /// The overridden hooks BindControls, BindObjects and CarregaRF are driven by OnCreateView in
    /// this class, so a maintainer can follow the whole load path here. RfId is read but not
    /// declared in this class.
    /// </summary>
    public class RfObraAux : RfBase
    {
        public const int TAB_NUMBER = 0;
        private View view;
        private TextView lblNumRF;
        private EditText txtExecutanteObra;
        private EditText txtRegistroProprietario;
        private RadioButton optPFObra;
        private RadioButton optPJObra;
        private EditText txtRel_NmeExe_2;
        private EditText txtRel_CpfExe_2;
        private RadioButton optCpfExe_2;
        private RadioButton optCpjExe_2;
        private EditText txtRel_CtrReg_2;
        private EditText txtRel_NmeExe_3;
        private EditText txtRel_CpfExe_3;
        private RadioButton optCpfExe_3;
        private RadioButton optCpjExe_3;
        private EditText txtRel_CtrReg_3;
        private EditText txtRel_NmeExe_4;
        private EditText txtRel_CpfExe_4;
        private RadioButton optCpfExe_4;
        private RadioButton optCpjExe_4;
        private EditText txtRel_CtrReg_4;
        private EditText txtRel_NmeExe_5;
        private EditText txtRel_CpfExe_5;
        private RadioButton optCpfExe_5;
        private RadioButton optCpjExe_5;
        private EditText txtRel_CtrReg_5;
        private EditText txtCpfCnpjObra;
        private EditText txtRegistroObra;
        private TextView lblExecutanteStatus;
        private TextView lblExecutanteStatus2;
        private TextView lblExecutanteStatus3;
        private TextView lblExecutanteStatus4;
        private TextView lblExecutanteStatus5;
        private EditText txtCepObra;
        private ImageView imgCopiarEnderecoProprietario;
        private Button imgImportarCep1;
        private EditText txtRuaObra;
        private EditText txtNumeroObra;
        private EditText txtComplementoObra;
        private EditText txtBairroObra;
        private TextView txtCidadeObra;
        private ImageView imgPesquisaCidadeObra;
        private TableRow tableRowCidadeObra;
        /// <summary>
        /// Holds the slot that the next Empresa or Profissional search fills: 1 is the main party,
        /// 2 to 5 are the extra parties, and 0 means no slot. Each long-click handler sets it just
        /// before opening a search, and OnActivityResult reads it when the result comes back.
        /// </summary>
        public int pesquisaExecutante;
        /// <summary>
        /// Holds 2 while a city search for the work site is pending. OnActivityResult only writes
        /// the city when the value is 2, and it resets the value to 0 after every Cidades result.
        /// </summary>
        public int pesquisaCidade;
        /// <summary>
        /// This is a static field, so every instance shares it. It is not assigned in this class.
        /// CopiaEnderecoProp dereferences it, so it must point to a live RfObra page before the
        /// copy icon is used.
        /// </summary>
        public static RfObra rfObraPage;

        IList<Bindable> lstNucleos = new List<Bindable>();
        IList<Bindable> lstDeptos = new List<Bindable>();

        /// <summary>
        /// Holds the CEP text as it stood after the last run of txtCepObra_FocusChange.
        /// imgImportarCep1_Click clears it, and CopiaEnderecoObra copies it into CepProp.
        /// </summary>
        public string CepObra { get; set; }
        public string CepProp { get; set; }
        public int? CodigoEmpresa { get; set; }
        public int? Depto { get; set; }
        /// <summary>
        /// The order matters. BindControls must run before CarregaRF, because CarregaRF writes into
        /// the bound controls and calls Save2, and Save2 reads them all. The two markers start at 0
        /// so that a recreated view does not route a result to a stale slot.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            pesquisaExecutante = 0;
            pesquisaCidade = 0;
            view = inflater.Inflate(Resource.Layout.RfObraAux, container, false);

            BindControls(view);
            BindObjects(view);

            // Storing this instance in RfObra's static field lets the sibling RfObra page reach
            // this tab.
            RfObra.rfObraAuxPage = this;
            CarregaRF();

            return view;
        }

        /// <summary>
        /// Receives results of the search screens. requestCode is the enTipoDeConsulta value passed
        /// to AbrePesquisaPadrao; pesquisaExecutante (1 = main party, 2..5 = extra parties) and
        /// pesquisaCidade tell which fields receive the choice.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Android.Content.Intent data)
        {
            
            // Each search screen was opened with an enTipoDeConsulta value as its request code, so
            // the cast recovers which search is answering.
            var tipoConsulta = (Util.enTipoDeConsulta)requestCode;

            // A result code of 0 is Android's canceled result. In that case the method returns
            // before any field changes and before the trailing Save2 runs.
            if (resultCode == 0) //cancel
                return;

            if (tipoConsulta == TabFisc.Mobile.Util.enTipoDeConsulta.CepObra)
            {
                // The CEP search returns the CEP as an int in the "id" extra. It is written as
                // text and then looked up again with the same call a focus loss would make.
                var id = data.GetIntExtra("id", 0);

                this.txtCepObra.Text = id.ToString();
                txtCepObra_FocusChange(null, null, 0);
            }
            if (tipoConsulta == TabFisc.Mobile.Util.enTipoDeConsulta.Empresa)
            {
                var id = data.GetIntExtra("id", 0);
                // First() throws if no Empresa row has the returned id, so the search screen must
                // only return ids that exist.
                using (var db = new Database())
                {
                    var reg = db.Table<TabFisc.Mobile.Core.Domain.Empresa>().Where(x => x.Id == id).First();

                    // For the main slot, the company Id goes into the registration field, and
                    // PreencheStatus later reads that field back as an Empresa Id.
                    if (pesquisaExecutante == 1)
                    {
                        txtRegistroObra.Text = reg.Id + "";
                        txtCpfCnpjObra.Text = reg.CNPJ;
                        txtExecutanteObra.Text = reg.RazaoSocial;
                        // Convert.ToString gives "0" for a zero CEP and an empty string for a null
                        // one. Both cases are skipped, so the CEP field keeps its earlier text.
                        string cepTexto = System.Convert.ToString(reg.Cep);
                        if (cepTexto != "0" && cepTexto != "")
                        {
                            txtCepObra.Text = cepTexto;
                        }
                        // Endereco is split on commas. For example, "Rua A,45" puts "Rua A" in the
                        // street and "45" in the number. "Rua A" on its own leaves the number
                        // field unchanged, and the street always takes the first piece.
                        var endereco = reg.Endereco.Split(',');
                        if(endereco.Count() > 1 && endereco[1].IsNumeric())
                            txtNumeroObra.Text = endereco[1];
                        txtRuaObra.Text = endereco[0];
                        txtBairroObra.Text = reg.Bairro;
                        
                        // Passing a null event takes the focus-lost path, so the new CNPJ is
                        // formatted and checked against the radio buttons.
                        txtCpfCnpjObra_FocusChange(null, null);
                    }

                    // Extra-party slots only receive the id, tax ID and name; no address is copied
                    // for them.
                    if (pesquisaExecutante == 2)
                    {
                        txtRel_CtrReg_2.Text = reg.Id + "";
                        txtRel_CpfExe_2.Text = reg.CNPJ;
                        txtRel_NmeExe_2.Text = reg.RazaoSocial;

                        txtRel_CpfExe_2_FocusChange(null, null);
                    }
                    if (pesquisaExecutante == 3)
                    {
                        txtRel_CtrReg_3.Text = reg.Id + "";
                        txtRel_CpfExe_3.Text = reg.CNPJ;
                        txtRel_NmeExe_3.Text = reg.RazaoSocial;

                        txtRel_CpfExe_3_FocusChange(null, null);
                    }
                    if (pesquisaExecutante == 4)
                    {
                        txtRel_CtrReg_4.Text = reg.Id + "";
                        txtRel_CpfExe_4.Text = reg.CNPJ;
                        txtRel_NmeExe_4.Text = reg.RazaoSocial;

                        txtRel_CpfExe_4_FocusChange(null, null);
                    }
                    if (pesquisaExecutante == 5)
                    {
                        txtRel_CtrReg_5.Text = reg.Id + "";
                        txtRel_CpfExe_5.Text = reg.CNPJ;
                        txtRel_NmeExe_5.Text = reg.RazaoSocial;

                        txtRel_CpfExe_5_FocusChange(null, null);
                    }
                }
            }

            if (tipoConsulta == TabFisc.Mobile.Util.enTipoDeConsulta.Profissional)
            {
                var id = data.GetIntExtra("id", 0);
                using (var db = new Database())
                {
                    // Professional search results fill the same slot fields, but the registration
                    // comes from Carteira rather than from the row Id.
                    var reg = db.Table<TabFisc.Mobile.Core.Domain.Profissional>().Where(x => x.Id == id).First();


                    if (pesquisaExecutante == 1)
                    {
                        txtExecutanteObra.Text = reg.Nome;
                        // The status label shows the description of the Situacao enum value, or
                        // whatever GetDescriptionOrNull returns when there is no description.
                        lblExecutanteStatus.Text = "Status " + ((Profissional.enSituacao)reg.Situacao).GetDescriptionOrNull();
                        txtCpfCnpjObra.Text = reg.CPF;
                        txtRegistroObra.Text = reg.Carteira;

                        // The city key is built as upper-cased Cidade, then " - ", then Uf. For
                        // example, Cidade "Curitiba" with Uf "PR" is looked up as "CURITIBA - PR".
                        // The field is set to "Id-Cidade" only when exactly one CidadesPR row
                        // matches; otherwise the city field is left as it was.
                        if (reg.Cidade != "")
                        {
                            var cidadeText = reg.Cidade.ToUpper() + " - " + reg.Uf;
                            var cidadeObj = db.Table<TabFisc.Mobile.Core.Domain.CidadesPR>().Where(x => x.Cidade == cidadeText).ToList();
                            if(cidadeObj.Count() == 1)
                                txtCidadeObra.Text = cidadeObj[0].Id + "-" + cidadeObj[0].Cidade;
                        }

                        txtCpfCnpjObra_FocusChange(null, null);
                        // The radio is set after txtCpfCnpjObra_FocusChange has already run, so
                        // that validation used whichever radio was checked before.
                        optPFObra.Checked = true;
                        // Only the main-party professional branch resets pesquisaExecutante, so other
                        // slots keep their value until the next long-click sets it again.
                        pesquisaExecutante = 0;
                    }
                    if (pesquisaExecutante == 2)
                    {
                        txtRel_CtrReg_2.Text = reg.Carteira;
                        txtRel_CpfExe_2.Text = reg.CPF;
                        txtRel_NmeExe_2.Text = reg.Nome;

                        txtRel_CpfExe_2_FocusChange(null, null);
                    }
                    if (pesquisaExecutante == 3)
                    {
                        txtRel_CtrReg_3.Text = reg.Carteira;
                        txtRel_CpfExe_3.Text = reg.CPF;
                        txtRel_NmeExe_3.Text = reg.Nome;

                        txtRel_CpfExe_3_FocusChange(null, null);

                    }
                    if (pesquisaExecutante == 4)
                    {
                        txtRel_CtrReg_4.Text = reg.Carteira;
                        txtRel_CpfExe_4.Text = reg.CPF;
                        txtRel_NmeExe_4.Text = reg.Nome;

                        txtRel_CpfExe_4_FocusChange(null, null);
                    }
                    if (pesquisaExecutante == 5)
                    {
                        txtRel_CtrReg_5.Text = reg.Carteira;
                        txtRel_CpfExe_5.Text = reg.CPF;
                        txtRel_NmeExe_5.Text = reg.Nome;

                        txtRel_CpfExe_5_FocusChange(null, null);
                    }
                }
            }

            if (tipoConsulta == TabFisc.Mobile.Util.enTipoDeConsulta.Cidades)
            {
                var id = data.GetIntExtra("id", 0);
                using (var db = new Database())
                {
                    // First() throws when no CidadesPR row has the returned id.
                    var reg = db.Table<TabFisc.Mobile.Core.Domain.CidadesPR>().Where(x => x.Id == id).First();


                    // The field receives the id, a hyphen and the city name, which is the same
                    // "Id-Cidade" format the Profissional branch writes.
                    if (pesquisaCidade == 2)
                    {
                        txtCidadeObra.Text = id + "-" + reg.Cidade;
                    }
                    pesquisaCidade = 0;
                }
            }
            // The silent save runs after every non-canceled result, including request codes that
            // match none of the branches above.
            Save2(2);
        }

        /// <summary>
        /// Controls are looked up by resource id, and then handlers are attached. Within each
        /// control's FocusChange event, the handlers run in the order they are added here.
        /// </summary>
        protected override void BindControls(View view)
        {
            lblNumRF = view.FindViewById<TextView>(Resource.Id.txtTituloFinalizar);
            txtExecutanteObra = view.FindViewById<EditText>(Resource.Id.txtExecutanteObra);
            lblExecutanteStatus = view.FindViewById<TextView>(Resource.Id.lblExecutanteStatus);
            lblExecutanteStatus2 = view.FindViewById<TextView>(Resource.Id.lblExecutanteStatus2);
            lblExecutanteStatus3 = view.FindViewById<TextView>(Resource.Id.lblExecutanteStatus3);
            lblExecutanteStatus4 = view.FindViewById<TextView>(Resource.Id.lblExecutanteStatus4);
            lblExecutanteStatus5 = view.FindViewById<TextView>(Resource.Id.lblExecutanteStatus5);
            txtCpfCnpjObra = view.FindViewById<EditText>(Resource.Id.txtCpfCnpjObra);
            txtRegistroObra = view.FindViewById<EditText>(Resource.Id.txtRegistroObra);
            optPFObra = view.FindViewById<RadioButton>(Resource.Id.optPFObra);
            optPJObra = view.FindViewById<RadioButton>(Resource.Id.optPJObra);

            optCpfExe_2 = view.FindViewById<RadioButton>(Resource.Id.optCpfExe_2);
            optCpjExe_2 = view.FindViewById<RadioButton>(Resource.Id.optCpjExe_2);
            txtRel_CtrReg_2 = view.FindViewById<EditText>(Resource.Id.txtRel_CtrReg_2);
            txtRel_CpfExe_2 = view.FindViewById<EditText>(Resource.Id.txtRel_CpfExe_2);
            txtRel_NmeExe_2 = view.FindViewById<EditText>(Resource.Id.txtRel_NmeExe_2);

            optCpfExe_3 = view.FindViewById<RadioButton>(Resource.Id.optCpfExe_3);
            optCpjExe_3 = view.FindViewById<RadioButton>(Resource.Id.optCpjExe_3);
            txtRel_CtrReg_3 = view.FindViewById<EditText>(Resource.Id.txtRel_CtrReg_3);
            txtRel_CpfExe_3 = view.FindViewById<EditText>(Resource.Id.txtRel_CpfExe_3);
            txtRel_NmeExe_3 = view.FindViewById<EditText>(Resource.Id.txtRel_NmeExe_3);

            optCpfExe_4 = view.FindViewById<RadioButton>(Resource.Id.optCpfExe_4);
            optCpjExe_4 = view.FindViewById<RadioButton>(Resource.Id.optCpjExe_4);
            txtRel_CtrReg_4 = view.FindViewById<EditText>(Resource.Id.txtRel_CtrReg_4);
            txtRel_CpfExe_4 = view.FindViewById<EditText>(Resource.Id.txtRel_CpfExe_4);
            txtRel_NmeExe_4 = view.FindViewById<EditText>(Resource.Id.txtRel_NmeExe_4);


            optCpfExe_5 = view.FindViewById<RadioButton>(Resource.Id.optCpfExe_5);
            optCpjExe_5 = view.FindViewById<RadioButton>(Resource.Id.optCpjExe_5);
            txtRel_CtrReg_5 = view.FindViewById<EditText>(Resource.Id.txtRel_CtrReg_5);
            txtRel_CpfExe_5 = view.FindViewById<EditText>(Resource.Id.txtRel_CpfExe_5);
            txtRel_NmeExe_5 = view.FindViewById<EditText>(Resource.Id.txtRel_NmeExe_5);


            txtCepObra = view.FindViewById<EditText>(Resource.Id.txtCepObra);
            imgCopiarEnderecoProprietario = view.FindViewById<ImageView>(Resource.Id.imgCopiarEnderecoProprietario);
            imgImportarCep1 = view.FindViewById<Button>(Resource.Id.imgImportarCep1);
            txtRuaObra = view.FindViewById<EditText>(Resource.Id.txtRuaObra);
            txtNumeroObra = view.FindViewById<EditText>(Resource.Id.txtNumeroObra);
            txtComplementoObra = view.FindViewById<EditText>(Resource.Id.txtComplementoObra);
            txtBairroObra = view.FindViewById<EditText>(Resource.Id.txtBairroObra);
            txtCidadeObra = view.FindViewById<TextView>(Resource.Id.txtCidadeObra);
            imgPesquisaCidadeObra = view.FindViewById<ImageView>(Resource.Id.imgPesquisaCidadeObra);
            tableRowCidadeObra = view.FindViewById<TableRow>(Resource.Id.tableRowCidadeObra);


            // These handlers reduce the tax ID to digits while the field has focus and format it
            // again when focus leaves. Both directions then re-validate it against the CPF/CNPJ
            // radio pair.
            txtCpfCnpjObra.FocusChange += txtCpfCnpjObra_FocusChange;
            txtRel_CpfExe_2.FocusChange += txtRel_CpfExe_2_FocusChange;
            txtRel_CpfExe_3.FocusChange += txtRel_CpfExe_3_FocusChange;
            txtRel_CpfExe_4.FocusChange += txtRel_CpfExe_4_FocusChange;
            txtRel_CpfExe_5.FocusChange += txtRel_CpfExe_5_FocusChange;

            // The wrapper passes a null event, so the early return for focus gain in
            // txtCepObra_FocusChange never applies. The CEP lookup therefore runs both when the
            // field gains focus and when it loses it.
            txtCepObra.FocusChange += delegate { txtCepObra_FocusChange(null, null, 1); };
            // A long-click on the CEP opens the CEP search, and the answer arrives in
            // OnActivityResult's CepObra branch.
            txtCepObra.LongClick += delegate { Uteis.AbrePesquisaPadrao(this, TabFisc.Mobile.Util.enTipoDeConsulta.CepObra, ""); };
            imgCopiarEnderecoProprietario.Click += imgCopiarEnderecoProprietario_Click;
            imgImportarCep1.Click += imgImportarCep1_Click;
            // The city row and the magnifier icon do the same thing: they mark the pending city
            // search with 2 and open the Cidades search.
            tableRowCidadeObra.Click += delegate
            {
                pesquisaCidade = 2;//vale 2 para pesquisa de cidades da obra
                Uteis.AbrePesquisaPadrao(this, TabFisc.Mobile.Util.enTipoDeConsulta.Cidades, ""); };
            imgPesquisaCidadeObra.Click += delegate
            {
                pesquisaCidade = 2;//vale 2 para pesquisa de cidades da obra
                Uteis.AbrePesquisaPadrao(this, TabFisc.Mobile.Util.enTipoDeConsulta.Cidades, ""); };

            // Each extra slot searches companies only when its CNPJ radio is checked. When the CPF
            // radio is checked, or when neither is, it searches professionals.
            txtRel_CtrReg_2.LongClick += delegate
            {
                pesquisaExecutante = 2;
                if (optCpjExe_2.Checked)
                    Uteis.AbrePesquisaPadrao(this, TabFisc.Mobile.Util.enTipoDeConsulta.Empresa, "");
                else
                    Uteis.AbrePesquisaPadrao(this, TabFisc.Mobile.Util.enTipoDeConsulta.Profissional, "");
            };
            txtRel_CtrReg_3.LongClick += delegate
            {
                pesquisaExecutante = 3;
                if (optCpjExe_3.Checked)
                    Uteis.AbrePesquisaPadrao(this, TabFisc.Mobile.Util.enTipoDeConsulta.Empresa, "");
                else
                    Uteis.AbrePesquisaPadrao(this, TabFisc.Mobile.Util.enTipoDeConsulta.Profissional, "");
            };
            txtRel_CtrReg_4.LongClick += delegate
            {
                pesquisaExecutante = 4;
                if (optCpjExe_4.Checked)
                    Uteis.AbrePesquisaPadrao(this, TabFisc.Mobile.Util.enTipoDeConsulta.Empresa, "");
                else
                    Uteis.AbrePesquisaPadrao(this, TabFisc.Mobile.Util.enTipoDeConsulta.Profissional, "");
            };
            txtRel_CtrReg_5.LongClick += delegate
            {
                pesquisaExecutante = 5;
                if (optCpjExe_5.Checked)
                    Uteis.AbrePesquisaPadrao(this, TabFisc.Mobile.Util.enTipoDeConsulta.Empresa, "");
                else
                    Uteis.AbrePesquisaPadrao(this, TabFisc.Mobile.Util.enTipoDeConsulta.Profissional, "");
            };
            // The main party follows the same rule with the optPJObra radio and marks slot 1.
            txtRegistroObra.LongClick += delegate
            {
                pesquisaExecutante = 1;
                if (optPJObra.Checked)
                    Uteis.AbrePesquisaPadrao(this, TabFisc.Mobile.Util.enTipoDeConsulta.Empresa, "");
                else
                    Uteis.AbrePesquisaPadrao(this, TabFisc.Mobile.Util.enTipoDeConsulta.Profissional, "");
            };

            // These autosave handlers are added after the formatting handlers, so each save sees
            // the text already reformatted on focus loss. The tax-ID fields save on focus loss
            // only, so the digits-only text they get on focus gain stays while editing.
            txtCpfCnpjObra.FocusChange += (s, e) => { if (!e.HasFocus) Save2(2); };
            // The CEP field saves on focus gain as well as on focus loss, and each save comes
            // after the lookup handler attached above.
            txtCepObra.FocusChange += delegate { Save2(2); };
            txtRuaObra.FocusChange += delegate { Save2(2); };
            txtNumeroObra.FocusChange += delegate { Save2(2); };
            txtComplementoObra.FocusChange += delegate { Save2(2); };
            txtBairroObra.FocusChange += delegate { Save2(2); };
            // txtCidadeObra is disabled in CarregaRF, so this handler only matters if the field is
            // enabled again somewhere else.
            txtCidadeObra.FocusChange += delegate { Save2(2); };
            txtRel_CtrReg_2.FocusChange += delegate  { Save2(2); };
            txtRel_NmeExe_2.FocusChange += delegate { Save2(2); };
            txtRel_NmeExe_3.FocusChange += delegate  { Save2(2); };
            txtRel_CtrReg_3.FocusChange += delegate  { Save2(2); };
            txtRel_NmeExe_4.FocusChange += delegate  { Save2(2); };
            txtRel_CtrReg_4.FocusChange += delegate  { Save2(2); };
            txtRel_NmeExe_5.FocusChange += delegate { Save2(2); };
            txtRel_CtrReg_5.FocusChange += delegate  { Save2(2); };

            txtRel_CpfExe_2.FocusChange += (s, e) => { if (!e.HasFocus) Save2(2); };
            txtRel_CpfExe_3.FocusChange += (s, e) => { if (!e.HasFocus) Save2(2); };
            txtRel_CpfExe_4.FocusChange += (s, e) => { if (!e.HasFocus) Save2(2); };
            txtRel_CpfExe_5.FocusChange += (s, e) => { if (!e.HasFocus) Save2(2); };
        }

        protected override void BindObjects(View view)
        {

        }

        /// <summary>
        /// The import button clears CepObra, may open the ImportaCEP dialog, moves focus to the CEP
        /// field and saves.
        /// </summary>
        private void imgImportarCep1_Click(object sender, EventArgs e)
        {
            CepObra = "";

            // EditText.Length() is the text length. An 8-character CEP such as "80010000" is
            // eligible for import. A shorter or longer text, such as "8001000", only has its error
            // cleared.
            if (txtCepObra.Length() == 8)
            {
                // The dialog opens only when the CEP field carries an error. Its callback repeats
                // the CEP lookup once the dialog has done its work.
                if(txtCepObra.Error !=null)
                {
                    var fragBuscaCEP = new ImportaCEP(this, view, txtCepObra.Text, () =>
                    {
                        txtCepObra_FocusChange(null, null, 1);
                    });
                    fragBuscaCEP.SetStyle(Android.Support.V4.App.DialogFragment.StyleNormal, Resource.Style.FragmentDialogFullScreenStyle);
                    fragBuscaCEP.Show(FragmentManager, "dialog");
                }
                
            }
            else
            {
                this.txtCepObra.Error = null;
            }

            // Moving focus to the CEP field fires its FocusChange handlers, which run the lookup
            // and a save, and the explicit Save2 below saves once more.
            this.txtCepObra.RequestFocus();
            Save2(2);
        }

        private void imgCopiarEnderecoObra_Click(object sender, EventArgs e)
        {
            Activity.MensagemDeConfirmacao("Atenção", "Deseja substituir os dados da Pessoa Física/Jurídica Fiscalizada pelos dados da Obra/Serviço Técnico/Empreendimento ?",
                              () => CopiaEnderecoObra());

        }
        private void CopiaEnderecoObra()
        {
            CepProp = CepObra;

            Save2(2);
        }

        private void imgCopiarEnderecoProprietario_Click(object sender, EventArgs e)
        {
            Activity.MensagemDeConfirmacao("Atenção", "Deseja substituir os dados da Obra/Serviço Técnico/Empreendimento pelos dados da Pessoa Física/Jurídica Fiscalizada?",
                              () => CopiaEnderecoProp());

          
        }
        /// <summary>
        /// Copies the inspected person's data from rfObraPage after CarregaProp. NomePropPage is
        /// read by position 0..9: name, postal code, street, city, neighbourhood, number,
        /// complement, tax ID, registration, type ("F" or "J"). Any other type leaves the radio
        /// buttons unchanged.
        /// </summary>
        private void CopiaEnderecoProp()
        {
            // CarregaProp is called first so that NomePropPage holds the inspected person's
            // current data before its ten positions are read.
            rfObraPage.CarregaProp();

            txtExecutanteObra.Text = rfObraPage.NomePropPage[0];
            txtCepObra.Text = rfObraPage.NomePropPage[1];

            txtRuaObra.Text = rfObraPage.NomePropPage[2];
            txtCidadeObra.Text = rfObraPage.NomePropPage[3];
            txtBairroObra.Text = rfObraPage.NomePropPage[4];
            txtNumeroObra.Text = rfObraPage.NomePropPage[5];
            txtComplementoObra.Text = rfObraPage.NomePropPage[6];
            txtCpfCnpjObra.Text = rfObraPage.NomePropPage[7];
            txtRegistroObra.Text = rfObraPage.NomePropPage[8];

            var itemTipoPJPF = rfObraPage.NomePropPage[9];

            if (itemTipoPJPF == "F")
            {
                optPJObra.Checked = false;
                optPFObra.Checked = true;
            }
            else if (itemTipoPJPF == "J")
            {
                optPFObra.Checked = false;
                optPJObra.Checked = true;
            }

            // The registration has just been replaced, so the status label is refreshed from the
            // local tables before saving.
            PreencheStatus("Obra");

            Save2(2);
        }

        /// <summary>
        /// Writes a "Status ..." or "not found" text into one status label, based on the
        /// registration and radio pair of the first slot whose registration is not empty. Only the
        /// argument "Obra" does anything; any other value leaves every label unchanged.
        /// </summary>
        private void PreencheStatus(string obj)
        {
            if (obj == "Obra")
            {
                // This is an else-if chain over slots 1 to 5, so only the first non-empty
                // registration is checked. For example, with the main registration "ABC" and slot
                // 2 "123", only lblExecutanteStatus changes and lblExecutanteStatus2 keeps its old
                // text. All five labels are cleared only when every registration is empty.
                if (txtRegistroObra.Text != "")
                {
                    // When neither radio of the slot is checked, its label is left untouched.
                    if (optPFObra.Checked == true)
                    {
                        using (var db = new Database())
                        {
                            // The registration is upper-cased and written back to the field, so
                            // the field and the later save keep the upper-case form.
                            var registro = txtRegistroObra.Text.ToUpper();

                            txtRegistroObra.Text = registro;

                            var result = db.Table<TabFisc.Mobile.Core.Domain.Profissional>().Where(x => x.Carteira == registro).ToList();

                            // A professional is reported only for exactly one Carteira match. Zero
                            // matches and duplicate matches both show "Profissional não
                            // Encontrado".
                            if(result.Count() == 1)
                                lblExecutanteStatus.Text = "Status " + ((Profissional.enSituacao)result[0].Situacao).GetDescriptionOrNull();
                            else
                                lblExecutanteStatus.Text = "Profissional não Encontrado";
                        }
                    }

                    else if (optPJObra.Checked == true)
                    {
                        using (var db = new Database())
                        {
                            // A company registration must be numeric, and it is matched against
                            // Empresa.Id, which is the value OnActivityResult writes into this
                            // field. If the numeric text is beyond the Int32 range,
                            // Convert.ToInt32 throws.
                            if (txtRegistroObra.Text.IsNumeric())
                            {
                                var idEmpresa = Convert.ToInt32(txtRegistroObra.Text);
                                var Empresa = db.Table<TabFisc.Mobile.Core.Domain.Empresa>().Where(x => x.Id == idEmpresa).ToList();
                                if (Empresa.Count() == 1)
                                {
                                    var descSituacao = ((TabFisc.Mobile.Core.Domain.Empresa.enSituacaoEmpresa)Empresa[0].Situacao).GetDescription();
                                    lblExecutanteStatus.Text = "Status " + descSituacao;
                                    // Returning here ends the method, because no later branch of
                                    // the chain could run anyway.
                                    return;
                                }
                                else
                                    lblExecutanteStatus.Text = "Empresa não Encontrada";
                            }
                            else
                                lblExecutanteStatus.Text = "Empresa não Encontrada";
                        }
                    }
                }
                else if (txtRel_CtrReg_2.Text != "")
                {
                    if (optCpfExe_2.Checked)
                    {
                        using (var db = new Database())
                        {
                            var registro = txtRel_CtrReg_2.Text.ToUpper();

                            txtRel_CtrReg_2.Text = registro;

                            var result = db.Table<TabFisc.Mobile.Core.Domain.Profissional>().Where(x => x.Carteira == registro).ToList();

                            if (result.Count() == 1)
                                lblExecutanteStatus2.Text = "Status " + ((Profissional.enSituacao)result[0].Situacao).GetDescriptionOrNull();
                            else
                                lblExecutanteStatus2.Text = "Profissional não Encontrado";
                        }
                    }
                    else if (optCpjExe_2.Checked)
                    {
                        using (var db = new Database())
                        {
                            if (txtRel_CtrReg_2.Text.IsNumeric())
                            {
                                var idEmpresa = Convert.ToInt32(txtRel_CtrReg_2.Text);
                                var Empresa = db.Table<TabFisc.Mobile.Core.Domain.Empresa>().Where(x => x.Id == idEmpresa).ToList();
                                if (Empresa.Count() == 1)
                                {
                                    var descSituacao = ((TabFisc.Mobile.Core.Domain.Empresa.enSituacaoEmpresa)Empresa[0].Situacao).GetDescription();
                                    lblExecutanteStatus2.Text = "Status " + descSituacao;
                                    return;
                                }
                                else
                                    lblExecutanteStatus2.Text = "Empresa não Encontrada";
                            }
                            else
                                lblExecutanteStatus2.Text = "Empresa não Encontrada";
                        }
                    }

                }

                else if (txtRel_CtrReg_3.Text != "")
                {
                    if (optCpfExe_3.Checked)
                    {
                        using (var db = new Database())
                        {
                            var registro = txtRel_CtrReg_3.Text.ToUpper();

                            txtRel_CtrReg_3.Text = registro;

                            var result = db.Table<TabFisc.Mobile.Core.Domain.Profissional>().Where(x => x.Carteira == registro).ToList();

                            if (result.Count() == 1)
                                lblExecutanteStatus3.Text = "Status " + ((Profissional.enSituacao)result[0].Situacao).GetDescriptionOrNull();
                            else
                                lblExecutanteStatus3.Text = "Profissional não Encontrado";
                        }
                    }
                    else if (optCpjExe_3.Checked)
                    {
                        using (var db = new Database())
                        {
                            if (txtRel_CtrReg_3.Text.IsNumeric())
                            {
                                var idEmpresa = Convert.ToInt32(txtRel_CtrReg_3.Text);
                                var Empresa = db.Table<TabFisc.Mobile.Core.Domain.Empresa>().Where(x => x.Id == idEmpresa).ToList();
                                if (Empresa.Count() == 1)
                                {
                                    var descSituacao = ((TabFisc.Mobile.Core.Domain.Empresa.enSituacaoEmpresa)Empresa[0].Situacao).GetDescription() ;
                                    lblExecutanteStatus3.Text = "Status " + descSituacao;
                                    return;
                                }
                                else
                                    lblExecutanteStatus3.Text = "Empresa não Encontrada";
                            }
                            else
                                lblExecutanteStatus3.Text = "Empresa não Encontrada";
                        }
                    }

                }
                else if (txtRel_CtrReg_4.Text != "")
                {
                    if (optCpfExe_4.Checked)//PROFISSIONAL
                    {
                        using (var db = new Database())
                        {
                            var registro = txtRel_CtrReg_4.Text.ToUpper();

                            txtRel_CtrReg_4.Text = registro;

                            var result = db.Table<TabFisc.Mobile.Core.Domain.Profissional>().Where(x => x.Carteira == registro).ToList();

                            if (result.Count() == 1)
                                lblExecutanteStatus4.Text = "Status " + ((Profissional.enSituacao)result[0].Situacao).GetDescriptionOrNull();
                            else
                                lblExecutanteStatus4.Text = "Profissional não Encontrado";
                        }
                    }
                    else if (optCpjExe_4.Checked)
                    {
                        using (var db = new Database())
                        {
                            if (txtRel_CtrReg_4.Text.IsNumeric())
                            {
                                var idEmpresa = Convert.ToInt32(txtRel_CtrReg_4.Text);
                                var Empresa = db.Table<TabFisc.Mobile.Core.Domain.Empresa>().Where(x => x.Id == idEmpresa).ToList();
                                if (Empresa.Count() == 1)
                                {
                                    var descSituacao = ((TabFisc.Mobile.Core.Domain.Empresa.enSituacaoEmpresa)Empresa[0].Situacao).GetDescription() ;
                                    lblExecutanteStatus4.Text = "Status " + descSituacao;
                                    return;
                                }
                                else
                                    lblExecutanteStatus4.Text = "Empresa não Encontrada";
                            }
                            else
                                lblExecutanteStatus4.Text = "Empresa não Encontrada";
                        }
                    }

                }
                else if (txtRel_CtrReg_5.Text != "")
                {
                    if (optCpfExe_5.Checked)
                    {
                        using (var db = new Database())
                        {
                            var registro = txtRel_CtrReg_5.Text.ToUpper();

                            txtRel_CtrReg_5.Text = registro;

                            var result = db.Table<TabFisc.Mobile.Core.Domain.Profissional>().Where(x => x.Carteira == registro).ToList();

                            if (result.Count() == 1)
                                lblExecutanteStatus5.Text = "Status " + ((Profissional.enSituacao)result[0].Situacao).GetDescriptionOrNull();
                            else
                                lblExecutanteStatus5.Text = "Profissional não Encontrado";
                        }
                    }
                    else if (optCpjExe_5.Checked)
                    {
                        using (var db = new Database())
                        {
                            if (txtRel_CtrReg_5.Text.IsNumeric())
                            {
                                var idEmpresa = Convert.ToInt32(txtRel_CtrReg_5.Text);
                                var Empresa = db.Table<TabFisc.Mobile.Core.Domain.Empresa>().Where(x => x.Id == idEmpresa).ToList();
                                if (Empresa.Count() == 1)
                                {
                                    var descSituacao = ((TabFisc.Mobile.Core.Domain.Empresa.enSituacaoEmpresa)Empresa[0].Situacao).GetDescription();
                                    lblExecutanteStatus5.Text = "Status " + descSituacao;
                                    return;
                                }
                                else
                                    lblExecutanteStatus5.Text = "Empresa não Encontrada";
                            }
                            else
                                lblExecutanteStatus5.Text = "Empresa não Encontrada";
                        }
                    }

                }
                else
                {
                    // This is reached only when all five registrations are empty.
                    lblExecutanteStatus.Text = "";
                    lblExecutanteStatus2.Text = "";
                    lblExecutanteStatus3.Text = "";
                    lblExecutanteStatus4.Text = "";
                    lblExecutanteStatus5.Text = "";
                }
            }
        }

        private void txtRegistroObra_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e != null && e.HasFocus)
                return;

            if (!txtRegistroObra.Text.IsNumeric())
            {
                CodigoEmpresa = null;
                return;
            }

            using (var db = new Database())
            {
                var regVisto = txtRegistroObra.Text.ToInt();
                var repositorio = new Repositorio<Empresa>(db);

                var empresasEncontradas = repositorio.ListarPorFiltro(x => x.NumRegistroVisto == regVisto, x=> x.RazaoSocial);

                if (empresasEncontradas.Count() == 0)
                {
                    CodigoEmpresa = null;
                    txtRegistroObra.Error = "Empresa não encontrada";

                    return;
                }
                else if (empresasEncontradas.Count() == 1)
                {
                    var empresa = empresasEncontradas.First();

                    CodigoEmpresa = empresa.Id;

                    return;
                }
                else
                {
                    var empresa = empresasEncontradas.FirstOrDefault(x=> x.Id == CodigoEmpresa);

                    if (!CodigoEmpresa.HasValue || empresa == null)
                    {
                        var empresasEncontradasArray = empresasEncontradas.ToArray();

                        var adaptador = new ArrayAdapter<Empresa>(this.Activity, Android.Resource.Layout.SelectDialogSingleChoice, empresasEncontradasArray);

                        int indiceEscolhido = empresa == null ? 0 : CodigoEmpresa.HasValue ? Array.IndexOf(empresasEncontradasArray, empresasEncontradasArray.First(x => x.Id == CodigoEmpresa.Value)) : 0;

                        var builder = new Android.App.AlertDialog.Builder(this.Activity);

                        builder.SetIcon(Resource.Drawable.transparenttransp);
                        builder.SetTitle("Selecione a empresa");
                        builder.SetSingleChoiceItems(adaptador, indiceEscolhido, (s, a) =>
                        {
                            ((Android.App.AlertDialog)s).Dismiss();

                            var empresaEscolhida = empresasEncontradasArray[a.Which];
                            
                            this.CodigoEmpresa = empresaEscolhida.Id;
                        });

                        builder.Show();
                    }
                    else
                        this.CodigoEmpresa = empresa.Id;
                }
            }
        }

        /// <summary>
        /// Normalizes and validates slot 2's tax ID. Both the FocusChange event and direct calls
        /// with a null event use it; a null event is handled like a focus loss.
        /// </summary>
        private void txtRel_CpfExe_2_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // On focus gain the text is reduced to digits for editing. Otherwise it is formatted
            // with FormataCpfOuCnpj, and empty text is left empty.
            if (e != null && e.HasFocus)
                this.txtRel_CpfExe_2.Text = this.txtRel_CpfExe_2.Text.SomenteNumeros();
            else
            {
                if (this.txtRel_CpfExe_2.Text != "")
                    this.txtRel_CpfExe_2.Text = this.txtRel_CpfExe_2.Text.FormataCpfOuCnpj();
            }

            // The check runs after the rewrite in both branches. The CPF radio selects ValidaCPF
            // and the CNPJ radio selects ValidaCNPJ. Empty text, or no checked radio, clears the
            // error.
            if (this.optCpfExe_2.Checked && this.txtRel_CpfExe_2.Text != "" && !this.txtRel_CpfExe_2.Text.ValidaCPF())
                this.txtRel_CpfExe_2.Error = "CPF inválido";
            else if (this.optCpjExe_2.Checked && this.txtRel_CpfExe_2.Text != "" && !this.txtRel_CpfExe_2.Text.ValidaCNPJ())
                this.txtRel_CpfExe_2.Error = "CNPJ inválido";
            else
                this.txtRel_CpfExe_2.Error = null;
        }

        /// <summary>
        /// Same normalization and validation as slot 2, using slot 3's field and radio pair.
        /// </summary>
        private void txtRel_CpfExe_3_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e != null && e.HasFocus)
                this.txtRel_CpfExe_3.Text = this.txtRel_CpfExe_3.Text.SomenteNumeros();
            else
            {
                if (this.txtRel_CpfExe_3.Text != "")
                    this.txtRel_CpfExe_3.Text = this.txtRel_CpfExe_3.Text.FormataCpfOuCnpj();
            }

            if (this.optCpfExe_3.Checked && this.txtRel_CpfExe_3.Text != "" && !this.txtRel_CpfExe_3.Text.ValidaCPF())
                this.txtRel_CpfExe_3.Error = "CPF inválido";
            else if (this.optCpjExe_3.Checked && this.txtRel_CpfExe_3.Text != "" && !this.txtRel_CpfExe_3.Text.ValidaCNPJ())
                this.txtRel_CpfExe_3.Error = "CNPJ inválido";
            else
                this.txtRel_CpfExe_3.Error = null;
        }

        /// <summary>
        /// Same normalization and validation as slot 2, using slot 4's field and radio pair.
        /// </summary>
        private void txtRel_CpfExe_4_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e != null && e.HasFocus)
                this.txtRel_CpfExe_4.Text = this.txtRel_CpfExe_4.Text.SomenteNumeros();
            else
            {
                if (this.txtRel_CpfExe_4.Text != "")
                    this.txtRel_CpfExe_4.Text = this.txtRel_CpfExe_4.Text.FormataCpfOuCnpj();
            }

            if (this.optCpfExe_4.Checked && this.txtRel_CpfExe_4.Text != "" && !this.txtRel_CpfExe_4.Text.ValidaCPF())
                this.txtRel_CpfExe_4.Error = "CPF inválido";
            else if (this.optCpjExe_4.Checked && this.txtRel_CpfExe_4.Text != "" && !this.txtRel_CpfExe_4.Text.ValidaCNPJ())
                this.txtRel_CpfExe_4.Error = "CNPJ inválido";
            else
                this.txtRel_CpfExe_4.Error = null;
        }

        /// <summary>
        /// Same normalization and validation as slot 2, using slot 5's field and radio pair.
        /// </summary>
        private void txtRel_CpfExe_5_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e != null && e.HasFocus)
                this.txtRel_CpfExe_5.Text = this.txtRel_CpfExe_5.Text.SomenteNumeros();
            else
            {
                if (this.txtRel_CpfExe_5.Text != "")
                    this.txtRel_CpfExe_5.Text = this.txtRel_CpfExe_5.Text.FormataCpfOuCnpj();
            }

            if (this.optCpfExe_5.Checked && this.txtRel_CpfExe_5.Text != "" && !this.txtRel_CpfExe_5.Text.ValidaCPF())
                this.txtRel_CpfExe_5.Error = "CPF inválido";
            else if (this.optCpjExe_5.Checked && this.txtRel_CpfExe_5.Text != "" && !this.txtRel_CpfExe_5.Text.ValidaCNPJ())
                this.txtRel_CpfExe_5.Error = "CNPJ inválido";
            else
                this.txtRel_CpfExe_5.Error = null;
        }

        /// <summary>
        /// Same normalization and validation for the main party's tax ID, using the
        /// optPFObra/optPJObra pair. Save2 and CarregaRF call it with a null event to force the
        /// formatted, validated form.
        /// </summary>
        private void txtCpfCnpjObra_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e != null && e.HasFocus)
                this.txtCpfCnpjObra.Text = this.txtCpfCnpjObra.Text.SomenteNumeros();
            else
            {
                if (this.txtCpfCnpjObra.Text != "")
                    this.txtCpfCnpjObra.Text = this.txtCpfCnpjObra.Text.FormataCpfOuCnpj();
            }

            if (this.optPFObra.Checked && this.txtCpfCnpjObra.Text != "" && !this.txtCpfCnpjObra.Text.ValidaCPF())
                this.txtCpfCnpjObra.Error = "CPF inválido";
            else if (this.optPJObra.Checked && this.txtCpfCnpjObra.Text != "" && !this.txtCpfCnpjObra.Text.ValidaCNPJ())
                this.txtCpfCnpjObra.Error = "CNPJ inválido";
            else
                this.txtCpfCnpjObra.Error = null;
        }

        /// <summary>
        /// Runs the CEP lookup when the field loses focus or when called directly with a null
        /// event. The integer argument is not read.
        /// </summary>
        private void txtCepObra_FocusChange(object sender, View.FocusChangeEventArgs e, int obj)
        {
            if (e != null && e.HasFocus)
                return;

            // The CEP field, the street, neighbourhood and city fields and the import button are
            // all handed to Uteis.PesquisaCep in one call.
            Uteis.PesquisaCep(Activity, txtCepObra, txtRuaObra, txtBairroObra, txtCidadeObra, imgImportarCep1);

            // CepObra is recorded after the lookup, so it matches the text the lookup left in the
            // field.
            this.CepObra = txtCepObra.Text;
        }

           /// <summary>
           /// Loads the RfTablet for RfId into every control, runs the same formatting and
           /// validation that focus changes do, and then writes the record straight back.
           /// </summary>
           public override void CarregaRF()
        {
            // The city field is disabled before the RfId check, so it stays read-only even when
            // there is no record. It then changes only through searches, lookups and copies.
            txtCidadeObra.Enabled = false;
            // Without a record id, the controls keep their inflated state and nothing is saved.
            if (RfId == null) return;
            using (var db = new Database())
            {
                var rfTablet = new Repositorio<TabFisc.Mobile.Core.Domain.RfTablet>(db).Get(RfId.Value);

                // The report number from NumeroProcesso is shown in the header through
                // AlteraNumeroRF.
                AlteraNumeroRF(rfTablet.NumeroProcesso);

                var service = (LocationManager)this.Context.GetSystemService(Context.LocationService);
                bool enabled = service.IsProviderEnabled(LocationManager.GpsProvider);

                txtExecutanteObra.Text = rfTablet.Executante;
                txtRuaObra.Text = rfTablet.LogradouroObra;
                txtNumeroObra.Text = rfTablet.NumeroLogradouroObra;
                txtComplementoObra.Text = rfTablet.ComplementoObra;
                txtBairroObra.Text = rfTablet.BairroObra;
                // A TipoObra that is neither Fisica nor Juridica leaves both radios unchecked. The
                // Save2 at the end then stores such a record as Juridica, because any unchecked PF
                // radio maps to Juridica.
                optPFObra.Checked = rfTablet.TipoObra == Core.Domain.Rf.enTipoObra.Fisica;
                optPJObra.Checked = rfTablet.TipoObra == Core.Domain.Rf.enTipoObra.Juridica;
                txtRel_NmeExe_2.Text = rfTablet.Rel_NmeExe_2;
                optCpfExe_2.Checked = rfTablet.Rel_TpoFisExe_2 == Core.Domain.Rf.enTipoObra.Fisica;
                optCpjExe_2.Checked = rfTablet.Rel_TpoFisExe_2 == Core.Domain.Rf.enTipoObra.Juridica;
                txtRel_CtrReg_2.Text = rfTablet.Rel_CtrReg_2;
                // Stored tax IDs are digits only, since Save2 strips them. They are formatted for
                // display here, and null or empty values become an empty field.
                txtRel_CpfExe_2.Text = string.IsNullOrEmpty(rfTablet.Rel_CpfExe_2) ? "" : rfTablet.Rel_CpfExe_2.FormataCpfOuCnpj();
                txtRel_NmeExe_3.Text = rfTablet.Rel_NmeExe_3;
                optCpfExe_3.Checked = rfTablet.Rel_TpoFisExe_3 == Core.Domain.Rf.enTipoObra.Fisica;
                optCpjExe_3.Checked = rfTablet.Rel_TpoFisExe_3 == Core.Domain.Rf.enTipoObra.Juridica;
                txtRel_CtrReg_3.Text = rfTablet.Rel_CtrReg_3;
                txtRel_CpfExe_3.Text = string.IsNullOrEmpty(rfTablet.Rel_CpfExe_3) ? "" : rfTablet.Rel_CpfExe_3.FormataCpfOuCnpj();
                txtRel_NmeExe_4.Text = rfTablet.Rel_NmeExe_4;
                optCpfExe_4.Checked = rfTablet.Rel_TpoFisExe_4 == Core.Domain.Rf.enTipoObra.Fisica;
                optCpjExe_4.Checked = rfTablet.Rel_TpoFisExe_4 == Core.Domain.Rf.enTipoObra.Juridica;
                txtRel_CtrReg_4.Text = rfTablet.Rel_CtrReg_4;
                txtRel_CpfExe_4.Text = string.IsNullOrEmpty(rfTablet.Rel_CpfExe_4) ? "" : rfTablet.Rel_CpfExe_4.FormataCpfOuCnpj();
                txtRel_NmeExe_5.Text = rfTablet.Rel_NmeExe_5;
                optCpfExe_5.Checked = rfTablet.Rel_TpoFisExe_5 == Core.Domain.Rf.enTipoObra.Fisica;
                optCpjExe_5.Checked = rfTablet.Rel_TpoFisExe_5 == Core.Domain.Rf.enTipoObra.Juridica;
                txtRel_CtrReg_5.Text = rfTablet.Rel_CtrReg_5;
                txtRel_CpfExe_5.Text = string.IsNullOrEmpty(rfTablet.Rel_CpfExe_5) ? "" : rfTablet.Rel_CpfExe_5.FormataCpfOuCnpj();
                txtCpfCnpjObra.Text = string.IsNullOrEmpty(rfTablet.CnpjCpfObra) ? "" : rfTablet.CnpjCpfObra.FormataCpfOuCnpj();

                // These calls take the focus-lost path, so each tax ID field shows a CPF or CNPJ
                // error right after loading if the stored number fails validation.
                txtCpfCnpjObra_FocusChange(null, null);
                txtRel_CpfExe_2_FocusChange(null, null);
                txtRel_CpfExe_3_FocusChange(null, null);
                txtRel_CpfExe_4_FocusChange(null, null);
                txtRel_CpfExe_5_FocusChange(null, null);

                // CepDaObra is a nullable int, so a missing CEP shows as an empty field rather
                // than "0".
                txtCepObra.Text = rfTablet.CepDaObra.HasValue ? rfTablet.CepDaObra.ToString() : "";
                txtCepObra_FocusChange(null, null, 0);
                // The stored city is written after the CEP lookup, so it replaces any text the
                // lookup may have put in the city field.
                txtCidadeObra.Text = rfTablet.CidadeObra;
                // The main party's registration is kept in the QuadraObra column.
                txtRegistroObra.Text = rfTablet.QuadraObra;
                // Status labels are recomputed from the local tables; they are not stored in the
                // record.
                PreencheStatus("Obra");
                // The record is saved straight away, so values normalized during loading are
                // written back without any popup.
                Save2(2);
            }
        }

        /// <summary>
        /// A silent save for callers outside this tab; it does not check the required fields.
        /// </summary>
        public override void Save3()
        {
            Save2(2);
        }

        /// <summary>
        /// Collects one message per missing required field, joined by " \n". For example, an empty
        /// executor and an empty street give "Executante da Obra não informado \nRua da Obra não
        /// informado". Any message blocks the save.
        /// </summary>
        public override void Save()
        {
            var erro = "";

            if (txtExecutanteObra.Text.Trim() == "")
            {
                if (erro != "")
                    erro += " \n";
                erro += "Executante da Obra não informado";
            }
            if (txtCidadeObra.Text.Trim() == "")
            {
                if (erro != "")
                    erro += " \n";
                erro += "Município da Obra não informado";
            }
            if (txtRuaObra.Text.Trim() == "")
            {
                if (erro != "")
                    erro += " \n";
                erro += "Rua da Obra não informado";
            }

            if (erro != "")
            {
                // When any field is missing, only the warning is shown and nothing is written.
                Activity.PopUp(erro, false, TipoToaster.Exclamation);
            }
            else
                Save2(0);
        }
        /// <summary>
        /// Reads every control into the RfTablet and updates it in a transaction. An obj of 2
        /// suppresses the success popup; any other value shows it.
        /// </summary>
        private void Save2(int obj)
        {
            // The CEP lookup and tax ID formatting run first, as if focus had left each field, so
            // the values read below are in their final form.
            txtCepObra_FocusChange(null, null, 0);
            txtCpfCnpjObra_FocusChange(null, null);
            txtRel_CpfExe_2_FocusChange(null, null);
            txtRel_CpfExe_3_FocusChange(null, null);
            txtRel_CpfExe_4_FocusChange(null, null);
            txtRel_CpfExe_5_FocusChange(null, null);

            // This fresh instance is what gets used when RfId is null, because the database read
            // below is skipped in that case.
            TabFisc.Mobile.Core.Domain.RfTablet rf = new RfTablet();
            
            using (var db = new Mobile.Core.Infra.Database())
            {
                if (RfId != null)
                    rf = db.Get<TabFisc.Mobile.Core.Domain.RfTablet>(RfId.Value);

                // The working-hours check applies only while DataFiscalizacao is null. When it
                // fails, a warning is shown and none of the fields below are written.
                if (rf.DataFiscalizacao == null && !rf.HorarioLiberadoParaFinalizar())
                    Activity.PopUp("Usuário sem permissão para a criação e/ou envio de relatórios fora do horário de expediente.", false, TipoToaster.Exclamation);
                else
                {
                    rf.Executante = txtExecutanteObra.Text;
                    // An unchecked PF radio always maps to Juridica, whether the PJ radio is
                    // checked or not. The same rule applies to every extra slot.
                    rf.TipoObra = optPFObra.Checked ? Mobile.Core.Domain.Rf.enTipoObra.Fisica : Mobile.Core.Domain.Rf.enTipoObra.Juridica;
                    rf.Rel_NmeExe_2 = txtRel_NmeExe_2?.Text;
                    rf.Rel_TpoFisExe_2 = optCpfExe_2.Checked ? Mobile.Core.Domain.Rf.enTipoObra.Fisica : Mobile.Core.Domain.Rf.enTipoObra.Juridica;
                    // Tax IDs are stored as digits only, and CarregaRF formats them again for
                    // display.
                    rf.Rel_CpfExe_2 = txtRel_CpfExe_2?.Text.SomenteNumeros();
                    rf.Rel_CtrReg_2 = txtRel_CtrReg_2?.Text;
                    rf.Rel_NmeExe_3 = txtRel_NmeExe_3?.Text;
                    rf.Rel_TpoFisExe_3 = optCpfExe_3.Checked ? Mobile.Core.Domain.Rf.enTipoObra.Fisica : Mobile.Core.Domain.Rf.enTipoObra.Juridica;
                    rf.Rel_CpfExe_3 = txtRel_CpfExe_3?.Text.SomenteNumeros();
                    rf.Rel_CtrReg_3 = txtRel_CtrReg_3?.Text;
                    rf.Rel_NmeExe_4 = txtRel_NmeExe_4?.Text;
                    rf.Rel_TpoFisExe_4 = optCpfExe_4.Checked ? Mobile.Core.Domain.Rf.enTipoObra.Fisica : Mobile.Core.Domain.Rf.enTipoObra.Juridica;
                    rf.Rel_CpfExe_4 = txtRel_CpfExe_4?.Text.SomenteNumeros();
                    rf.Rel_CtrReg_4 = txtRel_CtrReg_4?.Text;
                    rf.Rel_NmeExe_5 = txtRel_NmeExe_5?.Text;
                    rf.Rel_TpoFisExe_5 = optCpfExe_5.Checked ? Mobile.Core.Domain.Rf.enTipoObra.Fisica : Mobile.Core.Domain.Rf.enTipoObra.Juridica;
                    rf.Rel_CpfExe_5 = txtRel_CpfExe_5?.Text.SomenteNumeros();
                    rf.Rel_CtrReg_5 = txtRel_CtrReg_5?.Text;
                    rf.CnpjCpfObra = txtCpfCnpjObra.Text.SomenteNumeros();
                    // The main party's registration is written to QuadraObra, the same column
                    // CarregaRF reads it from.
                    rf.QuadraObra = txtRegistroObra.Text;
                    // The CEP text goes back into the nullable int CepDaObra column.
                    rf.CepDaObra = txtCepObra.Text.ValorIntOuNulo();
                    rf.LogradouroObra = txtRuaObra.Text;
                    rf.NumeroLogradouroObra = txtNumeroObra.Text;
                    rf.ComplementoObra = txtComplementoObra.Text;
                    rf.BairroObra = txtBairroObra.Text;
                    rf.CidadeObra = txtCidadeObra.Text;


                    // The update runs inside a transaction, and the popup for a non-silent save is
                    // raised from inside that transaction callback.
                    db.RunInTransaction(() =>
                    {
                        db.Update(rf);


                        if (obj != 2)
                        {
                            Activity.PopUp($"RF alterado com sucesso", false, TipoToaster.Information);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Shows the report number in the header as HTML, with the number rendered in a white font.
        /// </summary>
        private void AlteraNumeroRF(string rf)
        {
            lblNumRF.SetText(Android.Text.Html.FromHtml($"Dados do Relatório: <font color=\"white\">{rf}</font>"), TextView.BufferType.Spannable);
        }

        /// <summary>
        /// Takes latitude and longitude as text, asks the geocoding service for the matching
        /// address, cuts a CEP, a neighbourhood and a street value out of the reply, and lets the
        /// user pick how to apply them. The network work runs on a thread-pool thread, and every UI
        /// call goes through RunOnUiThread.
        /// </summary>
        public void buscaCepGps(string lat, string lon)
        {
            string cep = "";
            string cep2 = "";
            string rua = "";
            string bairro = "";
            Android.App.ProgressDialog prgDlg = null;
            // The progress dialog is created on the UI thread and dismissed on the UI thread again
            // on every exit path, whether the lookup succeeds or fails.
            Activity.RunOnUiThread(() =>
            {
                prgDlg = Android.App.ProgressDialog.Show(Activity, "Coordenadas capturadas", "Buscando CEP...", true);
            });

            // The blocking WebClient call runs on the thread pool, so the UI thread keeps running
            // while it waits.
            System.Threading.ThreadPool.QueueUserWorkItem(o =>
           {
               try
               {
                   // The request is a POST (UploadString) with a one-space body, and the
                   // coordinates are placed in the query string as "lat,lon".
                   System.Net.WebClient client = new System.Net.WebClient();
                   client.Headers.Add("Content-Type", "binary/octet-stream");
                   //Pegar o CEP dentro da resposta

                   //Cria a string passando a latitude e a longitude

                   var result = client.UploadString("https://maps.googleapis.com/maps/api/geocode/json?latlng=" + lat + "," + lon + "&key=YOUR_GOOGLE_MAPS_API_KEY", " ");

                   // The geocoding reply is cut up as plain text rather than parsed as JSON; every
                   // later index such as [1] assumes the searched marker exists in the first
                   // chunk, and when it does not the IndexOutOfRangeException lands in the general
                   // catch below and is shown as a popup. Only a missing street number is allowed:
                   // the street is then left empty.
                   var XMLcepsTags = result.Split(new[] { "]," }, StringSplitOptions.None);
                   // Every extraction below works only on the text before the first "]," in the
                   // reply.
                   if (XMLcepsTags[0] != "")
                   {
                       //Começa a pegar o CEP
                       var XMLceptags = XMLcepsTags[0].Split(new[] { "country" }, StringSplitOptions.None);
                       if (XMLceptags[1] != "")
                       {
                           // The CEP candidate is the first long_name value after the first
                           // "country" marker, taken up to the next comma.
                           var XMLceplimp = XMLceptags[1].Split(new[] { "long_name" }, StringSplitOptions.None);
                           if (XMLceplimp[1] != "")
                           {
                               var cepsfinal = XMLceplimp[1].Split(new[] { "," }, StringSplitOptions.None);
                               if (cepsfinal[0] != "")
                               {
                                   // Hyphens and " : " are removed and quotes become spaces, then
                                   // the text is trimmed. For example, ` : "80010-000"` becomes
                                   // "80010000".
                                   cep = cepsfinal[0].Replace("-", "");
                                   cep = cep.Replace(" : ", "");
                                   cep = cep.Replace('"', ' ');
                                   cep = cep.Trim();
                                   // Eight characters are taken as a full CEP. Any length other
                                   // than 5 or 8 is kept as it is.
                                   if (cep.Length != 8)
                                   {

                                       if (cep.Length == 5)
                                       {

                                           // A five-digit CEP is completed by searching the whole
                                           // reply for that prefix followed by a hyphen. For
                                           // example, with cep "80010" and the reply containing
                                           // "80010-000", the text up to the next comma cleans to
                                           // "000", giving "80010000".
                                           var XMLceptag = result.Split(new[] { cep + "-" }, StringSplitOptions.None);
                                           if (XMLceptag[1] != "")
                                           {

                                               var cepsfinals = XMLceptag[1].Split(new[] { "," }, StringSplitOptions.None);
                                               cep2 = cepsfinals[0].Replace("-", "");
                                               cep2 = cep2.Replace('"', ' ');
                                               cep2 = cep2.Trim();


                                               cep += cep2;


                                               // If the completed value is still not 8 characters,
                                               // the CEP is cleared, and the prompt then shows an
                                               // empty CEP.
                                               if (cep.Length != 8)
                                               {
                                                   cep = cep2 = "";
                                               }

                                           }
                                       }

                                   }
                               }

                           }
                       }
                       //Começa a pegar o Bairro
                       var XMLrualimpsTags = XMLcepsTags[0].Split(new[] { "route" }, StringSplitOptions.None);
                       if (XMLrualimpsTags[1] != "")
                       {
                           var XMLbairrolimp = XMLrualimpsTags[1].Split(new[] { "long_name" }, StringSplitOptions.None);
                           if (XMLbairrolimp[1] != "")
                           {
                               var bairrofinal = XMLbairrolimp[1].Split(new[] { "," }, StringSplitOptions.None);
                               if (bairrofinal[0] != "")
                               {
                                   bairro = bairrofinal[0].Replace("-", "");
                                   bairro = bairro.Replace(" : ", "");
                                   bairro = bairro.Replace('"', ' ');
                               }
                           }
                       }

                       //Começa a pegar o número da rua
                       var XMLnoruaimpsTags = XMLcepsTags[0].Split(new[] { "street_number" }, StringSplitOptions.None);
                       if (XMLnoruaimpsTags.Length > 1 && XMLnoruaimpsTags[1] != "")
                       {
                           // rua receives the first long_name value that follows "street_number",
                           // cleaned like bairro.
                           var XMLrualimp = XMLnoruaimpsTags[1].Split(new[] { "long_name" }, StringSplitOptions.None);
                           if (XMLrualimp[1] != "")
                           {
                               var ruafinal = XMLrualimp[1].Split(new[] { "," }, StringSplitOptions.None);
                               if (ruafinal[0] != "")
                               {
                                   rua = ruafinal[0].Replace("-", "");
                                   rua = rua.Replace(" : ", "");
                                   rua = rua.Replace('"', ' ');
                               }
                           }
                       }
                   }
                   // Back on the UI thread, the user chooses between two options. Each option
                   // passes the extracted values to inserirCEP, with 0 or 1 as its last argument.
                   Activity.RunOnUiThread(() =>
                   {

                       Activity.MensagemComDuasOpcoes("CEP encontrado", "Deseja usar CEP " + cep + " em:", "Apenas Obra", () =>
                           {
                               inserirCEP(cep, rua, bairro, 0);
                           }, "Obra e PF/PJ",
                           () =>
                           {
                               inserirCEP(cep, rua, bairro, 1);
                           });
                       prgDlg.Dismiss();
                   });
               }
               catch (System.Web.Services.Protocols.SoapException erro)
               {
                   Activity.RunOnUiThread(() =>
                   {
                       prgDlg.Dismiss();
                       Activity.PopUp(erro.Actor ?? erro.Message, true, TipoToaster.Information);
                   });
               }
               catch (Exception erro)
               {
                   Activity.RunOnUiThread(() =>
                   {
                       prgDlg.Dismiss();
                       Activity.PopUp(erro.Message, true, TipoToaster.Information);
                   });
               }
           });
        }

        /// <summary>
        /// Writes the CEP, street and neighbourhood into the work-site fields, reruns the CEP
        /// lookup and saves silently. Both values of obj2 lead to these same steps.
        /// </summary>
        private void inserirCEP(string cep, string rua, string bairro, int obj2)
        {
            if (obj2 == 1)
            {
                txtCepObra.Text = cep;
                txtRuaObra.Text = rua;
                txtBairroObra.Text = bairro;
                txtCepObra_FocusChange(null, null, 1);
                Save2(2);
            }
            else
            {
                txtCepObra.Text = cep;
                txtRuaObra.Text = rua;
                txtBairroObra.Text = bairro;
                txtCepObra_FocusChange(null, null, 1);
                Save2(2);
            }


        }

        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {
        }
    }
}
