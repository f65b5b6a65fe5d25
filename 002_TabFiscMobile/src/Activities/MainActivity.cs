/*
 * Main menu activity, locked to landscape and kept out of the back stack, from which the
 * inspector's screens are opened. OnCreate inflates the layout, wires each button to a handler
 * that opens another activity through AbreActivityParaEsquerda, and checks how many report (RF)
 * numbers are stored locally. If that count is low it offers a download. The download runs the
 * numbering web service on a thread pool thread and saves the resulting block on the UI thread.
 * OnResume runs VerificaConfiguracao each time, which guides the first run and authentication
 * through the Configuracoes screen, using flags shared in AppControl.
 */
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;
using TabFisc.Mobile.Core.Repositories;
using TabFisc.Mobile.Core.Service;
using TabFisc.Mobile.TabFiscSyncWS;
using TabFisc.Mobile.TabFiscSyncWSNumeracao;
using TabFisc.Mobile.Util;

using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget; //Botões

using Newtonsoft.Json;

using TELMETRO.Mobile.Core.Extensions;
using TELMETRO.Mobile.Core.Android.Extensions;
using TELMETRO.Mobile.Core.Android.Util;
using System.Web.Services.Protocols;
using TabFisc.Mobile.TabFiscSyncWSVersao;
using LegacyBar.Library.Bar;

namespace TabFisc.Mobile.Activities
{
    [Activity(Theme = "@style/Theme.PadraoOBTELIO", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Landscape, NoHistory = true)]
    public class MainActivity : OBTELIOBarActivity
    {
        /// <summary>
        /// Spinner shown by cmdDiligencias_Click while the diligence list opens; kept as a field
        /// rather than a local.
        /// </summary>
        private ProgressDialog dialog;
        /// <summary>
        /// SOAP client proxies are created together with the activity. wsNumeracao is the one the
        /// RF number download calls.
        /// </summary>
        private TabFisc.Mobile.TabFiscSyncWS.tabfisc_mobile ws = new TabFisc.Mobile.TabFiscSyncWS.tabfisc_mobile();
        private TabFisc.Mobile.TabFiscSyncWSVersao.VerInfFisc_Versao wsVersao = new TabFisc.Mobile.TabFiscSyncWSVersao.VerInfFisc_Versao();
        private TabFisc.Mobile.TabFiscSyncWSNumeracao.NroRel_InfFisc wsNumeracao = new TabFisc.Mobile.TabFiscSyncWSNumeracao.NroRel_InfFisc();

        private Button cmdListaRFs;
        private Button cmdPesquisaARTs;
        private Button cmdSincronizaARTs;
        private Button cmdSobre;
        private Button cmdEnviarRFs;
        private Button cmdSair;
        private Button cmdConsultaEmp;
        private Button cmdConsultaProf;
        private Button cmdDiligencias;
        
        /// <summary>
        /// Field used by Handle_ListarFiscaisAtivosCompleted. It is separate from the local of the
        /// same name in cmdBaixarNumeracao_Click, which shadows it there.
        /// </summary>
        private ProgressDialog prgDlg;
        /// <summary>
        /// Static, so it is shared by every instance of this activity. It is re-read from the
        /// database at the start of each download before the request size is computed.
        /// </summary>
        private static int qtdeNumRFsDisponiveis;
        /// <summary>
        /// Number of RF numbers the local stock is topped up to; a download asks for this minus
        /// what is already stored.
        /// </summary>
        public const int QTDE_MAX_RF = 50;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Main);

