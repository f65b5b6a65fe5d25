/*
 * Screen with a log list and a refresh action that replaces the tablet's ARTs with those of the
 * identified fiscal's inspectorate. mnuSincronizar checks identification and network, then asks
 * for confirmation. SincronizaARTs then runs on a thread-pool thread: it removes the local ARTs
 * and the ART log rows, calls ImportaPeriodo for the previous year and for the current year, and
 * writes one LogTabelas row. ImportaPeriodo counts through one web service and pages through
 * another, reporting to the log adapter. Every UI change from the worker goes through
 * RunOnUiThread, and the progress dialog is dismissed on success and on both error paths.
 */
using System;
using System.Linq;
using System.Threading;
using System.Web.Services.Protocols;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using TabFisc.Mobile.Adapters;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;
using TabFisc.Mobile.Services;
using TabFisc.Mobile.TabFiscSyncWSArtConta;
using TabFisc.Mobile.TabFiscSyncWSArtImporta;
using TabFisc.Mobile.Util;
using TELMETRO.Mobile.Core.Android.Extensions;
using TELMETRO.Mobile.Core.Android.Util;

namespace TabFisc.Mobile.Activities
{
    /// <summary>
    /// Baixa para o tablet as ARTs da inspetoria do fiscal (ano anterior inteiro e o ano atual até
    /// hoje), usadas pela pesquisa offline; o resultado fica em LogTabelas (nomeTabela 'ART',
    /// complemento = inspetoria), que a pesquisa de ARTs e os relatórios do aparelho leem.
    /// </summary>
    [Activity(Theme = "@style/Theme.PadraoOBTELIO", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ARTSincronizacao : OBTELIOBarActivity
    {
        /// <summary>
        /// The web service proxies are created with the activity and reused for both periods of a
        /// run.
        /// </summary>
        public TabFisc.Mobile.TabFiscSyncWSArtConta.ArtCidade wsArtCidadeConta = new TabFisc.Mobile.TabFiscSyncWSArtConta.ArtCidade();
        public TabFisc.Mobile.TabFiscSyncWSArtImporta.importaart wsArtImporta = new TabFisc.Mobile.TabFiscSyncWSArtImporta.importaart();

        private ListView lstLog;
        private ListaLogSincronizaARTsAdapter logAdapter;

        /// <summary>
        /// SetContentView must come before BindControls, whose FindViewById calls need the layout,
        /// and BindControls must come before BindObjects, which uses LegacyBar and lstLog.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ARTSincronizacao);
            this.RecuperaAnimacaoViaIntent();

            BindControls();
            BindObjects();
        }

        private void BindControls()
        {
            LegacyBar = FindViewById<LegacyBar.Library.Bar.LegacyBar>(Resource.Id.legacyBar);
            lstLog = FindViewById<ListView>(Resource.Id.lstLog);
        }

        private void BindObjects()
        {
            AddHomeAction(() => mnuFechar());
            LegacyBar.Title = "Sincronização de ARTs";
            LegacyBar.AddAction(new CustomActionBar(this, Resource.Drawable.ic_refresh_white_24dp, mnuSincronizar));

            logAdapter = new ListaLogSincronizaARTsAdapter(this);
            lstLog.Adapter = logAdapter;
        }

        private void mnuFechar()
        {
            // Aberta pelo menu principal volta a ele; aberta pela pesquisa de ARTs volta à pesquisa.
            if (Caller == "rfViaART")
                this.AbreActivityParaDireita<MainActivity>();
            else
                Finish();
        }

        private void mnuSincronizar(View view)
        {
            // The worker later reads AppControl.Fiscal.Value, so a run without an identified
            // fiscal is stopped here.
            if (AppControl.Fiscal == null)
            {
                this.Toaster("Só é possível sincronizar os dados após se identificar", TipoToaster.Exclamation);
                return;
            }
            // Either mobile data or WiFi is enough.
            if (!NetworkUtil.Conexao3GAtiva(this) && !NetworkUtil.ConexaoWiFiAtiva(this))
            {
                this.Toaster("Você precisa estar conectado via WiFi ou 3G/4G! ", TipoToaster.Exclamation);
                return;
            }

            // Nothing on the tablet changes unless the user confirms.
            this.MensagemDeConfirmacao("Sincronização de ARTs",
                "As ARTs do tablet serão substituídas pelas da sua inspetoria. Deseja continuar?",
                () => SincronizaARTs());
        }

        private void SincronizaARTs()
        {
            ProgressDialog prgDlg = ProgressDialog.Show(this, "Aguarde", "Sincronizando ARTs...", true);

            // Database and web calls run off the UI thread, and the lambda touches views only
            // through RunOnUiThread.
            ThreadPool.QueueUserWorkItem(o =>
            {
                try
                {
                    // One connection covers the removal, both imports and the log insert, and it
                    // is closed before the success message is posted.
                    using (var db = new Database())
                    {
                        // First throws when the fiscal row is missing; the general catch then
                        // shows the error as a popup.
                        var fiscal = db.Table<Fiscal>().Where(x => x.Id_fiscal == AppControl.Fiscal.Value).First();
                        int inspetoria = fiscal.IdOrganoLotacaoAtualInsp_fiscal;
                        // Without an Inspetorias row, the numeric code is used as the name.
                        var insp = db.Table<Inspetorias>().Where(x => x.Id == inspetoria).FirstOrDefault();
                        // Sem '-' no nome: o status é lido separando as partes por '-'.
                        string nomeInspetoria = insp != null ? insp.Descricao.Replace("-", " ") : inspetoria.ToString();

                        // With today in year Y, the periods are 1 Jan of Y-1 to 31 Dec of Y-1 and
                        // 1 Jan of Y to today. anoAtual.AddDays(-1) is 31 Dec of Y-1, so no day is
                        // imported twice.
                        var anoAnterior = new DateTime(DateTime.Today.Year - 1, 1, 1);
                        var anoAtual = new DateTime(DateTime.Today.Year, 1, 1);

                        // Remove apaga todas as ARTs do tablet, então os registros de sincronização
                        // de ART também deixam de valer.
                        var servico = new ArtOnlineToOfflineService();
                        // The removal spans both periods, from the start of the previous year to
                        // today.
                        servico.Remove(db, nomeInspetoria, anoAnterior, DateTime.Today);
                        db.Execute("DELETE FROM LogTabelas WHERE nomeTabela = 'ART'");

                        int qtdeArts = ImportaPeriodo(db, servico, inspetoria, anoAnterior, anoAtual.AddDays(-1));
                        // The total is what was actually persisted, not the server's count, so a
                        // page that comes back empty early shows as fewer ARTs.
                        qtdeArts += ImportaPeriodo(db, servico, inspetoria, anoAtual, DateTime.Today);

                        // "inspetoria - n ARTs - ano - dd/MM/yyyy": ano inteiro e ano atual até a data.
                        string status = nomeInspetoria + " - " + qtdeArts + " ARTs - " + anoAnterior.Year + " - " + DateTime.Today.ToString("dd/MM/yyyy");
                        // complemento holds the inspectorate code, and all values are bound as
                        // strings; the date text follows the device culture.
                        db.Execute("INSERT INTO LogTabelas (nomeTabela, complemento, statusSincronia, qtdRegsitros, DataUltimaSincronia) values ('ART', ?, ?, ?, ?)",
                            inspetoria.ToString(), status, qtdeArts.ToString(), DateTime.Now.ToString());
                    }

                    RunOnUiThread(() =>
                    {
                        prgDlg.Dismiss();
                        this.Toaster("ARTs sincronizadas!");
                    });
                }
                catch (SoapException erro)
                {
                    // A SOAP fault shows its Actor when the server set one, and otherwise its
                    // message.
                    RunOnUiThread(() =>
                    {
                        prgDlg.Dismiss();
                        this.PopUp((erro.Actor != null) ? erro.Actor : erro.Message, true, TipoToaster.Exclamation);
                    });
                }
                catch (Exception erro)
                {
                    // Any other failure, including database errors and a missing fiscal row, ends
                    // the run with the same dialog handling.
                    RunOnUiThread(() =>
                    {
                        prgDlg.Dismiss();
                        this.PopUp(erro.Message, true, TipoToaster.Exclamation);
                    });
                }
            });
        }

        /// <summary>
        /// Conta as ARTs do período no servidor (por cidade) e importa página a página até
        /// completar a contagem ou vir uma página vazia. Retorna quantas foram gravadas.
        /// </summary>
        private int ImportaPeriodo(Database db, ArtOnlineToOfflineService servico, int inspetoria, DateTime inicio, DateTime fim)
        {
            // Returns one entry per city with its ART count for the period; the sum of those
            // counts is the number the paging loop works towards.
            var cidades = wsArtCidadeConta.Execute(new Sdt_ArtCidade_Ent
            {
                Ent_Insp = inspetoria,
                Ent_DataIni = inicio,
                Ent_DataFim = fim,
                Ent_Senha = "SENHA_PLACEHOLDER"
            });
            int qtdeServidor = cidades.Sum(x => x.Sai_Qtde);

            // This method runs on the worker thread, so the adapter is changed only on the UI
            // thread.
            RunOnUiThread(() =>
            {
                logAdapter.AdicionaItem("{0:dd/MM/yyyy} a {1:dd/MM/yyyy}: {2} ARTs em {3} cidades.", inicio, fim, qtdeServidor, cidades.Length);
                logAdapter.NotifyDataSetChanged();
            });

            int qtdeImportadas = 0;
            // Pages are numbered from 1 and requested until the imported count reaches the
            // server's. For example, a count of 250 served as pages of 100, 100 and 50 stops after
            // page 3.
            for (int pagina = 1; qtdeImportadas < qtdeServidor; pagina++)
            {
                var arts = wsArtImporta.Execute(new Sdt_BuscaAr_Ent
                {
                    Ent_Pagina = pagina,
                    Ent_Senha = "SENHA_PLACEHOLDER",
                    Ent_Insp = inspetoria,
                    Ent_DataIni = inicio,
                    Ent_DataFim = fim
                });
                // A null or empty page ends the loop early, so a count that the pages never reach
                // cannot keep it requesting.
                if (arts == null || arts.Length == 0)
                    break;

                // Each page is stored as it arrives, through the connection opened by
                // SincronizaARTs.
                servico.Persist(db, arts, inspetoria);
                qtdeImportadas += arts.Length;
            }

            RunOnUiThread(() =>
            {
                // The period's log gets the imported count, which can differ from the server total
                // shown before.
                logAdapter.AtualizaUltimaMensagem("Importadas: {0}.", qtdeImportadas);
                logAdapter.NotifyDataSetChanged();
            });
            return qtdeImportadas;
        }
    }
}
