/*
 * Shows the tablet's untransmitted reports (records with no transmission date) in a list that can
 * be filtered by fiscal indication, and keeps an XML backup of each one on shared storage.
 * OnCreate looks up the views, then BindObjects fills the spinner with per-category counts and
 * loads the list, then CriaBKdeRF writes the backups. The listaDeRFs field is the adapter shown on
 * screen, and the click handlers use it to turn a row position into a record id. Each database
 * access opens and disposes its own Database instance, and a delete rebuilds the bar, the counts
 * and the list.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using TabFisc.Mobile.Util;
using System.Xml;
using TabFisc.Mobile.Core.Service;
using TELMETRO.Mobile.Core.Android.Extensions;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Repositories;
using TabFisc.Mobile.Fragments;
using TabFisc.Mobile.Adapters;

namespace TabFisc.Mobile.Activities
{
    /// <summary>
    /// NoHistory keeps this activity out of the back stack, so leaving it finishes it; the list is
    /// rebuilt from the database each time it is opened.
    /// </summary>
    [Activity(Theme = "@style/Theme.PadraoOBTELIO",
        NoHistory = true,
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ListaRFs : OBTELIOBarActivity
    {
        #region Variáveis globais

        /// <summary>
        /// The adapter currently bound to lstRFs. The click and long-click handlers index it by row
        /// position, so it must always be the same instance that ListarRFs set on the ListView.
        /// </summary>
        private ListaRFsAdapter listaDeRFs;

        /// <summary>
        /// Refilled for every report inside CriaBKdeRF, so after the backup it holds the lists of
        /// the last report processed.
        /// </summary>
        ListaArtsAnexadasAdapter artsAdapter;
        ListaArtsAnexadasAdapter infringenciasAdapter;

        AnexosRFAdapter anexosAdapter;

        private ListView lstRFs;
        public RadioButton optPendentes, optFinalizados, optTodos;
        public RadioGroup radioRF;
        public TextView lblInfo;
        public Spinner ddlSituacaoRF;
        /// <summary>
        /// The order matches the spinner labels built in RenameOpt. Values 1 to 6 select
        /// IndicacaoFiscal "0" to "5", one lower than the enum value; for example, RfObrPar (3)
        /// filters on IndicacaoFiscal "2".
        /// </summary>
        enum enSituacaoRF
        {
            RfTodos, //0
            RfRegular, //1
            RfEmpReg, //2
            RfObrPar, //3
            RfAnaSup, //4
            RfProArq, //5
            RfEmCons //6
        }
        #endregion

        #region Eventos

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ListaRFs);

            this.RecuperaAnimacaoViaIntent();

            // The views must be found first, because BindObjects reads and fills ddlSituacaoRF,
            // lstRFs and lblInfo.
            BindControls();
            BindObjects();

            // The backup runs after the list is built, over its own list of every pending report.
            CriaBKdeRF();
        }

        private void BindControls()
        {
            base.LegacyBar = FindViewById<LegacyBar.Library.Bar.LegacyBar>(Resource.Id.LegacyBar);
            lstRFs = FindViewById<ListView>(Resource.Id.lstRFs);
            lblInfo = FindViewById<TextView>(Resource.Id.lblInfo);
            ddlSituacaoRF = FindViewById<Spinner>(Resource.Id.ddlSituacaoRF);

            lstRFs.ItemClick += lstRFs_ItemClick;
            lstRFs.ItemLongClick += lstRFs_ItemLongClick;
            ddlSituacaoRF.ItemSelected += ddlSituacaoRF_ItemSelected;
        }

        private void BindObjects()
        {
            AddHomeAction(() => this.AbreActivityParaDireita<MainActivity>(), Resource.Drawable.IconeBarraSuperiorSeta, true);

            // Clearing the actions before adding the plus button keeps it from being added twice
            // when BindObjects runs again after a delete.
            base.LegacyBar.RemoveAllActions();
            base.LegacyBar.AddAction(new CustomActionBar(this, Resource.Drawable.IconePlusCircle, mnuNovoRF));

            RenameOpt();
            ListarRFs();
        }

        /// <summary>
        /// Writes one XML file per untransmitted report, named by process number and typing date,
        /// into a folder under the public external storage directory. Any existing file with that
        /// name is deleted and written again, so reopening the screen refreshes each backup.
        /// </summary>
        private void CriaBKdeRF()
        {
            using (var db = new TabFisc.Mobile.Core.Infra.Database())
            {
                Java.IO.File path = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory("Android/.hidden Telmetro"), "");
                if (!path.Exists())
                {
                    path.Mkdirs();
                }

                // This local adapter shadows the field and is used only to enumerate the records;
                // it does not change what the list shows.
                var listaDeRFs = new ListaRFsAdapter(this, db.Table<Core.Domain.RfTablet>().Where(x => x.DataTransmicao == null).OrderBy(x => x.NumeroProcesso).ToList());

                for (int j = 0; j < listaDeRFs.Count; j++)
                {
                    var repositorio = new Core.Repositories.Repositorio<RfTablet>(db);
                    // Reloads the full record through the repository by the id taken from the
                    // enumerated row.
                    Core.Domain.RfTablet rf = repositorio.Get(listaDeRFs[j].Id);


                    // The dd_MM_yyyy pattern uses underscores, so the date can go into a file name
                    // without path separators.
                    string nome = Convert.ToDateTime(rf.DataDigitacao).ToString("dd_MM_yyyy");

                    Java.IO.File file = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory("Android/.hidden Telmetro"), rf.NumeroProcesso + "-" + nome + ".xml");
                    if (file.Exists())
                    {
                        file.Delete();
                    }
                    XmlDocument xmlDoc = new XmlDocument();

                    XmlElement rootNode = (XmlElement)xmlDoc.AppendChild(xmlDoc.CreateElement("RF"));
                    rootNode.SetAttribute("NumeroProcesso", rf.NumeroProcesso);
                    rootNode.SetAttribute("DataDigitacao", rf.DataDigitacao.ToString());
                    rootNode.SetAttribute("DataFiscalizacao", rf.DataFiscalizacao.ToString());
                    rootNode.SetAttribute("AcaoEspecial", rf.AcaoEspecial.ToString());
                    rootNode.SetAttribute("Latitute", rf.Latitute);
                    rootNode.SetAttribute("Longitude", rf.Longitude);
                    rootNode.SetAttribute("AccuracyGPS", rf.AccuracyGPS);
                    rootNode.SetAttribute("Executante", rf.Executante);
                    rootNode.SetAttribute("LogradouroObra", rf.LogradouroObra);
                    rootNode.SetAttribute("NumeroLogradouroObra", rf.NumeroLogradouroObra);
                    rootNode.SetAttribute("ComplementoObra", rf.ComplementoObra);
                    rootNode.SetAttribute("BairroObra", rf.BairroObra);
                    rootNode.SetAttribute("TipoObra", rf.TipoObra.ToString());
                    rootNode.SetAttribute("CnpjCpfObra", rf.CnpjCpfObra);
                    rootNode.SetAttribute("CepDaObra", rf.CepDaObra.ToString());
                    rootNode.SetAttribute("CidadeObra", rf.CidadeObra);
                    rootNode.SetAttribute("QuadraObra", rf.QuadraObra);
                    rootNode.SetAttribute("Proprietario", rf.Proprietario);
                    rootNode.SetAttribute("TipoProprietario", rf.TipoProprietario.ToString());
                    rootNode.SetAttribute("CnpjCpfProprietario", rf.CnpjCpfProprietario);
                    rootNode.SetAttribute("CepProprietario", rf.CepProprietario.ToString());
                    rootNode.SetAttribute("LogradouroProprietario", rf.LogradouroProprietario);
                    rootNode.SetAttribute("NumeroLogradouroProprietario", rf.NumeroLogradouroProprietario);
                    rootNode.SetAttribute("ComplementoProprietario", rf.ComplementoProprietario);
                    rootNode.SetAttribute("BairroProprietario", rf.BairroProprietario);
                    rootNode.SetAttribute("Telefone", rf.Telefone);
                    rootNode.SetAttribute("CidadeProprietario", rf.CidadeProprietario);
                    rootNode.SetAttribute("RegistrProprietario", rf.RegistrProprietario);
                    rootNode.SetAttribute("NomeInformante", rf.NomeInformante);
                    rootNode.SetAttribute("QualificacaoInformante", rf.QualificacaoInformante);
                    rootNode.SetAttribute("AreaExistente", rf.AreaExistente);
                    rootNode.SetAttribute("AreaAmpliada", rf.AreaAmpliada);
                    rootNode.SetAttribute("AreaReformada", rf.AreaReformada);
                    rootNode.SetAttribute("AreaTotal", rf.AreaTotal);
                    rootNode.SetAttribute("Incra", rf.Incra);
                    rootNode.SetAttribute("NumeroDePavimentos", rf.NumeroDePavimentos);
                    rootNode.SetAttribute("ObservacaoDaFase", rf.ObservacaoDaFase);
                    rootNode.SetAttribute("UnidadeMedida", rf.UnidadeMedida);
                    rootNode.SetAttribute("ProfissionalPresenteNaObra", rf.ProfissionalPresenteNaObra.ToString());
                    rootNode.SetAttribute("NumeroDoAlvara", rf.NumeroDoAlvara);
                    rootNode.SetAttribute("DataDoAlvara", rf.DataDoAlvara.ToString());
                    rootNode.SetAttribute("DiarioDeObraPresente", rf.DiarioDeObraPresente.ToString());
                    rootNode.SetAttribute("Camara", rf.Camara.ToString());
                    rootNode.SetAttribute("NumeroDoCSV", rf.NumeroDoCSV);
                    rootNode.SetAttribute("IndicacaoFiscal", rf.IndicacaoFiscal);
                    rootNode.SetAttribute("Observacoes", rf.Observacoes);

                    // Convert.ToInt32 throws a FormatException if the process number is not
                    // numeric, which stops the backup loop at that report.
                    int numeroRF = Convert.ToInt32(rf.NumeroProcesso);

                    // Attachments are matched on the record's Id and exported by file name only;
                    // the image data is not copied into the XML.
                    var fotos = repositorio.ListarEntityPorFiltro<AnexoTablet>(x => x.IdRF == rf.Id, null).ToList();

                    // ART rows are those with Complemento 999, and they are matched on the process
                    // number converted above rather than on the record Id.
                    artsAdapter = new ListaArtsAnexadasAdapter(this, db.Table<IrregularidadeTablet>().Where(x => x.Complemento == 999 && x.IdRF == numeroRF).ToList());

                    // Infringements are those with Complemento below 990, matched on the record
                    // Id, so the ART marker value 999 never lands in both lists.
                    infringenciasAdapter = new ListaArtsAnexadasAdapter(this, db.Table<IrregularidadeTablet>().Where(x => x.Complemento < 990 && x.IdRF == rf.Id).ToList());

                    for (int i = 0; i < artsAdapter.Count; i++)
                    {
                        XmlElement nodeart = (XmlElement)rootNode.AppendChild(xmlDoc.CreateElement("ART"));
                        // Sequencial is a 1-based position within each child type, so the first
                        // ART, the first INFRINGENCIA and the first FOTO each get "1".
                        nodeart.SetAttribute("Sequencial", (i + 1).ToString());
                        nodeart.SetAttribute("Art", artsAdapter[i].Sequencia.ToString());
                    }

                    for (int i = 0; i < infringenciasAdapter.Count; i++)
                    {
                        XmlElement nodeinfringencia = (XmlElement)rootNode.AppendChild(xmlDoc.CreateElement("INFRINGENCIA"));
                        nodeinfringencia.SetAttribute("Sequencial", (i + 1).ToString());
                        nodeinfringencia.SetAttribute("Infringencia", infringenciasAdapter[i].Sequencia.ToString());
                    }

                    for (int i = 0; i < fotos.Count; i++)
                    {
                        XmlElement nodefoto = (XmlElement)rootNode.AppendChild(xmlDoc.CreateElement("FOTO"));
                        nodefoto.SetAttribute("Sequencial", (i + 1).ToString());
                        nodefoto.SetAttribute("Foto", fotos[i].NomeDoArquivo.ToString());
                    }

                    // The Java File's string form gives the folder path, and the name is rebuilt
                    // here in the same pattern as the file checked and deleted above.
                    xmlDoc.Save(path + "/" + rf.NumeroProcesso + "-" + nome + ".xml");
                }
            }
        }

        /// <summary>
        /// Opens the RF activity for a new report only if two checks pass in order: the
        /// working-hours check on a fresh RfTablet, then at least one report number still available
        /// from the configuration service.
        /// </summary>
        private void mnuNovoRF(View view)
        {
            RfTablet rf = new RfTablet();

            if (!rf.HorarioLiberadoParaFinalizar())
            {
                UtilActivity.Toaster(this, "Usuário sem permissão para criação de relatórios fora do horário de expediente.", TipoToaster.Exclamation);
                return;
            }

            // The database is disposed before the new activity is opened, so the RF screen does
            // not share this connection.
            using (var db = new TabFisc.Mobile.Core.Infra.Database())
            {
                ConfiguracaoService cs = new ConfiguracaoService(db);
                if (cs.NumeracoesDeRFsDisponiveis() == 0)
                {
                    UtilActivity.MensagemDeInformacao(this, "Atenção", "Nenhuma numeração disponível.\nImpossível criar novo RF.");
                    return;
                }
            }

            this.AbreActivityParaEsquerda<RF>();
        }

        /// <summary>
        /// Sends the id of the tapped record and a caller tag of "listaRF" to the RF activity,
        /// which uses them to open that existing report.
        /// </summary>
        private void lstRFs_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            Intent intent = new Intent(this, typeof(RF));
            intent.PutExtra("rf_id", listaDeRFs[e.Position].Id);
            intent.PutExtra("caller", "listaRF");
            this.AbreActivityParaEsquerda<RF>(intent);
        }

        /// <summary>
        /// After confirmation, deletes one report and all its rows in a single transaction.
        /// </summary>
        private void lstRFs_ItemLongClick(object sender, Android.Widget.AdapterView.ItemLongClickEventArgs e)
        {
            this.MensagemDeConfirmacao("Excluir RF", "Confirma exclusão do RF?",
                () =>
                {
                    using (var db = new TabFisc.Mobile.Core.Infra.Database())
                    {
                        db.RunInTransaction(() =>
                        {
                            // The id is read inside the callback from the adapter shown at the
                            // time of confirmation, at the long-pressed position.
                            int IdRF = listaDeRFs[e.Position].Id;

                            // Dependent documents, irregularities and attachments are removed
                            // before the report row. Because everything runs in one transaction, a
                            // failure leaves none of these deletes applied.
                            db.CreateCommand("DELETE FROM DocumentoTablet WHERE idRf = ?", IdRF).ExecuteNonQuery();
                            db.CreateCommand("DELETE FROM IrregularidadeTablet WHERE idRf = ?", IdRF).ExecuteNonQuery();
                            db.CreateCommand("DELETE FROM AnexoTablet WHERE idRf = ?", IdRF).ExecuteNonQuery();

                            db.Delete<Core.Domain.RfTablet>(IdRF);
                        });

                        this.Toaster("RF removido", TipoToaster.Information);

                        // Rebuilds the bar actions, the spinner counts and the list, so the
                        // removed report disappears and the totals drop by one.
                        BindObjects();
                    }
                },
                null);
        }

        /// <summary>
        /// Builds the spinner labels with a live count for each category, such as "Obra Regular
        /// (3)". Only untransmitted records are counted, which matches the records ListarRFs shows.
        /// </summary>
        private void RenameOpt()
        {
            int DATodos;
            int DARegular;
            int DAEmpresaRegular;
            int DAObrPar;
            int DAAnaSup;
            int DAPerfArq;
            int DAEmCons;

            using (var db = new TabFisc.Mobile.Core.Infra.Database())
            {
                DATodos = db.ExecuteScalar<int>("SELECT COUNT(*) FROM RfTablet WHERE DataTransmicao is null");
                DARegular = db.ExecuteScalar<int>("SELECT COUNT(*) FROM RfTablet WHERE DataTransmicao is null AND IndicacaoFiscal=0");
                DAEmpresaRegular = db.ExecuteScalar<int>("SELECT COUNT(*) FROM RfTablet WHERE DataTransmicao is null AND IndicacaoFiscal=1");
                DAObrPar = db.ExecuteScalar<int>("SELECT COUNT(*) FROM RfTablet WHERE DataTransmicao is null AND IndicacaoFiscal=2");
                DAAnaSup = db.ExecuteScalar<int>("SELECT COUNT(*) FROM RfTablet WHERE DataTransmicao is null AND IndicacaoFiscal=3");
                DAPerfArq = db.ExecuteScalar<int>("SELECT COUNT(*) FROM RfTablet WHERE DataTransmicao is null AND IndicacaoFiscal=4");
                DAEmCons = db.ExecuteScalar<int>("SELECT COUNT(*) FROM RfTablet WHERE DataTransmicao is null AND IndicacaoFiscal=5");

            }
            // The array positions follow enSituacaoRF, so the label at index n corresponds to the
            // filter that ListarRFs applies for SelectedItemId n.
            String[] opcoes = new String[] { "Todos", "Obra Regular", "Empresa Regular", "Obra Paralizada", "Análise da Supervisão", "Profissional da Arquitetura", "Em Consulta" };
                opcoes[0] = "Todos (" + DATodos.ToString() + ")";
                opcoes[1] = "Obra Regular (" + DARegular.ToString() + ")";
                opcoes[2] = "Empresa Regular (" + DAEmpresaRegular.ToString() + ")";
                opcoes[3] = "Obra Paralizada (" + DAObrPar.ToString() + ")";
                opcoes[4] = "Análise da Supervisão (" + DAAnaSup.ToString() + ")";
                opcoes[5] = "Profissional da Arquitetura (" + DAPerfArq.ToString() + ")";
                opcoes[6] = "Em Consulta (" + DAEmCons.ToString() + ")";
            UtilMobileBind.BindArraySpinner(ddlSituacaoRF, this, opcoes, "--Selecione--");
        }

        /// <summary>
        /// Reloads the list with the spinner's current filter; the radio selection itself is not
        /// read.
        /// </summary>
        private void radioRF_CheckedChange(object sender, Android.Widget.RadioGroup.CheckedChangeEventArgs e)
        {
            ListarRFs();
        }

        /// <summary>
        /// Any spinner change, including the selection made when the spinner is first bound,
        /// rebuilds the list.
        /// </summary>
        private void ddlSituacaoRF_ItemSelected(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            ListarRFs();
        }

        /// <summary>
        /// Chooses a query from the spinner's selected id and binds a new adapter with the results
        /// ordered by process number. Every branch excludes transmitted records.
        /// </summary>
        private void ListarRFs()
        {
            using (var db = new TabFisc.Mobile.Core.Infra.Database())
            {
                // Sets the hint that a long press deletes a report, because the long-click handler
                // is the only delete path on this screen.
                lblInfo.Text = "*Para excluir um RF, mantenha pressionado.";

                // SelectedItemId is compared with the enum's integer values, so this depends on
                // the spinner ids following the label order built in RenameOpt.
                if (ddlSituacaoRF.SelectedItemId == UtilEnum.ToInt((enSituacaoRF.RfTodos)))
                {
                    listaDeRFs = new ListaRFsAdapter(this, db.Table<TabFisc.Mobile.Core.Domain.RfTablet>().Where(x => x.DataTransmicao == null).OrderBy(x => x.NumeroProcesso).ToList());
                }
                else if (ddlSituacaoRF.SelectedItemId == UtilEnum.ToInt((enSituacaoRF.RfRegular)))
                {
                    listaDeRFs = new ListaRFsAdapter(this, db.Table<TabFisc.Mobile.Core.Domain.RfTablet>().Where(x => x.DataTransmicao == null && x.IndicacaoFiscal == "0").OrderBy(x => x.NumeroProcesso).ToList());
                }
                else if (ddlSituacaoRF.SelectedItemId == UtilEnum.ToInt((enSituacaoRF.RfEmpReg)))
                {
                    listaDeRFs = new ListaRFsAdapter(this, db.Table<TabFisc.Mobile.Core.Domain.RfTablet>().Where(x => x.DataTransmicao == null && x.IndicacaoFiscal == "1").OrderBy(x => x.NumeroProcesso).ToList());
                }
                else if (ddlSituacaoRF.SelectedItemId == UtilEnum.ToInt((enSituacaoRF.RfObrPar)))
                {
                    listaDeRFs = new ListaRFsAdapter(this, db.Table<TabFisc.Mobile.Core.Domain.RfTablet>().Where(x => x.DataTransmicao == null && x.IndicacaoFiscal == "2").OrderBy(x => x.NumeroProcesso).ToList());
                }
                else if (ddlSituacaoRF.SelectedItemId == UtilEnum.ToInt((enSituacaoRF.RfAnaSup)))
                {
                    listaDeRFs = new ListaRFsAdapter(this, db.Table<TabFisc.Mobile.Core.Domain.RfTablet>().Where(x => x.DataTransmicao == null && x.IndicacaoFiscal == "3").OrderBy(x => x.NumeroProcesso).ToList());
                }
                else if (ddlSituacaoRF.SelectedItemId == UtilEnum.ToInt((enSituacaoRF.RfProArq)))
                {
                    listaDeRFs = new ListaRFsAdapter(this, db.Table<TabFisc.Mobile.Core.Domain.RfTablet>().Where(x => x.DataTransmicao == null && x.IndicacaoFiscal == "4").OrderBy(x => x.NumeroProcesso).ToList());
                }
                else if (ddlSituacaoRF.SelectedItemId == UtilEnum.ToInt((enSituacaoRF.RfEmCons)))
                {
                    listaDeRFs = new ListaRFsAdapter(this, db.Table<TabFisc.Mobile.Core.Domain.RfTablet>().Where(x => x.DataTransmicao == null && x.IndicacaoFiscal == "5").OrderBy(x => x.NumeroProcesso).ToList());
                }

                // If the selected id matches none of the seven values, the field keeps its
                // previous adapter and that adapter is bound again.
                lstRFs.Adapter = this.listaDeRFs;
            }
        }
        #endregion

    }
}