            global::TELMETRO.Mobile.Core.Android.Extensions.UtilActivity.RecuperaAnimacaoViaIntent(this);
            // BindControls must run before BindObjects, because BindObjects sets the title on the
            // LegacyBar that BindControls assigns.
            BindControls();
            BindObjects();
        }

        public override void OnBackPressed()
        {
            // Sends the whole task to the background instead of finishing, so Back leaves the app
            // running and the menu is not destroyed.
            this.MoveTaskToBack(true);
        }

        protected override void OnResume()
        {
            base.OnResume();
            VerificaConfiguracao();
        }

        void BindControls()
        {
            // The bar is stored in the base class property so the base activity and BindObjects
            // share the same instance. The settings action opens Configuracoes.
            base.LegacyBar = FindViewById<LegacyBar.Library.Bar.LegacyBar>(Resource.Id.legacyBar);
            this.LegacyBar.SetHomeLogo(Resource.Mipmap.ic_launcher);
            this.LegacyBar.AddAction(new CustomActionBar(this, Resource.Drawable.configuracoes, action => this.AbreActivityParaEsquerda<Configuracoes>()));

            cmdListaRFs = FindViewById<Button>(Resource.Id.cmdListaRFs);
            cmdPesquisaARTs = FindViewById<Button>(Resource.Id.cmdPesquisaARTs);
            cmdSincronizaARTs = FindViewById<Button>(Resource.Id.cmdSincronizaARTs);
            cmdEnviarRFs = FindViewById<Button>(Resource.Id.cmdEnviarRFs);
            cmdConsultaEmp = FindViewById<Button>(Resource.Id.cmdConsultaEmp);
            cmdConsultaProf = FindViewById<Button>(Resource.Id.cmdConsultaProf);
            cmdSair = FindViewById<Button>(Resource.Id.cmdSair);
            cmdSobre = FindViewById<Button>(Resource.Id.cmdSobre);
            cmdDiligencias = FindViewById<Button>(Resource.Id.cmdDLGs);

            // Each handler is attached once here; since OnCreate calls BindControls only once per
            // instance, no button gets a duplicate subscription.
            cmdPesquisaARTs.Click += cmdPesquisaARTs_Click;
            cmdListaRFs.Click += cmdListaRFs_Click;
            cmdSincronizaARTs.Click += cmdSincronizaARTs_Click;
            cmdEnviarRFs.Click += cmdEnviarRFs_Click;
            cmdConsultaEmp.Click += cmdConsultaEmp_Click;
            cmdConsultaProf.Click += cmdConsultaProf_Click;
            cmdSobre.Click += cmdSobre_Click;
            cmdSair.Click += cmdSair_Click;
            cmdDiligencias.Click += cmdDiligencias_Click;
        }

        void BindObjects()
        {
            // The VersionName from the package info is appended to the bar title, so the title
            // shows the installed version.
            var v = PackageManager.GetPackageInfo(PackageName, PackageInfoFlags.Configurations);
            base.LegacyBar.Title = "TELMETRO - InfoFisc Offline " + v.VersionName;

            //Verifica se preciso baixar numeracoes
            int numeracoesDisponiveis = 0;
            using (Database dB = new Database())
            {
                ConfiguracaoService cService = new ConfiguracaoService(dB);
                numeracoesDisponiveis = cService.NumeracoesDeRFsDisponiveis();
            }

            //Verifica se precisa preocupar com numeracoes
            if (numeracoesDisponiveis <= 10)
            {
                if (global::TELMETRO.Mobile.Core.Android.Util.NetworkUtil.Conexao3GAtiva(this) ||
                    global::TELMETRO.Mobile.Core.Android.Util.NetworkUtil.ConexaoWiFiAtiva(this))
                {
                    //Usuário tem internet... vamos baixar agora?
                    UtilActivity.MensagemDeConfirmacao(this, "Atenção", "Nenhuma numeração disponível. \nDeseja baixar agora?",
                            () =>
                            {
                                // Runs from the confirmation callback, on the thread that invokes
                                // that callback.
                                cmdBaixarNumeracao_Click();
                            },
                            null);


                }
                else
                {
                    //numeraçoes acabando..., vamos avisar ao usuário
                    UtilActivity.MensagemDeInformacao(this, "Atenção", "Nenhuma numeração disponível.");
                }
            }
        }

        public void cmdBaixarNumeracao_Click()
        {
            ProgressDialog prgDlg = null;

            // Downloading needs an identified inspector; AppControl.Fiscal is filled by
            // VerificaConfiguracao from the stored configuration.
            if (AppControl.Fiscal == null)
            {
                UtilActivity.Toaster(this, "Só é possível sincronizar os dados após se identificar", TipoToaster.Exclamation);
                return;
            }

            // The dialog is assigned to the local, which every later lambda captures and
            // dismisses.
            RunOnUiThread(() =>
                prgDlg = ProgressDialog.Show(this, "Baixando numeração de RF", "Recebendo numerações", true)
            );

            using (var dB = new Database())
            {
                var cService = new ConfiguracaoService(dB);
                qtdeNumRFsDisponiveis = cService.NumeracoesDeRFsDisponiveis();
            }

            // Request size is the gap to QTDE_MAX_RF. For example, 12 stored numbers give qtde =
            // 50 - 12 = 38; exactly 50 stored gives 0.
            short qtde = Convert.ToInt16(QTDE_MAX_RF - qtdeNumRFsDisponiveis);

            // The service call runs on a worker thread; what it shows goes back to the UI thread.
            System.Threading.ThreadPool.QueueUserWorkItem(o =>
            {
                try
                {
                    Sdt_NroRel_InfFisc_Entrada entrada = new Sdt_NroRel_InfFisc_Entrada() { qtde = qtde };

                    // The arithmetic treats the returned inicial as the last number of the
                    // reserved block. With inicial = 1000 and qtde = 38, the start is 1000 - 38 +
                    // 1 = 963, and the loop builds the strings "963" through "1000".
                    int numeroInicial = this.wsNumeracao.Execute(entrada)[0].inicial;
                    numeroInicial = numeroInicial - qtde + 1;

                    //Gera numeros de rf de input para uma lista de RF
                    string[] numeracoes = new string[qtde];
                    for (int i = 0; i < qtde; i++)
                    {
                        numeracoes[i] = (numeroInicial + i).ToString();
                    }

                    // Reached when qtde was 0: the loop produced nothing, so nothing is saved and
                    // the user is told there was nothing to receive.
                    if (numeracoes.Length == 0)
                    {
                        prgDlg.Dismiss();
                        RunOnUiThread(
                            () =>
                            {
                                prgDlg.Dismiss();
                                UtilActivity.MensagemDeInformacao(this, "Fim do processo", "Nenhuma numeração para receber");
                            });
                        return;
                    }

                    // Only the first generated number is checked with NumeracaoValida; when it
                    // fails, its text is shown as the reason and nothing is stored.
                    if (!ConfiguracaoService.NumeracaoValida(numeracoes[0]))
                    {
                        RunOnUiThread(() =>
                        {
                            prgDlg.Dismiss();
                            UtilActivity.MensagemDeInformacao(this, "Fim do processo", "Não foi possível baixar a numeração.\nMotivo: " + numeracoes[0]);
                        });
                        return;
                    }

                    // Saving happens on the UI thread, with its own Database scope, and the
                    // success message is shown before the dialog is dismissed.
                    RunOnUiThread(() =>
                    {
                        //Grava números recebidos no banco de dados
                        using (var dB = new Database())
                        {
                            var cService = new ConfiguracaoService(dB);
                            cService.GravarNumeracoesDeRF(numeracoes);
                        }

                        UtilActivity.MensagemDeInformacao(this, "Fim do processo", "Numeração baixada com sucesso");

                        prgDlg.Dismiss();
                    });
                }
                catch (SoapException erro)
                {
                    // For SOAP faults, Actor is shown when present and Message otherwise, and the
                    // fault is logged under the "art_sync" tag.
                    RunOnUiThread(() =>
                    {
                        prgDlg.Dismiss();
                        UtilActivity.PopUp(this, erro.Actor ?? erro.Message, true, TipoToaster.Exclamation);
                    });
                    LogMobileControl.GerarLog(erro, "art_sync", erro.Message);
                }
                catch (Exception erro)
                {
                    // Any other exception only closes the dialog and shows its message; it is not
                    // logged.
                    RunOnUiThread(() =>
                    {
                        prgDlg.Dismiss();
                        UtilActivity.PopUp(this, erro.Message, true, TipoToaster.Exclamation);
                    });
                }
            });
        }

        void cmdSobre_Click(object senders, EventArgs args)
        {
            this.AbreActivityParaEsquerda<Sobre>();
        }

        void cmdSobre_Click2()
        {
            // Opens WebViewer, passing the page address in "webviewer_url" and the bar title in
            // "webviewer_titulo".
            var intent = new Intent(this, typeof(WebViewer));
            intent.PutExtra("webviewer_url", "http://sistemas.example:8080/servlet/consulta_art?9356922,RS210150,2");
            intent.PutExtra("webviewer_titulo", "Download ART's Offline");
            this.AbreActivityParaEsquerda<WebViewer>(intent);
        }

        void cmdSair_Click(object senders, EventArgs args)
        {
            // Finishes this activity and all activities below it that share its task affinity,
            // ending the app's visible screens.
            this.FinishAffinity();
        }

        void cmdListaRFs_Click(object senders, EventArgs args)
        {
            this.AbreActivityParaEsquerda<ListaRFs>();
        }

        void cmdSincronizaARTs_Click(object senders, EventArgs args)
        {
            Intent intent = new Intent(this, typeof(ARTSincronizacao));
            // The "caller" extra tells ARTSincronizacao it was started from the RF-via-ART flow;
            // the search handler below passes the same value to ARTPesquisa.
            intent.PutExtra("caller", "rfViaART");
            this.AbreActivityParaEsquerda<ARTSincronizacao>(intent);
        }

        void cmdPesquisaARTs_Click(object senders, EventArgs args)
        {
            Intent intent = new Intent(this, typeof(ARTPesquisa));
            intent.PutExtra("caller", "rfViaART");
            this.AbreActivityParaEsquerda<ARTPesquisa>(intent);
        }

        void cmdDiligencias_Click(object senders, EventArgs args)
        {
            // The spinner is shown before the navigation call so feedback appears while ListaDLGs
            // loads.
            dialog = new ProgressDialog(this);
            dialog.SetMessage("Carregando...");
            dialog.SetProgressStyle(ProgressDialogStyle.Spinner);
            dialog.Show();
            this.AbreActivityParaEsquerda<ListaDLGs>();
        }

        void cmdPlanoFisc_Click(object senders, EventArgs args)
        {
            // Same WebViewer extras as the other web handlers, with the monthly inspection plan
            // address and title.
            Intent intent = new Intent(this, typeof(WebViewer));
            intent.PutExtra("webviewer_url", "http://sistemas.example:8080/servlet/login_plano");
            intent.PutExtra("webviewer_titulo", "Plano de Fiscalização Mensal");
            this.AbreActivityParaEsquerda<WebViewer>(intent);
        }

        public void cmdSobre_Click3(object senders, EventArgs args)
        {
            // Opens WebViewer on a map page with coordinates fixed in the query string.
            Intent intent = new Intent(this, typeof(WebViewer));
            intent.PutExtra("webviewer_url", "http://mapas.example/fiscalizacao/maps.php?lat=-51.20625678480487&lon=-30.03998348188397");
            intent.PutExtra("webviewer_titulo", "Google Maps");
            this.AbreActivityParaEsquerda<WebViewer>(intent);
        }

        void cmdEnviarRFs_Click(object senders, EventArgs args)
        {

            string dayWeek;
            // The "dddd" format gives the weekday name in the current culture. It is compared
            // against English and several Portuguese spellings of Saturday and Sunday, so a
            // weekend is rejected on devices set to either language.
            dayWeek = System.DateTime.Now.ToString("dddd");
            if (dayWeek == "Sunday" || dayWeek == "Sabado" || dayWeek == "sábado" || dayWeek == "sabado" || dayWeek == "Sábado" || dayWeek == "Saturday" || dayWeek == "Domingo" || dayWeek == "domingo")
            {
                UtilActivity.MensagemDeInformacao(this, "Atenção", "Usuário sem permissão para a criação e/ou envio de relatórios fora do horário de expediente.");
                return;
            }

            DateTime dataHoraAtual = DateTime.Now;
            // The allowed window is 08:00 to 19:00 on the current day, inclusive at both ends:
            // 19:00:00 passes, while 19:00:01 or 07:59 show the out-of-hours message.
            DateTime dataInicio = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 8, 0, 0);
            DateTime dataFim = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 19, 0, 0);

            if (dataHoraAtual >= dataInicio && dataHoraAtual <= dataFim)
            {
                this.AbreActivityParaEsquerda<EnviaRFs>();
            }
            else
            {
                UtilActivity.MensagemDeInformacao(this, "Atenção", "Usuário sem permissão para a criação e/ou envio de relatórios fora do horário de expediente.");
            }
        }

        void cmdConsultaEmp_Click(object senders, EventArgs args)
        {
            // The query type goes as the enum's integer value in "tipo_consulta". "recupera_id"
            // false marks a lookup where no selected id is expected back.
            Intent intent = new Intent(this, typeof(ConsultaGenerica));
            intent.PutExtra("tipo_consulta", enTipoDeConsulta.Empresa.ToInt());
            intent.PutExtra("recupera_id", false);
            this.AbreActivityParaEsquerda<ListaRFs>(intent);
        }

        private void cmdConsultaProf_Click(object senders, EventArgs args)
        {
            Intent intent = new Intent(this, typeof(ConsultaGenerica));
            intent.PutExtra("tipo_consulta", enTipoDeConsulta.Profissional.ToInt());
            intent.PutExtra("recupera_id", false);
            this.AbreActivityParaEsquerda<ListaRFs>(intent);
        }

        private void cmdConsultaTipoServico_Click(object senders, EventArgs args)
        {
            Intent intent = new Intent(this, typeof(ConsultaGenerica));
            intent.PutExtra("tipo_consulta", enTipoDeConsulta.TipoServico.ToInt());
            intent.PutExtra("recupera_id", false);
            this.AbreActivityParaEsquerda<ListaRFs>(intent);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            // The request code is read as a query type. A cancelled result returns before data is
            // touched, and only a company query shows the returned "id" extra.
            enTipoDeConsulta enTipo = (enTipoDeConsulta)requestCode;

            if (resultCode == Result.Canceled) return;

            if (enTipo == enTipoDeConsulta.Empresa)
            {
                string retorno = data.GetStringExtra("id");
                Android.Widget.Toast.MakeText(this, "choice:  " + retorno, ToastLength.Long).Show();
            }
         }

        private void VerificaConfiguracao()
        {
            // The database is checked only while the flag is false. Once the inspector list is
            // known to be imported, later resumes skip the query.
            if (AppControl.FiscaisSincronizados == false)
            {
                AppControl.FiscaisSincronizados = Database.FiscaisImportados();

                if (AppControl.FiscaisSincronizados == false)
                {
                    // First-run guidance. Closing the message opens Configuracoes, where
                    // identification and sync are done.
                    UtilActivity.MensagemDeInformacao(this, "InfoFisc - TELMETRO", "É a primeira vez que o aplicativo é executado!\n\n-Será feita sincronização inicial;"
                        + "\n\n-Faça sua identificação (Fiscal e senha);\n-Clique em 'Autenticar';"
                        + "\n\n-Após a autenticação é possível sincronizar os dados;\n-Clique em 'Sincronizar' e aguarde o fim do processo;", 
                        () =>
                        {
                            try { this.AbreActivityParaEsquerda<Configuracoes>(); }
                            catch (SoapException erro)
                            {
                                RunOnUiThread(
                                    () =>
                                    {
                                        UtilActivity.PopUp(this, erro.Actor ?? erro.Message, true, TipoToaster.Exclamation);
                                   });
                                LogMobileControl.GerarLog(erro, "art_sync", erro.Message);
                            }
                            catch (Exception erro)
                            {
                                RunOnUiThread(
                                    () =>
                                    {
                                        UtilActivity.PopUp(this, erro.Message, true, TipoToaster.Exclamation);
                                    });
                            }
                        });
                }
            }

            Configuracao configuracao;
            using (Database dB = new Database())
            {
                var cRepositorio = new Repositorio<Configuracao>();
                // The configuration is kept as the row with key 1. When that row is absent,
                // AppControl.Fiscal becomes null, which triggers the authentication prompt below.
                configuracao = cRepositorio.Get(1);
                AppControl.Fiscal = configuracao == null ? null : configuracao.Fiscal;
            }

            // The authentication prompt is shown only after the inspector list has been imported,
            // so the first-run message and this one do not both appear for the same reason.
            if (AppControl.FiscaisSincronizados == true)
            {
                if (AppControl.Fiscal == null)
                {
                    UtilActivity.MensagemDeInformacao(this, "Falta autenticação...", "Fiscal ainda não foi informado...", () =>
                    {
                        this.AbreActivityParaEsquerda<Configuracoes>();
                    });
                }
            }
        }

        /// <summary>
        /// Completion handler for the asynchronous active-inspectors call. It imports the list on
        /// the UI thread and sets FiscaisSincronizados so VerificaConfiguracao stops the first-run
        /// flow. It then closes the prgDlg field and sends the user to Configuracoes to
        /// authenticate.
        /// </summary>
        private void Handle_ListarFiscaisAtivosCompleted(object sender, ListarFiscaisAtivosCompletedEventArgs e)
        {
            try
            {
                RunOnUiThread(() =>
                {
                    new Configuracoes().ImportaFiscaisAtivosRS();

                    AppControl.FiscaisSincronizados = true;

                    prgDlg.Dismiss();

                    UtilActivity.MensagemDeInformacao(this, "Pronto", "Fiscais sincronizados. Agora faça sua autenticação", () =>
                        {
                            this.AbreActivityParaEsquerda<Configuracoes>();
                        });
                });
            }
            catch (SoapException erro)
            {
                // SOAP faults are reported the same way as in the download: Actor preferred over
                // Message, and logged under "art_sync".
                RunOnUiThread(
                    () =>
                    {
                        UtilActivity.PopUp(this, erro.Actor ?? erro.Message, true, TipoToaster.Exclamation);
                    });
                LogMobileControl.GerarLog(erro, "art_sync", erro.Message);
            }
            catch (Exception erro)
            {
                RunOnUiThread(
                    () =>
                    {
                        UtilActivity.PopUp(this, erro.Message, true, TipoToaster.Exclamation);
                    });
            }
        }
    }
}
