/*
 * Looks up a postal code (CEP) through a consulta service and, on confirmation, saves the returned
 * address as a Cep row in the local database. OnCreateView inflates the layout and wires the
 * buttons. BindObjects then prefills the code given to the constructor and keeps Importar
 * disabled. Pesquisar checks the input and connectivity, calls the service off the UI thread and
 * copies the first result into the single _cepSelecionado instance. Importar persists that
 * instance, runs the caller's completion action and closes the dialog through the same animated
 * path as Cancelar.
 */
namespace TabFisc.Mobile.Fragments
{
    using System;
    using Android.OS;
    using Android.Views;
    using Android.Widget;
    using TabFisc.Mobile.Core.Domain;
    using Android.Support.V4.App;
    using TELMETRO.Mobile.Core.Android.Util;
    using TabFisc.Mobile.TabFiscSyncWSConsultaCEP;
    using Newtonsoft.Json;
    using TabFisc.Mobile.Core.Infra;
    using TabFisc.Mobile.Core.Repositories;
    using TELMETRO.Mobile.Core.Extensions;
    using TELMETRO.Mobile.Core.Android.Extensions;
    using Android.Views.Animations;

    public class ImportaCEP : DialogFragment
    {
        private View _view;
        private readonly View _viewCaller;
        private readonly RfBase _fragmentRFBase;
        private readonly string _cepPreenchido; 
        private readonly Action  _acaoAoFinalizar; 

    
        private EditText txtCep;
        private TextView lblEndereco;
        private Button cmdPesquisar;
        private Button cmdImportar;
        private Button cmdCancelar;
        /// <summary>
        /// Created once in the constructor and overwritten field by field on every successful
        /// search; its Id stays 0 until the first one, which is what cmdImportar_Click checks.
        /// </summary>
        private readonly Cep _cepSelecionado;

        /// <summary>
        /// Service proxy that the worker thread in cmdPesquisar_Click calls with Execute.
        /// </summary>
        public TabFisc.Mobile.TabFiscSyncWSConsultaCEP.ConsultaCep wsConsultaCEP = new TabFisc.Mobile.TabFiscSyncWSConsultaCEP.ConsultaCep();

        public ImportaCEP(RfBase fragmentRFBase, View viewCaller, string cepPreenchido, Action acaoAoFinalizar)
		{
            this._cepPreenchido = cepPreenchido;
            this._cepSelecionado = new Cep();
			this._fragmentRFBase = fragmentRFBase;
            this._viewCaller = viewCaller;
            this._acaoAoFinalizar = acaoAoFinalizar;
			
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			_view = inflater.Inflate(Resource.Layout.consulta_cep, container, true);
			BindControls(_view);
            BindObjects();

			return _view;
		}

		public override void OnResume()
		{
            View llDialog = _view.FindViewById<LinearLayout>(Resource.Id.llDialog);
            // The zoom-in is set on the inner llDialog layout, and the window is resized to wrap
            // its content on every resume.
            llDialog.Animation = AnimationUtils.LoadAnimation(Activity, Resource.Animation.zoom_in_activity);
			Dialog.Window.SetLayout(WindowManagerLayoutParams.WrapContent, WindowManagerLayoutParams.WrapContent);
			base.OnResume();
		}

		private void BindControls(View view)
		{
			cmdPesquisar = view.FindViewById<Button>(Resource.Id.cmdPesquisar);
			cmdImportar = view.FindViewById<Button>(Resource.Id.cmdImportar);
			cmdCancelar = view.FindViewById<Button>(Resource.Id.cmdCancelar);

            txtCep = view.FindViewById<EditText>(Resource.Id.txtCep);
            lblEndereco = view.FindViewById<TextView>(Resource.Id.lblEndereco);

            //Início dos eventos e binds da caixa de diálogo
            cmdImportar.Click += cmdImportar_Click;
            cmdCancelar.Click += cmdCancelar_Click;
            cmdPesquisar.Click += cmdPesquisar_Click;
     
			//Fim dos eventos e binds da caixa de diálogo
		}

        private void BindObjects()
        {
            txtCep.Text = _cepPreenchido;
            txtCep.RequestFocus();
            // Importar stays disabled until a search returns a valid result, so a Cep cannot be
            // saved from a code that was never looked up.
            cmdImportar.Enabled = false;
            lblEndereco.Text = string.Format("Endereço: {0}\nBairro: {1}\nCidade: {2}", "", "", "");
        }


