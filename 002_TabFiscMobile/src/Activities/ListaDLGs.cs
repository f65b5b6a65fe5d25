/*
 * Shows local inspection requests (DlgRfTablet rows and their DlgTabletMov movements) in a list
 * filtered by a status spinner, and syncs them with a SOAP web service each time the screen opens.
 * OnCreate binds the views, fills the spinner, and then PesquisaDLGEmbarcada runs atualizaDLG on a
 * thread-pool thread behind a progress dialog. atualizaDLG first prunes local rows and then writes
 * the server's requests to the database. Back on the UI thread, ListarDLGs rebuilds the list from
 * what the sync left there. The listaDeDLGs field is shared: the sync overwrites it as a work
 * list, and ListarDLGs replaces it again.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using System;
using System.Linq;
using TabFisc.Mobile.Adapters;
using TabFisc.Mobile.Core.Domain;
using TELMETRO.Mobile.Core.Android.Util;
using TabFisc.Mobile.Core.Infra;
using TabFisc.Mobile.InfoFiscSyncWSDlgAtualiza;
using TELMETRO.Mobile.Core.Android.Extensions;
using TELMETRO.Mobile.Core.Extensions;

namespace TabFisc.Mobile.Activities
{
    /// <summary>
    /// NoHistory keeps this activity off the back stack once the user leaves it, and the screen is
    /// locked to portrait.
    /// </summary>
    [Activity(NoHistory = true, ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait, Theme = "@style/Theme.PadraoOBTELIO")]
    public class ListaDLGs : TabFisc.Mobile.Util.OBTELIOBarActivity
    {
        /// <summary>
        /// Current list adapter. The item click handler indexes it by list position, so it must
        /// match what lstDLGs shows.
        /// </summary>
        private ListaDLGsAdapter listaDeDLGs;
        /// <summary>
        /// Each value serves two roles: it is the spinner label's index in RenameOpt and the item
        /// id that ListarDLGs compares against SelectedItemId.
        /// </summary>
        private enum enSituacaoDLG
        {
            DlgTodos = 0,
            DlgAberto = 1,
            DlgExecucao = 2,
            DlgEnviada = 3
        }

        public Spinner ddlSituacaoDLG;
        ListView lstDLGs;
        public TextView lblInfo;
        /// <summary>
        /// SOAP proxy for the request download; atualizaDLG sets its timeout before every call.
        /// </summary>
        public InfoFiscSyncWSDlgAtualiza.importaDlg wsAtualizaDlg = new InfoFiscSyncWSDlgAtualiza.importaDlg();
        /// <summary>
        /// The layout must be set before BindControls looks up views, and the spinner must be bound
        /// before BindObjects fills it. The sync starts last, once every view it refreshes exists.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ListaDLGs);
            this.RecuperaAnimacaoViaIntent();

            BindControls();
            BindObjects();

            PesquisaDLGEmbarcada();
        }

        private void BindControls()
        {
            this.LegacyBar = FindViewById<LegacyBar.Library.Bar.LegacyBar>(Resource.Id.LegacyBar);
            lstDLGs = FindViewById<ListView>(Resource.Id.lstDLGs);
            lblInfo = FindViewById<TextView>(Resource.Id.lblInfo);
            ddlSituacaoDLG = FindViewById<Spinner>(Resource.Id.ddlSituacaoDLG);

            lstDLGs.ItemClick += lstDLGs_ItemClick;
            ddlSituacaoDLG.ItemSelected += ddlSituacaoDLG_ItemSelected;
        }

        private void BindObjects()
        {

            this.AddHomeAction(() =>
            {
                this.AbreActivityParaDireita<MainActivity>(null);
            }, Resource.Drawable.back_white, true);

            this.LegacyBar.RemoveAllActions();

            RenameOpt();

        }
        /// <summary>
        /// Opens the request at the tapped position, passing its local Id as "dlg_id" and tagging
        /// the caller as "listaDLG".
        /// </summary>
        private void lstDLGs_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            Intent intent = new Intent(this, typeof(DLG));
            intent.PutExtra("dlg_id", listaDeDLGs[e.Position].Id);
            intent.PutExtra("caller", "listaDLG");
            this.AbreActivityParaEsquerda<TabFisc.Mobile.Activities.DLG>(intent);
        }

        private void RenameOpt()
        {
            // Each label is written again at its enum index, so label position and enum value stay
            // in step if the enum changes.
            String[] listaSituacaoDLG = new String[] { "Todos", "Aberto", "Em Execução", "Enviadas" };
            listaSituacaoDLG[(int)enSituacaoDLG.DlgTodos] = "Todos";
            listaSituacaoDLG[(int)enSituacaoDLG.DlgAberto] = "Aberto";
            listaSituacaoDLG[(int)enSituacaoDLG.DlgExecucao] = "Em Execução";
            listaSituacaoDLG[(int)enSituacaoDLG.DlgEnviada] = "Enviadas";

            UtilMobileBind.BindArraySpinner(ddlSituacaoDLG, this, listaSituacaoDLG, "--Selecione--");
        }
        private void ddlSituacaoDLG_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            ListarDLGs();            
        }

        /// <summary>
        /// Replaces the adapter with rows matching the spinner's selected id, each branch ordered
        /// by Diligencia. For example, id 1 (DlgAberto) keeps rows with FunExe 0 and no
        /// DataTransmicao.
        /// </summary>
        private void ListarDLGs()
        {

            using (Database db = new Database())
            {
                if (ddlSituacaoDLG.SelectedItemId == enSituacaoDLG.DlgTodos.ToInt())
                    listaDeDLGs = new ListaDLGsAdapter(this, db.Table<DlgRfTablet>().Where(x => x.DataTransmicao == null).OrderBy(x => x.Diligencia).ToList());
                else if (ddlSituacaoDLG.SelectedItemId == enSituacaoDLG.DlgAberto.ToInt())                
                    listaDeDLGs = new ListaDLGsAdapter(this, db.Table<DlgRfTablet>().Where(x => x.FunExe == 0 && x.DataTransmicao == null).OrderBy(x => x.Diligencia).ToList());
                else if (ddlSituacaoDLG.SelectedItemId == enSituacaoDLG.DlgExecucao.ToInt())                
                    listaDeDLGs = new ListaDLGsAdapter(this, db.Table<DlgRfTablet>().Where(x => x.FunExe > 0 && x.DataTransmicao == null).OrderBy(x => x.Diligencia).ToList());
                else if (ddlSituacaoDLG.SelectedItemId == enSituacaoDLG.DlgEnviada.ToInt())
                    listaDeDLGs = new ListaDLGsAdapter(this, db.Table<DlgRfTablet>().Where(x => x.DataTransmicao != null).OrderBy(x => x.Diligencia).ToList());

                lstDLGs.Adapter = listaDeDLGs;
            }
        }
        /// <summary>
        /// Only _conexao == 1 does anything; PesquisaDLGEmbarcada passes 2 when there is no
        /// network. Runs on a worker thread, so every message goes through RunOnUiThread.
        /// </summary>
        public void atualizaDLG(int _conexao)
        {
            string strSenhaSGDI = "SGDI_PASSWORD_PLACEHOLDER";

            // The inspector code is sent in the request and compared below with each request's
            // Sai_CodFunExe.
            int fisc = (int)AppControl.Fiscal;

            if (_conexao == 1)
            {

                try
                {
                    // The web service call gives up after 5000 ms, so a slow network fails with a
                    // WebException. It runs off the UI thread (see PesquisaDLGEmbarcada).
                    wsAtualizaDlg.Timeout = 5000;
                    Sdt_Busca_Dlg sdt = new Sdt_Busca_Dlg { Dlg_Fisca = fisc, Dlg_Senha = strSenhaSGDI, Dlg_CodDepFun = 0};

                    // Blocking call that returns the server's requests, each with its own Sai_Mov
                    // movement array.
                    Sdt_BuscaDlg_SaiSdt_BuscaDlg_SaiMov[] diligencia = wsAtualizaDlg.Execute(sdt);

                    // Pruning has its own try, so a database error there is shown in a popup and
                    // the import below still runs.
                    try
                    {
                        using (Database context = new Database())
                        {
                            // Midnight today, the reference point for the 30-day age check.
                            DateTime hoje = DateTime.Today.Date;

                            // The scalar is the Id of a matching row, not a count; it is 0 when no
                            // row matches, and then pruning is skipped.
                            int count = context.ExecuteScalar<int>("SELECT Id FROM DlgRfTablet WHERE (FunExe = 0 and DataTransmicao is null) OR DataTransmicao is not null");
                            if (count != 0)
                            {
                                using (Database dbexcluir = new Database())
                                {
                                    // This reuses the adapter field only as a row list for
                                    // pruning. The visible list is rebuilt by ListarDLGs when the
                                    // sync ends.
                                    listaDeDLGs = new ListaDLGsAdapter(this, dbexcluir.Table<DlgRfTablet>().Where(x => x.FunExe == 0 || x.DataTransmicao != null).OrderBy(x => x.Id).ToList());
                                    for (int z = 0; z < listaDeDLGs.Count; z++)
                                    {
                                        int quant = 0;
                                        // Days is truncated. For example, a transmission 10 days
                                        // ago at 15:00 gives 9 days and some hours from midnight
                                        // today, so quant is 9.
                                        if (listaDeDLGs[z].DataTransmicao != null)
                                        {
                                            DateTime Transmicao = (DateTime)listaDeDLGs[z].DataTransmicao;
                                            quant = (hoje - Transmicao).Days;
                                        }
                                        // Deletes rows not yet transmitted (here, open ones with
                                        // FunExe 0), plus transmitted rows older than 30 days. At
                                        // 31 days the row is removed; at 30 it stays.
                                        if (listaDeDLGs[z].DataTransmicao == null || quant > 30)
                                        {
                                            // Movements are removed before the request row. Those
                                            // not yet sent (DataTransmicao MinValue) are kept for
                                            // the request that is imported again below.
                                            int id = context.ExecuteScalar<int>("SELECT DlgMovId FROM DlgTabletMov WHERE Diligencia = ?", listaDeDLGs[z].Diligencia);
                                            // The scalar is a movement Id, or 0 when the request
                                            // has none; the delete is skipped in that case.
                                            if (id != 0)
                                            {
                                                context.CreateCommand("DELETE FROM DlgTabletMov WHERE Diligencia = ? and DataTransmicao <> ?", listaDeDLGs[z].Diligencia, DateTime.MinValue).ExecuteNonQuery();
                                            }
                                            // The request row is removed even when its kept unsent
                                            // movements remain under the same Diligencia.
                                            context.CreateCommand("DELETE FROM DlgRfTablet  WHERE Diligencia = ?", listaDeDLGs[z].Diligencia).ExecuteNonQuery();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception erro)
                    {
                        // Pruning errors are shown here and then swallowed, so the import below
                        // still runs.
                        this.RunOnUiThread(() =>
                        {
                            this.PopUp(erro.Message, true, TipoToaster.Exclamation);
                        });
                    }


                    // A null result or the "DLG-Empty" code in the first entry means no requests.
                    // An empty array makes First throw, which lands in the general catch at the
                    // end.
                    if (diligencia == null || diligencia.First().Sai_DlgCod == "DLG-Empty")
                    {
                        this.RunOnUiThread(() => this.Toaster("Nenhuma nova Diligência encontrada", TipoToaster.Exclamation));
                    }
                    else
                    {
                        // One rf and one mov object are refilled and inserted on each pass. Every
                        // field is reassigned before each Insert, so nothing carries over between
                        // requests.
                        DlgRfTablet rf = new DlgRfTablet();
                        DlgTabletMov mov = new DlgTabletMov();

                        using (Database db = new Database())
                        {
                            // All deletes, inserts and updates for the downloaded requests run
                            // inside one RunInTransaction call on a single connection.
                            db.RunInTransaction(() => {
                                for (int i = 0; i <= diligencia.Count() - 1; i++)
                                {
                                    rf.Diligencia = diligencia[i].Sai_DlgCod;
                                    rf.DataSolicitacao = diligencia[i].Sai_DtaSol;
                                    // Null text fields become empty strings before accents are
                                    // stripped.
                                    rf.NomeOrigem = (diligencia[i].Sai_Nme??"").RemoveAcentuação();
                                    rf.LogradouroOrigem = (diligencia[i].Sai_End??"").RemoveAcentuação();
                                    rf.NumeroOrigem = Convert.ToString(diligencia[i].Sai_EndNro);
                                    rf.ComplementoOrigem = (diligencia[i].Sai_EndCpl??"").RemoveAcentuação();
                                    rf.BairroOrigem = (diligencia[i].Sai_EndBairro??"").RemoveAcentuação();
                                    rf.CidadeOrigem = (diligencia[i].Sai_Cidade??"").RemoveAcentuação();
                                    rf.MeioFisico = diligencia[i].Sai_MeiFis;
                                    // Three server fields packed into one, marked " @@" and " ##".
                                    // For example, Obs "A", CplOri "B" and ModFscDsc "C" give "A
                                    // @@B ##C"; a null part concatenates as empty.
                                    rf.ObservacaoOrigem = (diligencia[i].Sai_Obs + " @@" + diligencia[i].Sai_CplOri + " ##" + diligencia[i].Sai_ModFscDsc);
                                    rf.CepOrigem = diligencia[i].Sai_CepOri;                                    
                                    rf.FunExe = diligencia[i].Sai_CodFunExe;
                                    rf.FunInc = diligencia[i].Sai_CodFunInc;

                                    //Caso a CodFuncExe esteja = a 0, significa que a DLG encontra-se em Aberto, segundo o webservice.
                                    if (diligencia[i].Sai_CodFunExe == 0)
                                    {
                                        //seleciona a dlg no banco de dados sqlite pelo webservice, e deleta.
                                        string Id = diligencia[i].Sai_DlgCod;
                                        // For an open request, the server version wins. Any local
                                        // copy and its movements are deleted, then the request is
                                        // inserted again with the server's movements. Movements
                                        // not yet sent are kept.
                                        db.CreateCommand("DELETE FROM DlgTabletMov WHERE Diligencia = ? and DataTransmicao <> ?", Id, DateTime.MinValue).ExecuteNonQuery();
                                        db.CreateCommand("DELETE FROM DlgRfTablet  WHERE Diligencia = ?", Id).ExecuteNonQuery();
                                        //se caso existir cria uma nova.
                                        db.Insert(rf);
                                        for (int z = 0; z <= diligencia[i].Sai_Mov.Count() - 1; z++)
                                        {
                                            
                                            mov.Diligencia = diligencia[i].Sai_DlgCod;
                                            mov.DataMovimento = diligencia[i].Sai_Mov[z].DlgSai_MovDta;
                                            mov.Evento = diligencia[i].Sai_Mov[z].DlgSai_MovEve;
                                            mov.ObsMovimento = diligencia[i].Sai_Mov[z].DlgSai_MovObs;
                                            // MaxValue marks movements that came from the server.
                                            // The "DataTransmicao <> MinValue" deletes remove them
                                            // on the next sync, while local unsent ones (MinValue)
                                            // survive.
                                            mov.DataTransmicao = DateTime.MaxValue;
                                            db.Insert(mov);
                                        }
                                    }
                                    //Caso a FuncExe pesquisada no Webservice seja diferente de zero e o FuncId diferente da cod. do 
                                    // fiscal ele exclui a diligencia, pois a DLG encontra-se em execução e nao e interessante do fiscal.
                                    else if (diligencia[i].Sai_CodFunExe != fisc)
                                    {

                                        // The request is now being executed by another inspector,
                                        // so its row and all its movements go. Unlike the other
                                        // deletes, this one has no MinValue filter, so unsent
                                        // movements are removed too.
                                        string Id = diligencia[i].Sai_DlgCod;
                                        db.CreateCommand("DELETE FROM DlgTabletMov WHERE Diligencia = ?", Id).ExecuteNonQuery();
                                        db.CreateCommand("DELETE FROM DlgRfTablet  WHERE Diligencia = ?", Id).ExecuteNonQuery();
                                    }
                                    else
                                    {                                        
                                        //Caso a Diligencia exista dentro do SGDI e CodFuncExe pesquisada no Webservice seja igual a cod do fiscal
                                        // ele apenas ALTERA o status da Dlg para execução.
                                        int count1 = db.ExecuteScalar<int>("SELECT Id FROM DlgRfTablet WHERE Diligencia = ?", rf.Diligencia);
                                        // The request already exists locally and belongs to this
                                        // inspector. Its movements are replaced with the server's
                                        // list, except those not yet sent, and only FunExe is
                                        // updated on the request row, so other local fields on that
                                        // row are kept.
                                        if (count1 != 0)
                                        {
                                            // Both branches insert the same server movements. The
                                            // only difference is whether earlier imported
                                            // movements are deleted first.
                                            int Mov = db.ExecuteScalar<int>("SELECT DlgMovId FROM DlgTabletMov WHERE Diligencia = ?", rf.Diligencia);
                                            if (Mov != 0)
                                            {
                                                string id = diligencia[i].Sai_DlgCod;
                                                db.CreateCommand("DELETE FROM DlgTabletMov WHERE Diligencia = ? and DataTransmicao <> ?", id, DateTime.MinValue).ExecuteNonQuery();
                                                for (int x = 0; x <= diligencia[i].Sai_Mov.Count() - 1; x++)
                                                {
                                                    mov.Diligencia = diligencia[i].Sai_DlgCod;
                                                    mov.DataMovimento = diligencia[i].Sai_Mov[x].DlgSai_MovDta;
                                                    mov.Evento = diligencia[i].Sai_Mov[x].DlgSai_MovEve;
                                                    mov.ObsMovimento = diligencia[i].Sai_Mov[x].DlgSai_MovObs;
                                                    mov.DataTransmicao = DateTime.MaxValue;
                                                    db.Insert(mov);
                                                }
                                            }
                                            else
                                            {
                                                for (int x = 0; x <= diligencia[i].Sai_Mov.Count() - 1; x++)
                                                {
                                                    mov.Diligencia = diligencia[i].Sai_DlgCod;
                                                    mov.DataMovimento = diligencia[i].Sai_Mov[x].DlgSai_MovDta;
                                                    mov.Evento = diligencia[i].Sai_Mov[x].DlgSai_MovEve;
                                                    mov.ObsMovimento = diligencia[i].Sai_Mov[x].DlgSai_MovObs;
                                                    mov.DataTransmicao = DateTime.MaxValue;
                                                    db.Insert(mov);
                                                }
                                            }
                                            rf.FunExe = diligencia[i].Sai_CodFunExe;
                                            // Only FunExe is written to the existing row; the
                                            // values loaded into rf are not stored here.
                                            db.CreateCommand("UPDATE DlgRfTablet SET FunExe = ? WHERE Diligencia = ?", diligencia[i].Sai_CodFunExe, diligencia[i].Sai_DlgCod).ExecuteNonQuery();
                                        }
                                        //Caso a Diligencia NÃO exista dentro do SGDI e CodFuncExe pesquisada no Webservice seja igual a cod do fiscal
                                        // ele apenas Cria uma nova diligencia.
                                        else
                                        {
                                            // No local copy yet, so the request and all its server
                                            // movements are inserted as new rows.
                                            db.Insert(rf);
                                            for (int z = 0; z <= diligencia[i].Sai_Mov.Count() - 1; z++)
                                            {
                                                mov.Diligencia = diligencia[i].Sai_DlgCod;
                                                mov.DataMovimento = diligencia[i].Sai_Mov[z].DlgSai_MovDta;
                                                mov.Evento = diligencia[i].Sai_Mov[z].DlgSai_MovEve;
                                                mov.ObsMovimento = diligencia[i].Sai_Mov[z].DlgSai_MovObs;
                                                mov.DataTransmicao = DateTime.MaxValue;
                                                db.Insert(mov);
                                            }
                                        }
                                    }
                                }
                            


       
                        });
                        }
                        
                        DlgParametrosDTO dlgPesquisa = new DlgParametrosDTO();
                        dlgPesquisa.DiligenciaSol = "Diligencia";
                        dlgPesquisa.CidadeSol = null;
                        dlgPesquisa.DataSol = "";
                        dlgPesquisa.NumeroSol = null;

                        // Reported only after the transaction finished without an exception.
                        this.RunOnUiThread(() => this.Toaster("Diligências carregas com Sucesso", TipoToaster.Information));
                    }
                }
                catch (System.Net.WebException err)
                {
                    // The status, such as Timeout from the 5000 ms limit, is added to the message
                    // to tell failure kinds apart.
                    System.Net.WebExceptionStatus status = err.Status;

                    this.RunOnUiThread(() => this.Toaster("Falha na conexão. Tente novamente daqui alguns minutos (" + status + ").", TipoToaster.Exclamation));
                }
                catch (TimeoutException err)
                {
                    // The exception is concatenated whole, so the toast shows its full ToString
                    // text rather than just the message.
                    this.RunOnUiThread(() => this.Toaster("Falha na conexão. Procedimento foi encerrado. Tente novamente daqui alguns minutos. " + err, TipoToaster.Exclamation));
                }
                catch (System.Web.Services.Protocols.SoapException erro)
                {
                    // The SOAP fault's Actor is shown when present; otherwise its Message.
                    this.RunOnUiThread(() => this.PopUp(erro.Actor ?? erro.Message, true, TipoToaster.Exclamation));
                }
                catch (Exception erro)
                {
                    // Catches anything else, including InvalidOperationException from First on an
                    // empty result.
                    this.RunOnUiThread(() => this.PopUp(erro.Message, true, TipoToaster.Exclamation));
                }
            }
        }

        /// <summary>
        /// Decides whether the device is online, then runs the sync in the background and rebuilds
        /// the list when it ends.
        /// </summary>
        private void PesquisaDLGEmbarcada()
        {
            int conexao = 0;


            using (Database context = new Database())
            {
                // Either a mobile-data or a WiFi connection counts as online.
                if (NetworkUtil.Conexao3GAtiva(this) || NetworkUtil.ConexaoWiFiAtiva(this))
                {
                    conexao = 1;
                }
                else
                {
                    // Still on the UI thread here, so the toast is shown directly.
                    this.Toaster("Voce precisa estar conectado via WiFi ou 3G/4G para atualizar Diligências.", TipoToaster.Exclamation);
                    conexao = 2;
                }
                // The sync runs off the UI thread behind a progress dialog; the list is then
                // rebuilt from what it left in the database.
                var prgDlg = ProgressDialog.Show(this, "Aguarde", "Atualizando Diligências...", true);
                // The dialog and worker start even when offline. atualizaDLG(2) returns at once,
                // and the list is built from local data only.
                System.Threading.ThreadPool.QueueUserWorkItem(o =>
                {
                    atualizaDLG(conexao);
                    // Dismissing the dialog and rebuilding the list touch views, so both run on
                    // the UI thread after the sync returns, whether it worked or failed.
                    this.RunOnUiThread(() =>
                    {
                        prgDlg.Dismiss();
                        ListarDLGs();
                    });
                });
            }


        }

    }
}
