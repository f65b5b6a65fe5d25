/*
 * Drives the settings screen where an inspector (a fiscal) picks a name, authenticates and pulls
 * reference data from SOAP web services into the local Database. OnCreate binds the views and
 * fills the fiscal spinner, then calls CarregaDados. CarregaDados may start a first background
 * import of fiscals, then writes counts and sync status from the LogTabelas table into the
 * checkbox labels. Synchronization, RF number download and the version check each run their web
 * calls on a ThreadPool thread and send every UI change back through RunOnUiThread. Each section
 * records its progress in LogTabelas before and after its work, so the paged imports of
 * profissionais and empresas can resume at the page that failed.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Web.Services.Protocols;
using Android.App;
using Android.Content.PM;
using Android.Locations;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using LegacyBar.Library.Bar;
using TabFisc.Mobile.Adapters;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;
using TabFisc.Mobile.Core.Repositories;
using TabFisc.Mobile.Core.Service;
using TabFisc.Mobile.InfoFiscSyncWSEventoDiligencia;
using TabFisc.Mobile.TabFiscSyncWSAcoesEspeciais;
using TabFisc.Mobile.TabFiscSyncWSArtConta;
using TabFisc.Mobile.TabFiscSyncWSArtImporta;
using TabFisc.Mobile.TabFiscSyncWSCEP;
using TabFisc.Mobile.TabFiscSyncWSConsultaCEP;
using TabFisc.Mobile.TabFiscSyncWSEmpresas;
using TabFisc.Mobile.TabFiscSyncWSFasesObra;
using TabFisc.Mobile.TabFiscSyncWSInspetoria;
using TabFisc.Mobile.TabFiscSyncWSNumeracao;
using TabFisc.Mobile.TabFiscSyncWSProfissionais;
using TabFisc.Mobile.TabFiscSyncWSRS;
using TabFisc.Mobile.TabFiscSyncWSTipoServico;
using TabFisc.Mobile.TabFiscSyncWSTiposInfracao;
using TabFisc.Mobile.TabFiscSyncWSTiposObra;
using TabFisc.Mobile.TabFiscSyncWSVersao;
using TabFisc.Mobile.Util;
using TELMETRO.Mobile.Core.DTO;
using LegacyBar.Library.BarActions;
using TELMETRO.Mobile.Core.Android.Util;
using TELMETRO.Mobile.Core.Android.Extensions;
using TELMETRO.Mobile.Core.Extensions;
using TabFisc.Mobile.TabFiscSyncWSConstatacao;
using TabFisc.Mobile.TabFiscSyncWSAtividade;

namespace TabFisc.Mobile.Activities
{
	/// <summary>
	/// Classe que representa a tela de configuracoes, onde eh feita a autenticacao e sincronizacao.
	/// </summary>
	[Activity (Theme = "@style/Theme.PadraoOBTELIO", ScreenOrientation = ScreenOrientation.Portrait)]			
	public class Configuracoes : OBTELIOBarActivity
	{
		#region Atributos Globais
		
		/// <summary>
		/// Count of RF numbers still available locally. CarregaDados fills it and
		/// cmdBaixarNumeracao_Click reads it to size the request. Being static, it is shared by
		/// every instance of this activity.
		/// </summary>
		private static int qtdeNumRFsDisponiveis;
		/// <summary>
		/// Upper bound on RF numbers kept locally. A download asks for the difference up to this
		/// value, and the download button is disabled once the available count reaches it.
		/// </summary>
		public const int QTDE_MAX_RF = 50;

		/// <summary>
		/// One SOAP client proxy per service, created with the activity. The Importa* methods call
		/// them from background threads, and each method uses only the proxy for its own service.
		/// </summary>
		public TabFiscSyncWSRS.CarregaFiscal wsRS = new TabFiscSyncWSRS.CarregaFiscal();
		public NroRel_InfFisc wsNumeracao = new NroRel_InfFisc();
		public VerInfFisc_Versao wsVersao = new VerInfFisc_Versao();
		public ListarCepsDoRS wsCEP = new ListarCepsDoRS();
		public ConsultaCep wsConsultaCEP = new ConsultaCep();
		public ListaEmpresas wsEmpresas = new ListaEmpresas();
		public ListaProfissionais wsProfissionais = new ListaProfissionais();
		public ListarFasesDaObra wsFasesDaObra = new ListarFasesDaObra();
		public ListarTiposDeObra wsTiposDeObra = new ListarTiposDeObra();
		public ListarTipoDeServico wsTipoDeServico = new ListarTipoDeServico();
		public ListarTiposDeInfracaoTablet wsTipoDeInfracao = new ListarTiposDeInfracaoTablet();
		public TabFisc.Mobile.TabFiscSyncWSArtConta.ArtCidade wsArtCidadeConta = new TabFisc.Mobile.TabFiscSyncWSArtConta.ArtCidade();
		public TabFisc.Mobile.TabFiscSyncWSArtImporta.importaart wsArtImporta = new TabFisc.Mobile.TabFiscSyncWSArtImporta.importaart();
		public ListarInspetorias wsInspetorias = new ListarInspetorias();
		public ListaAcoesEspeciais wsAcoesEspeciais = new ListaAcoesEspeciais();
		public WSEventoDiligencia WsEventoDiligencia = new WSEventoDiligencia();
		public WsConstatacao WSConstatacao = new WsConstatacao();
		public WsAtividade WSAtividade = new WsAtividade();
        
        //Nomes dos Buttons
		private Button cmdAutenticar;
		/// <summary>
		/// Buttons and checkboxes assigned in BindControls. The sync checkboxes choose which
		/// sections SincronizaDados runs, and their text is rewritten by CarregaDados with counts
		/// and status.
		/// </summary>
		private Button cmdSync;
		private Button cmdLimparDB;
		private Button cmdBaixarNumeracao;
		private Button cmdVerificaVersao;

        //Nomes dos Helpers
        private Spinner ddlFiscais;
        private EditText txtSenha;
        private CheckBox chkFiscais;
        private CheckBox chkTipoObraServ;
        private CheckBox chkProf;
        private CheckBox chkEmpresaComRegistro;
        private CheckBox chkCepRS;
        private CheckBox chkCepSC;
        /// <summary>
        /// Mirror the 3G and WiFi state. They are set once by VerificaConexaoAtiva when the screen
        /// is built.
        /// </summary>
        private ToggleButton tglStatus3g;
        private ToggleButton tglStatusWiFi;
        /// <summary>
        /// Static counter checked in VerificaAtualizacao. It makes the update action get added to
        /// the bar only the first time a newer version is found while the process lives.
        /// </summary>
        public static int valida;

		/// <summary>
		/// Adapter over the RS Cep rows. It is built during the CEP RS sync only to walk the cities
		/// when CidadesPR is rebuilt.
		/// </summary>
		private ConsultaCepAdapter lstConsultaCEP;

		/// <summary>
		/// Company type codes sent to the ListaEmpresas service. The sync in this class passes
		/// ComRegistro, which converts to 1.
		/// </summary>
		enum enTipoEmpresa
		{
			ComRegistro = 1,
			ComVisto = 2,
			SemRegistro = 3
		}

		#endregion

		#region Eventos da view
		
		/// <summary>
		/// Método chamado quando a activity é criada.
		/// </summary>
		/// <param name="bundle">Bundle.</param>
		protected override void OnCreate(Bundle bundle)
		{
			// The layout must be set before BindControls, because FindViewById searches the view
			// set here.
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.Configuracoes);
			
			// The three calls that follow must keep their order. BindControls assigns the fields
			// that BindObjects and CarregaDados read, and BindObjects fills the spinner that
			// CarregaDados selects when it restores a stored login.
			this.RecuperaAnimacaoViaIntent();

			//-----Carrega os Controles da View
			BindControls();

			//-----Carrega os Objetos
			BindObjects();

			//Chamada dos métodos de sincronização inicial
			CarregaDados();
		}
	
		/// <summary>
		/// Método que associa os controles da view.
		/// </summary>
		private void BindControls()
		{
			//-----------------LegacyBar:
			LegacyBar = FindViewById<LegacyBar.Library.Bar.LegacyBar>(Resource.Id.cabecalho);
			// Each field is looked up by resource id. A missing id gives null, and the Click
			// subscriptions below would then fail.
			ddlFiscais = FindViewById<Spinner>(Resource.Id.ddlFiscais);
			txtSenha = FindViewById<EditText>(Resource.Id.txtSenha);
			cmdAutenticar = FindViewById<Button>(Resource.Id.cmdAutenticar);
			cmdSync = FindViewById<Button>(Resource.Id.cmdSync);
			cmdLimparDB = FindViewById<Button>(Resource.Id.cmdLimpDB);
			cmdVerificaVersao = FindViewById<Button>(Resource.Id.cmdVerificaVersao);
			chkFiscais = FindViewById<CheckBox>(Resource.Id.chkFiscais);
			chkTipoObraServ = FindViewById<CheckBox>(Resource.Id.chkTipoObraServ);
			chkProf = FindViewById<CheckBox>(Resource.Id.chkProf);
			chkEmpresaComRegistro = FindViewById<CheckBox>(Resource.Id.chkEmpresaComRegistro);
			chkCepRS = FindViewById<CheckBox>(Resource.Id.chkCepRS);
			chkCepSC = FindViewById<CheckBox>(Resource.Id.chkCepSC);
			cmdBaixarNumeracao = FindViewById<Button>(Resource.Id.cmdBaixarNumeracao);
			tglStatus3g = FindViewById<ToggleButton>(Resource.Id.tglStatus3g);
			tglStatusWiFi = FindViewById<ToggleButton>(Resource.Id.tglStatusWiFi);
			
			// The authenticate button uses its own text, "Autenticar" or "Desconectar", as the
			// login state that cmdAutenticar_Click reads.
			cmdAutenticar.Click += cmdAutenticar_Click;			
			cmdSync.Click += cmdSincronizar_Click;
			cmdLimparDB.Click += (s, e) => cmdLimparDB_Click();
			cmdBaixarNumeracao.Click += (s, e) => cmdBaixarNumeracao_Click();
            cmdVerificaVersao.Click += (s, e) =>
            {
                // The version check runs only with a 3G or WiFi connection. Passing 1 makes
                // VerificaAtualizacao show a toast even when the app is already current.
                if (NetworkUtil.Conexao3GAtiva(this) || NetworkUtil.ConexaoWiFiAtiva(this))
                {
                    VerificaAtualizacao(1);
                }
                else
                {
                    this.Toaster("Você precisa estar conectado via WiFi ou 3G/4G! ", TipoToaster.Exclamation);
                }
                
            };
        }

		/// <summary>
		/// Método que carrega os objetos da view.
		/// </summary>
		private void BindObjects()
		{
			//-----------------LegacyBar:
			AddHomeAction(() => this.AbreActivityParaDireita<MainActivity>(), Resource.Drawable.ico_home, true);
			// Sets the bar title after the home action has been added.
			LegacyBar.Title = "Configurações";

			// Connection toggles and the database version text are filled before the spinner, each
			// from its own helper.
			VerificaConexaoAtiva();
			VerificaStatusDB();

			// Lists every fiscal sorted by name as Bindable(id, name). BindSpinnerAndInsertSelect
			// adds a prompt item, and the disconnect path returns the spinner to index 0 to show
			// that prompt again.
			using (var db = new Database())
			{
				var lstFiscal = new Repositorio<Fiscal>(db)
					.ListarTodos(x => x.Nome_fiscal)
					.Select(dto => new Bindable(dto.Id_fiscal, dto.Nome_fiscal));
				ddlFiscais.BindSpinnerAndInsertSelect(this, lstFiscal, "Selecione um fiscal");
			}
		}

		/// <summary>
		/// Formats a date as dd/MM HH:mm, padding each part to two digits. Example: 5 March at 9:07
		/// gives "05/03 09:07". The year and seconds are dropped, and the hour comes from the
		/// 24-hour Hour property.
		/// </summary>
		public string ConvertDataPersonalizada(DateTime data)
		{
			string minutos;
			string hora;
			string dia;
			// Count() here counts the characters of the number's string, so a length of one means
			// a single digit that needs a leading zero.
			if (data.Day.ToString().Count() == 1)
			{
				dia = "0" + data.Day;
			}
			else
			{
				dia = data.Day.ToString();
			}
			string mes;
			if (data.Month.ToString().Count() == 1)
			{
				mes = "0" + data.Month;
			}
			else
			{
				mes = data.Month.ToString();
			}
			if (data.Minute.ToString().Count() == 1)
			{
				minutos = "0" + data.Minute;
			}
			else
			{
				minutos = data.Minute.ToString();
			}
			if (data.Hour.ToString().Count() == 1)
			{
				hora = "0" + data.Hour;
			}
			else
			{
				hora = data.Hour.ToString();
			}

			return dia + "/" + mes + " " + hora + ":" + minutos;
		}

		/// <summary>
		/// Método que carrega dados
		/// </summary>
		/// //------------------------------------------------------------------
		private void CarregaDados()
		{
			#region Atualiza informação sincronia atual (Fiscal)
            
			#region Sincronia inicial(Fiscal)
			
			// First run: no fiscals are stored yet, so they are imported on a worker thread behind
			// a progress dialog. The rest of CarregaDados goes on at once and does not wait for
			// this import.
			if (!Database.FiscaisImportados())
			{
				ProgressDialog prgDlg = null;
				// CarregaDados is reached from OnCreate on the UI thread, so RunOnUiThread runs
				// this lambda immediately and prgDlg is set before the worker uses it.
				RunOnUiThread (() => prgDlg = ProgressDialog.Show (this, "Sincronização Inicial", "Importando Fiscais", true));              
				
				ThreadPool.QueueUserWorkItem (o => {
					try
					{
						using(var db = new Database())
						{
							//Pega a posição Id da Tabela LogTabelas que referência a tabela Fiscal
							int LogTabelas_Id = db.ExecuteScalar<int>("SELECT Id FROM LogTabelas WHERE nomeTabela ='Fiscal'");
							//Caso não exista índece da Tabela Fiscais, cria um item na LogTabelasRelatório
							if (LogTabelas_Id == 0)
								db.Execute("INSERT INTO LogTabelas (nomeTabela, statusSincronia, qtdRegsitros, DataUltimaSincronia) values ('Fiscal', 'erro', '0', ?)", DateTime.Now.ToString());
							else
							{
								// The row is marked 'erro' with zero records before importing. An
								// import that throws therefore leaves a failed status behind.
								db.Execute("UPDATE LogTabelas SET statusSincronia = 'erro', qtdRegsitros = '0', DataUltimaSincronia = ?  WHERE Id = ?;", DateTime.Now.ToString(), LogTabelas_Id);
							}

							// ImportaFiscaisAtivosRS opens its own Database and replaces the
							// Fiscal table. The Id is read again afterwards because the INSERT
							// path above did not keep the new row's Id.
							int qtdeRegistros = ImportaFiscaisAtivosRS();
							LogTabelas_Id = db.ExecuteScalar<int>("SELECT Id FROM LogTabelas WHERE nomeTabela ='Fiscal'");
							db.Execute("UPDATE LogTabelas SET statusSincronia = 'concluido', qtdRegsitros = ?, DataUltimaSincronia = ?  WHERE Id = ?;", qtdeRegistros.ToString(), DateTime.Now.ToString(), LogTabelas_Id);
						}
                        
                        // On success the activity is opened again, so the spinner and labels are
                        // rebuilt from the fiscals just imported.
                        RunOnUiThread(() =>
                        {
                            RunOnUiThread(() =>
                            {
                                this.AbreActivityParaEsquerda<Configuracoes>();
                            });
                            prgDlg.Dismiss();
                        });
                    }

                    catch (SoapException erro)
                    {
                        // For SOAP faults the Actor text is shown when present, otherwise the
                        // exception message. The same rule is used in every catch block of this
                        // class.
                        RunOnUiThread(() =>
                        {
                            prgDlg.Dismiss();
                            this.PopUp((erro.Actor != null) ? erro.Actor : erro.Message, true, TipoToaster.Exclamation);
                        });
                    }
                    catch (Exception erro)
                    {
                        RunOnUiThread(() =>
                        {
                            prgDlg.Dismiss();
                            this.PopUp(erro.Message, true, TipoToaster.Exclamation);
                        });
                    }
                });                
            }
            #endregion

            #region Carrega data da última importação da tabela Fiscal
            
            // Builds the Fiscal label from the stored row count, the last attempt date formatted
            // by ConvertDataPersonalizada, and the status text.
            using (var db = new Database())
            {                
                RunOnUiThread(() =>
				{
					DateTime DataUltimaSincronia = db.ExecuteScalar<DateTime>("SELECT DataUltimaSincronia FROM LogTabelas WHERE nomeTabela ='Fiscal'");
					string statusSincronia = db.ExecuteScalar<string>("SELECT statusSincronia FROM LogTabelas WHERE nomeTabela ='Fiscal'");
                    chkFiscais.Text = string.Format("Fiscais ({0} registros) \n{1} - {2}", db.Table<Fiscal>().Count(), ConvertDataPersonalizada(DataUltimaSincronia), statusSincronia);
                });
            }
            #endregion            
            #endregion

            #region Atualiza informação sincronia atual (Tabelas Auxiliares, Profissionais, Empresas com CEP e CEP's)

            using (var db = new Database())
            {	
				// The Configuracao row with Id 1 holds the logged-in fiscal's Id. When it is set
				// and that fiscal still exists locally, the screen is restored in the logged-in
				// state.
				var repConfiguracao = new Repositorio<Configuracao>();
				Configuracao configuracao = repConfiguracao.Get(1);

				if (configuracao != null)
				{
					if (configuracao.Fiscal.HasValue)
					{
						Fiscal fiscal = repConfiguracao.Get<Fiscal>(configuracao.Fiscal.Value);

						// The stored Id has no Fiscal row, so the user is told to sync and the
						// button stays in login mode.
						if (fiscal == null)
						{
							UtilActivity.MensagemDeInformacao(this,
						                                  	  "Atenção",
						                                  	  "Fiscal inexistente. Faça a sincronização!",
						                                  	  null);

							cmdAutenticar.Text = "Autenticar";
						}
						else
						{
							// Restores the stored password and locks the spinner on the stored
							// fiscal. The button becomes "Desconectar" so that the next click logs
							// out.
							txtSenha.Text = fiscal.Senha_fiscal;
							ddlFiscais.Enabled = false;
							cmdAutenticar.Text = "Desconectar";
							ddlFiscais.SelectItemById(configuracao.Fiscal.Value);
						}
					}
				}

				// Each label below combines a table count with the section's LogTabelas date and
				// status.
				RunOnUiThread (() =>
				{
					DateTime DataUltimaSincronia2 = db.ExecuteScalar<DateTime>("SELECT DataUltimaSincronia FROM LogTabelas WHERE nomeTabela ='acoesEspeciais'");
					string statusSincronia2 = db.ExecuteScalar<string>("SELECT statusSincronia FROM LogTabelas WHERE nomeTabela ='acoesEspeciais'");
					// A null status means the section has no LogTabelas row yet. The label then
					// shows only the count line, with an empty second line.
					if (statusSincronia2 != null)
						statusSincronia2 = ConvertDataPersonalizada(DataUltimaSincronia2) + " - " + statusSincronia2;
					
					DateTime DataUltimaSincronia3 = db.ExecuteScalar<DateTime>("SELECT DataUltimaSincronia FROM LogTabelas WHERE nomeTabela ='Profissional'");
					string statusSincronia3 = db.ExecuteScalar<string>("SELECT statusSincronia FROM LogTabelas WHERE nomeTabela ='Profissional'");

					// Stale partial import: when the Profissional status is not "concluido" and
					// the last attempt is dated before yesterday, the status is forced to "Pg 1
					// Erro", so the next sync restarts at page 1. Example: today is the 10th and
					// the last attempt was the 8th; the 8th is before the 9th, so the status is
					// reset. An attempt on the 9th keeps its saved page.
					if (statusSincronia3 != "concluido")
					{
						DateTime dataAux = DataUltimaSincronia3.Date;
						if (dataAux < DateTime.Now.Date.AddDays(-1))
						{
							statusSincronia3 = "Pg 1 Erro";
							db.Execute("UPDATE LogTabelas SET statusSincronia = ?, qtdRegsitros = '0' WHERE nomeTabela ='Profissional'", statusSincronia3);
						}
					}

					if (statusSincronia3 != null)
						statusSincronia3 = ConvertDataPersonalizada(DataUltimaSincronia3) + " - " + statusSincronia3;
					
					DateTime DataUltimaSincronia4 = db.ExecuteScalar<DateTime>("SELECT DataUltimaSincronia FROM LogTabelas WHERE nomeTabela ='Empresa'");
					string statusSincronia4 = db.ExecuteScalar<string>("SELECT statusSincronia FROM LogTabelas WHERE nomeTabela ='Empresa'");

					// Same staleness rule for the Empresa section. An unfinished import older than
					// yesterday restarts from page 1.
					if (statusSincronia4 != "concluido")
					{
						DateTime dataAux = DataUltimaSincronia4.Date;
						if (dataAux < DateTime.Now.Date.AddDays(-1))
						{
							statusSincronia4 = "Pg 1 Erro";
							db.Execute("UPDATE LogTabelas SET statusSincronia = ?, qtdRegsitros = '0' WHERE nomeTabela ='Empresa'", statusSincronia4);
						}
					}

					if (statusSincronia4 != null)
						statusSincronia4 = ConvertDataPersonalizada(DataUltimaSincronia4) + " - " + statusSincronia4;
					
					DateTime DataUltimaSincronia5 = db.ExecuteScalar<DateTime>("SELECT DataUltimaSincronia FROM LogTabelas WHERE nomeTabela ='CepRS'");
					string statusSincronia5 = db.ExecuteScalar<string>("SELECT statusSincronia FROM LogTabelas WHERE nomeTabela ='CepRS'");
					if (statusSincronia5 != null)
						statusSincronia5 = ConvertDataPersonalizada(DataUltimaSincronia5) + " - " + statusSincronia5;
					
					
					DateTime DataUltimaSincronia6 = db.ExecuteScalar<DateTime>("SELECT DataUltimaSincronia FROM LogTabelas WHERE nomeTabela ='CepSC'");
					string statusSincronia6 = db.ExecuteScalar<string>("SELECT statusSincronia FROM LogTabelas WHERE nomeTabela ='CepSC'");
					if (statusSincronia6 != null)
						statusSincronia6 = ConvertDataPersonalizada(DataUltimaSincronia6) + " - " + statusSincronia6;
					
					
					//------------Conta o número de registros de diversos itens
					int totalRegAux = db.Table<TipoDeInfracao>().Count() + db.Table<Inspetorias>().Count() + db.Table<TipoDeServico>().Count() + db.Table<acoesEspeciais>().Count() + db.Table<eventoDiligencia>().Count();
					// The "Tabelas Auxiliares" label sums five tables: TipoDeInfracao,
					// Inspetorias, TipoDeServico, acoesEspeciais and eventoDiligencia. Companies
					// and profissionais are counted directly.
					int totalRegEmpresa = db.ExecuteScalar<int>("SELECT COUNT(*) FROM Empresa");
					int totalRegProfissional = db.ExecuteScalar<int>("SELECT COUNT(*) FROM Profissional");
					// CEPs are counted per state from the single Cep table, filtered by Uf.
					int totalRegCepRS = db.ExecuteScalar<int>("SELECT COUNT(*) FROM Cep WHERE Uf == 'RS'");
					int totalRegCepSC = db.ExecuteScalar<int>("SELECT COUNT(*) FROM Cep WHERE Uf == 'SC'");
					int totalRegCidadesPR = db.ExecuteScalar<int>("SELECT COUNT(*) FROM CidadesPR");
					//------------ Fim Totalizador
					
					
					chkTipoObraServ.Text = string.Format("Tabelas Auxiliares ({0} registros) \n{1}", totalRegAux, statusSincronia2); 
					chkProf.Text = string.Format("Profissionais ({0} registros) \n{1}", totalRegProfissional, statusSincronia3);
					chkEmpresaComRegistro.Text = string.Format("Empresas ({0} registros) \n{1}", totalRegEmpresa, statusSincronia4);
					chkCepRS.Text = string.Format("CEPs do Rio Grande do Sul ({0} registros) \n{1}", totalRegCepRS, statusSincronia5);
					chkCepSC.Text = string.Format("CEPS de Santa Catarina ({0} registros) \n{1}", totalRegCepSC, statusSincronia6);
				});
				#endregion
				
				#region Carrega botão de solicitação de número e cálculo total de disponíveis
				// Available RF numbers come from ConfiguracaoService, and the download offers the
				// rest up to QTDE_MAX_RF. Example: 42 available gives "Baixar mais 8". With 50 or
				// more, only the count is shown and the button is disabled.
				qtdeNumRFsDisponiveis = new ConfiguracaoService(db).NumeracoesDeRFsDisponiveis();
				int totalSolicitacao = QTDE_MAX_RF - qtdeNumRFsDisponiveis;
				if (totalSolicitacao < 1)
				{
					cmdBaixarNumeracao.Text = "Você tem " + qtdeNumRFsDisponiveis + " disponíveis. ";
				}
				else
				{
					cmdBaixarNumeracao.Text = "Você tem " + qtdeNumRFsDisponiveis + " disponíveis. Baixar mais " + totalSolicitacao;
				}
				
				// The button is enabled only while fewer than QTDE_MAX_RF numbers are available.
				cmdBaixarNumeracao.Enabled = (qtdeNumRFsDisponiveis < QTDE_MAX_RF);
				#endregion
            }
		}

        /// <summary>
        /// Writes the app version, database version and last sync date into an HTML string resource
        /// and shows it.
        /// </summary>
        private void VerificaStatusDB()
        {
            TextView txtVersoes = FindViewById<TextView>(Resource.Id.txtVersoesConfig);
            // If the database was never created, only the reinstall message is shown and the
            // version lookup is skipped.
            if (!Database.DbCriado())
            {
                txtVersoes.Text = "Banco de Dados não foi criado. Reinstale a aplicação";
                return;
            }
            PackageInfo pInfo = PackageManager.GetPackageInfo(PackageName, PackageInfoFlags.Configurations);
			var mensagemConfig = string.Format(Resources.GetString(Resource.String.msgConfigVersoesBanco), pInfo.VersionName, Database.Versao(), Database.DataUltimaSincronizacao());
			txtVersoes.TextFormatted = Html.FromHtml(mensagemConfig);            
        }

		/// <summary>
		/// Each toggle is set from NetworkUtil at the moment of the call.
		/// </summary>
		private void VerificaConexaoAtiva()
        {
            tglStatus3g.Checked = NetworkUtil.Conexao3GAtiva(this);
            tglStatusWiFi.Checked = NetworkUtil.ConexaoWiFiAtiva(this);
        }

		/// <summary>
		/// Evento do botão de autenticar/desconectar do Fiscal.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="args">Arguments.</param>
		//------------------------------------------------------------------
		public void cmdAutenticar_Click (object sender, EventArgs args)
		{
			// The button text is the login state: "Autenticar" attempts a login, and any other
			// text logs out.
			if (cmdAutenticar.Text == "Autenticar")
			{
				using (var db = new Database())
				{
					// BindableIdOrNull gives null when the prompt item is selected, which leads to
					// the "Selecione um fiscal!" toast.
					int? idFiscal = ddlFiscais.BindableIdOrNull();
					string senhaDigitada = txtSenha.Text;

					if (idFiscal.HasValue)
	                {
						// AutenticarFiscal returns an empty string on success. Any other text is
						// an error message, which is shown without changing the login state.
						string retorno = new ConfiguracaoService(db).AutenticarFiscal(idFiscal.Value, senhaDigitada);

						if (retorno != "")
						{
							this.Toaster(retorno, TipoToaster.Exclamation);
						}
						else
						{
							this.Toaster("Sua identificação foi realizada com sucesso!", TipoToaster.Exclamation);
							// AppControl.Fiscal is the global login. Sync, RF download and the
							// restore option all refuse to run while it is null.
							AppControl.Fiscal = idFiscal;
							ddlFiscais.Enabled = false;
							cmdAutenticar.Text = "Desconectar";
						}
	                }
					else
					{
						this.Toaster("Selecione um fiscal!", TipoToaster.Exclamation);
					}
				}
				// Hides the keyboard after a login attempt, whatever the outcome.
				this.EscondeTeclado();
			}
			else
			{
				using (var db = new Database())
				{
					// Logging out clears the stored login through the service and then resets the
					// spinner to the prompt, the password and the button text.
					new ConfiguracaoService(db).DesconectarFiscal();
					this.Toaster("Usuário desconectado", TipoToaster.Exclamation);
					
					AppControl.Fiscal = null;
					ddlFiscais.SetSelection(0);
					txtSenha.Text = "";
					ddlFiscais.Enabled = true;
					cmdAutenticar.Text = "Autenticar";
				}
			}
		}

		/// <summary>
		/// Evento do botão de "Limpar DB"
		/// </summary>
		/// //------------------------------------------------------------------
		public void cmdLimparDB_Click()
		{

			// Starting text of the password prompt, which is empty.
			string valor = "";
			// The restore screen is offered only to a logged-in fiscal.
			if(AppControl.Fiscal == null)
			{
				this.Toaster("Só é possível restaurar backup após se identificar", TipoToaster.Exclamation);
			}
			else{
				UtilActivity.SolicitaInformacao(this, "Acesso Restrito", "Informe senha de Administrador:", valor, (senha) =>
				    {
				        // The expected value is a fixed prefix followed by today's day and month
				        // as ddMM; on 5 March the suffix is "0503". The value therefore changes
				        // daily. Wrong input is ignored without any message.
				        var data = "ADMIN_SENHA@" + DateTime.Now.ToString("ddMM");
				        if (senha == data)
				        {
							// Opens Restauracao with a "caller" extra, using the left-slide
							// transition helper.
							Android.Content.Intent intent = new Android.Content.Intent(this, typeof(Restauracao));
							intent.PutExtra("caller", "rfViaART");
							this.AbreActivityParaEsquerda<Restauracao>(intent);
						}
				    });
			}
				
			
		}
		/// <summary>
		/// Evento do botão Sincronizar.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="args">Arguments.</param>
		//------------------------------------------------------------------
		public void cmdSincronizar_Click (object sender, EventArgs args)
		{
			// Checks run in order: login, then connection, then at least one checked section. Only
			// after the confirmation dialog does SincronizaDados start.
			if (AppControl.Fiscal == null) {
                this.Toaster("Só é possível sincronizar os dados após se identificar", TipoToaster.Exclamation);
				return;
			}
			if(NetworkUtil.Conexao3GAtiva(this) || NetworkUtil.ConexaoWiFiAtiva(this)){
				if ((!chkFiscais.Checked) && (!chkTipoObraServ.Checked) && (!chkProf.Checked) &&
				    (!chkEmpresaComRegistro.Checked) && (!chkCepRS.Checked) && (!chkCepSC.Checked)) {
					this.Toaster("Nenhum item selecionado para sincronização", TipoToaster.Exclamation);
					return;
				}			
					
				UtilActivity.MensagemDeConfirmacao(this, 
				                               "Sincronização do tablet", 
				                               "Tem certeza que deseja sincronizar os dados?",
				                               () =>
					{
							SincronizaDados();
					});
				}
			else {
                this.Toaster("Você precisa estar conectado via WiFi ou 3G/4G! ", TipoToaster.Exclamation);
            }
		}

		/// <summary>
		/// Evento do botão de requisição da numeração.
		/// </summary>
		//------------------------------------------------------------------
		public void cmdBaixarNumeracao_Click ()
		{
			// prgDlg is captured by the lambdas below and set on the UI thread before the worker
			// touches it.
			ProgressDialog prgDlg = null;
			
			if (AppControl.Fiscal == null) {
                this.Toaster("Só é possível baixar numeração após se identificar", TipoToaster.Exclamation);
				return;
			}
			
			if(NetworkUtil.Conexao3GAtiva(this) || NetworkUtil.ConexaoWiFiAtiva(this)){
				// The button is disabled before the request. Exception paths enable it again,
				// while the success paths rely on CarregaDados to set it from the new count.
				RunOnUiThread (() => { cmdBaixarNumeracao.Enabled = false; prgDlg = ProgressDialog.Show (this, "Baixando numeração de RF", "Recebendo numerações", true);   });	
				// The request size comes from the static count. Example: 45 available means asking
				// for 5. With 50 or more available the button is already disabled.
				Int16 QtdSolicitar = Convert.ToInt16(QTDE_MAX_RF - qtdeNumRFsDisponiveis);
				ThreadPool.QueueUserWorkItem(o =>
				{
					try
					{
						// ImportaNumeracao returns an empty array when the request size is 0,
						// which leads to the "Nenhuma numeração" branch.
						string[] numeracoes = ImportaNumeracao(QtdSolicitar);
						if (numeracoes.Length == 0) 
						{
							prgDlg.Dismiss();
							RunOnUiThread(() => 
							{
								prgDlg.Dismiss();
								UtilActivity.MensagemDeInformacao(this, "Fim do processo", "Nenhuma numeração para receber", null );
							});
						}
						else if (!ConfiguracaoService.NumeracaoValida(numeracoes[0]))
						{
							// Reached when the first entry fails NumeracaoValida. Its text is
							// shown as the reason and nothing is stored.
							RunOnUiThread(() => 
							{
								prgDlg.Dismiss();
								UtilActivity.MensagemDeInformacao(this, "Fim do processo", "Não foi possível baixar a numeração.\nMotivo: " + numeracoes[0], null );
							});
						}
						else
						{
							// The numbers are stored on the UI thread through a separate Database,
							// and then the success message is shown.
							RunOnUiThread(() => 
							{
								//-----grava a numeração no banco de dados
								using(var db = new Database())
								{
									new ConfiguracaoService(db).GravarNumeracoesDeRF(numeracoes);
								}		
								UtilActivity.MensagemDeInformacao(this, "Fim do processo", "Numeração baixada com sucesso", null );
								prgDlg.Dismiss();
							});
						}
						// The refresh runs after every non-exception branch, updating the
						// available count, the button text and whether the button is enabled.
						RunOnUiThread(() => 
						{
							this.CarregaDados();
						});
					}
					catch (SoapException erro)
					{
						RunOnUiThread(() =>
						{
							// A failed download re-enables the button so the user can retry.
							cmdBaixarNumeracao.Enabled = true;
							prgDlg.Dismiss();
							this.PopUp((erro.Actor != null) ? erro.Actor : erro.Message, true, TipoToaster.Exclamation);
						});
					}
					catch (Exception erro)
					{
						RunOnUiThread(() =>
						{
							cmdBaixarNumeracao.Enabled = true;
							prgDlg.Dismiss();
							this.PopUp(erro.Message, true, TipoToaster.Exclamation);
						});
					}
				});
			}
			else {
                this.Toaster("Você precisa estar conectado via WiFi ou 3G/4G! ", TipoToaster.Exclamation);
            }
		}
		#endregion
		
		#region Métodos Auxiliares

		/// <summary>
		/// Método que importa os profissionais.
		/// </summary>
		private void ImportaProf ()
		{
			// Runs the paged profissional import on its own, outside SincronizaDados, with its own
			// progress dialog. It authenticates with the logged-in fiscal Id and a fixed key
			// string.
			int qtdeRegistros = 0;
			int fisc = AppControl.Fiscal.Value;
			string pwd = "WS_PALAVRA_CHAVE";
			
			ProgressDialog prgDlg = null;

			RunOnUiThread(() => {
				prgDlg = ProgressDialog.Show(this, "Importando ART's", "Selecionando Inspetoria... ", true);
			});

			ThreadPool.QueueUserWorkItem (o => {
				try
				{
					using(var db = new Database())
					{		
						// Profissionais are fetched as 85 pages, numbered from 1.
						int total = 85;
						int inicio = 1;
						string populaTablePrimeraVez = null;
						// For a new LogTabelas row, DataUltimaSincroniaAux stays at the current
						// time and populaTablePrimeraVez stays null. Both are sent to the service
						// with every page.
						DateTime DataUltimaSincroniaAux = DateTime.Now;
						
						//Pega a posição Id da Tabela LogTabelas que referência a tabela Profissional
						int LogTabelas_Id = db.ExecuteScalar<int>("SELECT Id FROM LogTabelas WHERE nomeTabela ='Profissional'");
						//Caso não exista índece da Tabela Profissional, cria um item na LogTabelasRelatório
						if (LogTabelas_Id == 0)
						{
							db.Execute("INSERT INTO LogTabelas (nomeTabela, statusSincronia, qtdRegsitros, DataUltimaSincronia) values ('Profissional', 'erro', '0', ?)", DateTime.Now.ToString());
							populaTablePrimeraVez = null;//Para não truncar a table, visto que não existirá nada para apagar
						}
						else
						{
							//Pega a página em que o Android parou.
							string situacao = db.ExecuteScalar<string>("SELECT statusSincronia FROM LogTabelas WHERE Id = ?", LogTabelas_Id);
							// Resume parsing: "Pg 7 Erro" has "Pg" and "Erro" stripped, and if the
							// rest passes IsNumeric, inicio becomes 7. The lowercase "erro"
							// written by the UPDATE below is not removed by the case-sensitive
							// Replace, so such a row starts at page 1.
							if (situacao.Trim() != "concluido")
							{
								string situacao2 = situacao.Trim().Replace ("Pg", "");
								situacao2 = situacao2.Trim().Replace ("Erro", "");
								if (situacao2.IsNumeric())
								{
									inicio = situacao2.ToInt();
								}
							}
							populaTablePrimeraVez = "N";//Para truncar a table, visto que nossa intenção é continuar de onde parou.
							// The previous sync date is read before the UPDATE overwrites it, so
							// the service receives the real last date.
							DataUltimaSincroniaAux = db.ExecuteScalar<DateTime>("SELECT DataUltimaSincronia FROM LogTabelas WHERE Id = ?", LogTabelas_Id);
							db.Execute("UPDATE LogTabelas SET statusSincronia = 'erro', qtdRegsitros = '0', DataUltimaSincronia = ?  WHERE Id = ?;", DateTime.Now.ToString(), LogTabelas_Id);
						}

						for(int i = inicio; i <= total; i++)
						{
							// The page is recorded as failed before it is fetched, so a failure
							// leaves exactly that page as the resume point.
							db.Execute("UPDATE LogTabelas SET statusSincronia = ?, qtdRegsitros = '0', DataUltimaSincronia = ?  WHERE Id = ?;", "Pg " + i + " Erro", DateTime.Now.ToString(), LogTabelas_Id);
							RunOnUiThread(() => { prgDlg.SetMessage(string.Format("Importando Profissionais ({0} de "+total+")",i)); });
							qtdeRegistros = qtdeRegistros + ImportaProfissionais (fisc, pwd, Convert.ToInt16(i), populaTablePrimeraVez, DataUltimaSincroniaAux);

							//Para caso haja uma sincronia interrompida, prever o número de páginas.
							if (populaTablePrimeraVez == "N")
							{
								// Whenever the row already existed, setting i to 100 exceeds total
								// and ends the loop after a single page. Example: status "Pg 7
								// Erro" fetches page 7 only; status "concluido" fetches page 1
								// only.
								i = 100;
							}
						}

						// The Id is read again before marking completion, and the record count of
						// all fetched pages is stored.
						LogTabelas_Id = db.ExecuteScalar<int>("SELECT Id FROM LogTabelas WHERE nomeTabela ='Profissional'");
						db.Execute("UPDATE LogTabelas SET statusSincronia = 'concluido', qtdRegsitros = ?, DataUltimaSincronia = ?  WHERE Id = ?;", qtdeRegistros.ToString(), DateTime.Now.ToString(), LogTabelas_Id);
					}
				}
				catch (SoapException erro)
                {
                    RunOnUiThread(() =>
                    {
                        prgDlg.Dismiss();
                        this.PopUp((erro.Actor != null) ? erro.Actor : erro.Message, true, TipoToaster.Exclamation);
                    });
                }
                catch (Exception erro)
                {
                    RunOnUiThread(() =>
                    {
                        prgDlg.Dismiss();
                        this.PopUp(erro.Message, true, TipoToaster.Exclamation);
                    });
                }
			});
		}
		
		/// <summary>
		/// Método que sincroniza os dados na tela de configurações.
		/// </summary>
		/// //------------------------------------------------------------------
		private void SincronizaDados()
		{
			// qtdeRegistros is one running total across all checked sections. Each section's
			// LogTabelas row receives the total so far, not just its own records. Example: 120
			// fiscals then 300 auxiliary records gives the acoesEspeciais row 420.
			int qtdeRegistros = 0;
			ProgressDialog prgDlg = null;
			
			// Disables the sync button and shows the dialog before the worker starts. Both are
			// undone in the completion block or in a catch block.
			RunOnUiThread(() => { cmdSync.Enabled = false; prgDlg = ProgressDialog.Show(this, "Aguarde, sincronizando com servidor:", "Iniciando processo...", true); });

			// fisc and pwd stay 0 and empty until the login is checked inside the worker.
			int fisc = 0;
			string pwd = "";

			ThreadPool.QueueUserWorkItem(o =>
			{
				try
				{
					// Start time used for the elapsed-time text shown at the end.
					DateTime inicioSincronia = DateTime.Now; //Capturar hora de início do processamento da sincronia

					//--------- Atualização pela TAB LOCAL FISC
					Thread.Sleep(500);
					
					// Checkbox states are read on the worker thread. Each checked section runs in
					// turn, in the order Fiscal, auxiliary tables, profissionais, empresas, CEP
					// RS, CEP SC.
					if(chkFiscais.Checked)
					{
						using(var db = new Database())
						{
							//Pega a posição Id da Tabela LogTabelas que referência a tabela Fiscal
							int LogTabelas_Id = db.ExecuteScalar<int>("SELECT Id FROM LogTabelas WHERE nomeTabela ='Fiscal'");
							//Caso não exista índece da Tabela Fiscais, cria um item na LogTabelasRelatório
							if (LogTabelas_Id == 0)
								db.Execute("INSERT INTO LogTabelas (nomeTabela, statusSincronia, qtdRegsitros, DataUltimaSincronia) values ('Fiscal', 'erro', '0', ?)", DateTime.Now.ToString());
							else
							{
								db.Execute("UPDATE LogTabelas SET statusSincronia = 'erro', qtdRegsitros = '0', DataUltimaSincronia = ?  WHERE Id = ?;", DateTime.Now.ToString(), LogTabelas_Id);
							}

							// Each progress message is posted to the UI thread, since the dialog
							// cannot be changed from the worker.
							RunOnUiThread(() => { prgDlg.SetMessage("Importando Fiscais"); });
							qtdeRegistros = qtdeRegistros + ImportaFiscaisAtivosRS();
							
							LogTabelas_Id = db.ExecuteScalar<int>("SELECT Id FROM LogTabelas WHERE nomeTabela ='Fiscal'");
							db.Execute("UPDATE LogTabelas SET statusSincronia = 'concluido', qtdRegsitros = ?, DataUltimaSincronia = ?  WHERE Id = ?;", qtdeRegistros.ToString(), DateTime.Now.ToString(), LogTabelas_Id);
						}
					}
					
					//---------- Variável que armazena a chave de parâmetro
					if(AppControl.Fiscal != null)
					{
						// The web services below take the logged-in fiscal Id together with a
						// fixed key string.
						fisc = AppControl.Fiscal.Value;
						pwd = "WS_PALAVRA_CHAVE";
					}

					//--------- Atualização pela TAB LOCAL ACOES ESPECIAIS
					if(chkTipoObraServ.Checked)
					{
						// This return ends the whole worker lambda, so the later sections and the
						// completion block do not run.
						if(AppControl.Fiscal == null)
						{
                               this.Toaster("Só é possível sincronizar os dados após se identificar", TipoToaster.Exclamation);
							return;
						}
						using(var db = new Database())
						{	
							//Pega a posição Id da Tabela LogTabelas que referência a tabela acoesEspeciais
							int LogTabelas_Id = db.ExecuteScalar<int>("SELECT Id FROM LogTabelas WHERE nomeTabela ='acoesEspeciais'");
							//Caso não exista índece da Tabela acoesEspeciais, cria um item na LogTabelasRelatório
							if (LogTabelas_Id == 0)
								db.Execute("INSERT INTO LogTabelas (nomeTabela, statusSincronia, qtdRegsitros, DataUltimaSincronia) values ('acoesEspeciais', 'erro', '0', ?)", DateTime.Now.ToString());
							else
							{
								db.Execute("UPDATE LogTabelas SET statusSincronia = 'erro', qtdRegsitros = '0', DataUltimaSincronia = ?  WHERE Id = ?;", DateTime.Now.ToString(), LogTabelas_Id);
							}

							RunOnUiThread(() => { prgDlg.SetMessage("Importando Ações Especiais"); });
							// The auxiliary group runs seven imports in sequence, each replacing
							// its own table in its own transaction. The single 'acoesEspeciais'
							// LogTabelas row covers all seven and stays 'erro' if any of them
							// throws.
							qtdeRegistros = qtdeRegistros + ImportaAcoesEspeciais(fisc, pwd);

							RunOnUiThread(() => { prgDlg.SetMessage("Importando Infringências"); });
							qtdeRegistros = qtdeRegistros + ImportaTipoDeInfracao(fisc, pwd);

							RunOnUiThread(() => { prgDlg.SetMessage("Importando Inspetorias"); });
							qtdeRegistros = qtdeRegistros + ImportaInspetorias(fisc, pwd);

							RunOnUiThread(() => { prgDlg.SetMessage("Importando Tipos de Serviço"); });
							qtdeRegistros = qtdeRegistros + ImportaTipoDeServico(fisc, pwd);

							RunOnUiThread(() => { prgDlg.SetMessage("Importando Eventos de Diligência"); });
							qtdeRegistros = qtdeRegistros + ImportaEventosDiligencias(fisc, pwd);

                            RunOnUiThread(() => { prgDlg.SetMessage("Importando Atividade"); });
                            // ImportaAtividade and ImportaConstatacao send only the key, not the
                            // fiscal Id.
                            qtdeRegistros = qtdeRegistros + ImportaAtividade(pwd);

                            RunOnUiThread(() => { prgDlg.SetMessage("Importando Constatação"); });
                            qtdeRegistros = qtdeRegistros + ImportaConstatacao(pwd);

							LogTabelas_Id = db.ExecuteScalar<int>("SELECT Id FROM LogTabelas WHERE nomeTabela ='acoesEspeciais'");
							db.Execute("UPDATE LogTabelas SET statusSincronia = 'concluido', qtdRegsitros = ?, DataUltimaSincronia = ?  WHERE Id = ?;", qtdeRegistros.ToString(), DateTime.Now.ToString(), LogTabelas_Id);
						}
					}

					//--------- Atualização pela TAB LOCAL PROF
					if(chkProf.Checked)
					{
						if(AppControl.Fiscal == null)
						{
                               this.Toaster("Só é possível sincronizar os dados após se identificar", TipoToaster.Exclamation);
							return;
						}
						
						using(var db = new Database())
						{	
							// Same paged profissional import as ImportaProf: 85 pages with resume
							// from the saved page.
							int total = 85;
							int inicio = 1;
							string populaTablePrimeraVez = null;
							// For a new row, MinValue is the date sent to the service with each
							// page.
							DateTime DataUltimaSincroniaAux = DateTime.MinValue;
							
							//Pega a posição Id da Tabela LogTabelas que referência a tabela Profissional
							int LogTabelas_Id = db.ExecuteScalar<int>("SELECT Id FROM LogTabelas WHERE nomeTabela ='Profissional'");
							//Caso não exista índece da Tabela Profissional, cria um item na LogTabelasRelatório
							if (LogTabelas_Id == 0)
							{
								db.Execute("INSERT INTO LogTabelas (nomeTabela, statusSincronia, qtdRegsitros, DataUltimaSincronia) values ('Profissional', 'erro', '0', ?)", DateTime.Now.ToString());
								// The Id is read again after the INSERT so the page updates below
								// target the new row.
								LogTabelas_Id = db.ExecuteScalar<int>("SELECT Id FROM LogTabelas WHERE nomeTabela ='Profissional'");
								populaTablePrimeraVez = null;//Para não truncar a table, visto que não existirá nada para apagar
							}
							else
							{
								//Pega a página em que o Android parou.
								string situacao = db.ExecuteScalar<string>("SELECT statusSincronia FROM LogTabelas WHERE Id = ?", LogTabelas_Id);
								if (situacao.Trim() != "concluido")
								{
									string situacao2 = situacao.Trim().Replace ("Pg", "");
									situacao2 = situacao2.Trim().Replace ("Erro", "");
									if (situacao2.IsNumeric())
									{
										inicio = situacao2.ToInt();
									}
								}
								populaTablePrimeraVez = "N";//Para truncar a table, visto que nossa intenção é continuar de onde parou.
								DataUltimaSincroniaAux = db.ExecuteScalar<DateTime>("SELECT DataUltimaSincronia FROM LogTabelas WHERE Id = ?", LogTabelas_Id);
								db.Execute("UPDATE LogTabelas SET statusSincronia = 'erro', qtdRegsitros = '0', DataUltimaSincronia = ?  WHERE Id = ?;", DateTime.Now.ToString(), LogTabelas_Id);
							}

							for(int i = inicio; i <= total; i++)
							{
								db.Execute("UPDATE LogTabelas SET statusSincronia = ?, qtdRegsitros = '0', DataUltimaSincronia = ?  WHERE Id = ?;", "Pg " + i + " Erro", DateTime.Now.ToString(), LogTabelas_Id);
								RunOnUiThread(() => { prgDlg.SetMessage(string.Format("Importando Profissionais ({0} de "+total+")",i)); });
								// Each page is upserted by ImportaProfissionais, so pages add up
								// and re-fetched rows are overwritten.
								qtdeRegistros = qtdeRegistros + ImportaProfissionais (fisc, pwd, Convert.ToInt16(i), populaTablePrimeraVez, DataUltimaSincroniaAux);

								//Para caso haja uma sincronia interrompida, prever o número de páginas.
								if (populaTablePrimeraVez == "N")
								{
									// When the row existed before this run, only one page is
									// fetched, because i jumps past total.
									i = 100;
								}
							}
							LogTabelas_Id = db.ExecuteScalar<int>("SELECT Id FROM LogTabelas WHERE nomeTabela ='Profissional'");
							db.Execute("UPDATE LogTabelas SET statusSincronia = 'concluido', qtdRegsitros = ?, DataUltimaSincronia = ?  WHERE Id = ?;", qtdeRegistros.ToString(), DateTime.Now.ToString(), LogTabelas_Id);
						}
					}
					
					//--------- Atualização pela TAB LOCAL EMPRESA (apenas empresas com registro)
					if(chkEmpresaComRegistro.Checked)
					{
						if(AppControl.Fiscal == null)
						{
                               this.Toaster("Só é possível sincronizar os dados após se identificar", TipoToaster.Exclamation);
							return;
						}

						using(var db = new Database())
						{
							// Companies come in 17 pages. Only the ComRegistro type (1) is
							// requested.
							int total = 17;
							int inicio = 1;
							string populaTablePrimeraVez = null;
							DateTime DataUltimaSincroniaAux = DateTime.MinValue;

							//Pega a posição Id da Tabela LogTabelas que referência a tabela Empresa
							int LogTabelas_Id = db.ExecuteScalar<int>("SELECT Id FROM LogTabelas WHERE nomeTabela ='Empresa'");
							//Caso não exista índece da Tabela Empresa, cria um item na LogTabelasRelatório
							if (LogTabelas_Id == 0)
							{
								db.Execute("INSERT INTO LogTabelas (nomeTabela, statusSincronia, qtdRegsitros, DataUltimaSincronia) values ('Empresa', 'erro', '0', ?)", DateTime.Now.ToString());
								LogTabelas_Id = db.ExecuteScalar<int>("SELECT Id FROM LogTabelas WHERE nomeTabela ='Empresa'");
								populaTablePrimeraVez = null;//Para não truncar a table, visto que não existirá nada para apagar
							}
							else
							{
								//Pega a página em que o Android parou.
								string situacao = db.ExecuteScalar<string>("SELECT statusSincronia FROM LogTabelas WHERE Id = ?", LogTabelas_Id);
								if (situacao.Trim() != "concluido")
								{
									string situacao2 = situacao.Trim().Replace ("Pg", "");
									situacao2 = situacao2.Trim().Replace ("Erro", "");
									if (situacao2.IsNumeric())
									{
										inicio = situacao2.ToInt();
									}
								}
								populaTablePrimeraVez = "N";//Para truncar a table, visto que nossa intenção é continuar de onde parou.
								DataUltimaSincroniaAux = db.ExecuteScalar<DateTime>("SELECT DataUltimaSincronia FROM LogTabelas WHERE Id = ?", LogTabelas_Id);
								db.Execute("UPDATE LogTabelas SET statusSincronia = 'erro', qtdRegsitros = '0', DataUltimaSincronia = ?  WHERE Id = ?;", DateTime.Now.ToString(), LogTabelas_Id);
							}

							for(int i = inicio; i <= total; i++)
							{
								db.Execute("UPDATE LogTabelas SET statusSincronia = ?, qtdRegsitros = '0', DataUltimaSincronia = ?  WHERE Id = ?;", "Pg " + i + " Erro", DateTime.Now.ToString(), LogTabelas_Id);
								RunOnUiThread(() => { prgDlg.SetMessage(string.Format("Importando Empresas ({0} de "+total+")",i)); });
								// Sends the page, the company type code, the existing-row flag and
								// the previous sync date with each call.
								qtdeRegistros = qtdeRegistros + ImportaEmpresas (fisc, pwd, Convert.ToInt16(i), Convert.ToInt16(enTipoEmpresa.ComRegistro), populaTablePrimeraVez, DataUltimaSincroniaAux);

								//Para caso haja uma sincronia interrompida, prever o número de páginas.
								if (populaTablePrimeraVez == "N")
								{
									i = 100;
								}
							}
							LogTabelas_Id = db.ExecuteScalar<int>("SELECT Id FROM LogTabelas WHERE nomeTabela ='Empresa'");
							db.Execute("UPDATE LogTabelas SET statusSincronia = 'concluido', qtdRegsitros = ?, DataUltimaSincronia = ?  WHERE Id = ?;", qtdeRegistros.ToString(), DateTime.Now.ToString(), LogTabelas_Id);
						}
					}

					//--------- Atualização pela TAB LOCAL CEP (RS)
					if(chkCepRS.Checked)
					{
						if(AppControl.Fiscal == null)
						{
                               this.Toaster("Só é possível sincronizar os dados após se identificar", TipoToaster.Exclamation);
							return;
						}

						using(var db = new Database())
						{
							// CEP RS uses 9 pages and resumes at the saved page. Unlike the
							// profissional and empresa sections, it continues through to page 9
							// rather than stopping after one page.
							int total = 9;
							int inicio = 1;
							//Pega a posição Id da Tabela LogTabelas que referência a tabela CepRS
							int LogTabelas_Id = db.ExecuteScalar<int>("SELECT Id FROM LogTabelas WHERE nomeTabela ='CepRS'");
							//Caso não exista índece da Tabela CepRS, cria um item na LogTabelasRelatório
							if (LogTabelas_Id == 0)
							{
								db.Execute("INSERT INTO LogTabelas (nomeTabela, statusSincronia, qtdRegsitros, DataUltimaSincronia) values ('CepRS', 'erro', '0', ?)", DateTime.Now.ToString());
								LogTabelas_Id = db.ExecuteScalar<int>("SELECT Id FROM LogTabelas WHERE nomeTabela ='CepRS'");
							}
							else
							{
								string situacao = db.ExecuteScalar<string>("SELECT statusSincronia FROM LogTabelas WHERE Id = ?", LogTabelas_Id);
								if (situacao.Trim() != "concluido")
								{
									string situacao2 = situacao.Trim().Replace ("Pg", "");
									situacao2 = situacao2.Trim().Replace ("Erro", "");
									if (situacao2.IsNumeric())
									{
										inicio = situacao2.ToInt();
									}
								}
								db.Execute("UPDATE LogTabelas SET statusSincronia = 'erro', qtdRegsitros = '0', DataUltimaSincronia = ?  WHERE Id = ?;", DateTime.Now.ToString(), LogTabelas_Id);
							}

							for(int i = inicio; i <= total; i++)
							{
								db.Execute("UPDATE LogTabelas SET statusSincronia = ?, qtdRegsitros = '0', DataUltimaSincronia = ?  WHERE Id = ?;", "Pg " + i + " Erro", DateTime.Now.ToString(), LogTabelas_Id);
								RunOnUiThread(() => { prgDlg.SetMessage(string.Format("Importando Ceps do Rio Grande do Sul ({0} de "+total+")", i)); });
								// ImportaCep upserts by Id without clearing the table, so the
								// pages add up to one state's CEPs.
								qtdeRegistros = qtdeRegistros + ImportaCep (Convert.ToInt16(i), fisc, pwd, "RS");
							}
							// CidadesPR is emptied and then rebuilt below from every stored RS Cep
							// row.
							db.Execute("DELETE FROM CidadesPR");
							LogTabelas_Id = db.ExecuteScalar<int>("SELECT Id FROM LogTabelas WHERE nomeTabela ='CepRS'");
							db.Execute("UPDATE LogTabelas SET statusSincronia = 'concluido', qtdRegsitros = ?, DataUltimaSincronia = ?  WHERE Id = ?;", qtdeRegistros.ToString(), DateTime.Now.ToString(), LogTabelas_Id);
							RunOnUiThread(() => { prgDlg.SetMessage("Importando Cidades do Rio Grande do Sul"); });
							//----------Agora faz a cópia na TabelaCidadesPR.
							lstConsultaCEP = new ConsultaCepAdapter(this, db.Table<Cep>().Where(x => x.Uf == "RS").OrderBy(x => x.IdCidade).ToList());
							// One CidadesPR row is made per distinct IdCidade; the lookup returns
							// 0 when the city is absent. The first Cep of each city in IdCidade
							// order supplies the name, which already ends in " - RS", along with
							// Uf and IdInsp.
							for (int m = 0; m <= lstConsultaCEP.Count - 1; m++)
							{
								int ColunaId = Convert.ToInt32(lstConsultaCEP[m].IdCidade);
								if (db.ExecuteScalar<int>("SELECT Id FROM CidadesPR WHERE Id=?", ColunaId) == 0)
								{
									db.InsertOrReplace(new CidadesPR
                                    {
										Id = ColunaId,
										Cidade = lstConsultaCEP[m].Cidade,
										Uf = lstConsultaCEP[m].Uf,
										IdInsp = lstConsultaCEP[m].IdInsp                                
									});
								}
							}
						}
					}

					//------------Atualização pela TAB LOCAL CEP (SC)
					if(chkCepSC.Checked)
					{
						// CEP SC has its own LogTabelas row, 'CepSC', separate from the RS one.
						if(AppControl.Fiscal == null)
						{
                               this.Toaster("Só é possível sincronizar os dados após se identificar", TipoToaster.Exclamation);
							return;
						}

						using(var db = new Database())
						{
							//Pega a posição Id da Tabela LogTabelas que referência a tabela CepSC
							int LogTabelas_Id = db.ExecuteScalar<int>("SELECT Id FROM LogTabelas WHERE nomeTabela ='CepSC'");
							//Caso não exista índece da Tabela CepSC, cria um item na LogTabelasRelatório
							if (LogTabelas_Id == 0)
							{
								db.Execute("INSERT INTO LogTabelas (nomeTabela, statusSincronia, qtdRegsitros, DataUltimaSincronia) values ('CepSC', 'erro', '0', ?)", DateTime.Now.ToString());
								LogTabelas_Id = db.ExecuteScalar<int>("SELECT Id FROM LogTabelas WHERE nomeTabela ='CepSC'");
							}
							else
							{
								db.Execute("UPDATE LogTabelas SET statusSincronia = 'erro', qtdRegsitros = '0', DataUltimaSincronia = ?  WHERE Id = ?;", DateTime.Now.ToString(), LogTabelas_Id);
							}
							
							// Always fetches pages 1 to 9. The saved page is not parsed, so an
							// interrupted SC import starts over.
							int total = 9;
							for(int i = 1; i <= total; i++)
							{
								db.Execute("UPDATE LogTabelas SET statusSincronia = ?, qtdRegsitros = '0', DataUltimaSincronia = ?  WHERE Id = ?;", "Pg " + i + " Erro", DateTime.Now.ToString(), LogTabelas_Id);
								RunOnUiThread(() => { prgDlg.SetMessage(string.Format("Importando Ceps de Santa Catarina ({0} de "+total+")", i)); });
								qtdeRegistros = qtdeRegistros + ImportaCep (Convert.ToInt16(i), fisc, pwd, "SC");
							}
							LogTabelas_Id = db.ExecuteScalar<int>("SELECT Id FROM LogTabelas WHERE nomeTabela ='CepSC'");
							db.Execute("UPDATE LogTabelas SET statusSincronia = 'concluido', qtdRegsitros = ?, DataUltimaSincronia = ?  WHERE Id = ?;", qtdeRegistros.ToString(), DateTime.Now.ToString(), LogTabelas_Id);
						}
					}

					// The completion block runs on the UI thread after every checked section has
					// finished without throwing.
					RunOnUiThread(() =>
					{
						using(var db = new Database())
						{	
							// Records the sync time, then rebinds the spinner and reloads the
							// labels and RF button so the new data appears.
							new ConfiguracaoService(db).AtualizaUltimaSincronizacao();
							this.BindObjects();
							this.CarregaDados();
							//Calcular tempo decorrido e exibir na tela de Sincronia no fim do processamento
							string tempo = string.Format("{0:D2}:{1:D2}",(DateTime.Now - inicioSincronia).Minutes,(DateTime.Now - inicioSincronia).Seconds);
							string msgSinc = string.Format("{0} registros importados. Tempo de {1}", qtdeRegistros, tempo);
							UtilActivity.MensagemDeInformacao(this, "Sincronização", msgSinc, null );
							
							prgDlg.Dismiss();
							cmdSync.Enabled = true;
							// Gathers a status report: app version, GPS state, last sync dates and
							// table counts.
							PackageInfo pInfo = PackageManager.GetPackageInfo(PackageName, PackageInfoFlags.Configurations);
							string StatusGPS = "Desligado";
							Android.Locations.LocationManager mgr;
							mgr = (Android.Locations.LocationManager)this.GetSystemService(Android.Content.Context.LocationService);
							if (mgr.IsProviderEnabled(LocationManager.GpsProvider))
							{
								StatusGPS = "Ligado";
							
							}
							DateTime lastSincroniaDateFisc = db.ExecuteScalar<DateTime>("SELECT DataUltimaSincronia FROM LogTabelas WHERE nomeTabela ='Fiscal'");
							DateTime lastSincroniaDateAcoesEspeciais = db.ExecuteScalar<DateTime>("SELECT DataUltimaSincronia FROM LogTabelas WHERE nomeTabela ='acoesEspeciais'");
							DateTime lastSincroniaDateProf = db.ExecuteScalar<DateTime>("SELECT DataUltimaSincronia FROM LogTabelas WHERE nomeTabela ='Profissional'");
							DateTime lastSincroniaDateEmpresa = db.ExecuteScalar<DateTime>("SELECT DataUltimaSincronia FROM LogTabelas WHERE nomeTabela ='Empresa'");
							DateTime lastSincroniaDateRS = db.ExecuteScalar<DateTime>("SELECT DataUltimaSincronia FROM LogTabelas WHERE nomeTabela ='CepRS'");
							DateTime lastSincroniaDateEvento = db.ExecuteScalar<DateTime>("SELECT DataUltimaSincronia FROM LogTabelas WHERE nomeTabela ='eventoDiligencia'");
							int aux = db.Table<TipoDeInfracao>().Count() + db.Table<Inspetorias>().Count() + db.Table<TipoDeServico>().Count() + db.Table<acoesEspeciais>().Count() + db.Table<eventoDiligencia>().Count();
							int rs = db.ExecuteScalar<int>("SELECT COUNT(*) FROM Cep WHERE Uf == 'RS'");
							string art = "";
							// Collects the 'ART' LogTabelas statuses for complementos 1 to 55,
							// joined with " quebraLinha". Missing rows are skipped.
							for (int i=1; i <= 55; i++)
							{
								string nomeArt = db.ExecuteScalar<string>("SELECT statusSincronia FROM LogTabelas WHERE nomeTabela ='ART' AND complemento=?", i.ToString());
								if (nomeArt != null) { art = art + nomeArt +" quebraLinha"; };
							}
							var wb = new WebClient();
							wb.Headers.Add("Content-Type", "binary/octet-stream");
							var enderecoPHP = "http://infofisc-servidor.example/pop/fiscalizacao/POPFISCA/INFOFISC/registra.php?";
							enderecoPHP = enderecoPHP + "idUsuario=" + AppControl.Fiscal.Value;
							// Appends the string form of the logged-in Fiscal row. First() throws
							// if that fiscal is missing, which ends the completion block in an
							// exception.
							enderecoPHP = enderecoPHP + "&usuario=" + db.Table<Fiscal>().Where(x => x.Id_fiscal == AppControl.Fiscal.Value).First();
							enderecoPHP = enderecoPHP + "&aparelho=" + Android.OS.Build.Model;
							enderecoPHP = enderecoPHP + "&versao=" + pInfo.VersionName;
							enderecoPHP = enderecoPHP + "&gps=" + StatusGPS;
							enderecoPHP = enderecoPHP + "&fisc=" + db.Table<Fiscal>().Count();
							enderecoPHP = enderecoPHP + "&fiscData=" + lastSincroniaDateFisc;
							enderecoPHP = enderecoPHP + "&pro=" + db.Table<Profissional>().Count();
							enderecoPHP = enderecoPHP + "&proData=" + lastSincroniaDateProf;
							enderecoPHP = enderecoPHP + "&emp=" + db.Table<Empresa>().Count();
							enderecoPHP = enderecoPHP + "&empData=" + lastSincroniaDateEmpresa;
							enderecoPHP = enderecoPHP + "&aux=" + aux;
							enderecoPHP = enderecoPHP + "&auxData=" + lastSincroniaDateAcoesEspeciais;
							enderecoPHP = enderecoPHP + "&cep=" + rs;
							enderecoPHP = enderecoPHP + "&cepData=" + lastSincroniaDateRS;
							enderecoPHP = enderecoPHP + "&EventoData=" + lastSincroniaDateEvento;
							enderecoPHP = enderecoPHP + "&art=" + art;

                            // Sends the report as a fire-and-forget asynchronous upload with a
                            // single-space body. Its result is not observed.
                            wb.UploadStringAsync(new Uri(enderecoPHP), " ");
						}
					});
				}
				catch (SoapException erro)
                {
                    RunOnUiThread(() =>
                    {
						// On failure the button is re-enabled and the dialog closed. Sections
						// already finished keep their 'concluido' rows.
						cmdSync.Enabled = true;
                        prgDlg.Dismiss();
                        this.PopUp((erro.Actor != null) ? erro.Actor : erro.Message, true, TipoToaster.Exclamation);
                    });
                }
                catch (Exception erro)
                {
                    RunOnUiThread(() =>
                    {
						cmdSync.Enabled = true;
                        prgDlg.Dismiss();
						this.PopUp(erro.Message, true, TipoToaster.Exclamation);
                    });
                }
			});
		}

        /// <summary>
        /// obj 1 means the user asked for the check, which adds a toast when the app is current.
        /// Any other value keeps quiet in that case.
        /// </summary>
        public void VerificaAtualizacao(int obj)
        {
            PackageInfo pInfo = PackageManager.GetPackageInfo(PackageName, PackageInfoFlags.Configurations);
            
            // The installed version becomes an integer by dropping the dots: "1.2.3" gives 123,
            // which is compared with the server's number. "1.10.0" gives 1100.
            int versaoAtualAux = pInfo.VersionName.Replace(".", "").ToInt();
            Sdt_Versao_InfFisc_Entrada param = new Sdt_Versao_InfFisc_Entrada { versao = "1" };
            // The dialog is shown directly here, so this method must be called on the UI thread.
            ProgressDialog prgDlg = ProgressDialog.Show(this, "Aguarde", "Verificando versão...", true);
            ThreadPool.QueueUserWorkItem(o =>
            {
                try
                {
                    // Only the first entry of the reply is read. An empty reply throws and is
                    // reported by the generic catch.
                    int versaoSaturno = wsVersao.Execute(param)[0].versaoatualapp;
                    RunOnUiThread(() =>
                    {
                        prgDlg.Dismiss();
                        if (versaoAtualAux < versaoSaturno)
                        {
                            if(valida == 0)
                            {
                                valida++;
                                // Adds a refresh action to the bar that opens the download address
                                // in an app chooser. valida keeps it from being added twice.
                                LegacyBar.AddAction(new CustomActionBar(this, Resource.Drawable.ic_refresh_white_24dp, (v) =>
                                {
                                    Android.Net.Uri uri = Android.Net.Uri.Parse("http://infofisc-servidor.example/download/infofisc.apk");

                                    Android.Content.Intent intent = new Android.Content.Intent(Android.Content.Intent.ActionView);
                                    intent.SetData(uri);

                                    var intentGerado = Android.Content.Intent.CreateChooser(intent, "Open with");
                                    this.StartActivity(intentGerado);
                                }), 0);
                            }
                        } else {
                            // The "up to date" toast appears only when the user started the check.
                            if (obj == 1)
                                this.Toaster("Seu InfoFisc está atualizado, versão " + pInfo.VersionName, TipoToaster.Exclamation);
                        }
                    });
                }
                catch (SoapException erro)
                {
                    RunOnUiThread(() =>
                    {
                        prgDlg.Dismiss();
                        this.PopUp((erro.Actor != null) ? erro.Actor : erro.Message, true, TipoToaster.Exclamation);
                    });
                }
                catch (Exception erro)
                {
                    RunOnUiThread(() =>
                    {
                        prgDlg.Dismiss();
                        this.PopUp(erro.Message, true, TipoToaster.Exclamation);
                    });
                }
            });
        }

		/// <summary>
		/// Fetches construction phases, then deletes and refills FaseDaObra in one transaction, so
		/// a failed insert leaves the old rows. Returns the number of entries received.
		/// </summary>
		public int ImportaFasesDaObra (int fisc, string pwd)
		{
			Sdt_ListarFasesDaObra_Entrda param = new Sdt_ListarFasesDaObra_Entrda { Fisc = fisc, Pwd = pwd };
			var fases = wsFasesDaObra.Execute(param);
			using (var db = new Database()) 
			{
				db.RunInTransaction(() => 
				{
					db.Execute ("DELETE FROM FaseDaObra;");
					for (int i = 0; i <= fases.Count() - 1; i++) 
					{
						db.Insert (new TabFisc.Mobile.Core.Domain.FaseDaObra 
						{
							Id = fases [i].Id,
							Descricao = fases [i].Descricao
						});
					}
				});
			}
			return fases.Count();
		}

		/// <summary>
		/// Same replace-in-one-transaction pattern for TipoDeObra, returning the number of entries
		/// received.
		/// </summary>
		public int ImportaTipoDeObra (int fisc, string pwd)
		{
			SDT_ListarTiposDeObra_Entrada param = new SDT_ListarTiposDeObra_Entrada { Fisc = fisc, Pwd = pwd };
			var obras = wsTiposDeObra.Execute(param);
			using (var db = new Database()) 
			{
				db.RunInTransaction(() => 
				{
					db.Execute ("DELETE FROM TipoDeObra;");
					for (int i = 0; i <= obras.Count() - 1; i++) 
					{
						db.Insert (new TabFisc.Mobile.Core.Domain.TipoDeObra 
						{
							Id = obras [i].Id,
							Descricao = obras [i].Descricao
						});
					}
				});
			}
			return obras.Count();
		}
		
		/// <summary>
		/// Service-type results are written into the TipoDeInfracao table, skipping empty
		/// descriptions. The returned count includes the skipped entries.
		/// </summary>
		public int ImportaTipoDeServico (int fisc, string pwd)
		{
			SDT_ListarTipoDeServico_Entrada param = new SDT_ListarTipoDeServico_Entrada { Fisc = fisc, Pwd = pwd };
			var servicos = wsTipoDeServico.Execute (param);
			using (var db = new Database())
			{
				db.RunInTransaction (() => 
				{
					db.Execute ("DELETE FROM TipoDeInfracao;");
					for (int i = 0; i <= servicos.Count() - 1; i++)
					{
						if(servicos [i].Descricao != "")
						{
							db.Insert (new TabFisc.Mobile.Core.Domain.TipoDeInfracao 
							{
								Id = servicos [i].Id,
								Descricao = servicos [i].Descricao,
								TipoArrolado = servicos[i].TipoArrolado
							});
						}
					}
				});
			}
			return servicos.Count();
		}

		/// <summary>
		/// Fetches fiscals with only a fixed key. An empty reply makes First() throw before the
		/// transaction, so the stored fiscals stay as they were.
		/// </summary>
		public int ImportaFiscaisAtivosRS ()
		{
			Sdt_Fiscal_Entrada param = new Sdt_Fiscal_Entrada 
			{
				palavrachave_fiscal = "WS_PALAVRA_CHAVE"
			};
			var lstFiscais = wsRS.Execute (param);
			using (var db = new Database ()) 
			{
				UtilCrypto.DecryptSimple(lstFiscais.First().Senha_fiscal);
				db.RunInTransaction (() =>
				{
					db.Execute ("DELETE FROM Fiscal;");
					for (int i = 0; i <= lstFiscais.Count() - 1; i++) 
					{
						// Skips names whose first four characters are "INSP" or "CRON".
						// Substring(0,4) requires at least four characters. The return value still
						// counts the skipped entries.
						if((lstFiscais[i].Nome_fiscal.Substring(0,4) != "INSP") && (lstFiscais[i].Nome_fiscal.Substring(0,4) != "CRON"))
						{
							db.Insert (new TabFisc.Mobile.Core.Domain.Fiscal 
							{
								Id_fiscal = lstFiscais[i].Id_fiscal,
								Nome_fiscal = lstFiscais[i].Nome_fiscal,
								Senha_fiscal = lstFiscais[i].Senha_fiscal,
								Usuario_fiscal = lstFiscais[i].Usuario_fiscal,
								Funcao_fiscal = lstFiscais[i].Funcao_fiscal,
								IdOrganoLotacaoAtualReg_fiscal = lstFiscais[i].LotacaoAtualReg_fiscal,
								IdOrganoLotacaoAtualInsp_fiscal = lstFiscais[i].LotacaoAtualInsp_fiscal,
								Nivel_fiscal = (int)lstFiscais[i].Nivel_fiscal
							});
						}
					}
				});
			}
			return lstFiscais.Count();
		}
		
		/// <summary>
		/// Sends Algarismo 1 and Tipo 1. Only actions with a non-empty RazaoSocial whose period
		/// overlaps an eight-day margin around today are kept.
		/// </summary>
		public int ImportaAcoesEspeciais (int fisc, string pwd)
		{
			TabFisc.Mobile.TabFiscSyncWSAcoesEspeciais.SDT_ListaEmpresas_Entrada param = new TabFisc.Mobile.TabFiscSyncWSAcoesEspeciais.SDT_ListaEmpresas_Entrada { Fisc = fisc, Pwd = pwd, Algarismo = 1, Tipo = 1 };
			var acoesEspeciais = wsAcoesEspeciais.Execute (param);
			using (var db = new Database ()) 
			{
				db.RunInTransaction (() =>
				{
					db.Execute ("DELETE FROM acoesEspeciais;");
					for (int i = 0; i <= acoesEspeciais.Count() - 1; i++) 
					{
						if((acoesEspeciais[i].RazaoSocial != "") && (acoesEspeciais[i].RazaoSocial != null)){
							if (acoesEspeciais [i].DataSituacao.Day > 0){
								string DataSituacao = acoesEspeciais[i].DataSituacao.ToString();
								if (acoesEspeciais [i].DataRegistro.Day > 0){
									string DataRegistro = acoesEspeciais[i].DataRegistro.ToString();
									// The dates go through ToString and Convert.ToDateTime using
									// the current culture. DataSituacao becomes the start and
									// DataRegistro the end.
									DateTime DataInicial = Convert.ToDateTime(DataSituacao);
									DateTime DataFinal = Convert.ToDateTime(DataRegistro);
									
									// Kept when the start is at most 8 days ahead and the end at
									// most 8 days past. Example: on the 10th, an action from the
									// 15th to the 20th is kept (15 ≤ 18 and 20 ≥ 2), and one
									// ending on the 1st is dropped.
									if(DataInicial <= DateTime.Now.AddDays(8))
									{
										if(DataFinal >= DateTime.Now.AddDays(-8))
										{
											db.Insert (new TabFisc.Mobile.Core.Domain.acoesEspeciais 
											{
												Id = acoesEspeciais [i].Id,
												Descricao = acoesEspeciais [i].RazaoSocial,
												DataInicial =  DataInicial,
												DataFinal = DataFinal
											});							
										}
									}
								}
							}
						}
					}
				});
			}
			// Returns the number received, not the number inserted.
			return acoesEspeciais.Count();
		}
		
		/// <summary>
		/// Replaces eventoDiligencia, skipping null or empty descriptions. The returned count
		/// includes the skipped ones.
		/// </summary>
		public int ImportaEventosDiligencias (int fisc, string pwd)
		{
			SDT_EventoDiligencia_Entrada param = new SDT_EventoDiligencia_Entrada { Fisc = fisc, Pwd = pwd, Algarismo = 1, Tipo = 1 };
			var eventosDiligencia = WsEventoDiligencia.Execute (param);
			using (var db = new Database ()) 
			{
				db.RunInTransaction (() =>
					                     {
					                     	db.Execute ("DELETE FROM eventoDiligencia;");
					                     	for (int i = 0; i <= eventosDiligencia.Count() - 1; i++) 
					                     	{
					                     		if((eventosDiligencia[i].Descricao != "") && (eventosDiligencia[i].Descricao != null))
					                     		{
					                     			db.Insert (new TabFisc.Mobile.Core.Domain.eventoDiligencia 
					                     			           {
					                     			           	Id = (int)eventosDiligencia [i].Id,
					                     			           	Descricao = eventosDiligencia [i].Descricao,
					                     			           	eventoDataValidade = eventosDiligencia[i].eventoDataValidade
					                     			           });
					                     		}
					                     	}
					                     });
			}
			return eventosDiligencia.Count();
		}
		
		/// <summary>
		/// Infraction types from the tablet service are stored in the TipoDeServico table, with
		/// Ordenacao taken from TipoArrolado. The table is replaced in one transaction.
		/// </summary>
		public int ImportaTipoDeInfracao (int fisc, string pwd)
		{
			SDT_ListarTiposDeInfracaoTablet_Entrada param = new SDT_ListarTiposDeInfracaoTablet_Entrada { Fisc = fisc, Pwd = pwd };
			var infracoes = wsTipoDeInfracao.Execute(param);
			using (var db = new Database ()) 
			{
				db.RunInTransaction (() => 
				{
					db.Execute ("DELETE FROM TipoDeServico;");
					for (int i = 0; i <= infracoes.Count() - 1; i++) 
					{
						db.Insert (new TabFisc.Mobile.Core.Domain.TipoDeServico
						{
							Id = (int)infracoes[i].Id,
							Descricao = infracoes[i].Descricao,
							Ordenacao = (int)infracoes[i].TipoArrolado 
						});
					}
				});
			}
			return infracoes.Count();
		}

        /// <summary>
        /// Replaces Atividade together with its links in InfracaoAtividade, in one transaction.
        /// Returns only the number of activities inserted, that is, those with a non-zero Id.
        /// </summary>
        public int ImportaAtividade(string pwd)
        {
            Sdt_Atv_Entrada param = new Sdt_Atv_Entrada { palavrachave = pwd };
            var atividade = WSAtividade.Execute(param);
            int totalAtividade = 0;
            using (var db = new Database())
            {
                db.RunInTransaction(() =>
                {
                    db.Execute("DELETE FROM Atividade;");
                    db.Execute("DELETE FROM InfracaoAtividade;");
                    for (int i = 0; i <= atividade.Count() - 1; i++)
                    {
                        if (atividade[i].Id_Atividade != 0)
                        {
                            totalAtividade = totalAtividade + 1;
                            db.Insert(new TabFisc.Mobile.Core.Domain.Atividade
                            {
                                Id = atividade[i].Id_Atividade,
                                Descricao = atividade[i].Descricao_Atividade,
                                Ativo = (int)atividade[i].Ativo_Atividade
                            });
                            // Each activity's AtvEmp_Relacao entries become links to infraction
                            // types, skipping zero Ids.
                            for (int j = 0; j <= atividade[i].AtvEmp_Relacao.Count() - 1; j++)
                            {
                                if (atividade[i].AtvEmp_Relacao[j].Id_AtvEmp != 0)
                                {
                                    db.Insert(new TabFisc.Mobile.Core.Domain.InfracaoAtividade
                                    {
                                        IdAtividade = atividade[i].Id_Atividade,
                                        IdTipoInfracao = (int)atividade[i].AtvEmp_Relacao[j].Id_AtvEmp
                                    });
                                }
                            }                            
                        }
                    }                    
                });
            }
            return totalAtividade;
		}

        /// <summary>
        /// Replaces Constatacao, skipping zero Ids. The returned count covers only the inserted
        /// rows.
        /// </summary>
        public int ImportaConstatacao(string pwd)
        {
            Sdt_ConstatacaoEntrada param = new Sdt_ConstatacaoEntrada { PalavraChave_Constatacao = pwd };
            var constatacao = WSConstatacao.Execute(param);
            int totalConstatacao = 0;
            using (var db = new Database())
            {
                db.RunInTransaction(() =>
                {
                    db.Execute("DELETE FROM Constatacao;");
                    for (int i = 0; i <= constatacao.Count() - 1; i++)
                    {
                        if (constatacao[i].Id_Constatacao != 0)
                        {
                            totalConstatacao = totalConstatacao + 1;
                            db.Insert(new TabFisc.Mobile.Core.Domain.Constatacao
                            {
                                Id = constatacao[i].Id_Constatacao,
                                Descricao = constatacao[i].Descricao_Constatacao,
                                Ativo = (int)constatacao[i].Ativo_Constatacao,
								TipoDeServico = (int)constatacao[i].TpoInf_Constatacao,
								Titulo = constatacao[i].Titulo_Constatacao
                            });                            
                        }
                    }                    
                });
            }
            return totalConstatacao;
        }

		/// <summary>
		/// Replaces Inspetorias, skipping zero Ids. Codigo_Zonal is copied as an int, and the
		/// returned count covers only the inserted rows.
		/// </summary>
		public int ImportaInspetorias (int fisc, string pwd)
		{
			SDT_ListarInspetorias_Entrada param = new SDT_ListarInspetorias_Entrada { Fisc = fisc, Pwd = pwd };
			var inspetorias = wsInspetorias.Execute (param);
			int totalInspetorias = 0;
			using (var db = new Database ()) 
			{
				db.RunInTransaction (() => 
				{
					db.Execute ("DELETE FROM Inspetorias;");
					for (int i = 0; i <= inspetorias.Count() - 1; i++) 
					{			
						if (inspetorias[i].Id != 0)
						{
							totalInspetorias = totalInspetorias + 1;
							db.Insert (new TabFisc.Mobile.Core.Domain.Inspetorias 
							{
								Id = (int)inspetorias [i].Id,
								Descricao = inspetorias [i].Nome_Inspetoria,
								Codigo_Zonal = (int)inspetorias[i].Codigo_Zonal 
							});
						}
					}
				});
			}
			return totalInspetorias;
		}

		/// <summary>
		/// The service returns the last number of a reserved block, and the array covers the qtd
		/// numbers ending there. Example: qtd 3 and inicial 120 give "118", "119", "120". qtd 0
		/// gives an empty array.
		/// </summary>
		public string[] ImportaNumeracao (Int16 qtd)
		{
			Sdt_NroRel_InfFisc_Entrada param = new Sdt_NroRel_InfFisc_Entrada { qtde = qtd };
			int numero = wsNumeracao.Execute(param)[0].inicial;
			numero = numero - qtd + 1;
			var numeracao = new string[qtd];
			for (int i = 0; i < qtd; i++)
			{
				numeracao[i] = Convert.ToString(numero + i);
			}
			return numeracao;
		}

		/// <summary>
		/// Fetches one page of CEPs for a state and upserts each row by Id, without clearing the
		/// table first.
		/// </summary>
		public int ImportaCep (Int16 pg, int fisc, string pwd, string uf)
		{
			SDT_ListarCepsDoRS_Entrada param = new SDT_ListarCepsDoRS_Entrada { Fisc = fisc, Pwd = pwd, Pagina = pg, UfSgl = uf };
			var ceps = wsCEP.Execute(param);
			using(var db = new Database())
			{
				db.RunInTransaction (() => 
				{
					for(int i = 0; i <= ceps.Count() - 1; i++)
					{
						string logradouro;
						string bairro;
						// "0" from the service means no street or neighbourhood and is stored as
						// an empty string.
						if(ceps[i].Logradouro != "0")
						{
							logradouro = ceps[i].Logradouro;
						}
						else
						{
							logradouro = "";
						}
						if(ceps[i].Bairro != "0")
						{
							bairro = ceps[i].Bairro;
						}
						else
						{
							bairro = "";
						}
						// Cidade is stored as "name - UF", and IdInsp takes the service's Valido
						// value.
						db.InsertOrReplace(new TabFisc.Mobile.Core.Domain.Cep 
						{
							Id = ceps [i].Id,
							NomeLogradouro = logradouro,
							IdCidade = ceps [i].IdCidade,
							Cidade = ceps [i].Cidade + " - " + ceps [i].Uf,
							Bairro = bairro,
							Uf = ceps [i].Uf,
							IdInsp = (int)ceps [i].Valido
						});
					}
				});
			}
			return ceps.Count();
		}
		
		/// <summary>
		/// Fetches one page of profissionais and upserts each by Id, so earlier pages are kept. The
		/// flag and date are passed through to the service.
		/// </summary>
		public int ImportaProfissionais (int fisc, string pwd, Int16 pg, string populaTablePrimeraVez, DateTime DataUltimaSincroniaAux)
		{
			SDT_ListaProfissionais_Entrada param = new SDT_ListaProfissionais_Entrada { Fisc = fisc, Pwd = pwd, Pagina = pg, populaTablePrimeraVez = populaTablePrimeraVez, DataUltimaSincroniaAux = DataUltimaSincroniaAux};
			var profissionais = wsProfissionais.Execute (param);
			using (var db = new Database ()) 
			{
				db.RunInTransaction (() => 
				{
					for (int i = 0; i <= profissionais.Count() - 1; i++) 
					{
						string DDDCelular = "";
						string FoneCelular = "";
						string DDDComercial = "";
						string FoneComercial = "";
						// Phone fields have dashes, dots, slashes, spaces and parentheses removed.
						// Example: "(51) 3333-4444" becomes "5133334444". Null or empty numbers
						// stay empty.
						DDDCelular = Convert.ToString(profissionais[i].DDDCelular); DDDCelular = DDDCelular.Replace("-", "").Replace(".", "").Replace("/", "").Replace(" ", "").Replace("(", "").Replace(")", "");
						if ((profissionais[i].FoneCelular != "") && (profissionais[i].FoneCelular != null))
						{ 
							FoneCelular = profissionais[i].FoneCelular.Replace("-", "").Replace(".", "").Replace("/", "").Replace(" ", "").Replace("(", "").Replace(")", ""); }
						DDDComercial = Convert.ToString(profissionais[i].DDDComercial); DDDComercial = DDDComercial.Replace("-", "").Replace(".", "").Replace("/", "").Replace(" ", "").Replace("(", "").Replace(")", "");
						if ((profissionais[i].FoneComercial != "") && (profissionais[i].FoneComercial != null)) 
						{ FoneComercial = profissionais[i].FoneComercial.Replace("-", "").Replace(".", "").Replace("/", "").Replace(" ", "").Replace("(", "").Replace(")", ""); }
						// UltimaAtualizacao is set to today's date as dd/MM/yyyy.
						db.InsertOrReplace (new TabFisc.Mobile.Core.Domain.Profissional
						{
							Id =  Convert.ToInt32(profissionais [i].Id),
		                    Nome = profissionais[i].Nome,
							Carteira = profissionais[i].Carteira,
		                    CPF =   profissionais[i].Cpf,
		                    Situacao = Convert.ToInt32(profissionais[i].Situacao),
		                    DDDCelular = DDDCelular,
		                    FoneCelular = FoneCelular,
		                    DDDComercial = DDDComercial,
		                    FoneComercial = FoneComercial,							
							Titulos = profissionais [i].Titulos,
							Cidade = profissionais [i].Cidade,
							Uf = profissionais [i].Uf,
                            UltimaAtualizacao = DateTime.Now.ToString("dd/MM/yyyy")
						});
					}
				});
			}
			return profissionais.Count();
		}
		
		/// <summary>
		/// Fetches one page of companies of the given type and upserts each by Id, stamping today's
		/// date as dd/MM/yyyy. Returns the number of rows received.
		/// </summary>
		public int ImportaEmpresas (int fisc, string pwd, Int16 pg, Int16 tipo, string populaTablePrimeraVez, DateTime DataUltimaSincroniaAux)
		{
			TabFisc.Mobile.TabFiscSyncWSEmpresas.SDT_ListaEmpresas_Entrada param = new TabFisc.Mobile.TabFiscSyncWSEmpresas.SDT_ListaEmpresas_Entrada { Fisc = fisc, Pwd = pwd, Algarismo = pg, Tipo = tipo, PrimeraVezPopulaTable = populaTablePrimeraVez, SincroniaDataAux = DataUltimaSincroniaAux};
			var empresas = wsEmpresas.Execute (param);
			using (var db = new Database ()) 
			{
				db.RunInTransaction (() =>
				{
					for (int i = 0; i <= empresas.Count() - 1; i++) 
					{
						db.InsertOrReplace (new TabFisc.Mobile.Core.Domain.Empresa 
						{
		                    Id = empresas [i].Id,
		                    NumRegistroVisto = empresas [i].NumRegistroVisto,
		                    Tipo = (int)empresas [i].Tipo,
		                    RazaoSocial = empresas [i].RazaoSocial,
		                    NomeFantasia = empresas [i].NomeFantasia,
		                    Situacao = (int)empresas [i].Situacao,
		                    VencimentoVisto = empresas [i].VencimentoVisto,
							Cep = empresas [i].Cep,
							Endereco = empresas [i].Endereco,
							Bairro = empresas [i].Bairro,
							CNPJ = empresas [i].CNPJ,
							AlteracaoContratual = empresas [i].AlteracaoContratual,
		                    DataSituacao = empresas [i].DataSituacao,
		                    DataRegistro = empresas [i].DataRegistro,
		                    UltimaAtualizacao = DateTime.Now.ToString("dd/MM/yyyy")
						});
					}
				});
			}
			return empresas.Count();
		}
		#endregion
	}
}
