/*
 * Lets the user wipe chosen tables of the local database and restore records from XML backup files
 * kept in a hidden folder on external storage. OnCreate binds the layout, wires the two buttons
 * and then lists one generated checkbox per eligible XML file. Clearing runs on a thread-pool
 * worker behind a progress dialog, deletes the rows for each ticked box and returns to the opening
 * screen. Restoring turns each ticked generated checkbox back into a file name, parses that file
 * into RfTablet rows with their IrregularidadeTablet and AnexoTablet children, deletes the file
 * and rebuilds the list.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;

using TELMETRO.Mobile.Core.Extensions;
using TELMETRO.Mobile.Core.Android.Extensions;

using TabFisc.Mobile.Util;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;
using TabFisc.Mobile.Adapters;
using TabFisc.Mobile.Services;

using Java.IO;
using Java.Lang;

using System.Xml;

namespace TabFisc.Mobile.Activities
{
    [Activity(Theme = "@style/Theme.PadraoOBTELIO", ScreenOrientation = ScreenOrientation.Portrait)]
    public partial class Restauracao : OBTELIOBarActivity
    {
        /// <summary>
        /// Holds the RS Cep rows loaded while generating cities; it is replaced on every run and is
        /// written from the worker thread.
        /// </summary>
        ConsultaCepAdapter lstConsultaCEP;
        /// <summary>
        /// Transmitted diligence rows loaded during cleanup; it is only indexed by position and is
        /// never shown on screen.
        /// </summary>
        ListaDLGsAdapter listaDeDLGs;

        Button cmdRestaurar, cmdLimpar;
        CheckBox chkRIVs, chkARTs, chkRFs, chkNumeracoes, chkFiscais, chkProf, chkEmpresa, chkAux, chkCepRS, chkCidadesZerar, chkCidadesGerar, chkLogs, chkDil;
        /// <summary>
        /// Folder scanned by verificaExisteXML; importaRF builds the same path on its own, so both
        /// must keep pointing at the same directory.
        /// </summary>
        private Java.IO.File _diretorioBk;
        /// <summary>
        /// Container of the checkboxes generated per backup file; cmdRestaurar_Click reads its
        /// children to decide which files to import.
        /// </summary>
        LinearLayout LinearLayoutRestaurar;

        /// <summary>
        /// Order matters: the layout must be set before BindControls looks up views, and
        /// BindObjects needs LegacyBar and LinearLayoutRestaurar already bound.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Backup);
            BindControls();
            BindObjects();
        }

        /// <summary>
        /// Only forwards to the base class; no request code is handled here.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
        }

        void BindControls()
        {
            LegacyBar = FindViewById<LegacyBar.Library.Bar.LegacyBar>(Resource.Id.legacyBar);
            cmdRestaurar = FindViewById<Button>(Resource.Id.cmdRestaurar);
            cmdLimpar = FindViewById<Button>(Resource.Id.cmdLimpar);
            chkRIVs = FindViewById<CheckBox>(Resource.Id.chkRIVs);
            chkARTs = FindViewById<CheckBox>(Resource.Id.chkARTs);
            chkRFs = FindViewById<CheckBox>(Resource.Id.chkRFs);
            chkNumeracoes = FindViewById<CheckBox>(Resource.Id.chkNumeracoes);
            chkFiscais = FindViewById<CheckBox>(Resource.Id.chkFiscais);
            chkProf = FindViewById<CheckBox>(Resource.Id.chkProf);
            chkEmpresa = FindViewById<CheckBox>(Resource.Id.chkEmpresa);
            chkAux = FindViewById<CheckBox>(Resource.Id.chkAux);
            chkCepRS = FindViewById<CheckBox>(Resource.Id.chkCepRS);
            chkCidadesZerar = FindViewById<CheckBox>(Resource.Id.chkCidadesZerar);
            chkCidadesGerar = FindViewById<CheckBox>(Resource.Id.chkCidadesGerar);
            chkLogs = FindViewById<CheckBox>(Resource.Id.chkLogs);
            chkDil = FindViewById<CheckBox>(Resource.Id.chkDil);
            LinearLayoutRestaurar = FindViewById<LinearLayout>(Resource.Id.LinearLayoutRestaurar);

            // Handlers are attached once per creation of the activity.
            cmdRestaurar.Click += cmdRestaurar_Click;
            cmdLimpar.Click += cmdLimpar_Click;
        }

        void BindObjects()
        {
            LegacyBar.Title = "Restauração";
            // Fills the restore list as soon as the screen opens.
            verificaExisteXML();
        }

        public void cmdLimpar_Click(object sender, EventArgs e)
        {

            // When all thirteen boxes are unchecked, only a toast is shown and no database work
            // starts.
            if (chkRIVs.Checked == false && chkARTs.Checked == false && chkRFs.Checked == false && chkNumeracoes.Checked == false && chkFiscais.Checked == false && chkProf.Checked == false && chkEmpresa.Checked == false &&
                chkAux.Checked == false && chkCepRS.Checked == false && chkCidadesZerar.Checked == false && chkLogs.Checked == false && chkDil.Checked == false && chkCidadesGerar.Checked == false)
            {
                this.Toaster("Selecione acima as tabelas que deseja Limpar");
                return; 
            }
     
            // Exibe ProgressDialog
            ProgressDialog prgDlg = null; 
            // The click runs on the UI thread, so Android executes this at once and prgDlg is set
            // before the worker is queued.
            RunOnUiThread(() => 
            {
                prgDlg = ProgressDialog.Show(this, "Aguarde", "Limpando tabelas...", true);
            });

            // The deletes run off the UI thread so the dialog keeps animating; the worker reads
            // the checkbox states directly.
            System.Threading.ThreadPool.QueueUserWorkItem((o) => 
            {
                try
                {
                    // One connection serves every table wipe below and is disposed when the block
                    // ends.
                    using (var dbContext = new Database())
                    {
                        // ** ZERAR TABELA DE LOGS DE RESTAURAÇÃO
                        if (chkLogs.Checked == true)
                        {
                            dbContext.Execute("DELETE FROM LogTabelas");
                        }
                        // ** ZERAR DILIGENCIAS
                        if (chkDil.Checked == true)
                        {
                            // Age is measured from midnight today in whole days and must be over
                            // 30. A row transmitted 31 days ago at 10:00 gives 30 days 14 hours,
                            // so Days is 30 and it is kept; one sent at midnight 31 days ago gives
                            // 31 and is removed.
                            DateTime DataAtual = DateTime.Today.Date;
                            DateTime dataTransmissao;
                            // A second connection is opened while dbContext is still open; it
                            // handles the diligence query and its deletes.
                            using (var dbContext1 = new Database())
                            {
                                // Only rows with a transmission date are loaded, which is why
                                // .Value below cannot meet a null.
                                listaDeDLGs = new ListaDLGsAdapter(this, dbContext1.Table<DlgRfTablet>().Where(p => p.DataTransmicao != null).OrderBy(p => p.Id).ToList());
                                for (int x = 0; x < listaDeDLGs.Count; x++)
                                {
                                    dataTransmissao = listaDeDLGs[x].DataTransmicao.Value;
                                    if ((DataAtual - dataTransmissao).Days > 30)
                                    {
                                        // A result of 0 is taken to mean the diligence has no
                                        // movement rows, so the movement delete is skipped.
                                        if (dbContext1.ExecuteScalar<int>("SELECT DlgMovId FROM DlgTabletMov WHERE Diligencia = ?", listaDeDLGs[x].Diligencia) != 0)
                                            dbContext1.CreateCommand("DELETE FROM DlgTabletMov WHERE Diligencia = ?", listaDeDLGs[x].Diligencia).ExecuteNonQuery();
                                        // The diligence row itself is removed after its movement
                                        // rows.
                                        dbContext1.CreateCommand("DELETE FROM DlgRFTablet WHERE Diligencia = ?", listaDeDLGs[x].Diligencia).ExecuteNonQuery();
                                    }
                                }
                            }
                        }
                        // Each remaining box empties its whole table or tables, with no filter.
                        if (chkARTs.Checked == true)
                        {
                            dbContext.Execute("DELETE FROM Art ");
                        }
                        if (chkRFs.Checked == true)
                        {
                            // The RF box empties five related tables together: the RF rows, their
                            // documents, irregularities, attachments and the sent list.
                            dbContext.Execute("DELETE FROM RfTablet ");
                            dbContext.Execute("DELETE FROM DocumentoTablet ");
                            dbContext.Execute("DELETE FROM IrregularidadeTablet ");
                            dbContext.Execute("DELETE FROM AnexoTablet ");
                            dbContext.Execute("DELETE FROM RFsEnviados ");
                        }
                        if (chkNumeracoes.Checked == true)
                        {
                            dbContext.Execute("DELETE FROM NumeracaoRfTablet ");
                        }
                        if (chkRIVs.Checked == true)
                        {
                            dbContext.Execute("DELETE FROM Riv ");
                        }
                        if (chkFiscais.Checked == true)
                        {
                            dbContext.Execute("DELETE FROM Fiscal ");
                        }
                        if (chkProf.Checked == true)
                        {
                            dbContext.Execute("DELETE FROM Profissional ");
                        }
                        if (chkEmpresa.Checked == true)
                        {
                            dbContext.Execute("DELETE FROM Empresa ");
                        }
                        // The auxiliary box empties four lookup tables at once.
                        if (chkAux.Checked == true)
                        {
                            dbContext.Execute("DELETE FROM TipoDeServico ");
                            dbContext.Execute("DELETE FROM Inspetorias ");
                            dbContext.Execute("DELETE FROM acoesEspeciais ");
                            dbContext.Execute("DELETE FROM TipoDeInfracao ");
                        }
                        if (chkCepRS.Checked == true)
                        {
                            dbContext.Execute("DELETE FROM Cep ");
                        }
                        // ** Zera a tabela de cidades
                        if (chkCidadesZerar.Checked == true)
                        {
                            // Empties CidadesPR; the generation step below can run in the same
                            // pass and refill it from the Cep rows left in place.
                            dbContext.Execute("DELETE FROM CidadesPR ");
                        }
                        // ** Gera cidades a partir dos CEPs do RS
                        if (chkCidadesGerar.Checked == true)
                        {
                            // Loads every Cep with Uf "RS", ordered by IdCidade, so CEPs of the
                            // same city sit next to each other.
                            lstConsultaCEP = new ConsultaCepAdapter(this, dbContext.Table<Cep>().Where(p => p.Uf == "RS").OrderBy(p => p.IdCidade).ToList());
                            for (var i = 0; i <= lstConsultaCEP.Count - 1; i++)
                            {
                                // Convert.ToInt32 throws on a non-numeric IdCidade, which ends the
                                // run through the general catch with earlier deletes already
                                // applied.
                                int codigoCidade = Convert.ToInt32(lstConsultaCEP[i].IdCidade);
                                // A city row is added only when no CidadesPR row has that Id yet,
                                // so with three CEPs sharing IdCidade 5 the first one creates city
                                // 5 with its name, Uf and IdInsp and the other two are skipped.
                                if (dbContext.ExecuteScalar<int>("SELECT Id FROM CidadesPR WHERE Id='" + codigoCidade + "'") == 0)
                                {
                                    dbContext.InsertOrReplace(new CidadesPR
                                    {
                                        Id = codigoCidade,
                                        Cidade = lstConsultaCEP[i].Cidade,
                                        Uf = lstConsultaCEP[i].Uf,
                                        IdInsp = lstConsultaCEP[i].IdInsp
                                    });

                                }
                            }
                        }
                                
                    }

                    // On success the opening screen is shown and the dialog is closed on the UI
                    // thread.
                    RunOnUiThread(() =>
                    {
                        this.AbreActivityParaEsquerda<TelaDeAberturaAplicacao>();
                        prgDlg.Dismiss();
                    });
                }
                catch (System.Web.Services.Protocols.SoapException erro)
                {
                    // SOAP errors show their Actor when it is set, otherwise the message; deletes
                    // that already ran are not undone here.
                    RunOnUiThread(() =>
                    {
                        prgDlg.Dismiss();
                        this.PopUp(erro.Actor == null ? erro.Message : erro.Actor);
                    });
                }
                catch (System.Exception erro)
                {
                    // Any other failure shows its message after closing the dialog; work done
                    // before the exception stays applied.
                    RunOnUiThread(() =>
                    {
                        prgDlg.Dismiss();
                        this.PopUp(erro.Message);
                    });
                }
            });
        }

        /// <summary>
        /// Restoring runs synchronously on the UI thread, one file per ticked box.
        /// </summary>
        public void cmdRestaurar_Click(object sender, EventArgs e)
        {

            bool marcado = false;
            // ** Para cada CheckBox das RFs... localiza arquivo XML e restaura.
            for (int i = 0; i < LinearLayoutRestaurar.ChildCount; i++)
            {
                // The as cast skips any child that is not a CheckBox.
                var tmpCtrl = LinearLayoutRestaurar.GetChildAt(i) as CheckBox;
                if (tmpCtrl != null && tmpCtrl.Checked == true)
                {
                    marcado = true;
                    // The checkbox text was built from the file name by turning "_" into "/", so
                    // this reverses it: text "A/B-1" imports "A_B-1.xml".
                    importaRF(tmpCtrl.Text.Replace("/", "_"));
                }
            }

            // The toast appears only if at least one box was ticked, even if no matching file was
            // found.
            if (marcado == true) // Exibe mensagem somente se for restaurada alguma RF 
                this.Toaster("RFs importados!");

            // Rebuilds the list so files deleted by the import no longer appear.
            verificaExisteXML();
            return;
        }

        /// <summary>
        /// Does nothing when the file is missing; otherwise every record element in it is inserted
        /// and the file is then deleted.
        /// </summary>
        public void importaRF(string nomeArquivo)
        {
            Java.IO.File file = new Java.IO.File(
                    Android.OS.Environment.GetExternalStoragePublicDirectory(@"Android/.hidden Telmetro"), nomeArquivo + ".xml");

            if (file.Exists()) {
                using (var dbContext = new Database()) {
                    string path = file.ToString();
                    // Resolvers are set to null on both the reader and the document, so no
                    // external resource referenced by the file is fetched while loading.
                    XmlTextReader textReader = new XmlTextReader(path);
                    textReader.XmlResolver = null;
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    using (textReader) xmlDoc.Load(textReader);
                    // Each top-level node is treated as one record whose attributes arrive in a
                    // fixed order, 0 to 45; attribute names are never checked, only positions.
                    foreach (XmlNode linha in xmlDoc.ChildNodes)
                    {
                        RfTablet Rf = new RfTablet();
                        // Attribute 0, the process number, is also used below to find the new
                        // row's id and to key ART children.
                        Rf.NumeroProcesso = linha.Attributes[0].Value;
                        // Date attributes pass through UtilText.ValorDateOuNulo rather than a
                        // direct parse.
                        Rf.DataDigitacao = UtilText.ValorDateOuNulo(linha.Attributes[1].Value);
                        Rf.DataFiscalizacao = UtilText.ValorDateOuNulo(linha.Attributes[2].Value);
                        // Pattern for the fields below: an empty string gives 0 for numbers and
                        // null for text; a non-empty number goes through Convert.ToInt32, which
                        // throws on non-numeric text.
                        Rf.AcaoEspecial = linha.Attributes[3].Value != "" ? Convert.ToInt32(linha.Attributes[3].Value) : 0;
                        Rf.Latitute = linha.Attributes[4].Value != "" ? linha.Attributes[4].Value : null;
                        Rf.Longitude = linha.Attributes[5].Value != "" ? linha.Attributes[5].Value : null;
                        Rf.AccuracyGPS = linha.Attributes[6].Value != "" ? linha.Attributes[6].Value : null;
                        Rf.Executante = linha.Attributes[7].Value != "" ? linha.Attributes[7].Value : null;
                        Rf.LogradouroObra = linha.Attributes[8].Value != "" ? linha.Attributes[8].Value : null;
                        Rf.NumeroLogradouroObra = linha.Attributes[9].Value != "" ? linha.Attributes[9].Value : null;
                        Rf.ComplementoObra = linha.Attributes[10].Value != "" ? linha.Attributes[10].Value : null;
                        Rf.BairroObra = linha.Attributes[11].Value != "" ? linha.Attributes[11].Value : null;
                        // Only the exact text "Fisica" gives Fisica; any other value, empty
                        // included, becomes Juridica.
                        Rf.TipoObra = linha.Attributes[12].Value == "Fisica" ? TabFisc.Mobile.Core.Domain.Rf.enTipoObra.Fisica : TabFisc.Mobile.Core.Domain.Rf.enTipoObra.Juridica;
                        Rf.CnpjCpfObra = linha.Attributes[13].Value != "" ? linha.Attributes[13].Value : null;
                        Rf.CepDaObra = linha.Attributes[14].Value != "" ? Convert.ToInt32(linha.Attributes[14].Value) : 0;
                        Rf.CidadeObra = linha.Attributes[15].Value != "" ? linha.Attributes[15].Value : null;
                        Rf.QuadraObra = linha.Attributes[16].Value != "" ? linha.Attributes[16].Value : null;
                        Rf.Proprietario = linha.Attributes[17].Value != "" ? linha.Attributes[17].Value : null;
                        Rf.TipoProprietario = linha.Attributes[18].Value == "Fisica" ? TabFisc.Mobile.Core.Domain.Rf.enTipoProprietario.Fisica : TabFisc.Mobile.Core.Domain.Rf.enTipoProprietario.Juridica;
                        Rf.CnpjCpfProprietario = linha.Attributes[19].Value != "" ? linha.Attributes[19].Value : null;
                        Rf.CepProprietario = linha.Attributes[20].Value != "" ? Convert.ToInt32(linha.Attributes[20].Value) : 0;
                        Rf.LogradouroProprietario = linha.Attributes[21].Value != "" ? linha.Attributes[21].Value : null;
                        Rf.NumeroLogradouroProprietario = linha.Attributes[22].Value != "" ? linha.Attributes[22].Value : null;
                        Rf.ComplementoProprietario = linha.Attributes[23].Value != "" ? linha.Attributes[23].Value : null;
                        Rf.BairroProprietario = linha.Attributes[24].Value != "" ? linha.Attributes[24].Value : null;
                        Rf.Telefone = linha.Attributes[25].Value != "" ? linha.Attributes[25].Value : null;
                        Rf.CidadeProprietario = linha.Attributes[26].Value != "" ? linha.Attributes[26].Value : null;
                        Rf.RegistrProprietario = linha.Attributes[27].Value != "" ? linha.Attributes[27].Value : null;
                        Rf.NomeInformante = linha.Attributes[28].Value != "" ? linha.Attributes[28].Value : null;
                        Rf.QualificacaoInformante = linha.Attributes[29].Value != "" ? linha.Attributes[29].Value : null;
                        Rf.AreaExistente = linha.Attributes[30].Value != "" ? linha.Attributes[30].Value : null;
                        Rf.AreaAmpliada = linha.Attributes[31].Value != "" ? linha.Attributes[31].Value : null;
                        Rf.AreaReformada = linha.Attributes[32].Value != "" ? linha.Attributes[32].Value : null;
                        Rf.AreaTotal = linha.Attributes[33].Value != "" ? linha.Attributes[33].Value : null;
                        Rf.Incra = linha.Attributes[34].Value != "" ? linha.Attributes[34].Value : null;
                        Rf.NumeroDePavimentos = linha.Attributes[35].Value != "" ? linha.Attributes[35].Value : null;
                        Rf.ObservacaoDaFase = linha.Attributes[36].Value != "" ? linha.Attributes[36].Value : null;
                        Rf.UnidadeMedida = linha.Attributes[37].Value != "" ? linha.Attributes[37].Value : null;
                        // Only the exact text "True" yields true; "true" or an empty value yields
                        // false.
                        Rf.ProfissionalPresenteNaObra = linha.Attributes[38].Value == "True" ? true : false;
                        Rf.NumeroDoAlvara = linha.Attributes[39].Value != "" ? linha.Attributes[39].Value : null;
                        Rf.DataDoAlvara = UtilText.ValorDateOuNulo(linha.Attributes[40].Value);
                        Rf.DiarioDeObraPresente = linha.Attributes[41].Value == "True" ? true : false;
                        Rf.Camara = linha.Attributes[42].Value != "" ? Convert.ToInt32(linha.Attributes[42].Value) : 0;

                        Rf.NumeroDoCSV = linha.Attributes[43].Value != "" ? linha.Attributes[43].Value : null;
                        Rf.IndicacaoFiscal = linha.Attributes[44].Value != "" ? linha.Attributes[44].Value : null;
                        Rf.Observacoes = linha.Attributes[45].Value != "" ? linha.Attributes[45].Value : null;

                        // The row's id is not read from the insert; it is queried right after.
                        dbContext.Insert(Rf);
                        // Takes the highest id with this process number, so if id 7 already
                        // carries the same number and the new row is 12, lId is 12.
                        int lId = dbContext.ExecuteScalar<int>("SELECT id FROM RfTablet WHERE NumeroProcesso = ? ORDER BY id DESC ", linha.Attributes[0].Value);

                        // ** Insere ARTs, infringências e fotos
                        foreach (XmlNode childnode in linha.ChildNodes)
                        {
                            // Child elements are dispatched by name; names other than ART,
                            // INFRINGENCIA and FOTO are ignored.
                            if (childnode.Name == "ART") {
                                // ART rows reuse attribute 1 for the infraction type, service type
                                // and sequence, and mark the complement with the fixed text '999';
                                // like every ART row they are keyed by the process number.
                                dbContext.Execute("INSERT INTO IrregularidadeTablet (IdRF, TipoInfracao, TipoDeServicoART, Sequencia, Complemento) values (?, ?, ?, ?, '999');", linha.Attributes[0].Value, childnode.Attributes[1].Value, childnode.Attributes[1].Value, childnode.Attributes[1].Value);
                            }
                            if (childnode.Name == "INFRINGENCIA")
                            {
                                // INFRINGENCIA rows are keyed by the new row id; attribute 1 fills
                                // type, service and sequence, and attribute 0 becomes the
                                // complement.
                                dbContext.Execute("INSERT INTO IrregularidadeTablet (IdRF, TipoInfracao, TipoDeServicoART, Sequencia, Complemento) values (?, ?, ?, ?, ?);", lId, childnode.Attributes[1].Value, childnode.Attributes[1].Value, childnode.Attributes[1].Value, childnode.Attributes[0].Value);
                            }
                            if (childnode.Name == "FOTO")
                            {
                                // Only the file name from attribute 1 is stored; no image file is
                                // copied here.
                                dbContext.Execute("INSERT INTO AnexoTablet (IdRF, NomeDoArquivo) values (?, ?);", lId, childnode.Attributes[1].Value);
                            }
                        }
                        // ** Deleta o arquivo .XML
                        file.Delete();

                    } // Loop entre nodes Xml     
                    return;
                }
            }

        }

        /// <summary>
        /// Rebuilds the restore list from the files present in the backup folder.
        /// </summary>
        public void verificaExisteXML() {

            // Cleared first so repeated calls, such as after a restore, do not duplicate
            // checkboxes.
            LinearLayoutRestaurar.RemoveAllViews();

            _diretorioBk = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(@"Android/.hidden Telmetro").ToString());
            // File.ListFiles returns null when the folder does not exist or cannot be read; the
            // list then stays empty.
            var arquivos = _diretorioBk.ListFiles();
            if (arquivos != null)
            {
                var _items = new string[arquivos.Length];
                for (int i = 0; i < _items.Length; i++)
                {
                    // A file is listed only if its name ends in "xml" or "XML" and contains at
                    // least one hyphen, so "A-1.xml" appears while "backup.xml" does not.
                    if ((arquivos[i].Name.EndsWith("xml") || arquivos[i].Name.EndsWith("XML")))
                        if (arquivos[i].Name.Split('-').Count() > 1)
                        {
                            // Underscores become slashes for display; cmdRestaurar_Click turns
                            // them back to rebuild the file name.
                            string TextoLista = arquivos[i].Name.Replace("_", "/");
                            TextoLista = TextoLista.Replace(".xml", "");
                            var chkRF = new CheckBox(this);
                            chkRF.SetMinWidth(350);
                            chkRF.SetMinHeight(50);
                            chkRF.SetPadding(30, 15, 0, 15);
                            // The id is the file's index in the directory listing, not its
                            // position in the layout.
                            chkRF.Id = i;
                            chkRF.Text = TextoLista;
                            chkRF.SetTextColor(Color.DarkGray);
                            chkRF.LayoutParameters = new ViewGroup.LayoutParams(
                            ViewGroup.LayoutParams.WrapContent,
                            ViewGroup.LayoutParams.WrapContent);
                            LinearLayoutRestaurar.AddView(chkRF);
                        }
                }
            }
        }

        /// <summary>
        /// Opens the opening screen with the same leftward transition that the clear flow uses
        /// after success.
        /// </summary>
        void AbreTelaDeAbertura()
        {
            this.AbreActivityParaEsquerda<TelaDeAberturaAplicacao>();
        }

    }
}
