/*
 * Shows the inspection reports (RfTablet rows) that have not been sent yet, lets the user open one
 * for editing with a long press, and sends the checked ones to a remote SOAP service. On creation
 * it binds the two list views, loads pending reports and the "RF Enviado" history, deletes backup
 * XML files older than a month and removes photos that no AnexoTablet row references. Sending
 * starts from the bar action, which checks for a selection and a network connection and asks for
 * confirmation. For each checked report it rebuilds the helper IrregularidadeTablet rows and
 * converts every stored field into one Sdt_Relatorio_Entrada_Riv request. It uploads the report's
 * jpg photos by HTTP POST, calls the service, and on success stamps DataTransmicao and records the
 * send in RFsEnviados. It then trims the send history, posts a device and sync summary to a
 * registration page, and reopens this activity so the lists reload.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Locations;
using Android.Provider;
using Android.Database;
using Android.Graphics;

using Android.Telephony;
using TELMETRO.Mobile.Core.Android.Extensions;
using TELMETRO.Mobile.Core.Extensions;
using TabFisc.Mobile.Util;
using TabFisc.Mobile.Core.Domain;
using TELMETRO.Mobile.Core.Android.Util;
using TabFisc.Mobile.Core.Repositories;
using LegacyBar.Library.BarActions;
using TabFisc.Mobile.Core.Infra;
using TabFisc.Mobile.Adapters;
using TabFisc.Mobile.InfoFiscSyncWSRF;
using System.Net;
using Java.IO;
using Android.Hardware.Camera2;
using SQLite;
using Console = System.Console;

namespace TabFisc.Mobile.Activities
{
    /// <summary>
    /// NoHistory keeps this screen off the back stack once the user leaves it, and the orientation
    /// is fixed to portrait; EnviarRF reopens the activity to show the updated lists.
    /// </summary>
    [Activity(Theme = "@style/Theme.PadraoOBTELIO", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, NoHistory = true)]
    public class EnviaRFs : OBTELIOBarActivity
    {
        /// <summary>
        /// Holds the pending reports: long click reads rows from it by position, and both
        /// mnuEnviarRFs and EnviarRF send only the rows its ItensMarcados() returns. BindObjects
        /// replaces it on each load.
        /// </summary>
        private ListaEnviarRFsAdapter listaDeRFsParaEnvioAdapter;
        private ListView lstRFs;
        /// <summary>
        /// Shows the history of sent reports as formatted strings, newest first.
        /// </summary>
        private ListView lstErros;
        /// <summary>
        /// The web service client, shared by all reports in a batch; EnviarRF sets its timeout
        /// before each report's call.
        /// </summary>
        public Relatorio_InfFisc_Riv wsRF = new Relatorio_InfFisc_Riv();

        /// <summary>
        /// Set during sending to a report's photo folder, and then to a single photo file or the
        /// folder being deleted; they carry no state between reports.
        /// </summary>
        private Java.IO.File _diretorioFotos2;
        private Java.IO.File _diretorioFotos3;
        /// <summary>
        /// Set to each pending report's photo folder during the orphan-photo cleanup in
        /// BindObjects.
        /// </summary>
        private Java.IO.File _diretorioFotosLimpar;
        /// <summary>
        /// Folder of XML backups whose names carry a date; BindObjects deletes entries older than
        /// one month.
        /// </summary>
        private Java.IO.File _diretorioBk;
        /// <summary>
        /// Public Pictures directory on external storage; each report keeps its photos in a
        /// subfolder named after its process number.
        /// </summary>
        public Java.IO.File PastaDeFotos
        {
            get
            {
                return Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures);
            }
        }

        /// <summary>
        /// The layout must be set before BindControls looks up its views, and BindObjects needs the
        /// bar and list views that BindControls assigns, so the three calls must stay in this
        /// order.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.EnviaRFs);

            UtilActivity.RecuperaAnimacaoViaIntent(this);

            BindControls();
            BindObjects();
        }

        private void BindControls()
        {
            // The bar found here is what BindObjects inspects through ActionCount before it adds
            // actions.
            LegacyBar = FindViewById<LegacyBar.Library.Bar.LegacyBar>(Resource.Id.legacyBarLayoutHeaderFrameLayoutBarLayout);

            lstRFs = FindViewById<ListView>(Resource.Id.enviaRFs_listViewRF);
            lstErros = FindViewById<ListView>(Resource.Id.enviaRFs_listViewErro);

            // Only long presses are handled here; they open the report editor.
            lstRFs.ItemLongClick += lstRFs_ItemLongClick;
        }

        /// <summary>
        /// Starts the RF activity for the pressed row, passing its local database Id as "rf_id" and
        /// the tag "enviaRF" as "caller".
        /// </summary>
        private void lstRFs_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            var telaEditarRF = new Intent(this, typeof(RF));

            telaEditarRF.PutExtra("rf_id", listaDeRFsParaEnvioAdapter[e.Position].Id);
            telaEditarRF.PutExtra("caller", "enviaRF");

            UtilActivity.AbreActivityParaEsquerda<RF>(this, telaEditarRF);
        }

        private void BindObjects()
        {
            // Actions are added only when the bar is still empty, so a repeated bind does not
            // duplicate the home and send buttons.
            if (LegacyBar.ActionCount == 0)
            {
                AddHomeAction(() =>
                {
                    UtilActivity.AbreActivityParaDireita<MainActivity>(this);
                });

                // The refresh icon is the send button: its callback is mnuEnviarRFs.
                LegacyBar.AddAction(new CustomActionBar(this, Resource.Drawable.icon_atualizacao_icon, mnuEnviarRFs));
            }

            // Pending means DataTransmicao is null; a successful send in EnviarRF sets it, and
            // that drops the report from this list on the next load.
            using (var dbTable = new Database())
            {
                listaDeRFsParaEnvioAdapter = new ListaEnviarRFsAdapter(this,
                        dbTable.Table<RfTablet>()
                        .Where(x => x.DataTransmicao == null)
                        .ToList());

                lstRFs.Adapter = listaDeRFsParaEnvioAdapter;

                var historicoEnviados = new List<string>();

                // Only the "RF Enviado" rows are kept; they are materialised and then sorted in
                // memory by Id descending, so rows with Ids 3, 7 and 5 are shown as 7, 5, 3.
                foreach (var row in dbTable.Table<RFsEnviados>()
                            .Where(x => x.Descricao == "RF Enviado")
                            .ToList()
                            .OrderByDescending(x => x.Id))
                {
                    historicoEnviados.Add(String.Format("RF: {0} [Enviado em {1}]", row.IdRF, row.DataEnvio));
                }

                lstErros.Adapter = new ListaLogEnviarRFsAdapter(this, historicoEnviados);
            }

            // Lists the hidden backup folder under the public external storage root; ListFiles
            // returns null when the folder is missing or unreadable, and the null check then skips
            // the whole pruning.
            _diretorioBk = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory("Android/.hidden Telmetro").ToString());
            var files = _diretorioBk.ListFiles();
            if (files != null)
            {
                String[] theNamesOfFiles = new String[files.Length];
                // The names array is only used for its length, so the loop visits every entry in
                // the folder.
                for (int i = 0; i < theNamesOfFiles.Length; i++)
                {
                    if (files[i].Name.EndsWith("xml") || files[i].Name.EndsWith("XML"))
                    {
                        // Expects a name with a hyphen: the piece after the first hyphen is the
                        // date, with underscores standing for slashes and a trailing ".xml"
                        // stripped before Convert.ToDateTime parses it with the current culture.
                        // Names without a hyphen are left alone.
                        String[] separado = files[i].Name.Split('-');
                        if (separado.Count() > 1)
                        {
                            DateTime dataBK = Convert.ToDateTime(separado[1].Replace("_", "/").Replace(".xml", ""));
                            // A backup is deleted once the current time is past its date plus one
                            // calendar month.
                            if (DateTime.Now > dataBK.AddMonths(1))
                            {
                                Java.IO.File fil = new Java.IO.File(_diretorioBk + "/" + files[i].Name);
                                fil.Delete();
                            }
                        }
                    }
                }
            }








            // Rebuilds the pending adapter and then scans every pending report's photo folder,
            // named by NumeroProcesso, for files that have no matching AnexoTablet row.
            using (var dbTable = new Database())
            {
                listaDeRFsParaEnvioAdapter = new ListaEnviarRFsAdapter(this,
                        dbTable.Table<RfTablet>()
                        .Where(x => x.DataTransmicao == null)
                        .ToList());
                
                lstRFs.Adapter = listaDeRFsParaEnvioAdapter;


                var listData = dbTable.Table<RfTablet>().Where(x => x.DataTransmicao == null).ToList();
                foreach (var row in listData)
                {
                    _diretorioFotosLimpar = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), row.NumeroProcesso);
                    var fotos =  _diretorioFotosLimpar.ListFiles();
                    if (fotos != null)
                    {
                        String[] theNamesOfFiles = new String[fotos.Length];
                        for (int i = 0; i < theNamesOfFiles.Length; i++)
                        {
                            string sql0 = "SELECT id FROM AnexoTablet WHERE IdRF=? AND NomeDoArquivo=?";
                            // The lookup matches the report's local Id with the file name; a
                            // result below 1, including 0 when no row exists, marks the file as
                            // unreferenced and it is deleted.
                            if (dbTable.ExecuteScalar<int>(sql0, row.Id, fotos[i].Name) < 1)
                            {
                                Java.IO.File file = new Java.IO.File(_diretorioFotosLimpar + "/" + fotos[i].Name);
                                file.Delete();
                            }
                        }
                    }
                }
                // Returning here still disposes the database through the using block.
                return;
            }
        }

        /// <summary>
        /// Entry point of the send action. Sending needs at least one checked report, an active 3G
        /// or WiFi connection and a positive answer in the confirmation dialog, in that order; only
        /// that dialog's callback runs EnviarRF.
        /// </summary>
        private void mnuEnviarRFs(View obj)
        {
            if (listaDeRFsParaEnvioAdapter.ItensMarcados().Count == 0)
            {
                this.Toaster("Nenhum RF selecionado");
                return;
            }

            if (NetworkUtil.Conexao3GAtiva(this) || NetworkUtil.ConexaoWiFiAtiva(this))
                this.MensagemDeConfirmacao("Envio de RF's", "Confirma envio dos RF's selecionados?", () => { EnviarRF(); });
            else
                this.Toaster("Voce precisa estar conectado via WiFi ou 3G/4G! ", TipoToaster.Exclamation);
        }

        /// <summary>
        /// Builds the photo folder from the process number with every "/" changed to "-" (for
        /// example "12/34" becomes "12-34"). It then updates the dialog with "Foto n de total" on
        /// the UI thread for each attachment and reads each file fully into a byte array. SOAP
        /// errors show their Actor, or the message when Actor is null; other exceptions show their
        /// message; both are logged under "art_sync".
        /// </summary>
        private void EnviaAnexos(ProgressDialog dialogo, String processo, IEnumerable<AnexoTablet> anexos)
        {
            var pasta = new Java.IO.File(PastaDeFotos, processo.Replace("/", "-"));

            int contador = 0;

            try
            {
                foreach (var anx in anexos)
                {
                    contador++;
                    RunOnUiThread(() => dialogo.SetMessage(String.Format("Foto {0} de {1}", contador, anexos.Count())));

                    var arquivo = new Java.IO.File(pasta, anx.NomeDoArquivo).ToString();
                    using (FileStream fs = new FileStream(arquivo, FileMode.Open, FileAccess.Read))
                    {
                        int fileSize = (int)fs.Length;
                        byte[] fileData = new byte[fileSize];
                        fs.Read(fileData, 0, fileSize);
                        fs.Close();
                    }
                }
            }
            catch (System.Web.Services.Protocols.SoapException erro)
            {
                RunOnUiThread(() => this.PopUp(erro.Actor ?? erro.Message, true));
                LogMobileControl.GerarLog(erro, "art_sync", erro.Message);
            }
            catch (Exception erro)
            {
                RunOnUiThread(() => this.PopUp(erro.Message, true));
                LogMobileControl.GerarLog(erro, "art_sync", erro.Message);
            }
        }

        /// <summary>
        /// Maps a stage code to a letter code: 0 gives "NT", 1 "A", 2 "NI", 3 "C" and 4 "P". Any
        /// other value, including negatives, returns an empty string. EnviarRF uses it on the five
        /// parts of ObservacaoDaFase.
        /// </summary>
        public string converteFase(int fase)
        {
            string result = "";
               
            switch (fase)
            {
                case 0:
                    result = "NT";
                    break;
                case 1:
                    result = "A";
                    break;
                case 2:
                    result = "NI";
                    break;
                case 3:
                    result = "C";
                    break;
                case 4:
                    result = "P";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Maps the stored result code to the code sent to the service: 0 gives 1, 1 gives 8, 2
        /// gives 11, 3 gives 15, and 4 to 10 all give 9999. Any other value falls through and
        /// returns 0. The same result fills both statusrf and resultadorelatorio.
        /// </summary>
        public short converteResultado(short resultado)
        {
            short result = 0;

            switch (resultado)
            {
                case 0:
                    result = 1;
                    break;
                case 1:
                    result = 8;
                    break;
                case 2:
                    result = 11;
                    break;
                case 3:
                    result = 15;
                    break;
                case 4:
                    result = 9999;
                    break;
                case 5:
                    result = 9999;
                    break;
                case 6:
                    result = 9999;
                    break;
                case 7:
                    result = 9999;
                    break;
                case 8:
                    result = 9999;
                    break;
                case 9:
                    result = 9999;
                    break;
                case 10:
                    result = 9999;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Sends every checked report in order. Each report runs in its own try block, so one
        /// failure is logged and shown and the next report is still tried. A report counts as sent
        /// only when all its jpg photos upload and the service answers "OK". After the batch it
        /// trims the history, posts the registration summary and reopens the screen. A WebException
        /// that reaches the outer handler ends the method early.
        /// </summary>
        private void EnviarRF()
        {
            // The package's VersionName is sent both in the report request and in the registration
            // URL.
            PackageInfo info = PackageManager.GetPackageInfo(PackageName, PackageInfoFlags.Configurations);
            ProgressDialog prgDlg = null;

            string[] listaTeste = new string[] { };
            List<string> listaDeTestes = new List<string>();

            // Everything in this block uses one connection. The outer catches handle failures
            // outside the per-report try, such as the Fiscal lookup failing when no row has the
            // current AppControl.Fiscal id.
            using (var db = new Database())
            {

                try
                {
                    var IrregularidadeRepositorio = new Repositorio<IrregularidadeTablet>(db);
                    var IrregularidadeRepositorio2 = new Repositorio<IrregularidadeTablet>(db);
                    var infracaoAtividadeRepositorio = new Repositorio<RfInfracaoAtividade>(db);
                    // The inspector row for the signed-in user; its Id_fiscal is sent as fisc with
                    // every report.
                    var fiscal = db.Table<Fiscal>().Where(x => x.Id_fiscal == AppControl.Fiscal).First();

                    foreach (var item in listaDeRFsParaEnvioAdapter.ItensMarcados())
                    {
                        try
                        {
                            // The service call for this report times out after 5000 milliseconds.
                            wsRF.Timeout = 5000;

                            // IdRF is the process number as an int and differs from item.Id, the
                            // local row key. The 998 rows are keyed by item.Id and the 999 rows by
                            // IdRF. A non-numeric or empty process number throws here, and the
                            // report goes to the per-report catch.
                            var IdRF = Convert.ToInt32(item.NumeroProcesso);
                            var infracaoAtividade = infracaoAtividadeRepositorio.ListarPorFiltro(x => (x.IdRf == item.Id), x => x.IdAtv);

                            // After this delete the next query finds no 998 rows for the report,
                            // so the five rows below are rebuilt from the report's current
                            // Rel_TpoInfCod fields on every send.
                            db.Execute("DELETE FROM IrregularidadeTablet where IdRF = " + item.Id + " and Complemento = '998'");
                            var documentosIrregularidade = IrregularidadeRepositorio.ListarPorFiltro(x => (x.IdRF == item.Id) && (x.Complemento == 998), x => x.Id);

                            if (documentosIrregularidade.Count() == 0)
                            {
                                // Writes the five infraction codes with Sequencia 1 to 5. Each row
                                // later becomes a Documentos entry, with infringencia_id taken
                                // from TipoInfracao and numeracao from Sequencia.
                                db.Execute("INSERT INTO IrregularidadeTablet (IdRF, TipoInfracao, TipoDeServicoART, Sequencia, Complemento) values ('" + item.Id + "','" + item.Rel_TpoInfCod.ToString() + "','0','1','998')  ;");
                                db.Execute("INSERT INTO IrregularidadeTablet (IdRF, TipoInfracao, TipoDeServicoART, Sequencia, Complemento) values ('" + item.Id + "','" + item.Rel_TpoInfCod2.ToString() + "','0','2','998')  ;");
                                db.Execute("INSERT INTO IrregularidadeTablet (IdRF, TipoInfracao, TipoDeServicoART, Sequencia, Complemento) values ('" + item.Id + "','" + item.Rel_TpoInfCod3.ToString() + "','0','3','998')  ;");
                                db.Execute("INSERT INTO IrregularidadeTablet (IdRF, TipoInfracao, TipoDeServicoART, Sequencia, Complemento) values ('" + item.Id + "','" + item.Rel_TpoInfCod4.ToString() + "','0','4','998')  ;");
                                db.Execute("INSERT INTO IrregularidadeTablet (IdRF, TipoInfracao, TipoDeServicoART, Sequencia, Complemento) values ('" + item.Id + "','" + item.Rel_TpoInfCod5.ToString() + "','0','5','998')  ;");

                                documentosIrregularidade = IrregularidadeRepositorio.ListarPorFiltro(x => (x.IdRF == item.Id) && (x.Complemento == 998), x => x.Id);
                            }

                            // If the report has no 999 row under its process number, one
                            // placeholder with Sequencia 0 is inserted, so Sdt_Art always carries
                            // at least one entry, with Art_Nro "0" for the placeholder.
                            var artsIrregularidade = IrregularidadeRepositorio2.ListarPorFiltro(x => (x.IdRF == IdRF) && (x.Complemento == 999), x => x.Id);
                            if (artsIrregularidade.Count() == 0)
                            {
                                db.Execute("INSERT INTO IrregularidadeTablet (IdRF, TipoInfracao, TipoDeServicoART, Sequencia, Complemento) values ('" + IdRF + "','0','0','0','999')  ;");
                                artsIrregularidade = IrregularidadeRepositorio2.ListarPorFiltro(x => (x.IdRF == IdRF) && (x.Complemento == 999), x => x.Id);
                            }

                            short regular;
                            // A null AcaoEspecial is sent as TpoAcaoEsp 0.
                            if (item.AcaoEspecial != null)
                            {
                               regular = Convert.ToInt16(item.AcaoEspecial);
                            } else {
                                regular = 0;
                            }

                            string Quadra;
                            // An empty or null QuadraObra is sent as "0" in the creaobra field.
                            if (item.QuadraObra != "" && item.QuadraObra != null)
                            {
                                Quadra = item.QuadraObra;
                            } else
                            {
                                Quadra = "0";
                            }

                            int Accuracy = 0;
                            double Longitude = 0;
                            double Latitude = 0;
                            // If either coordinate is null, precision, latitude and longitude are
                            // all sent as 0. Otherwise precision is the integer part before the
                            // first comma, so "12,5" gives 12.
                            if ((item.Longitude == null) || (item.Latitute == null)) {
                                Accuracy = 0;
                            } else {
                                if (item.AccuracyGPS != "")
                                {
                                    Accuracy = Convert.ToInt32(item.AccuracyGPS.Split(',')[0]);
                                }
                                else { Accuracy = 0; }

                                if (item.Longitude != "")
                                {
                                    Longitude = Convert.ToDouble(item.Longitude.Replace(".", ","));
                                }

                                if (item.Latitute != "")
                                {
                                    Latitude = item.Latitute.Replace(".", ",").ToDouble();
                                }
                            }

                            string p_aprovacaomuni;
                            // A null or false ProfissionalPresenteNaObra is sent as "S" and true
                            // as "N" in aprovacaomun.
                            if ((item.ProfissionalPresenteNaObra == null) || (item.ProfissionalPresenteNaObra == false)) {
                                p_aprovacaomuni = "S";
                            }
                            else {
                                p_aprovacaomuni = "N";
                            }

                            int numAlvara;
                            // An empty NumeroDoAlvara is sent as 0 in numerodocSV; any other value
                            // must parse as an int.
                            if (item.NumeroDoAlvara != "")
                            {
                                numAlvara = Convert.ToInt32(item.NumeroDoAlvara);
                            }
                            else { numAlvara = 0; }

                            string p_placa;
                            // A null or false DiarioDeObraPresente is sent as "S" and true as "N"
                            // in placanaObra.
                            if ((item.DiarioDeObraPresente == null) || (item.DiarioDeObraPresente == false)) {
                                p_placa = "S";
                            } else {
                                p_placa = "N";
                            }

                            Int64 pavtotalexistente = 0;
                            Int64 pavtotalampliada = 0;
                            Int64 pavtotalrestaurada = 0;
                            Int64 pavtotalreformada = 0;
                            Int64 pavtotaldemolida = 0;

                            // NumeroDePavimentos is a comma list of five counts in this order:
                            // existing, enlarged, restored, renovated, demolished. Empty parts
                            // become 0, so "3,,1,0," gives 3, 0, 1, 0, 0. Fewer than five parts
                            // makes the indexing throw, and the report goes to the per-report
                            // catch.
                            if (item.NumeroDePavimentos != null)
                            {
                                var pavimentos = item.NumeroDePavimentos.Split(',');
                                
                                if (pavimentos[0] != "")
                                {
                                    pavtotalexistente = Convert.ToInt64(pavimentos[0]);
                                } else { pavtotalexistente = 0; }

                                if (pavimentos[1] != "")
                                {
                                    pavtotalampliada = Convert.ToInt64(pavimentos[1]);
                                } else { pavtotalampliada = 0; }

                                if (pavimentos[2] != "")
                                {
                                    pavtotalrestaurada = Convert.ToInt64(pavimentos[2]);
                                } else { pavtotalrestaurada = 0; }

                                if (pavimentos[3] != "")
                                {
                                    pavtotalreformada = Convert.ToInt64(pavimentos[3]);
                                } else { pavtotalreformada = 0; }

                                if (pavimentos[4] != "")
                                {
                                    pavtotaldemolida = Convert.ToInt64(pavimentos[4]);
                                } else { pavtotaldemolida = 0; }
                            }

                            string etapafund = "0";
                            string etapaarq = "0";
                            string etapaestru = "0";
                            string etapaele = "0";
                            string etapahid = "0";

                            // ObservacaoDaFase holds five comma-separated stage codes, each passed
                            // through converteFase; "1,0,3,4,2" gives A, NT, C, P, NI. When it is
                            // null, all five stay as the literal "0".
                            if (item.ObservacaoDaFase != null)
                            {
                                var etapa = item.ObservacaoDaFase.Split(',');

                                etapafund = converteFase(Convert.ToInt16(etapa[0]));
                                etapaarq = converteFase(Convert.ToInt16(etapa[1]));
                                etapaestru = converteFase(Convert.ToInt16(etapa[2]));
                                etapaele = converteFase(Convert.ToInt16(etapa[3]));
                                etapahid = converteFase(Convert.ToInt16(etapa[4]));
                            }

                            string etapaoutro;
                            // UnidadeMedida is passed through as etapaoutro; a null value stays
                            // null, because null is not equal to "".
                            if (item.UnidadeMedida != "") {
                                etapaoutro = item.UnidadeMedida;
                            }
                            else
                            {
                                etapaoutro = "";
                            }

                            string simcivil = "N";
                            string simagronomia = "N";
                            string simeletrica = "N";
                            string simgeologia = "N";
                            string simseguranca = "N";
                            string simindustrial = "N";
                            string simquimica = "N";
                            string simflorestal = "N";


                            // NumeroDoCSV holds eight comma-separated flags in the order civil,
                            // agronomy, electrical, geology, safety, industrial, chemical,
                            // forestry. Only the exact text "False" gives "N" and anything else
                            // gives "S", so "True,False,..." gives civil "S" and agronomy "N".
                            if (item.NumeroDoCSV != null)
                            {
                                var CSV = item.NumeroDoCSV.Split(',');
                                if (CSV[0] != "False")
                                {
                                    simcivil = "S";
                                } else { simcivil = "N"; }

                                if (CSV[1] != "False")
                                {
                                    simagronomia = "S";
                                } else { simagronomia = "N"; }

                                if (CSV[2] != "False")
                                {
                                    simeletrica = "S";
                                } else { simeletrica = "N"; }
                                if (CSV[3] != "False")
                                {
                                    simgeologia = "S";
                                } else { simgeologia = "N"; }

                                if (CSV[4] != "False")
                                {
                                    simseguranca = "S";
                                } else { simseguranca = "N"; }

                                if (CSV[5] != "False")
                                {
                                    simindustrial = "S";
                                } else { simindustrial = "N"; }

                                if (CSV[6] != "False")
                                {
                                    simquimica = "S";
                                } else { simquimica = "N"; }

                                if (CSV[7] != "False")
                                {
                                    simflorestal = "S";
                                } else { simflorestal = "N"; }
                            }

                            int ciprop = 0;
                            int ciobra = 0;

                            // Only the numeric prefix before the first "-" is kept, so "123-Name"
                            // gives 123. The value is parsed as Int16, so a prefix above 32767
                            // throws OverflowException and the report is skipped.
                            if (item.CidadeProprietario != "")
                            {
                                ciprop = Convert.ToInt16(item.CidadeProprietario.Split('-')[0]);
                            }

                            if (item.CidadeObra != "")
                            {
                                ciobra = Convert.ToInt16(item.CidadeObra.Split('-')[0]);
                            }

                            int IdRel;
                            // IdRel is sent as idrf, NumeroProcesso and RelAtv_Nro, and is also
                            // the relatorio value in the photo upload URL.
                            if (item.NumeroProcesso != "")
                            {
                                IdRel= Convert.ToInt32(item.NumeroProcesso);
                            } else { IdRel = 0; }
                            
                            DateTime dataFiscalizacao;
                            DateTime dataAlvara;

                            // Missing inspection, permit and typing dates are all sent as the
                            // fixed placeholder 1753-01-01.
                            if (item.DataFiscalizacao == null)
                            {
                                dataFiscalizacao = Convert.ToDateTime("1753-01-01");
                            }
                            else { dataFiscalizacao = Convert.ToDateTime(item.DataFiscalizacao); }

                            if (item.DataDoAlvara == null)
                            {
                                dataAlvara = Convert.ToDateTime("1753-01-01");
                            }
                            else { dataAlvara = Convert.ToDateTime(item.DataDoAlvara); }


                            DateTime dataDigitacao;
                            if (item.DataDigitacao == null)
                            {
                                dataDigitacao = Convert.ToDateTime("1753-01-01");
                            }
                            else { dataDigitacao = Convert.ToDateTime(item.DataDigitacao); }


                            // For example, IndicacaoFiscal 2 is sent as 11.
                            var resultadoRF = converteResultado(Convert.ToInt16(item.IndicacaoFiscal));

                            int numLogProprietario;
                            // An empty street number is sent as 0; any other text must parse as an
                            // int.
                            if (item.NumeroLogradouroProprietario != "")
                            {
                                numLogProprietario = Convert.ToInt32(item.NumeroLogradouroProprietario);
                            }
                            else { numLogProprietario = 0; }

                            int numLogObra;
                            if (item.NumeroLogradouroObra != "")
                            {
                                numLogObra = Convert.ToInt32(item.NumeroLogradouroObra);
                            }
                            else { numLogObra = 0; }

                            int cepProp;
                            // Postal codes are checked only for null before conversion.
                            if (item.CepProprietario != null)
                            {
                                cepProp = Convert.ToInt32(item.CepProprietario);
                            }
                            else { cepProp = 0; }

                            int cepObra;
                            if (item.CepDaObra != null)
                            {
                                cepObra = Convert.ToInt32(item.CepDaObra);
                            }
                            else { cepObra = 0; }

                            // Both types are nullable values read through .Value, so a null throws
                            // and the report is skipped. Inserting a comma after F and after J and
                            // taking the first piece keeps the text up to and including the first
                            // F or J: "XF1" becomes "XF,1", which gives "XF".
                            var strTipoProp = item.TipoProprietario.Value.ToString();
                            var strTipoObra = item.TipoObra.Value.ToString();
                        
                            var strTipoPropSeparado = strTipoProp.Replace("F", "F,").Replace("J", "J,");
                            strTipoObra = strTipoObra.Replace("F", "F,");
                            strTipoObra = strTipoObra.Replace("J", "J,");

                            var separarProp = strTipoPropSeparado.Split(',');
                            var separarObra = strTipoObra.Split(',');

                            var tipoProp = separarProp[0];
                            var tipoObra = separarObra[0];

                            var nomeInform = item.NomeInformante;
                            var qualInform = item.QualificacaoInformante;

                            var CPF2 = "";
                            var CPJ2 = "";
                            var CPF3 = "";
                            var CPJ3 = "";
                            var CPF4 = "";
                            var CPJ4 = "";
                            var CPF5 = "";
                            var CPJ5 = "";

                            // The nullable executor type is turned into text. "1" gives "F" and
                            // the document number goes to the CPF field; any other value,
                            // including null (which gives an empty string), gives "J" and fills
                            // the CPJ field. The field that is not used stays "".
                            string tipoExec2 = ((int?)item.Rel_TpoFisExe_2).ToString();
                            if (tipoExec2 == "1")
                            {
                                tipoExec2 = "F";
                                CPF2 = item.Rel_CpfExe_2;
                            }
                            else
                            {
                                tipoExec2 = "J";
                                CPJ2 = item.Rel_CpfExe_2;
                            }

                            string tipoExec3 = ((int?)item.Rel_TpoFisExe_3).ToString();
                            if (tipoExec3 == "1")
                            {
                                tipoExec3 = "F";
                                CPF3 = item.Rel_CpfExe_3;
                            }
                            else
                            {
                                tipoExec3 = "J";
                                CPJ3 = item.Rel_CpfExe_3;
                            }

                            string tipoExec4 = ((int?)item.Rel_TpoFisExe_4).ToString();
                            if (tipoExec4 == "1")
                            {
                                tipoExec4 = "F";
                                CPF4 = item.Rel_CpfExe_4;
                            }
                            else
                            {
                                tipoExec4 = "J";
                                CPJ4 = item.Rel_CpfExe_4;
                            }

                            string tipoExec5 = ((int?)item.Rel_TpoFisExe_5).ToString();
                            if (tipoExec5 == "1")
                            {
                                tipoExec5 = "F";
                                CPF5 = item.Rel_CpfExe_5;
                            }
                            else
                            {
                                tipoExec5 = "J";
                                CPJ5 = item.Rel_CpfExe_5;
                            }

                            double areaOriginal = 0;
                            double areaAmpliada = 0;
                            double areaReformada = 0;
                            double areaTotal = 0;
                            double areaIncra = 0;

                           if (!string.IsNullOrEmpty(item.AreaExistente)) { areaOriginal = item.AreaExistente.Replace(",", ".").ToDouble(); }
                            if (!string.IsNullOrEmpty(item.AreaAmpliada)) { areaAmpliada = item.AreaAmpliada.Replace(",", ".").ToDouble(); }
                            if (!string.IsNullOrEmpty(item.AreaReformada)) { areaReformada = item.AreaReformada.Replace(",", ".").ToDouble(); }
                            if (!string.IsNullOrEmpty(item.AreaTotal)) { areaTotal = item.AreaTotal.Replace(",", ".").ToDouble(); }
                            if (!string.IsNullOrEmpty(item.Incra)) { areaIncra = item.Incra.Replace(",", ".").ToDouble(); }

                            short camara;
                            if (item.Camara != null)
                            {
                                // A null Camara is sent as 0 in tipoempreendimento.
                                camara = Convert.ToInt16(item.Camara);
                            }
                            else { camara = 0; }

                            string observacoes;
                            if (item.Observacoes != null)
                            {
                                observacoes = item.Observacoes;
                            }
                            else
                            {
                                observacoes = "";
                            }
                            // Only "\n" is replaced by a space; other control characters are kept.
                            observacoes = observacoes.Replace('\n', ' ');

                            string graosSecagem = "N";
                            // The four grain flags are nullable: only true gives "S", and null or
                            // false give "N".
                            if (item.GraostemSecagem == true)
                            {
                                graosSecagem = "S";
                            }

                            string graosBeneficiamento = "N";
                            if (item.GraostemBeneficiamento == true)
                            {
                                graosBeneficiamento = "S";
                            }

                            string graosClassificacao = "N";
                            if (item.GraostemClassificacao == true)
                            {
                                graosClassificacao = "S";
                            }

                            string graosOrganico = "N";
                            if (item.GraostemOrganico == true)
                            {
                                graosOrganico = "S";
                            }

                            // conexão com o WS
                            var SDT_Relatorio_Entrada_Riv = new Sdt_Relatorio_Entrada_Riv
                            {
                                idrf = IdRel,
                                datarf = dataFiscalizacao,
                                TpoAcaoEsp = regular,
                                statusrf = resultadoRF,
                                NumeroProcesso = IdRel,
                                numeroart = "0",

                                latitude = Latitude,
                                longitude = Longitude,
                                precisao = Accuracy,

                                informante = nomeInform,
                                qualificacaoInformante = qualInform,
                                Proprietario = item.Proprietario,
                                tipoprop = tipoProp,
                                cpfcnpjprop = item.CnpjCpfProprietario,

                                ruaprop = item.LogradouroProprietario,
                                numeroprop = numLogProprietario,
                                complementoprop = item.ComplementoProprietario,
                                bairroprop = item.BairroProprietario,
                                cidadeprop = ciprop,
                                cepprop = cepProp,
                                telefone = item.Telefone,

                                executanteobra = item.Executante,
                                tipoexecutanteobra = tipoObra,
                                cpfcnpjobra = item.CnpjCpfObra,
                                creaobra = Quadra,

                                NmeExe_2 = item.Rel_NmeExe_2,
                                TpoFisExe_2 = tipoExec2,
                                CpfExe_2 = CPF2,
                                CpjExe_2 = CPJ2,
                                CrtReg_2 = item.Rel_CtrReg_2,

                                NmeExe_3 = item.Rel_NmeExe_3,
                                TpoFisExe_3 = tipoExec3,
                                CpfExe_3 = CPF3,
                                CpjExe_3 = CPJ3,
                                CrtReg_3 = item.Rel_CtrReg_3,

                                NmeExe_4 = item.Rel_NmeExe_4,
                                TpoFisExe_4 = tipoExec4,
                                CpfExe_4 = CPF4,
                                CpjExe_4 = CPJ4,
                                CrtReg_4 = item.Rel_CtrReg_4,

                                NmeExe_5 = item.Rel_NmeExe_5,
                                TpoFisExe_5 = tipoExec5,
                                CpfExe_5 = CPF5,
                                CpjExe_5 = CPJ5,
                                CrtReg_5 = item.Rel_CtrReg_5,

                                ruaobra = item.LogradouroObra,
                                numeroobra = numLogObra,
                                complementoobra = item.ComplementoObra,
                                cepobra = cepObra,
                                bairroobra = item.BairroObra,
                                cidadeobra = ciobra,

                                edificacaoarea = areaOriginal,
                                edificacaopav = pavtotalexistente,
                                ampliacaoarea = areaAmpliada,
                                ampliacaopav = pavtotalampliada,
                                restauroarea = areaReformada,
                                restauropav = pavtotalrestaurada,
                                demolicaoarea = areaTotal,
                                demolicaopav = pavtotaldemolida,
                                reformaarea = areaIncra,
                                reformapav = pavtotalreformada,

                                etapafundacao = etapafund,
                                etapaarquitetonico = etapaarq,
                                etapaestrutural = etapaestru,
                                etapainstele = etapaele,
                                etapainsthid = etapahid,
                                etapaoutro = etapaoutro,

                                aprovacaomun = p_aprovacaomuni,
                                numerodocSV = numAlvara,
                                aprovacaodata = dataAlvara,
                                placanaObra = p_placa,
                                tipoempreendimento = camara,

                                atuacaocivil = simcivil,
                                atuacaoagronomia = simagronomia,
                                atuacaoeletrica = simeletrica,
                                atuacaogeologia = simgeologia,
                                atuacaoseguranca = simseguranca,
                                atuacaoindustrial = simindustrial,
                                atuacaoquimica = simquimica,
                                atuacaoflorestal = simflorestal,
                                resultadorelatorio = resultadoRF,
                                obsrF = observacoes,

                                RelAtv_Nro = IdRel,
                                RelAtv_Nta = item.GraosProdutosArmazenados,
                                RelAtv_Org_Art = item.GraosARTOrganico,
                                RelAtv_Aviacao = item.GraosAviacao,
                                RelAtv_Cla_Art = item.GraosARTClassificacao,
                                RelAtv_Balanca = item.GraosBalanca,
                                RelAtv_Ben_Art = item.GraosARTBeneficiamento,
                                RelAtv_Sec_Art = item.GraosARTSecagem,
                                RelAtv_Secagem = graosSecagem,
                                RelAtv_CpcSilo = item.GraosCapacidadeSilo,
                                RelAtv_Spda_Art = item.GraosARTSPDA,
                                RelAtv_Produtos = item.GraosProdutosArmazenados,
                                RelAtv_Ppra_Art = item.GraosARTPPRA,
                                RelAtv_Organico = graosOrganico,
                                RelAtv_Ppci_Art = item.GraosARTPPCI,
                                RelAtv_Caldeira = item.GraosCaldeira,
                                RelAtv_Transform = item.GraosTransformador,
                                RelAtv_Licenciam = item.GraosAmbiental,
                                RelAtv_Agrotoxico = item.GraosAgrotoxicos,
                                RelAtv_Org_CodCrt = item.GraosResponsavelOrganico,
                                RelAtv_Org_NmePrf = item.GraosResponsavelOrganico,
                                RelAtv_Ben_CodCrt = item.GraosResponsavelBeneficiamento,
                                Relatv_ben_nmeprf = item.GraosResponsavelBeneficiamento,
                                RelAtv_Cla_CodCrt = item.GraosResponsavelClassificacao,
                                RelAtv_Cla_NmePrf = item.GraosResponsavelClassificacao,
                                RelAtv_CpcArmazem = item.GraosCapacidadeArmazem,
                                RelAtv_Sec_CodCrt = item.GraosResponsavelSecagem,
                                RelAtv_Sec_NmePrf = item.GraosResponsavelSecagem,
                                RelAtv_Ppci_Codcrt = item.GraosResponsavelPPCI,
                                RelAtv_Ppci_NmePrf = item.GraosResponsavelPPCI,
                                RelAtv_Ppra_Codcrt = item.GraosResponsavelPPRA,
                                RelAtv_Ppra_NmePrf = item.GraosResponsavelPPRA,
                                RelAtv_Spda_CodCrt = item.GraosResponsavelSPDA,
                                RelAtv_Spda_NmePrf = item.GraosResponsavelSPDA,
                                RelAtv_Desratizacao = item.GraosDesratizacao,
                                RelAtv_Classificacao = graosClassificacao,
                                RelAtv_Beneficiamento = graosBeneficiamento,


                                Sdt_Atv = infracaoAtividade.Select(irr => new Sdt_Relatorio_Ent_AtvSdt_Relatorio_Ent_AtvItem
                                {
                                    CodAtividade = irr.IdAtv
                                }).ToArray(),

                                Documentos = documentosIrregularidade.Select(irr => new Sdt_Relatorio_Entrada_RivDocumentosItem
                                {
                                    IDRF = Convert.ToInt32(item.NumeroProcesso),
                                    infringencia_id = Convert.ToInt16(irr.TipoInfracao),
                                    numeracao = Convert.ToInt16(irr.Sequencia)
                                }).ToArray(),

                                Sdt_Art = artsIrregularidade.Select(irr => new Sdt_Relatorio_Ent_ArtSdt_Relatorio_Ent_ArtItem
                                {
                                    Art_Nro = Convert.ToString(irr.Sequencia)
                                }).ToArray(),

                                datatransmicao = dataDigitacao,
                                fisc = Convert.ToInt16(fiscal.Id_fiscal),
                                Pwd = "SENHA_DO_SERVICO",
                                Versao = info.VersionName,

                                aprovacaonum = 1,
                                regular = 1,
                                deptoDestino = 1,
                                documentosfisicos = "1",

                                datadoalvara = dataAlvara,
                                diariodeObraPresente = 1
                            };

                            //STRING PARA STATUS DOS ANEXOS ENVIADOS
                            var anexosStatus = 0;
                            // anexosStatus records the outcome for this report: 0 means everything
                            // succeeded, 1 means a photo upload failed, 5 means the service
                            // rejected the report. strAnexosStatus adds text to the error line.
                            // The request built above is sent only while the status is still 0.
                            var strAnexosStatus = "";
                            // ENVIO DAS FOTOS
                            _diretorioFotos2 = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), item.NumeroProcesso);
                            // Photos live in Pictures/NumeroProcesso. Without that folder no
                            // upload happens, and the report goes straight to the service call.
                            if (_diretorioFotos2.Exists())
                            {
                                var files = _diretorioFotos2.ListFiles();
                                if (files.Length != 0)
                                {
                                    String[] theNamesOfFiles = new String[files.Length];
                                    for (int i = 0; i < theNamesOfFiles.Length; i++)
                                    {
                                        // Only names ending in "jpg" or "JPG" are uploaded; any
                                        // other file in the folder is ignored.
                                        if (files[i].Name.EndsWith("jpg") || files[i].Name.EndsWith("JPG"))
                                        {
                                            string fileName = _diretorioFotos2 + "/" + files[i].Name;
                                            _diretorioFotos3 = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), item.NumeroProcesso + "/" + files[i].Name);
                                            if (_diretorioFotos3.Exists())
                                            {
                                                // Each photo is posted with WebClient.UploadFile,
                                                // which sends it as a multipart form, with IdRel in
                                                // the query string. The reply is decoded as UTF-8
                                                // and must be exactly "Enviado". A successful photo
                                                // is deleted locally, so a later retry sends only
                                                // the ones that failed. A failed photo sets status 1
                                                // and the loop goes on with the rest.
                                                WebClient wc = new WebClient();
                                                wc.Headers.Add("Content-Type", "binary/octet-stream");
                                                byte[] fileBytes = wc.UploadFile("http://servidor.example/UploadObras/processouploadAPP.php?relatorio=" + IdRel, "POST", fileName);
                                                var returned = System.Text.Encoding.UTF8.GetString(fileBytes, 0, fileBytes.Length);
                                                if (returned != "Enviado")
                                                {
                                                    anexosStatus = 1;
                                                    strAnexosStatus = " em fotos";
                                                }
                                                else
                                                {
                                                    _diretorioFotos3.Delete();
                                                }
                                            }
                                        }
                                    }
                                }


                            }

                            // The service is called only when no photo failed. The first result's
                            // V3Result_2 is the status code and V3Result_1 the message, both
                            // trimmed. Any code other than "OK" sets status 5 and shows the
                            // message.
                            if (anexosStatus == 0)
                            {
                                var result = wsRF.Execute(SDT_Relatorio_Entrada_Riv);
                                var codigoRetorno = result[0].V3Result_2.Trim();
                                var msgRetorno = result[0].V3Result_1.Trim();
                                if (codigoRetorno != "OK")
                                {
                                    // The report stays unsent and is listed as an error; the
                                    // remaining reports are still sent.
                                    anexosStatus = 5;
                                    this.Toaster("Erro  " + msgRetorno, TipoToaster.Exclamation);
                                }
                            }

                            if (anexosStatus == 0)
                            {
                                //MARCA RF COMO ENVIADO
                                listaDeTestes.Add(String.Format("RF: {0}  [Enviado com sucesso as {1}]", item.NumeroProcesso, DateTime.Now.ToShortTimeString()));
                                // All of these steps run in one transaction. It sets
                                // DataTransmicao, which removes the report from the pending list,
                                // and deletes the report's irregularity rows under both keys, IdRF
                                // and item.Id. It adds an "RF Enviado" history row and tries to
                                // delete the photo folder; Java's File.Delete removes a directory
                                // only when it is empty.
                                db.RunInTransaction(() =>
                                {

                                    var temp = db.Get<RfTablet>(item.Id);

                                    temp.DataTransmicao = DateTime.Now;

                                     db.Update(temp);

                                    db.Execute("DELETE FROM IrregularidadeTablet WHERE IdRF='" + IdRF + "'");
                                    db.Execute("DELETE FROM IrregularidadeTablet WHERE IdRF='" + item.Id + "'");
                                    db.Execute("INSERT INTO RFsEnviados (IdRF, DataEnvio, Descricao) values (?, ?, 'RF Enviado') ;", item.NumeroProcesso, DateTime.Now.ToString());

                                    _diretorioFotos3 = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), item.NumeroProcesso);
                                    if (_diretorioFotos3.Exists())
                                    {
                                        _diretorioFotos3.Delete();
                                    }

                                });

                            }
                            else if (anexosStatus == 1)
                            {
                                // For example, a failed photo gives "RF: 123  [1 Erro ao enviar
                                // em fotos]". The report stays pending and can be sent again.
                                listaDeTestes.Add(String.Format("RF: {0}  [{1} Erro ao enviar {2}]", item.NumeroProcesso, anexosStatus, strAnexosStatus));
                            }
                            else if (anexosStatus > 1)
                            {
                                // Status 5 produces the same format with an empty description, for
                                // example "[5 Erro ao enviar ]".
                                listaDeTestes.Add(String.Format("RF: {0}  [{1} Erro ao enviar {2}]", item.NumeroProcesso, anexosStatus, strAnexosStatus));
                            }



                        }
                        catch (Exception erro)
                        {
                            // Any exception for this report, including a WebException from a photo
                            // upload or from the service call, is logged under "enviar_RF" and
                            // shown. The report stays pending, and the loop moves on to the next
                            // one.
                            LogMobileControl.GerarLog(erro, "enviar_RF", erro.Message);
                            this.Toaster("Erro  RF " + item.NumeroProcesso + ": " + erro.Message, TipoToaster.Exclamation);
                        }
                        listaDeTestes.AddRange(listaTeste);
                    }

                    // Builds a string with a leading comma, such as ",10,20", so Split gives "",
                    // "10", "20". That is why the check loop below starts at index 1.
                    string varTeste = "";
                    foreach (var item in listaDeRFsParaEnvioAdapter.ItensMarcados())
                    {
                        varTeste = varTeste + "," + item.NumeroProcesso;
                    }

                    var variavelTeste = varTeste.Split(',');



                    // Goes through the sent history, newest first, and skips the reports of this
                    // batch. The first ten older entries are listed and every older entry after
                    // them is deleted by Id. For example, 15 older rows keep the newest 10 and
                    // lose 5.
                    var query2 = ((from x in db.Table<RFsEnviados>()
                                   where x.Descricao == "RF Enviado"
                                   select x).ToList().OrderByDescending(x => x.Id));
                    var contador = 0;
                    foreach (var row in query2)
                    {
                        int variavel = 0;
                        for (int teste = 1; teste <= variavelTeste.Count() - 1; teste++)
                        {
                            if (Convert.ToString(row.IdRF) == variavelTeste[teste])
                            {
                                variavel = 1;
                            }
                        }
                        if (variavel == 0)
                        {
                            if (contador < 10)
                            {
                                listaDeTestes.Add(String.Format("RF: {0} [Enviado em {1}]", row.IdRF, row.DataEnvio));
                            }
                            else
                            {
                                db.Execute("DELETE FROM RFsEnviados WHERE Id = " + row.Id + ";");
                            }
                            contador = contador + 1;
                        }

                    }


                }

                catch (WebException erro)
                {
                    // Only a WebException from outside the per-report try reaches this handler. It
                    // shows the status and returns, so no registration is posted and the screen is
                    // not reopened.
                    var vareDeTeste = erro.Status;
                    this.Toaster("Falha na conexão. Tente novamente daqui alguns minutos (" + vareDeTeste + ").", TipoToaster.Exclamation);
                    return;
                }
                catch (System.Web.Services.Protocols.SoapException erro)
                {
                    // The dialog is dismissed and the popup shown on the UI thread. Unlike the
                    // WebException case, execution continues to the registration step and the
                    // reopen.
                    RunOnUiThread(() =>
                    {
                        if (prgDlg != null)
                            prgDlg.Dismiss();
                        UtilActivity.PopUp(this, erro.Actor ?? erro.Message, true);
                    });
                }
                catch (Exception erro)
                {
                    // Any other exception is shown the same way, but directly on the current
                    // thread. The method then continues to the registration step.
                    if (prgDlg != null)
                        prgDlg.Dismiss();
                    UtilActivity.PopUp(this, erro.Message, true);
                }
            }

            using (var db = new Database())
            {
                // Reports "Ligado" or "Desligado" depending on whether the GPS provider is
                // enabled.
                string ativoGPS = "Desligado";
                LocationManager locationManager = (LocationManager)GetSystemService(LocationService);
                if (locationManager.IsProviderEnabled(LocationManager.GpsProvider))
                {
                    ativoGPS = "Ligado";
                }

                // Reads the last sync time of five tables from LogTabelas by table name; these go
                // into the registration URL next to the row counts.
                DateTime fiscdata = db.ExecuteScalar<DateTime>("SELECT DataUltimaSincronia FROM LogTabelas WHERE nomeTabela ='Fiscal'");
                DateTime auxData = db.ExecuteScalar<DateTime>("SELECT DataUltimaSincronia FROM LogTabelas WHERE nomeTabela ='acoesEspeciais'");
                DateTime prodata = db.ExecuteScalar<DateTime>("SELECT DataUltimaSincronia FROM LogTabelas WHERE nomeTabela ='Profissional'");
                DateTime empData = db.ExecuteScalar<DateTime>("SELECT DataUltimaSincronia FROM LogTabelas WHERE nomeTabela ='Empresa'");
                DateTime cepData = db.ExecuteScalar<DateTime>("SELECT DataUltimaSincronia FROM LogTabelas WHERE nomeTabela ='CepRS'");


                var numeroFis = db.Table<Fiscal>().Count();
                var numeroPro = db.Table<Profissional>().Count();
                var numeroEmp = db.Table<Empresa>().Count();
                // The auxiliary count sums the rows of four lookup tables.
                var numeroAux = db.Table<TipoDeInfracao>().Count() + db.Table<Inspetorias>().Count() + db.Table<TipoDeServico>().Count() + db.Table<acoesEspeciais>().Count();
                var numeroCep = db.ExecuteScalar<int>("SELECT COUNT(*) FROM Cep WHERE Uf == 'RS'");

                string listArt = "";

                // Collects the ART sync status for complemento 1 to 55. Each status found is
                // followed by the marker " quebraLinha", and missing entries are skipped.
                for (int j = 1; j <= 55; j++)
                {

                    var statusSincronia = db.ExecuteScalar<string>("SELECT statusSincronia FROM LogTabelas WHERE nomeTabela ='ART' AND complemento='" + j + "'");
                    if (statusSincronia != null)
                    {
                        listArt = listArt + statusSincronia + " quebraLinha";
                    }
                }




                // REQUISIÇÃO
                WebClient wcRegistro = new WebClient();
                wcRegistro.Headers.Add("Content-Type", "binary/octet-stream");

                // The registration URL is built by plain string concatenation. The usuario value
                // is the Fiscal row's ToString(), and it becomes empty when FirstOrDefault finds
                // no row.
                String url2 = "http://servidor.example/pop/fiscalizacao/POPFISCA/INFOFISC/registra.php?";

                url2 = url2 + "idUsuario=" + AppControl.Fiscal;

                url2 = url2 + "&usuario=" + db.Table<Fiscal>().Where(x => x.Id_fiscal == AppControl.Fiscal).FirstOrDefault();

                url2 = url2 + "&aparelho=" + Android.OS.Build.Model;
                url2 = url2 + "&versao=" + info.VersionName;
                url2 = url2 + "&gps=" + ativoGPS;

                url2 = url2 + "&fisc=" + numeroFis;
                url2 = url2 + "&fiscData=" + fiscdata;

                url2 = url2 + "&pro=" + numeroPro;
                url2 = url2 + "&proData=" + prodata;

                url2 = url2 + "&emp=" + numeroEmp;
                url2 = url2 + "&empData=" + empData;

                url2 = url2 + "&aux=" + numeroAux;
                url2 = url2 + "&auxData=" + auxData;

                url2 = url2 + "&cep=" + numeroCep;
                url2 = url2 + "&cepData=" + cepData;

                url2 = url2 + "&art=" + listArt;

                // The reports are already sent: a failed registration is only logged.
                try
                {
                    // UploadString posts a body of a single space; the data travels only in the
                    // query string.
                    wcRegistro.UploadString(url2," ");
                }
                catch (WebException erro)
                {
                    LogMobileControl.GerarLog(erro, "enviar_RF", erro.Message);
                }

            }

            // Reopening the activity on the UI thread makes a new instance reload the pending list
            // and the history. Every path except the early WebException return reaches this step.
            base.RunOnUiThread(delegate ()
            {
                UtilActivity.AbreActivityParaEsquerda<EnviaRFs>(this);
            });

        }

        /// <summary>
        /// Opens MainActivity with the rightward transition.
        /// </summary>
        private void rb()
        {
            UtilActivity.AbreActivityParaDireita<MainActivity>(this);
        }
    }
}