        private void cmdPesquisar_Click(object sender, EventArgs e)
        {
            // Non-numeric text is rejected before any network or database work; text that passes
            // is turned into the request code with ToInt.
            if (!UtilText.IsNumeric(txtCep.Text))
            {
                Activity.MensagemDeInformacao("Atenção", "Cep inválido");
                return;
            }
            try
            {
                if (!NetworkUtil.ConexaoDeDadosAtiva(Activity))
                {
                    lblEndereco.Text = "Não foi possível recuperar o CEP. Sem conexão de dados ativa";
                    return;
                }

                // The service call runs on a worker thread behind a progress dialog, so the UI does
                // not freeze waiting for the SOAP response; what it shows goes back to the UI thread.
                var activity = Activity;
                Activity.RunOnUiThread(() => {
                    using (var db = new Database())
                    {
                        // The Fiscal row for AppControl.Fiscal.Value supplies the password the
                        // service request needs; it is read here, while the database is still
                        // open.
                        var fiscal = new Repositorio<Fiscal>(db).Get(AppControl.Fiscal.Value);

                        var prgDlg = Android.App.ProgressDialog.Show(activity, "Aguarde", "Buscando CEP...", true);
                        System.Threading.ThreadPool.QueueUserWorkItem(o => {
                            try
                            {
                                var oSdtConsultaCEP = new Sdt_ConsultaCep_Entrada { Fisc = AppControl.Fiscal.Value, Pwd = fiscal.Senha_fiscal, CodigoCep = txtCep.Text.ToInt() };

                                var retornoCEP = this.wsConsultaCEP.Execute(oSdtConsultaCEP);

                                activity.RunOnUiThread(() => {
                                    prgDlg.Dismiss();
                                    // Only the first element is used, and only when its Valido is
                                    // non-zero; a null array and a Valido of 0 both count as not
                                    // found.
                                    if ((retornoCEP != null) && (retornoCEP[0].Valido != 0))
                                    {
                                        _cepSelecionado.Id = retornoCEP[0].Id;
                                        _cepSelecionado.NomeLogradouro = retornoCEP[0].Logradouro;
                                        _cepSelecionado.Bairro = retornoCEP[0].Bairro;
                                        // City and state are joined with " - " for storage, while
                                        // the label below uses "-". For example, Cidade São Paulo
                                        // and Uf SP are stored as "São Paulo - SP" and shown as
                                        // "São Paulo-SP".
                                        _cepSelecionado.Cidade = retornoCEP[0].Cidade + " - " + retornoCEP[0].Uf;
                                        _cepSelecionado.Uf = retornoCEP[0].Uf;
                                        _cepSelecionado.IdCidade = (int)retornoCEP[0].IdCidade;

                                        cmdImportar.Enabled = true;
                                        lblEndereco.Text = string.Format("Endereço: {0}\nBairro: {1}\nCidade: {2}-{3}",
                                                                        retornoCEP[0].Logradouro, retornoCEP[0].Bairro, retornoCEP[0].Cidade, retornoCEP[0].Uf);
                                    }
                                    else
                                    {
                                        lblEndereco.Text = "\nCEP não encontrado\n";
                                        // _cepSelecionado is not cleared, so disabling Importar
                                        // here keeps the fields of an earlier successful search
                                        // from being saved.
                                        cmdImportar.Enabled = false;
                                    }
                                });
                            }
                            catch (System.Web.Services.Protocols.SoapException ex1)
                            {
                                // SOAP faults show Actor when it is set and Message otherwise, and
                                // are also logged; other errors in the worker are only shown on
                                // the label.
                                activity.RunOnUiThread(() => { prgDlg.Dismiss(); lblEndereco.Text = "\nErro ao recuperar CEP:" + ((ex1.Actor == null) ? ex1.Message : ex1.Actor); });
                                ex1.GerarLog("art_sync", ex1.Message);
                            }
                            catch (Exception ex2)
                            {
                                activity.RunOnUiThread(() => { prgDlg.Dismiss(); lblEndereco.Text = "\nErro ao recuperar CEP:" + ex2.Message; });
                            }
                        });
                    }
                });
            }
            catch (Exception ex)
            {
                // Covers the connectivity check and the setup steps; exceptions inside the worker
                // are handled by its own catch blocks instead.
                lblEndereco.Text = "\nErro ao recuperar CEP:" + ex.Message;
            }
        }
			

		private void cmdCancelar_Click(object sender, EventArgs e)
		{
            _view.Visibility = ViewStates.Gone;
            // Dismiss is passed as the completion callback of the zoom-out, so the dialog is
            // closed from that callback rather than immediately.
            Activity.AnimaObjeto(_view, Resource.Animation.zoom_out_activity, (a, b) => Dismiss());

            //Necessário, pois o dialog volta a visibibilidade VISIBLE antes do fade.
            _view.Visibility = ViewStates.Invisible;
		}

		private void cmdImportar_Click(object sender, EventArgs e)
		{
            // Id remains 0 until a search succeeds, so this guard stops an import when nothing has
            // been looked up.
            if (_cepSelecionado.Id == 0)
            {
                Activity.MensagemDeInformacao("Atenção", "Ainda não foi informado nenhum CEP");
                return;
            }

            using(var db = new Database())
            {
                db.RunInTransaction(() =>
                {
                    // InsertOrReplace overwrites an existing row with a conflicting key instead of
                    // failing, so importing the same CEP again does not raise an error.
                    db.InsertOrReplace(_cepSelecionado);
                });
            }
            // The caller's action runs after the transaction commits, so it can read the new Cep.
            // The dialog then closes through the Cancelar handler, which ignores its null
            // arguments.
            _acaoAoFinalizar();
            cmdCancelar_Click(null, null);
		}

		private void Salvar(View view)
		{
		}
	}
}
