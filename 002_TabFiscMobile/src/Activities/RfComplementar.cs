/*
 * Edits the complementary grain-storage section of one RfTablet record. OnCreate reads the process
 * number, BindControls finds the views and attaches their handlers, and CarregaRF copies the
 * stored values into them. Seven sections (Secagem, Beneficiamento, Classificacao, Organico, PPCI,
 * PPRA, SPDA) each pair an ART number field, a professional card field and a hidden name label.
 * Long-clicks open searches, focus changes resolve a typed card or ART number to a professional
 * through the local database, and preencheART can attach the ART to the report as an
 * IrregularidadeTablet row. Search results return through OnActivityResult, keyed by
 * enTipoDeConsulta, and valida writes every field back to the row and closes the screen.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using TabFisc.Mobile.Core.Repositories;
using Android.Widget;
using TabFisc.Mobile.Core.Domain;
using TELMETRO.Mobile.Core.Extensions;
using Android.Content;
using TabFisc.Mobile.Services;
using TabFisc.Mobile.Util;
using Newtonsoft.Json;
using System.Linq;
using TabFisc.Mobile.Core.Infra;
using System.Linq.Expressions;
using TELMETRO.Mobile.Core.Android.Extensions;

namespace TabFisc.Mobile.Activities
{
    /// <summary>
    /// Every method opens its own Database and re-reads the RfTablet for this.RfID instead of
    /// keeping the row in a field, so each step works against the stored copy as the previous step
    /// left it.
    /// </summary>
    [Activity(Theme = "@style/Theme.PadraoOBTELIO", ScreenOrientation = ScreenOrientation.Portrait)]


    public class RfComplementar : OBTELIOBarActivity
    {

        /// <summary>
        /// Process number of the RfTablet, converted to int in OnCreate. Every ART long-click sends
        /// it to ARTPesquisa as the "rf_id" extra, so it must be set before any of those handlers
        /// can run.
        /// </summary>
        private int idRFManda;

        // Controles 
        private EditText txtProdutosArmazenados;
        private EditText txtCapacidadeSilo;
        private EditText txtCapacidadeArmazem;

        /// <summary>
        /// Secagem section: Sim/Não options, ART number, professional card field, and a name label
        /// shown only once the card resolves to a professional. The Beneficiamento, Classificacao
        /// and Organico groups below have the same shape.
        /// </summary>
        private RadioButton optNaoSecagem;
        private RadioButton optSimSecagem;
        private EditText txtARTSecagem;
        private TextView txtARTSecagemStatus;
        private EditText txtResponsavelSecagem;
        private TextView txtResponsavelNomeSecagem;

        private RadioButton optNaoBeneficiamento;
        private RadioButton optSimBeneficiamento;
        private EditText txtARTBeneficiamento;
        private TextView txtArtBeneficiamentoStatus;
        private EditText txtResponsavelBeneficiamento;
        private TextView txtResponsavelNomeBeneficiamento;

        private RadioButton optNaoClassificacao;
        private RadioButton optSimClassificacao;
        private EditText txtARTClassificacao;
        private TextView txtArtClassificacaoStatus;
        private EditText txtResponsavelClassificacao;
        private TextView txtResponsavelNomeClassificacao;

        private RadioButton optNaoOrganico;
        private RadioButton optSimOrganico;
        private EditText txtARTOrganico;
        private TextView txtArtOrganicoStatus;
        private EditText txtResponsavelOrganico;
        private TextView txtResponsavelNomeOrganico;

        /// <summary>
        /// Free-text fields with no lookup or handlers. CarregaRF only loads them and valida only
        /// saves them.
        /// </summary>
        private EditText txtCaldeira;
        private EditText txtBalanca;
        private EditText txtTransformador;
        private EditText txtDesratizacao;
        private EditText txtAmbiental;
        private EditText txtAgrotoxicos;
        private EditText txtNotaFiscal;
        private EditText txtAviacao;


        /// <summary>
        /// PPCI, PPRA and SPDA have ART, card and name controls like the sections above but no
        /// Sim/Não options, so valida derives no checked state for them.
        /// </summary>
        private EditText txtResponsavelPPCI;
        private TextView txtResponsavelNomePPCI;
        private EditText txtARTPPCI;
        private TextView txtArtPPCIStatus;
        private EditText txtResponsavelPPRA;
        private TextView txtResponsavelNomePPRA;
        private EditText txtARTPPRA;
        private TextView txtArtPPRAStatus;
        private EditText txtResponsavelSPDA;
        private TextView txtResponsavelNomeSPDA;
        private EditText txtARTSPDA;
        private TextView txtArtSPDAStatus;

        protected override void OnCreate(Bundle bundle)
        {
            // The process number is read before base.OnCreate and before any view exists, because
            // it depends only on this.RfID and the database.
            using (var db = new Database())
            {
                var repositorio = new Repositorio<RfTablet>(db);
                RfTablet rfbn = repositorio.Get(this.RfID);
                idRFManda = Convert.ToInt32(rfbn.NumeroProcesso);                
            }
                    
            base.OnCreate(bundle);
            // The layout must be inflated before BindControls, since FindViewById can only return
            // controls that belong to the content view.
            SetContentView(Resource.Layout.rfcomplementar_graos);


            // Criar a referência do layout e setar para cada componente da tela
            BindControls();
            // BindObjects needs LegacyBar, which BindControls assigns, and CarregaRF needs every
            // control bound, so these three calls must keep this order.
            BindObjects();

            CarregaRF();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            int id;

            base.OnActivityResult(requestCode, resultCode, data);
            // The request code is read as the enTipoDeConsulta that the card long-clicks pass to
            // Uteis.AbrePesquisaPadrao, so it tells which section the chosen professional belongs
            // to.
            enTipoDeConsulta consultaTipo = (enTipoDeConsulta)requestCode;
            // A cancelled search leaves every field as it was, and returning here means data is
            // never read for a cancelled result.
            if (resultCode == Result.Canceled)
            {
                return;
            }
            // The search hands back the chosen professional's id under "id"; 0 is used when the
            // extra is absent.
            id = data.GetIntExtra("id", 0);

            using (var db = new Database())
            {
                // Looks up the professional by id only to get its card number (Carteira), which
                // becomes the section's card text.
                Profissional prof = db.Table<Profissional>().Where(x => x.Id == id).First();
                // Each branch copies the card into its section and calls preencheProf with no
                // focus event to show the name. The enum values differ, so at most one branch
                // runs, and a code that matches none changes nothing on screen.
                if (consultaTipo == enTipoDeConsulta.ProfSecagem)
                {
                    txtResponsavelSecagem.Text = prof.Carteira;
                    preencheProf(txtResponsavelSecagem, txtResponsavelNomeSecagem, null);
                }
                if (consultaTipo == enTipoDeConsulta.ProfBeneficiamento)
                {
                    txtResponsavelBeneficiamento.Text = prof.Carteira;
                    preencheProf(txtResponsavelBeneficiamento, txtResponsavelNomeBeneficiamento, null);
                }
                if (consultaTipo == enTipoDeConsulta.ProfClassificacao)
                {
                    txtResponsavelClassificacao.Text = prof.Carteira;
                    preencheProf(txtResponsavelClassificacao, txtResponsavelNomeClassificacao, null);
                }

                if (consultaTipo == enTipoDeConsulta.ProfOrganico)
                {
                    txtResponsavelOrganico.Text = prof.Carteira;
                    preencheProf(txtResponsavelOrganico, txtResponsavelNomeOrganico, null);
                }             
                if (consultaTipo == enTipoDeConsulta.ProfPPCI)
                {
                    txtResponsavelPPCI.Text = prof.Carteira;
                    preencheProf(txtResponsavelPPCI, txtResponsavelNomePPCI, null);
                }
                if (consultaTipo == enTipoDeConsulta.ProfPPRA)
                {
                    txtResponsavelPPRA.Text = prof.Carteira;
                    preencheProf(txtResponsavelPPRA, txtResponsavelNomePPRA, null);
                }
                if (consultaTipo == enTipoDeConsulta.ProfSPDA)
                {
                    txtResponsavelSPDA.Text = prof.Carteira;
                    preencheProf(txtResponsavelSPDA, txtResponsavelNomeSPDA, null);
                }
            }
        }

        private void BindControls() {
        
            // LegacyBar belongs to the base activity; BindObjects adds the done action to it, so
            // it is bound here first.
            LegacyBar = FindViewById<LegacyBar.Library.Bar.LegacyBar>(Resource.Id.legacyBar);
           
            // Complementares
            txtProdutosArmazenados = FindViewById<EditText>(Resource.Id.txtProdutosArmazenados);
            txtCapacidadeSilo = FindViewById<EditText>(Resource.Id.txtCapacidadeSilo);
            txtCapacidadeArmazem = FindViewById<EditText>(Resource.Id.txtCapacidadeArmazem);

            txtARTSecagemStatus = FindViewById<TextView>(Resource.Id.txtARTSecagemStatus);
            optNaoSecagem = FindViewById<RadioButton>(Resource.Id.optNaoSecagem);
            optSimSecagem = FindViewById<RadioButton>(Resource.Id.optSimSecagem);

            optNaoBeneficiamento = FindViewById<RadioButton>(Resource.Id.optNaoBeneficiamento);
            optSimBeneficiamento = FindViewById<RadioButton>(Resource.Id.optSimBeneficiamento);

            optNaoClassificacao = FindViewById<RadioButton>(Resource.Id.optNaoClassificacao);
            optSimClassificacao = FindViewById<RadioButton>(Resource.Id.optSimClassificacao);

            optNaoOrganico = FindViewById<RadioButton>(Resource.Id.optNaoOrganico);
            optSimOrganico = FindViewById<RadioButton>(Resource.Id.optSimOrganico);

            // ART
            txtARTSecagem = FindViewById<EditText>(Resource.Id.txtARTSecagem);
            txtResponsavelSecagem = FindViewById<EditText>(Resource.Id.txtResponsavelSecagem);
            txtResponsavelNomeSecagem = FindViewById<TextView>(Resource.Id.txtResponsavelNomeSecagem);

            txtARTBeneficiamento = FindViewById<EditText>(Resource.Id.txtARTBeneficiamento);
            txtResponsavelBeneficiamento = FindViewById<EditText>(Resource.Id.txtResponsavelBeneficiamento);
            txtResponsavelNomeBeneficiamento = FindViewById<TextView>(Resource.Id.txtResponsavelNomeBeneficiamento);

            txtARTClassificacao = FindViewById<EditText>(Resource.Id.txtARTClassificacao);
            txtResponsavelClassificacao = FindViewById<EditText>(Resource.Id.txtResponsavelClassificacao);
            txtResponsavelNomeClassificacao = FindViewById<TextView>(Resource.Id.txtResponsavelNomeClassificacao);

            txtARTOrganico = FindViewById<EditText>(Resource.Id.txtARTOrganico);
            txtResponsavelOrganico = FindViewById<EditText>(Resource.Id.txtResponsavelOrganico);
            txtResponsavelNomeOrganico = FindViewById<TextView>(Resource.Id.txtResponsavelNomeOrganico);

            // Prevenção e segurança
            txtCaldeira = FindViewById<EditText>(Resource.Id.txtCaldeira);
            txtBalanca = FindViewById<EditText>(Resource.Id.txtBalanca);
            txtTransformador = FindViewById<EditText>(Resource.Id.txtTransformador);
            txtDesratizacao = FindViewById<EditText>(Resource.Id.txtDesratizacao);
            txtAmbiental = FindViewById<EditText>(Resource.Id.txtAmbiental);
            txtAgrotoxicos = FindViewById<EditText>(Resource.Id.txtAgrotoxicos);
            txtNotaFiscal = FindViewById<EditText>(Resource.Id.txtNotaFiscal);
            txtAviacao = FindViewById<EditText>(Resource.Id.txtAviacao);

            txtARTPPCI = FindViewById<EditText>(Resource.Id.txtARTPPCI);
            txtResponsavelPPCI = FindViewById<EditText>(Resource.Id.txtResponsavelPPCI);
            txtResponsavelNomePPCI = FindViewById<TextView>(Resource.Id.txtResponsavelNomePPCI);
            txtARTPPRA = FindViewById<EditText>(Resource.Id.txtARTPPRA);
            txtResponsavelPPRA = FindViewById<EditText>(Resource.Id.txtResponsavelPPRA);
            txtResponsavelNomePPRA = FindViewById<TextView>(Resource.Id.txtResponsavelNomePPRA);
            txtARTSPDA = FindViewById<EditText>(Resource.Id.txtARTSPDA);
            txtResponsavelSPDA = FindViewById<EditText>(Resource.Id.txtResponsavelSPDA);
            txtResponsavelNomeSPDA = FindViewById<TextView>(Resource.Id.txtResponsavelNomeSPDA);

            // All seven name labels start hidden. Only preencheProf makes one visible, and only
            // when its card resolves to a professional.
            txtResponsavelNomeSecagem.Visibility = Android.Views.ViewStates.Gone;
            txtResponsavelNomeBeneficiamento.Visibility = Android.Views.ViewStates.Gone;
            txtResponsavelNomeClassificacao.Visibility = Android.Views.ViewStates.Gone;
            txtResponsavelNomeOrganico.Visibility = Android.Views.ViewStates.Gone;
            txtResponsavelNomePPCI.Visibility = Android.Views.ViewStates.Gone;
            txtResponsavelNomePPRA.Visibility = Android.Views.ViewStates.Gone;
            txtResponsavelNomeSPDA.Visibility = Android.Views.ViewStates.Gone;

            //LongClick Responsável
            txtResponsavelSecagem.LongClick += delegate
            {
                // Opens the professional search with this section's enTipoDeConsulta as the
                // request code; OnActivityResult routes the returned id by that code.
                Uteis.AbrePesquisaPadrao(this, enTipoDeConsulta.ProfSecagem);
            };
           
            txtARTSecagem.LongClick += delegate
            {
                // alteraPesquisaART first saves the whole screen through valida, which also
                // finishes this activity, and then stores "Secagem" as the row's retornaTipoART.
                // The other ART long-clicks follow the same flow with their own section names.
                alteraPesquisaART("Secagem");
                Intent intent = new Intent(this, typeof(ARTPesquisa));

                // Sends the process number from OnCreate, not this.RfID, under "rf_id".
                intent.PutExtra("rf_id", idRFManda);
                this.AbreActivityParaEsquerda<ARTPesquisa>(intent);
            };
           
            txtResponsavelBeneficiamento.LongClick += delegate
            {
                Uteis.AbrePesquisaPadrao(this, enTipoDeConsulta.ProfBeneficiamento);
            };
            txtARTBeneficiamento.LongClick += delegate
            {
                // Same save-then-open flow as the Secagem ART long-click, tagged "Beneficiamento".
                alteraPesquisaART("Beneficiamento");
                Intent intent = new Intent(this, typeof(ARTPesquisa));

                intent.PutExtra("rf_id", idRFManda);
                this.AbreActivityParaEsquerda<ARTPesquisa>(intent);
            };
            
            txtResponsavelClassificacao.LongClick += delegate
            {
                Uteis.AbrePesquisaPadrao(this, enTipoDeConsulta.ProfClassificacao);
            };
            
            txtARTClassificacao.LongClick += delegate
            {
                alteraPesquisaART("Classificacao");
                Intent intent = new Intent(this, typeof(ARTPesquisa));

                intent.PutExtra("rf_id", idRFManda);
                this.AbreActivityParaEsquerda<ARTPesquisa>(intent);
            };
            
            txtResponsavelOrganico.LongClick += delegate
            {
                Uteis.AbrePesquisaPadrao(this, enTipoDeConsulta.ProfOrganico);
            };
            
            txtARTOrganico.LongClick += delegate
            {
                alteraPesquisaART("Organico");
                Intent intent = new Intent(this, typeof(ARTPesquisa));

                intent.PutExtra("rf_id", idRFManda);
                this.AbreActivityParaEsquerda<ARTPesquisa>(intent);
            };
            
            txtResponsavelPPCI.LongClick += delegate
            {
                Uteis.AbrePesquisaPadrao(this, enTipoDeConsulta.ProfPPCI);
            };
            
            txtARTPPCI.LongClick += delegate
            {
                // Same flow again; the tag stored is the section name exactly as written here, for
                // example "PPCI".
                alteraPesquisaART("PPCI");
                Intent intent = new Intent(this, typeof(ARTPesquisa));

                intent.PutExtra("rf_id", idRFManda);
                this.AbreActivityParaEsquerda<ARTPesquisa>(intent);
            };
          
            txtResponsavelPPRA.LongClick += delegate
            {
                Uteis.AbrePesquisaPadrao(this, enTipoDeConsulta.ProfPPRA);
            };
            txtARTPPRA.LongClick += delegate
            {
                alteraPesquisaART("PPRA");
                Intent intent = new Intent(this, typeof(ARTPesquisa));

                intent.PutExtra("rf_id", idRFManda);
                this.AbreActivityParaEsquerda<ARTPesquisa>(intent);
            };
           
            txtResponsavelSPDA.LongClick += delegate
            {
                Uteis.AbrePesquisaPadrao(this, enTipoDeConsulta.ProfSPDA);
            };
            txtARTSPDA.LongClick += delegate
            {
                alteraPesquisaART("SPDA");
                Intent intent = new Intent(this, typeof(ARTPesquisa));

                intent.PutExtra("rf_id", idRFManda);
                this.AbreActivityParaEsquerda<ARTPesquisa>(intent);
            };
        
            //Focus lost Responsável Quando sai do campo 

            txtResponsavelSecagem.FocusChange += (s, e) =>
            {
                // FocusChange fires both when the field gains focus and when it loses it. An
                // emptied card clears and hides the name label. Otherwise the professional is
                // searched, unless this section's ART field reports focus, in which case the
                // search is skipped.
                if (txtResponsavelSecagem.Text == "")
                {
                    txtResponsavelNomeSecagem.Text = "";
                    txtResponsavelNomeSecagem.Visibility = Android.Views.ViewStates.Gone;
                }
                else
                if (!txtARTSecagem.IsFocused)
                {
                    preencheProf(txtResponsavelSecagem, txtResponsavelNomeSecagem, e);
                }

            };
            txtARTSecagem.FocusChange += (s, e) =>
            {
                // Acts only once the ART field is not focused and has text. A blank ART leaves the
                // card and name untouched, so clearing an ART does not clear the professional.
                if (txtARTSecagem.Text != "" && txtARTSecagem.IsFocused == false)
                {
                    preencheART(txtARTSecagem, txtResponsavelSecagem, txtResponsavelNomeSecagem, e);
                    
                }
            };
            txtResponsavelBeneficiamento.FocusChange += (s, e) =>
            {
                // Same rule as the Secagem card handler: empty hides and clears the name,
                // otherwise it searches unless the Beneficiamento ART field has focus.
                if (txtResponsavelBeneficiamento.Text == "")
                {
                    txtResponsavelNomeBeneficiamento.Visibility = Android.Views.ViewStates.Gone;
                    txtResponsavelNomeBeneficiamento.Text = "";
                }
                else if (!txtARTBeneficiamento.IsFocused)
                {
                    preencheProf(txtResponsavelBeneficiamento, txtResponsavelNomeBeneficiamento, e);
                }
           };
            
            txtARTBeneficiamento.FocusChange += (s, e) =>
            {
                // Same rule as the Secagem ART handler, resolving the ART into the Beneficiamento
                // card and name.
                if (txtARTBeneficiamento.Text != "" && txtARTBeneficiamento.IsFocused == false)
                {
                    preencheART(txtARTBeneficiamento, txtResponsavelBeneficiamento, txtResponsavelNomeBeneficiamento, e);
                   
                }
            };
            txtResponsavelClassificacao.FocusChange += (s, e) =>
            {   
                if (txtResponsavelClassificacao.Text == "")
                {
                    txtResponsavelNomeClassificacao.Visibility = Android.Views.ViewStates.Gone;
                    txtResponsavelNomeClassificacao.Text = "";
                }
                else if (!txtARTClassificacao.IsFocused)
                {
                    preencheProf(txtResponsavelClassificacao, txtResponsavelNomeClassificacao, e);
                }
            };
          
            txtARTClassificacao.FocusChange += (s, e) =>
            { 
                if (txtARTClassificacao.Text != "" && txtARTClassificacao.IsFocused == false)
                {
                    preencheART(txtARTClassificacao, txtResponsavelClassificacao, txtResponsavelNomeClassificacao, e);
                   
                }
            };
            txtResponsavelOrganico.FocusChange += (s, e) =>
            {
                if (txtResponsavelOrganico.Text == "")
                {
                    txtResponsavelNomeOrganico.Visibility = Android.Views.ViewStates.Gone;
                    txtResponsavelNomeOrganico.Text = "";
                }
                else 
                    if (txtARTOrganico.IsFocused == false)
                    {
                         preencheProf(txtResponsavelOrganico, txtResponsavelNomeOrganico, e);
                    }
            };
            
            txtARTOrganico.FocusChange += (s, e) =>
            {
                if (txtARTOrganico.Text != "" && txtARTOrganico.IsFocused == false)
                {
                    preencheART(txtARTOrganico, txtResponsavelOrganico, txtResponsavelNomeOrganico, e);
                    
                }
            };

            txtResponsavelPPCI.FocusChange += (s, e) =>
            {
                if (txtResponsavelPPCI.Text == "")
                {
                    txtResponsavelNomePPCI.Visibility = Android.Views.ViewStates.Gone;
                    txtResponsavelNomePPCI.Text = "";
                }
                else if (!txtARTPPCI.IsFocused)
                {
                    preencheProf(txtResponsavelPPCI, txtResponsavelNomePPCI, e);
                }
            };
            txtARTPPCI.FocusChange += (s, e) =>
            {
                if (txtARTPPCI.Text != "" && txtARTPPCI.IsFocused == false)
                {
                    preencheART(txtARTPPCI, txtResponsavelPPCI, txtResponsavelNomePPCI, e);
                }
            };
            txtResponsavelPPRA.FocusChange += (s, e) =>
            {
                if (txtResponsavelPPRA.Text == "")
                {
                    txtResponsavelNomePPRA.Visibility = Android.Views.ViewStates.Gone;
                    txtResponsavelNomePPRA.Text = "";
                }
                else if (!txtARTPPRA.IsFocused)
                {
                    preencheProf(txtResponsavelPPRA, txtResponsavelNomePPRA, e);
                }
            };
            txtARTPPRA.FocusChange += (s, e) =>
            {
                if (txtARTPPRA.Text != "" && txtARTPPRA.IsFocused == false)
                {
                    preencheART(txtARTPPRA, txtResponsavelPPRA, txtResponsavelNomePPRA, e);
                   
                }
            };
            txtResponsavelSPDA.FocusChange += (s, e) =>
            {
                if (txtResponsavelSPDA.Text == "")
                {
                    txtResponsavelNomeSPDA.Visibility = Android.Views.ViewStates.Gone;
                    txtResponsavelNomeSPDA.Text = "";
                }
                else
                if (!txtARTSPDA.IsFocused)
                {
                    preencheProf(txtResponsavelSPDA, txtResponsavelNomeSPDA, e);
                }
            };
            txtARTSPDA.FocusChange += (s, e) =>
            {
                if (txtARTSPDA.Text != "" && txtARTSPDA.IsFocused == false)
                {
                    preencheART(txtARTSPDA, txtResponsavelSPDA, txtResponsavelNomeSPDA, e);
                   
                }
            };
        }


        private void alteraPesquisaART(String retornaTipoART)
        {
            // valida saves every field and resets retornaTipoART to empty, so the section name has
            // to be written after it, not before.
            valida(null);
            using (var db = new Database())
            {
                var repositorio = new Repositorio<RfTablet>(db);
                // Re-reads the row after valida's update. Updating an instance loaded before
                // valida ran would write the older field values back over what valida just saved.
                var rfbn = repositorio.Get(this.RfID);
                rfbn.retornaTipoART = retornaTipoART;                
                // In this second update only retornaTipoART differs from what valida stored.
                db.Update(rfbn);
            }
        }

        private void preencheART(EditText ART, EditText responsavel, TextView responsavelNome, Android.Views.View.FocusChangeEventArgs e)
        {
            using (var db = new Database())
            {
                var repositorio = new Repositorio<RfTablet>(db);
                var rfbn = repositorio.Get(this.RfID);
                // ART attachments in IrregularidadeTablet are keyed by this process number, not by
                // this.RfID.
                var numeroProcesso = rfbn.NumeroProcesso.ToInt();
                var numeroART = ART.Text;

                // buscar o n° do pfissional de carteira e o nome
                var nomeProfArt = db.ExecuteScalar<string>("SELECT PROFISSIONAL FROM Art WHERE NUMERO_ART = ? ", ART.Text);

                if (nomeProfArt != null)
                {
                    // Profissional is matched on the accent-stripped name, so the ART's name must
                    // equal a stored name once accents are removed. No match, or a match with an
                    // empty card, also leaves the fields unchanged.
                    var carteiraProf = db.ExecuteScalar<string>("SELECT Carteira FROM Profissional WHERE Nome = ? ", nomeProfArt.RemoveAcentos());
                    if (carteiraProf != null)
                    {
                        if (carteiraProf == "")
                        {
                            return;
                        }

                        var numeroProf = carteiraProf.ToUpper();
                        var nomeProf = nomeProfArt.RemoveAcentos();
                        // 999 marks the IrregularidadeTablet row as an attached ART; the duplicate
                        // check below filters on the same value.
                        int complemento = 999;
                        // The card is filled in as soon as the ART resolves, even if the user then
                        // declines to attach the ART.
                        responsavel.Text = carteiraProf.ToUpper();

                        // ExecuteScalar<int> yields 0 when no row matches, so 0 means this ART is
                        // not yet attached to this process number. For example, a second blur on
                        // ART 123 with process 4567 finds the row inserted the first time and
                        // takes the toast path.
                        if (db.ExecuteScalar<int>("SELECT id FROM IrregularidadeTablet WHERE TipoDeServicoART = ? AND IdRF = ? AND Complemento = 999 ", numeroART, numeroProcesso) == 0)
                        {
                            this.MensagemDeConfirmacao("ART Encontrada", "Deseja anexar ART " + ART.Text + " ao Relatório?", () =>
                            {
                                // Opens a separate Database for the insert instead of reusing db,
                                // whose using block may already have ended when the confirmation
                                // callback runs.
                                using (var dbAnexo = new Database())
                                {
                                    // The ART number is written to TipoInfracao, TipoDeServicoART
                                    // and Sequencia alike, and the name stored is the
                                    // accent-stripped one.
                                    dbAnexo.Execute("INSERT INTO IrregularidadeTablet (IdRF, TipoInfracao, TipoDeServicoART, Sequencia, Profissional, NomeProfissional, Complemento) values (?, ?, ?, ?, ?, ?, ?)  ;", numeroProcesso, numeroART, numeroART, numeroART, numeroProf, nomeProf, complemento);
                                }
                                
                                // The name label is resolved only after the user confirms.
                                // Declining leaves the card filled but the name unresolved until
                                // the card field's own focus handler searches it.
                                preencheProf(responsavel, responsavelNome, e);
                            });
                        }
                        else
                        {
                            this.Toaster("ART " + numeroART + " já esta anexadas ao Relatório", TipoToaster.Exclamation);
                            // An ART that is already attached still has its professional's name
                            // resolved, so the section ends in the same state as after a confirmed
                            // attach.
                            preencheProf(responsavel, responsavelNome, e);
                        }
                    }
                }                
            }
        }

        private void preencheProf(EditText responsavel, TextView responsavelNome, Android.Views.View.FocusChangeEventArgs e)
        {        
            // Uppercases the card before searching; cards filled from an ART lookup are already
            // uppercase.
            responsavel.Text = responsavel.Text.ToUpper();
            // Uteis.PesquisaProfissional receives the name label and the focus event (null when
            // called from code). A non-null result shows the label; a null one leaves its
            // visibility as it was, which is hidden unless an earlier search showed it.
            if (Uteis.PesquisaProfissional(this, responsavel, responsavelNome, e) != null)
            {
                responsavelNome.Visibility = Android.Views.ViewStates.Visible;
            }            
        }

        private void BindObjects()
        {
           
            // Adiciona os botões no menu superior
            LegacyBar.AddAction(new CustomActionBar(this, Resource.Drawable.done, u => { valida(u); }));
        }

        public void CarregaRF()
        {
            using (var db = new Database())
            {
                var repositorio = new Repositorio<RfTablet>(db);
                RfTablet rfSelecionado = repositorio.Get(this.RfID);

                // The bar title ends with the process number, the same value OnCreate stored as
                // idRFManda.
                this.LegacyBar.Title = "Arm. Produtos Agrícolas - " + rfSelecionado.NumeroProcesso;
                
                //Complementares
                txtProdutosArmazenados.Text =  rfSelecionado.GraosProdutosArmazenados;                
                txtCapacidadeSilo.Text = rfSelecionado.GraosCapacidadeSilo;
                txtCapacidadeArmazem.Text = rfSelecionado.GraosCapacidadeArmazem;

                // Only a stored true checks Sim, and the Não option is not set here. valida
                // recomputes both options from the section's text fields before saving, so this
                // checked state is never what gets stored.
                optSimSecagem.Checked = rfSelecionado.GraostemSecagem == true ? true : false;
                txtARTSecagem.Text = rfSelecionado.GraosARTSecagem;
                txtResponsavelSecagem.Text = rfSelecionado.GraosResponsavelSecagem;
                // The saved name is shown first. preencheProf then searches the card again and
                // makes the label visible only if it resolves.
                txtResponsavelNomeSecagem.Text = rfSelecionado.GraosResponsavelNomeSecagem;
                preencheProf(txtResponsavelSecagem, txtResponsavelNomeSecagem, null);

                optSimBeneficiamento.Checked = rfSelecionado.GraostemBeneficiamento == true ? true : false;
                txtARTBeneficiamento.Text = rfSelecionado.GraosARTBeneficiamento;
                txtResponsavelBeneficiamento.Text = rfSelecionado.GraosResponsavelBeneficiamento;
                txtResponsavelNomeBeneficiamento.Text = rfSelecionado.GraosResponsavelNomeBeneficiamento;
                preencheProf(txtResponsavelBeneficiamento, txtResponsavelNomeBeneficiamento, null);

                optSimClassificacao.Checked = rfSelecionado.GraostemClassificacao == true ? true : false;
                txtARTClassificacao.Text = rfSelecionado.GraosARTClassificacao;
                txtResponsavelClassificacao.Text = rfSelecionado.GraosResponsavelClassificacao;
                txtResponsavelNomeClassificacao.Text = rfSelecionado.GraosResponsavelNomeClassificacao;
                preencheProf(txtResponsavelClassificacao, txtResponsavelNomeClassificacao, null);

                optSimOrganico.Checked = rfSelecionado.GraostemOrganico == true ? true : false;
                txtARTOrganico.Text = rfSelecionado.GraosARTOrganico;
                txtResponsavelOrganico.Text = rfSelecionado.GraosResponsavelOrganico;
                txtResponsavelNomeOrganico.Text = rfSelecionado.GraosResponsavelNomeOrganico;
                preencheProf(txtResponsavelOrganico, txtResponsavelNomeOrganico, null);

                // Safety fields are copied straight from the row with no lookup.
                txtCaldeira.Text = rfSelecionado.GraosCaldeira;
                txtBalanca.Text = rfSelecionado.GraosBalanca;
                txtTransformador.Text = rfSelecionado.GraosTransformador;
                txtDesratizacao.Text = rfSelecionado.GraosDesratizacao;
                txtAmbiental.Text = rfSelecionado.GraosAmbiental;
                txtAgrotoxicos.Text = rfSelecionado.GraosAgrotoxicos;
                txtNotaFiscal.Text = rfSelecionado.GraosNotaFiscal;
                txtAviacao.Text = rfSelecionado.GraosAviacao;

                // PPCI, PPRA and SPDA load like the sections above, except there is no Sim option
                // to restore.
                txtARTPPCI.Text = rfSelecionado.GraosARTPPCI;
                txtResponsavelPPCI.Text = rfSelecionado.GraosResponsavelPPCI;
                txtResponsavelNomePPCI.Text = rfSelecionado.GraosResponsavelNomePPCI;
                preencheProf(txtResponsavelPPCI, txtResponsavelNomePPCI, null);

                txtARTPPRA.Text = rfSelecionado.GraosARTPPRA;
                txtResponsavelPPRA.Text = rfSelecionado.GraosResponsavelPPRA;
                txtResponsavelNomePPRA.Text = rfSelecionado.GraosResponsavelNomePPRA;
                preencheProf(txtResponsavelPPRA, txtResponsavelNomePPRA, null);

                txtARTSPDA.Text = rfSelecionado.GraosARTSPDA;
                txtResponsavelSPDA.Text = rfSelecionado.GraosResponsavelSPDA;
                txtResponsavelNomeSPDA.Text = rfSelecionado.GraosResponsavelNomeSPDA;
                preencheProf(txtResponsavelSPDA, txtResponsavelNomeSPDA, null);
            }
        }

        /// <summary>
        /// Saves every field to the RfTablet row and closes the screen. Besides the done button,
        /// the ART long-clicks also call it.
        /// </summary>
        private void valida(Android.Views.View view)
        {   
            using (var db = new Database())
            {
                var repositorio = new Repositorio<RfTablet>(db);
                // Loads the current row, so that columns this screen does not edit keep their
                // stored values when the whole row is updated.
                RfTablet rf = repositorio.Get(this.RfID);

                // Pesquisa Complementar                 
                if (txtARTSecagem.Text == "" && txtResponsavelSecagem.Text == "" && txtResponsavelNomeSecagem.Text == "")
                {
                    // All three of ART, card and name empty gives Não. Any text gives Sim, for
                    // example a card of "ABC" with no ART and no name. This overrides whatever
                    // option the user ticked.
                    optSimSecagem.Checked = false;
                    optNaoSecagem.Checked = true;
                }
                else
                {
                    optSimSecagem.Checked = true;
                    optNaoSecagem.Checked = false;
                }
                // Same derivation for Beneficiamento, then Classificacao and Organico below.
                if (txtARTBeneficiamento.Text == "" && txtResponsavelBeneficiamento.Text == "" && txtResponsavelNomeBeneficiamento.Text == "")
                {
                    optSimBeneficiamento.Checked = false;
                    optNaoBeneficiamento.Checked = true;
                }
                else
                {
                    optSimBeneficiamento.Checked = true;
                    optNaoBeneficiamento.Checked = false;
                }
                if (txtARTClassificacao.Text == "" && txtResponsavelClassificacao.Text == "" && txtResponsavelNomeClassificacao.Text == "")
                {
                    optSimClassificacao.Checked = false;
                    optNaoClassificacao.Checked = true;
                }
                else
                {
                    optSimClassificacao.Checked = true;
                    optNaoClassificacao.Checked = false;
                }
                if (txtARTOrganico.Text == "" && txtResponsavelOrganico.Text == "" && txtResponsavelNomeOrganico.Text == "")
                {
                    optSimOrganico.Checked = false;
                    optNaoOrganico.Checked = true;
                }
                else
                {
                    optSimOrganico.Checked = true;
                    optNaoOrganico.Checked = false;
                }

                //Complementar
                rf.GraosProdutosArmazenados = txtProdutosArmazenados.Text;
                rf.GraosCapacidadeSilo = txtCapacidadeSilo.Text;
                rf.GraosCapacidadeArmazem = txtCapacidadeArmazem.Text;

                rf.GraosARTSecagem = txtARTSecagem.Text;
                // The flag saved is the one just derived, so the stored Sim value always matches
                // whether the section's text fields were filled.
                rf.GraostemSecagem = optSimSecagem.Checked;
                rf.GraosResponsavelSecagem = txtResponsavelSecagem.Text;
                // The name comes from the label's text, filled by CarregaRF or by the professional
                // search. It is saved whether or not the label is visible.
                rf.GraosResponsavelNomeSecagem = txtResponsavelNomeSecagem.Text;

                rf.GraosARTBeneficiamento = txtARTBeneficiamento.Text;
                rf.GraostemBeneficiamento = optSimBeneficiamento.Checked;
                rf.GraosResponsavelBeneficiamento = txtResponsavelBeneficiamento.Text;
                rf.GraosResponsavelNomeBeneficiamento = txtResponsavelNomeBeneficiamento.Text;

                rf.GraosARTClassificacao = txtARTClassificacao.Text;
                rf.GraostemClassificacao = optSimClassificacao.Checked;
                rf.GraosResponsavelClassificacao = txtResponsavelClassificacao.Text;
                rf.GraosResponsavelNomeClassificacao = txtResponsavelNomeClassificacao.Text;

                rf.GraosARTOrganico = txtARTOrganico.Text;
                rf.GraostemOrganico = optSimOrganico.Checked;
                rf.GraosResponsavelOrganico = txtResponsavelOrganico.Text;
                rf.GraosResponsavelNomeOrganico = txtResponsavelNomeOrganico.Text;

                rf.GraosCaldeira = txtCaldeira.Text;
                rf.GraosBalanca = txtBalanca.Text;
                rf.GraosTransformador = txtTransformador.Text;
                rf.GraosDesratizacao = txtDesratizacao.Text;
                rf.GraosAmbiental = txtAmbiental.Text;
                rf.GraosAgrotoxicos = txtAgrotoxicos.Text;
                rf.GraosNotaFiscal = txtNotaFiscal.Text;
                rf.GraosAviacao = txtAviacao.Text;

                // PPCI, PPRA and SPDA save ART, card and name only, with no derived flag.
                rf.GraosARTPPCI = txtARTPPCI.Text;
                rf.GraosResponsavelPPCI = txtResponsavelPPCI.Text;
                rf.GraosResponsavelNomePPCI = txtResponsavelNomePPCI.Text;

                rf.GraosARTPPRA = txtARTPPRA.Text;
                rf.GraosResponsavelPPRA = txtResponsavelPPRA.Text;
                rf.GraosResponsavelNomePPRA = txtResponsavelNomePPRA.Text;

                rf.GraosARTSPDA = txtARTSPDA.Text;
                rf.GraosResponsavelSPDA = txtResponsavelSPDA.Text;
                rf.GraosResponsavelNomeSPDA = txtResponsavelNomeSPDA.Text;

                // Clears the pending ART section on every save; alteraPesquisaART sets it again
                // after calling valida.
                rf.retornaTipoART = "";
                                                               
                // The single update runs inside a transaction on the same connection the row was
                // read from.
                db.RunInTransaction(() =>
                {
                    db.Update(rf);
                });

                Intent intent = new Intent(this, typeof(RF));
                intent.PutExtra("rf_id", this.RfID);                
                // Finishing here means an ART long-click, which calls valida through
                // alteraPesquisaART, closes this screen before it opens ARTPesquisa.
                this.Finish();
            }            
        }

        private void CriaOpcoesMenu()
        {

        }

    }

}
