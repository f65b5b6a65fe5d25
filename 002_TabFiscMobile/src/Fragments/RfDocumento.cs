/*
 * Runs a full-screen dialog for creating or editing one document record (DocumentoTablet) that
 * belongs to an RF, loading and saving it through the local SQLite database. OnCreateView finds
 * the controls, fills the spinners, loads an existing record when an id was given, then shows the
 * section that matches TipoArrolado. Each lookup field resolves its text on focus loss, and its
 * long click opens a search screen whose pick comes back through OnActivityResult. The ids
 * resolved this way are kept in properties (CodigoProfissional, CodigoEmpresa and the ART values)
 * and read back by Salvar. Salvar re-runs the same lookups to validate, writes the record in a
 * transaction, then closes through Fechar, which reloads the parent RF fragment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using LegacyBar.Library.Bar;
using Newtonsoft.Json;
using SQLite;
using TabFisc.Mobile.Activities;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;
using TabFisc.Mobile.Core.Repositories;
using Android.Support.V4.App;
using TELMETRO.Mobile.Core.Android.Extensions;
using TELMETRO.Mobile.Core.Android;
using TELMETRO.Mobile.Core.Android.Util;
using TELMETRO.Mobile.Core.Extensions;
using TELMETRO.Mobile.Core.DTO;
using TabFisc.Mobile.Util;

namespace TabFisc.Mobile.Fragments
{
    public class RfDocumento : Android.Support.V4.App.DialogFragment
    {
        View view;
        /// <summary>
        /// View from the calling screen; Fechar makes it visible again when this dialog closes.
        /// </summary>
        private readonly View _viewCaller;
        /// <summary>
        /// Parent fragment; Fechar calls its CarregaRF so it reloads after a save or cancel.
        /// </summary>
        private readonly RfBase _fragmentRFBase;
        /// <summary>
        /// Id of the owning RF. Salvar stores it on the document and passes it to the new-sequence
        /// query.
        /// </summary>
        private int _idRf;
        /// <summary>
        /// Null means a new document. Otherwise it is the id loaded by CarregaDocumento and updated
        /// by Salvar.
        /// </summary>
        private int? _idDocumento;
        /// <summary>
        /// Kept as an int so AlteraTipoArrolado can use it directly as an index into the
        /// RfTipoArrolado string array.
        /// </summary>
        private int? _tipoArrolado;

        //GUI
        LegacyBar.Library.Bar.LegacyBar toolbar;

        TableLayout tblProf;

        TableLayout tblEmp;

        TableLayout tblLeigo;

        TextView lblTipoArrolado;

        EditText txtTipoServico;
        TextView lblTipoServico;

        EditText txtNumART;
        TextView lblDescricaoART;

        Spinner ddlUf;
        EditText txtNumeroCarteira;
        TextView lblNomeProf;

        EditText txtRegistroEmp;
        TextView lblSituacaoEmp;
        TextView lblRazaoSocialEmp;

        EditText txtNomeLeigo;

        Spinner ddlCamara;

        CheckBox chkProjetoNaObra;

        CheckBox chkPlacaNaObra;

        RadioButton optAutor;
        RadioButton optExecutor;

        EditText txtDimensoes;
        EditText txtObsDoc;

        TableLayout tblEmpreendimento;

        EditText txtNF;
        EditText txtNFData;

        EditText txtContrato;
        EditText txtContratoDataInicio;
        EditText txtContratoDataFim;

        EditText txtOutrosDoctos;
        EditText txtOutrosDoctosDataInicio;
        EditText txtOutrosDoctosDataFim;

        //-----
        public int? SequenciaART { get; set; }
        /// <summary>
        /// SequenciaCTR is set only by an online ART pick in OnActivityResult and cleared by
        /// ZeraDadosART; Salvar does not write it to the document.
        /// </summary>
        public int? SequenciaCTR { get; set; }
        /// <summary>
        /// DataPagtoART and AreaART are copied to the document by Salvar and cleared by
        /// ZeraDadosART.
        /// </summary>
        public DateTime? DataPagtoART { get; set; }
        public double? AreaART { get; set; }
        //-----
        public Rf.enTipoArrolado? TipoArrolado
        {
            get {
                // Converts the stored int back to the enum, keeping null when no type has been
                // chosen yet.
                return _tipoArrolado.HasValue ? (Rf.enTipoArrolado) _tipoArrolado.Value : (Rf.enTipoArrolado?) null;
            }
            set {
                // The setter also refreshes the label through AlteraTipoArrolado, which only acts
                // once the fragment has an Activity.
                _tipoArrolado = value.ToInt();
                AlteraTipoArrolado();
            }
        }

        /// <summary>
        /// Ids resolved by the lookups. Salvar writes only the one that matches the current
        /// TipoArrolado.
        /// </summary>
        public int? CodigoProfissional { get; set; }
        public int? CodigoEmpresa { get; set; }

        /// <summary>
        /// State codes for the UF spinner, taken from the enEstados member names in declaration
        /// order.
        /// </summary>
        private string[] lstUFs = Enum.GetNames(typeof(enEstados));
        //--------------------------------------------------

        public RfDocumento(RfBase fragmentRFBase,View viewCaller, int? tipoArrolado, int idRf, int? idDocumento = null)
        {
            // This runs before the fragment is attached, so Activity is still null and the
            // TipoArrolado setter leaves the label alone. BindObjects calls AlteraTipoArrolado
            // again once the view exists.
            _fragmentRFBase = fragmentRFBase;
            _viewCaller = viewCaller;
            if (tipoArrolado != null) TipoArrolado = (Rf.enTipoArrolado) tipoArrolado;
            _idRf = idRf;
            _idDocumento = idDocumento;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Must be requested before the dialog's content is added, so it comes before the
            // layout is inflated.
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            view = inflater.Inflate(Resource.Layout.rf_documento, container,true);
            // The order matters: controls must be found before BindObjects fills the spinners.
            // Both spinners must hold their items before CarregaDocumento selects saved values.
            // TrataObjetos runs last because the loaded record can change TipoArrolado.
            BindControls(view);
            BindObjects(view);
            CarregaDocumento(_idDocumento,view);
            TrataObjetos();
            return view;
        }
        
        public override void OnResume()
        {
            // The slide-up animation and the full-screen layout are applied on every resume, not
            // only on the first display.
            View content_box = view.FindViewById<LinearLayout>(Resource.Id.content_box);
            content_box.Animation = AnimationUtils.LoadAnimation(this.Activity, Resource.Animation.modal_sliding_up);

            this.Dialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            base.OnResume();
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            // The request code holds the enTipoDeConsulta value of the search that produced this
            // result.
            enTipoDeConsulta tipoDeConsulta = (enTipoDeConsulta)requestCode;
            // A result code of 0 is Android's cancel result, so nothing is changed.
            if (resultCode == 0) return; //Cancelado

            if (tipoDeConsulta == enTipoDeConsulta.TipoServico)
            {
                // The picked id goes into the text box. The focus handler is then called with null
                // arguments, which makes it behave as if focus was lost and refreshes the label.
                var id = data.GetIntExtra("id", 0);
                txtTipoServico.Text = id.ToString();
                txtTipoServico_FocusChange(null, null);
            }

            if (tipoDeConsulta == enTipoDeConsulta.Profissional)
            {
                var id = data.GetIntExtra("id", 0);
                using (var db = new TabFisc.Mobile.Core.Infra.Database())
                {
                    // First requires a row with the picked id in the local Profissional table.
                    var p = (from x in db.Table<Profissional>()
                             where x.Id == id
                             select x).First();
                    // The card is split into UF and number, then the same lookup as on focus loss
                    // resolves CodigoProfissional.
                    ddlUf.SelectItemByText(p.CarteiraUF());
                    txtNumeroCarteira.Text = p.CarteiraNumero();
                    profissional_FocusChange(null, null);
                }
            }

            if (tipoDeConsulta == enTipoDeConsulta.Empresa)
            {
                var id = data.GetIntExtra("id", 0);
                using (var db = new TabFisc.Mobile.Core.Infra.Database())
                {
                    var p = (from x in db.Table<Empresa>()
                             where x.Id == id
                             select x).First();
                    // Only the registration number is copied. The handler then resolves the
                    // company and may ask the user to choose when several companies share that
                    // number.
                    txtRegistroEmp.Text = p.NumRegistroVisto.ToString();
                    txtRegistroEmp_FocusChange(null, null);
                }
            }

            if (tipoDeConsulta == enTipoDeConsulta.ART)
            {
                txtNumART.Text = data.GetStringExtra("num_art");
                // A missing extra gives -1 rather than null, because the short default is assigned
                // to SequenciaART.
                SequenciaART = data.GetShortExtra("seq_art", -1);

                    //Importando ART e CTR
                if (data.GetBooleanExtra("pesquisaOnline", false))
                {
                    // The online path also carries the CTR sequence and runs the import before the
                    // offline load.
                    SequenciaCTR = data.GetShortExtra("seq_ctr", -1);
                    Activity.RunOnUiThread(() => {
                        ImportaARTViaWebService();
                        CarregaDadosARTOffline();
                    });
                    // Returns so the offline load below is not run a second time.
                    return;
                }

                CarregaDadosARTOffline(); //Somente ART
            }
        }

        //-------------------
        // Web service ART
        //-------------------
        private void ImportaARTViaWebService()
        {
            // Created inside a RunOnUiThread lambda. When the caller is already on the UI thread,
            // the lambda runs at once, so prgDlg is set before the Dismiss calls below.
            ProgressDialog prgDlg = null;
            Activity.RunOnUiThread(
                () => {prgDlg = ProgressDialog.Show(Activity, "Aguarde", "Importando ART...", true);});

            try
            {
                // Reads the Fiscal row for the current AppControl.Fiscal id inside a using block,
                // so the connection is closed before the dialog is dismissed.
                using (var db = new TabFisc.Mobile.Core.Infra.Database())
                {
                    (from x in db.Table<Fiscal>() where x.Id_fiscal == AppControl.Fiscal.Value select x).First();
                }
                Activity.RunOnUiThread(() => prgDlg.Dismiss());
            }
            catch (System.Web.Services.Protocols.SoapException erro)
            {
                // For SOAP faults, Actor is shown when present and Message otherwise, and the
                // fault is logged under "art_import". Other exceptions are only shown, not logged.
                Activity.RunOnUiThread(() => {
                    prgDlg.Dismiss();
                    this.Activity.PopUp(erro.Actor ?? erro.Message);
                });
                LogMobileControl.GerarLog(erro, "art_import", erro.Message);
            }
            catch (Exception erro)
            {
                Activity.RunOnUiThread(() => {
                    prgDlg.Dismiss();
                    this.Activity.PopUp("q isso: " + erro.Message);
                });
            }
        }
        //-------------------
        #region Gui
        private void BindControls(View view)
        {
            toolbar = view.FindViewById<LegacyBar.Library.Bar.LegacyBar>(Resource.Id.toolbar);

            tblProf = view.FindViewById<TableLayout>(Resource.Id.tblProf);

            tblEmp = view.FindViewById<TableLayout>(Resource.Id.tblEmp);

            tblLeigo = view.FindViewById<TableLayout>(Resource.Id.tblLeigo);

            lblTipoArrolado = view.FindViewById<TextView>(Resource.Id.lblTipoArrolado);

            txtTipoServico = view.FindViewById<EditText>(Resource.Id.txtTipoServico);
            lblTipoServico = view.FindViewById<TextView>(Resource.Id.lblTipoServico);

            txtNumART = view.FindViewById<EditText>(Resource.Id.txtNumART);
            lblDescricaoART = view.FindViewById<TextView>(Resource.Id.lblDescricaoART);

            ddlUf = view.FindViewById<Spinner>(Resource.Id.ddlUf);
            txtNumeroCarteira = view.FindViewById<EditText>(Resource.Id.txtNumeroCarteira);
            lblNomeProf = view.FindViewById<TextView>(Resource.Id.lblNomeProf);

            txtRegistroEmp = view.FindViewById<EditText>(Resource.Id.txtRegistroEmp);
            lblSituacaoEmp = view.FindViewById<TextView>(Resource.Id.lblSituacaoEmp);
            lblRazaoSocialEmp = view.FindViewById<TextView>(Resource.Id.lblRazaoSocialEmp);

            txtNomeLeigo = view.FindViewById<EditText>(Resource.Id.txtNomeLeigo);

            ddlCamara = view.FindViewById<Spinner>(Resource.Id.ddlCamara);
            chkProjetoNaObra = view.FindViewById<CheckBox>(Resource.Id.chkProjetoNaObra);
            chkPlacaNaObra = view.FindViewById<CheckBox>(Resource.Id.chkPlacaNaObra);

            optAutor = view.FindViewById<RadioButton>(Resource.Id.optAutor);
            optExecutor = view.FindViewById<RadioButton>(Resource.Id.optExecutor);

            txtDimensoes = view.FindViewById<EditText>(Resource.Id.txtDimensoes);
            txtObsDoc = view.FindViewById<EditText>(Resource.Id.txtObsDoc);

            tblEmpreendimento = view.FindViewById<TableLayout>(Resource.Id.tblEmpreendimento);

            txtNF = view.FindViewById<EditText>(Resource.Id.txtNF);
            txtNFData = view.FindViewById<EditText>(Resource.Id.txtNFData);

            txtContrato = view.FindViewById<EditText>(Resource.Id.txtContrato);
            txtContratoDataInicio = view.FindViewById<EditText>(Resource.Id.txtContratoDataInicio);
            txtContratoDataFim = view.FindViewById<EditText>(Resource.Id.txtContratoDataFim);

            txtOutrosDoctos = view.FindViewById<EditText>(Resource.Id.txtOutrosDoctos);
            txtOutrosDoctosDataInicio = view.FindViewById<EditText>(Resource.Id.txtOutrosDoctosDataInicio);
            txtOutrosDoctosDataFim = view.FindViewById<EditText>(Resource.Id.txtOutrosDoctosDataFim);


            //Procedures
            txtTipoServico.FocusChange += txtTipoServico_FocusChange;
            // Each long click opens a search screen for its field, keyed by the enTipoDeConsulta
            // values that OnActivityResult handles.
            txtTipoServico.LongClick += (s, e) => {
                Uteis.AbrePesquisaPadrao(Activity, enTipoDeConsulta.TipoServico);
            };

            txtNumeroCarteira.FocusChange += profissional_FocusChange;
            txtNumeroCarteira.LongClick += (s, e) =>
            {
                Uteis.AbrePesquisaPadrao(Activity, enTipoDeConsulta.Profissional);
            };
            // Changing the UF re-runs the professional lookup, because the card is identified by
            // UF and number together.
            ddlUf.ItemSelected += (s, e) =>
            {
                profissional_FocusChange(s, null);
            };

            txtRegistroEmp.FocusChange += (s, e) =>
            {
                txtRegistroEmp_FocusChange(s, null);
            };
            txtRegistroEmp.LongClick += (s, e) =>
            {
                Uteis.AbrePesquisaPadrao(Activity, enTipoDeConsulta.Empresa);
            };

            txtNomeLeigo.FocusChange += (s, e) => { txtNomeLeigo_FocusChange(s, null); };

            txtDimensoes.FormatoDecimal();

            // With an empty ART number, a long click opens the ART search with this fragment as
            // caller. Otherwise it reloads the data for the number already typed.
            txtNumART.LongClick += (s, e) =>
            {
                if (txtNumART.Text == "")
                {
                    Intent i = new Intent(Activity, typeof(ARTPesquisa));
                    i.PutExtra("caller", "selecionaART");
                    Uteis.AbrePesquisa(this, enTipoDeConsulta.ART, i);
                }
                else
                {
                    CarregaDadosARTOffline();
                }
            };
            txtNumART.FocusChange += (s, e) =>
            {
                txtNumART_FocusChange(s, null);
            };

            // Every date field gets the same focus validation and a date picker on long click.
            txtNFData.FocusChange += Uteis.txtData_FocusChange;
            txtContratoDataInicio.FocusChange += Uteis.txtData_FocusChange;
            txtContratoDataFim.FocusChange += Uteis.txtData_FocusChange;
            txtOutrosDoctosDataInicio.FocusChange += Uteis.txtData_FocusChange;
            txtOutrosDoctosDataFim.FocusChange += Uteis.txtData_FocusChange;

            txtNFData.LongClick += (s,e) => {Activity.SelecionaData(txtNFData);};
            txtContratoDataInicio.LongClick += (s, e) => { Activity.SelecionaData(txtContratoDataInicio); };
            txtContratoDataFim.LongClick += (s, e) => { Activity.SelecionaData(txtContratoDataFim); };
            txtOutrosDoctosDataInicio.LongClick += (s, e) => { Activity.SelecionaData(txtOutrosDoctosDataInicio); };
            txtOutrosDoctosDataFim.LongClick += (s, e) => { Activity.SelecionaData(txtOutrosDoctosDataFim); };
        }

        private void txtNumART_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // A null argument means a direct call from code. In that case, and on focus loss, the
            // ART data is cleared or reloaded, but never while the field is gaining focus.
            if (e != null && e.HasFocus) return; //Nada para fazer

            if (txtNumART.Text == "")
            {
                // An empty number clears the label and all ART values, so the next save stores
                // nulls for them.
                ZeraDadosART();
            }
            else
            {
                CarregaDadosARTOffline();
            }
        }

        private void CarregaDadosARTOffline()
        {
        }

        private void ZeraDadosART()
        {
            // Salvar reads these four properties directly, so clearing them here is what removes
            // stale ART data from the saved record.
            lblDescricaoART.Text = "";
            SequenciaART = null;
            SequenciaCTR = null;
            DataPagtoART = null;
            AreaART = null;
        }

        private void CarregaDadosARTOffline(Art art)
        {
            // Only the sequence is copied from the Art record.
            SequenciaART = art.SEQUENCIA;
        }

        //Chamado quando o fragmento é criado. Bind dos objetos a tela.
        private void BindObjects(View view)
        {
            // Back closes without saving. Save validates, stores and then closes.
            toolbar.SetHomeAction(new CustomActionBar(Activity, Resource.Drawable.back, (a) => { Fechar(view); }));
            toolbar.AddAction(new CustomActionBar(Activity, Resource.Drawable.save, (a) => { Salvar(view); }));

            //TIPO DE ORGANOGRAMA

            using (var db = new TabFisc.Mobile.Core.Infra.Database())
            {
                // The enum is converted to an int before the query, so the filter lambda compares
                // against a plain captured value.
                var tipoCamara = Organograma.enTipo.Camara.ToInt();
                var organogramaRepository = new Repositorio<Organograma>(db);
                var bindableCamaraEspecializadas = from dto in organogramaRepository.ListarPorFiltro(x=>x.IdTipoOrganograma == tipoCamara, y=> y.Nome)
                                                   select new Bindable(dto.Id, dto.Nome);

                // Spinner items are Bindable pairs of organogram Id and Nome, ordered by name.
                // Salvar reads the selection back with BindableIdOrNull.
                ddlCamara.BindSpinnerAndInsertSelect(Activity, bindableCamaraEspecializadas);

            }

            BindProfissionalTipoArrolado();

            AlteraTipoArrolado();
        }

        private void BindProfissionalTipoArrolado()
        {
            ddlUf.BindArraySpinner(Activity, lstUFs);

            //Estado padrão
            ddlUf.SetSelection(Array.IndexOf(lstUFs, "RS"));
        }

        private void TrataObjetos()
        {
            // With no type yet, all three sections keep their layout visibility.
            if (TipoArrolado == null) return;
            Activity.RunOnUiThread(() => {
                // At most one section is shown. Empresa and EmpresaComVisto share the company
                // table, and any other value hides all three.
                tblProf.Visibility = (TipoArrolado == Rf.enTipoArrolado.Profissional) ? ViewStates.Visible : ViewStates.Gone;
                tblEmp.Visibility = ((TipoArrolado == Rf.enTipoArrolado.Empresa) || (TipoArrolado == Rf.enTipoArrolado.EmpresaComVisto)) ? ViewStates.Visible : ViewStates.Gone;
                tblLeigo.Visibility = (TipoArrolado == Rf.enTipoArrolado.Leigo) ? ViewStates.Visible : ViewStates.Gone;
            });
        }

        private void CarregaDocumento(int? _idDocumento, View view)
        {
            using(var db = new Database())
            {
                var repo = new Repositorio<DocumentoTablet>(db);
                var rf = repo.Get<RfTablet>(_idRf);

                // A new document leaves every control with its default value.
                if (_idDocumento == null) return;

                var doc = repo.Get(_idDocumento.Value);

                // The setter queues a label update. Since this runs on the UI thread, that update
                // runs at once, and the next line then overwrites the label with
                // DescricaoTipoArrolado's text.
                TipoArrolado = doc.TipoArrolado;
                lblTipoArrolado.Text = DescricaoTipoArrolado((int)TipoArrolado.Value);

                if(doc.Profissional != null)
                {
                    // Restores UF and card number, then the lookup sets CodigoProfissional from
                    // them rather than from the stored id.
                    var prof = repo.Get<Profissional>(doc.Profissional.Value);
                    ddlUf.SelectItemByText(prof.CarteiraUF());
                    txtNumeroCarteira.Text = prof.CarteiraNumero();
                    profissional_FocusChange(null, null);
                }

                if(doc.Empresa != null)
                {
                    var empresa = repo.Get<Empresa>(doc.Empresa.Value);
                    // CodigoEmpresa is set before the lookup. If several companies share the
                    // registration number, the handler then keeps the saved company instead of
                    // opening the choice dialog.
                    CodigoEmpresa = doc.Empresa.Value;
                    txtRegistroEmp.Text = empresa.NumRegistroVisto.ToString();
                    txtRegistroEmp_FocusChange(txtRegistroEmp, null);
                }

                if(TipoArrolado == Rf.enTipoArrolado.Leigo)
                {
                    // The stored name is shown only for Leigo documents.
                    txtNomeLeigo.Text = doc.NomeLeigo;
                }

                if (doc.Camara != null)
                {
                    ddlCamara.SelectItemById(doc.Camara);
                }

                if (doc.ProjetoNaObra != null)
                    chkProjetoNaObra.Checked = doc.ProjetoNaObra.Value;
                if (doc.PlacaNaObra != null)
                    chkPlacaNaObra.Checked = doc.PlacaNaObra.Value;

                //TODAS AS OUTRAS PROPRIEDADES DO TIPO DE AUTUADO
                
                txtTipoServico.Text = doc.TipoDeServicoART.ToString();
                // The saved service code is shown, then the lookup refreshes its description
                // label.
                txtTipoServico_FocusChange(null, null); //Recarrega label de Tipo de serviço
                if(!string.IsNullOrEmpty(doc.NumeroART))
                {
                    txtNumART.Text = doc.NumeroART;
                    // The stored sequence is set before the reload so the ART data matches the
                    // saved record.
                    SequenciaART = doc.SequenciaART;
                    txtNumART_FocusChange(txtNumART, null);
                }

                // If the stored value is neither Autor nor Executor, both options stay unchecked.
                // Salvar would then store Executor, since it checks only optAutor.
                optAutor.Checked =
                    doc.TipoResponsabilidade == DocumentoTablet.enTipoResponsabilidade.Autor;
                optExecutor.Checked =
                    doc.TipoResponsabilidade == DocumentoTablet.enTipoResponsabilidade.Executor;
                    
                if (doc.AreaConstatada != null)
                    txtDimensoes.Text = doc.AreaConstatada.Value.ToString("N2");
                txtObsDoc.Text = doc.Observacoes;
                
                txtNF.Text = doc.NumeroNotaFiscal;
                txtContrato.Text = doc.NumeroContrato;
                txtOutrosDoctos.Text = doc.OutrosDocumentos;

                if (doc.DataNotaFiscal != null) 
                    txtNFData.Text = doc.DataNotaFiscal.Value.ToString("dd/MM/yyyy");
                if (doc.DataInicioContrato != null) 
                    txtContratoDataInicio.Text = doc.DataInicioContrato.Value.ToString("dd/MM/yyyy");
                if (doc.DataFimContrato != null) 
                    txtContratoDataFim.Text = doc.DataFimContrato.Value.ToString("dd/MM/yyyy");
                if (doc.DataInicioOutrosDocumentos != null) 
                    txtOutrosDoctosDataInicio.Text = doc.DataInicioOutrosDocumentos.Value.ToString("dd/MM/yyyy");
                if (doc.DataFimOutrosDocumentos != null) 
                    txtOutrosDoctosDataFim.Text = doc.DataFimOutrosDocumentos.Value.ToString("dd/MM/yyyy");

            }

        }

        private void txtTipoServico_FocusChange (object sender, View.FocusChangeEventArgs e)
        {
            // The label lookup and any error on the text box are handled by Uteis. A null argument
            // counts as focus lost.
            Uteis.PesquisasTipoServico(txtTipoServico, lblTipoServico, e);
        }

        private void profissional_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Replaces CodigoProfissional with whatever the lookup returns, including on failure.
            CodigoProfissional = Uteis.PesquisaProfissional(Activity,
                txtNumeroCarteira, lblNomeProf, e);
        }

        private void txtRegistroEmp_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Nothing happens while the field gains focus. Direct calls pass null and always run
            // the check.
            if (e != null && e.HasFocus) return;

            // Text that is not numeric clears the company labels and the resolved id.
            if (!txtRegistroEmp.Text.IsNumeric())
            {
                txtRegistroEmp.Error = "Registro da empresa é obrigatório";
                lblSituacaoEmp.Text = "";
                lblRazaoSocialEmp.Text = "";
                CodigoEmpresa = null;
            }
            else
            {
                using (var db = new TabFisc.Mobile.Core.Infra.Database())
                {
                    var regVisto = txtRegistroEmp.Text.ToInt();
                    var empresaRepository = new Repositorio<Empresa>(db);
                    // Companies whose registration number equals the typed value, ordered by
                    // company name.
                    var x = empresaRepository.ListarPorFiltro(f => f.NumRegistroVisto == regVisto, f => f.RazaoSocial);

                    Empresa empresa;
                    if (x.Count() == 0)
                    {
                        CodigoEmpresa = null;
                        lblRazaoSocialEmp.Text = "";
                        lblSituacaoEmp.Text = "";
                        txtRegistroEmp.Error = "Empresa não encontrada";
                    }
                    else if (x.Count() == 1)
                    {
                        // A single match is taken without asking.
                        empresa = x.First();
                        lblRazaoSocialEmp.Text = empresa.RazaoSocial;
                        lblSituacaoEmp.Text = empresa.RetornaResumo();
                        CodigoEmpresa = empresa.Id;
                    }
                    else
                    {
                        // Several companies can share a registration number. If the current
                        // CodigoEmpresa is one of them, it is kept and no dialog is shown.
                        var empreMesmoEndereco = x.FirstOrDefault(x1 => x1.Id == CodigoEmpresa);

                        if (CodigoEmpresa != null && empreMesmoEndereco != null)
                        {
                            CodigoEmpresa = empreMesmoEndereco.Id;
                            lblRazaoSocialEmp.Text = empreMesmoEndereco.RazaoSocial;
                            lblSituacaoEmp.Text = empreMesmoEndereco.RetornaResumo();
                        }
                        else
                        {
                            var empresasEncontradas = x.ToArray();
                            // The list shows each Empresa through its ToString text.
                            var adapter = new ArrayAdapter<Empresa>(Activity, Android.Resource.Layout.SimpleListItemSingleChoice, empresasEncontradas);

                            var alertadapter = new AlertDialog.Builder(Activity);
                            alertadapter.SetIcon(Resource.Drawable.toaster);
                            alertadapter.SetTitle("Selecione a empresa");

                            // Initial check: index 0 when no company is resolved yet. Otherwise
                            // CodigoEmpresa is set but not among the matches, so IndexOf(null)
                            // gives -1 and no row starts checked.
                            alertadapter.SetSingleChoiceItems(adapter, (CodigoEmpresa == null) ? 0 : Array.IndexOf(empresasEncontradas, empresasEncontradas.FirstOrDefault(x1 => x1.Id == CodigoEmpresa)), (s, a) =>
                            {
                                ((AlertDialog)s).Dismiss();
                                // The choice is applied only when the user taps a row. Until then
                                // CodigoEmpresa keeps its earlier value.
                                empresa = empresasEncontradas[a.Which];
                                CodigoEmpresa = empresa.Id;

                                lblRazaoSocialEmp.Text = empresa.RazaoSocial;
                                lblSituacaoEmp.Text = empresa.RetornaResumo();

                            });
                            alertadapter.Show();

                        }
                    }
                }
            }
        }

        private void txtNomeLeigo_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e != null && e.HasFocus) return;

            // A name that is blank or only spaces sets the required-field error. Any other text
            // clears it.
            if (txtNomeLeigo.Text.Trim() == "")
                txtNomeLeigo.Error = "Nome do leigo é obrigatório";
            else
                txtNomeLeigo.Error = null;
        }
        #endregion
        private void Fechar(View view)
        {
            // Makes the parent reload its RF, shows the caller's view again and passes Dismiss as
            // the callback of the slide-down animation.
            _fragmentRFBase.CarregaRF();
            _viewCaller.Visibility = ViewStates.Visible;
            Activity.AnimaObjeto(view, Resource.Animation.modal_sliding_down, (o, eventArgs) => {Dismiss();});
        }

        private IList<string> ValidaDados()
        {
            var avisos = new List<string>();

            // Each check re-runs the focus handler with null arguments, so the Error text reflects
            // the current input, and then collects that error.
            txtTipoServico_FocusChange(null, null);
            if (txtTipoServico.Error != null) avisos.Add(txtTipoServico.Error);

            // Only the section for the current type is checked, so a professional error is ignored
            // when the type is Empresa.
            if (TipoArrolado == Rf.enTipoArrolado.Profissional)
            {
                profissional_FocusChange(null, null);
                if (txtNumeroCarteira.Error != null) avisos.Add(txtNumeroCarteira.Error);
            }

            if (TipoArrolado == Rf.enTipoArrolado.Empresa || TipoArrolado == Rf.enTipoArrolado.EmpresaComVisto)
            {
                txtRegistroEmp_FocusChange(null, null);
                if (txtRegistroEmp.Error != null) avisos.Add(txtRegistroEmp.Error);
            }

            if (TipoArrolado == Rf.enTipoArrolado.Leigo)
            {
                txtNomeLeigo_FocusChange(null, null);
                if (txtNomeLeigo.Error != null) avisos.Add(txtNomeLeigo.Error);
            }

            // An empty dimension is allowed. Any other text must be numeric.
            if (txtDimensoes.Text != "" && !txtDimensoes.Text.IsNumeric())
                avisos.Add("Campo 'Dimensões' deve ser numérico");

            // Each date is checked by Uteis.ValidaData, which may add the given message to the
            // list.
            Uteis.ValidaData(txtNFData, "Data NF inválida", avisos);
            Uteis.ValidaData(txtContratoDataInicio, "Data de início do contrato inválida", avisos);
            Uteis.ValidaData(txtContratoDataFim, "Data de vigência do contrato inválida", avisos);
            Uteis.ValidaData(txtOutrosDoctosDataInicio, "Data de início Outros documentos inválida", avisos);
            Uteis.ValidaData(txtOutrosDoctosDataFim, "Data de vigência Outros documentos  inválida", avisos);
            return avisos;
        }

        private void Salvar(View view)
        {
            DocumentoTablet doc = new DocumentoTablet();

            // If any check fails, the keyboard is hidden, the messages are shown and nothing is
            // written.
            var avisos = ValidaDados();
            //Validações
            if (avisos.Count > 0)
            {
                Activity.EscondeTeclado();
                Activity.Toaster(avisos);
                return;
            }

            using (var db = new TabFisc.Mobile.Core.Infra.Database())
            {
                var repo = new Repositorio<DocumentoTablet>(db);

                
                if (_idDocumento != null) {
                    // An existing record is loaded first, so fields this method does not set keep
                    // their stored values.
                    doc = repo.Get(_idDocumento.Value);
                }

                doc.IdRF = _idRf;
                doc.TipoArrolado = TipoArrolado.Value;


                // Only the id for the current type is written. When the type changes, the id
                // stored for another type stays on the record.
                if(doc.TipoArrolado == Rf.enTipoArrolado.Profissional)
                {
                    doc.Profissional = CodigoProfissional;
                }

                if(doc.TipoArrolado == Rf.enTipoArrolado.Empresa || doc.TipoArrolado == Rf.enTipoArrolado.EmpresaComVisto)
                {
                    doc.Empresa = CodigoEmpresa;
                }

                if(TipoArrolado == Rf.enTipoArrolado.Leigo)
                {
                    doc.NomeLeigo = txtNomeLeigo.Text;
                }

                // The chamber id comes from the selected Bindable, or null when no chamber is
                // selected.
                doc.Camara = ddlCamara.BindableIdOrNull();

                doc.ProjetoNaObra = chkProjetoNaObra.Checked;
                doc.PlacaNaObra = chkPlacaNaObra.Checked;

                //DADOS DE ART (Sendo armazenados automaticamente)
                doc.TipoDeServicoART = txtTipoServico.Text.ToInt();
                doc.NumeroART = txtNumART.Text;
                doc.SequenciaART = SequenciaART;
                doc.DataPagtoART = DataPagtoART;
                doc.AreaART = AreaART;

                doc.TipoResponsabilidade =
                        optAutor.Checked ? DocumentoTablet.enTipoResponsabilidade.Autor : DocumentoTablet.enTipoResponsabilidade.Executor;
                // The dimension is converted with TextDecimalBR, so a comma decimal such as 12,5
                // is read as 12.5.
                doc.AreaConstatada = txtDimensoes.Text.IsNumeric()
                    ? txtDimensoes.TextDecimalBR().ToDecimal()
                    : (decimal?) null;
                // Observations are stored in upper case.
                doc.Observacoes = txtObsDoc.Text.ToUpper();
                doc.NumeroNotaFiscal = txtNF.Text;
                doc.NumeroContrato = txtContrato.Text;
                doc.OutrosDocumentos = txtOutrosDoctos.Text;
                // Date text that does not parse becomes null instead of raising an error.
                doc.DataNotaFiscal = txtNFData.Text.IsDate() ? txtNFData.Text.ToDateTime() : (DateTime?) null;
                doc.DataInicioContrato = txtContratoDataInicio.Text.IsDate()
                    ? txtContratoDataInicio.Text.ToDateTime()
                    : (DateTime?) null;
                doc.DataFimContrato = txtContratoDataFim.Text.IsDate()
                    ? txtContratoDataFim.Text.ToDateTime()
                    : (DateTime?) null;
                doc.DataInicioOutrosDocumentos = txtOutrosDoctosDataInicio.Text.IsDate()
                    ? txtOutrosDoctosDataInicio.Text.ToDateTime()
                    : (DateTime?) null;
                doc.DataFimOutrosDocumentos = txtOutrosDoctosDataFim.Text.IsDate()
                    ? txtOutrosDoctosDataFim.Text.ToDateTime()
                    : (DateTime?) null;

                //CrudOperation
                db.RunInTransaction(() =>
                {
                    // Id 0 marks a record not yet inserted. It gets the next Sequencia for this RF
                    // from SQL_NOVA_SEQ, and the query and insert run in the same transaction.
                    if (doc.Id == 0)
                    {
                        //GERANDO A NOVA SEQUENCIA
                        doc.Sequencia = db.ExecuteScalar<int>(DocumentoTablet.SQL_NOVA_SEQ, _idRf);
                        db.Insert(doc);
                    }
                    else
                    {
                        db.Update(doc);
                    }
                });

                // Closing follows the save, so the parent reloads with the stored record.
                Fechar(view);
            }
        }

        private string DescricaoTipoArrolado(int tipoArrolado)
        {
            // Codes 2 and 4 both read "Empresa". These are the Empresa and EmpresaComVisto
            // values that share the company table elsewhere in this class. Any other code gives an
            // empty label.
            if(tipoArrolado == 1) return "Profissional";
            if(tipoArrolado == 2 || tipoArrolado == 4) return "Empresa";
            if (tipoArrolado == 3) return "PF/PJ Sem Registro";
            return "";
        }

        private void AlteraTipoArrolado()
        {
            // Runs only once the fragment is attached and a type is set. Code 1 reads entry 0 of
            // the RfTipoArrolado array, so code 3 reads entry 2.
            if (Activity != null && _tipoArrolado != null)
            {
                    Activity.RunOnUiThread(() =>
                    {
                        string[] strTiposArrolado = Resources.GetStringArray(Resource.Array.RfTipoArrolado);
                        lblTipoArrolado.Text = strTiposArrolado[(int)(_tipoArrolado-1)];
                    });
            }
        }


    }
}
