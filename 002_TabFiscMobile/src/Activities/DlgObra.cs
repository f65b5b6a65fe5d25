/*
 * Shows one diligence record (DlgRfTablet) on a portrait screen, where the inspector can capture a
 * GPS point, look up a postal code from it, open the movement and photo screens, and send pending
 * movements to a web service. CarregaDlg fills the fields from the local database and locks them
 * when DlgId is set. Save2 writes the name, the inspector and the coordinates back, and runs
 * silently on focus changes and on each GPS fix. EnviarDLG goes through the movements of the shown
 * diligence number that have not been transmitted. For each one it uploads the photos first, then
 * calls the service, and stamps every success with a transmission time so it is not sent again.
 */
using Android.Content.PM;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Locations;
using Android.Views;
using Android.Widget;
using System.Linq;
using TELMETRO.Mobile.Core.Extensions;
using Android.Text;
using System;

using System.Collections.Generic;

using TELMETRO.Mobile.Core.Android.Extensions;
using TELMETRO.Mobile.Core.Android.Util;
using TELMETRO.Mobile.Core.DTO;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Repositories;
using System.Net;
using System.Text;

using TabFisc.Mobile.Core.Infra;
using TabFisc.Mobile.Fragments;
using Java.IO;
using System.Web.Services.Protocols;

namespace TabFisc.Mobile.Activities
{
    /// <summary>
    /// Portrait is locked, and NoHistory keeps Android from holding this screen in the back stack
    /// after the user leaves it.
    /// </summary>
    [Activity(Theme = "@style/Theme.EldaVex", ScreenOrientation = ScreenOrientation.Portrait, NoHistory = true)]
    public class DlgObra : DlgBase, ILocationListener
    {
        public const int TAB_NUMBER = 0;

        View view;

        TextView lblNumDlg;
        Button cmdDlgMov;
        Button cmdFoto;
        Button btnIrPara;
        EditText txtLatitude;
        EditText txtLongitude;
        EditText txtPrecisao;
        EditText txtIdentificador;
        EditText txtDataSolicita;
        EditText txtInteressado;
        EditText txtMeioFisico;
        EditText txtDiligencia;
        EditText txtAreaAtuacao;
        EditText txtCep;
        EditText txtObs;
        EditText txtNumeroProp;
        EditText txtComplementoProp;

        public string CepObra { get; set; }
        public string CepProp { get; set; }

        public int? CodigoEmpresa { get; set; }

        public int? Depto { get; set; }

        File _diretorioFotos2;
        File _diretorioFotos3;
        File _diretorioFotosLimpar;
        File _diretorioBk;

        public Bundle Diligencia { get; private set; }

        /// <summary>
        /// One service proxy is shared by every movement sent in an EnviarDLG run; its Timeout is
        /// set again before each call.
        /// </summary>
        public TabFisc.Mobile.InfoFiscSyncWSMovimentoDiligencia.Diligencia_InfFisc wsRF = new TabFisc.Mobile.InfoFiscSyncWSMovimentoDiligencia.Diligencia_InfFisc();


        public string PackageName { get; private set; }

        IList<Bindable> lstNucleos = new List<Bindable>();

        IList<Bindable> lstDeptos = new List<Bindable>();

        EditText txtRuaProp;
        EditText txtBairroProp;
        TextView txtCidadeProp;

        ListView lstDLGs;

        public int obroTro = 0;
        public int pesquisaCidade = 0;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Both counters go back to zero each time the view is rebuilt, so earlier values do
            // not carry over.
            obroTro = 0;
            pesquisaCidade = 0;
            view = inflater.Inflate(Resource.Layout.frmDlgObra, container, false);
            BindControls(view);
            CarregaDlg();
            

            // The GPS warning only matters for a record that does not exist yet (no DlgId) and has
            // no stored coordinates. An existing record is loaded with its own data and needs no
            // new point.
            if (!DlgId.HasValue)
            {
                if (string.IsNullOrEmpty(txtLatitude.Text) || string.IsNullOrEmpty(txtLongitude.Text))
                {
                    if (!UtilActivity.GPSLigado(Activity))
                    {
                        AlteraMensagemBotaoGPS("GPS desligado!", sucesso: false);
                    }
                }
            }

            return view;
        }

        protected void AlteraMensagemBotaoGPS(string msg, bool? sucesso = true)
        {
            if (sucesso.HasValue && sucesso == true)
            {
            }
        }
        /// <summary>
        /// FindViewById returns null when an id is not in frmDlgObra, so every control looked up
        /// here must exist in that layout, or the handlers attached below will fail.
        /// </summary>
        protected override void BindControls(View view)
        {

            lblNumDlg = view.FindViewById<TextView>(Resource.Id.lblNumObra);
            cmdDlgMov = view.FindViewById<Button>(Resource.Id.cmdDlgMov);
            cmdFoto = view.FindViewById<Button>(Resource.Id.cmdFoto);
            btnIrPara = view.FindViewById<Button>(Resource.Id.btnIrPara);
            txtDataSolicita = view.FindViewById<EditText>(Resource.Id.txtDataSolicita);
            txtLatitude = view.FindViewById<EditText>(Resource.Id.txtLatitude);
            txtLongitude = view.FindViewById<EditText>(Resource.Id.txtLongitude);
            txtPrecisao = view.FindViewById<EditText>(Resource.Id.txtPrecisao);
            txtInteressado = view.FindViewById<EditText>(Resource.Id.txtInteressado);
            txtDiligencia = view.FindViewById<EditText>(Resource.Id.txtDiligencia);
            txtCep = view.FindViewById<EditText>(Resource.Id.txtCep);
            
            txtObs = view.FindViewById<EditText>(Resource.Id.txtObs);
            txtMeioFisico = view.FindViewById<EditText>(Resource.Id.txtMeioFisico);
            txtAreaAtuacao = view.FindViewById<EditText>(Resource.Id.txtAreaAtuacao);
            txtRuaProp = view.FindViewById<EditText>(Resource.Id.txtRuaProp);
            txtNumeroProp = view.FindViewById<EditText>(Resource.Id.txtNumeroProp);
            txtComplementoProp = view.FindViewById<EditText>(Resource.Id.txtComplementoProp);
            txtBairroProp = view.FindViewById<EditText>(Resource.Id.txtBairroProp);
            txtCidadeProp = view.FindViewById<TextView>(Resource.Id.txtCidadeProp);
            txtIdentificador = view.FindViewById<EditText>(Resource.Id.txtIdentificador);

            cmdDlgMov.Click += cmdDlgMov_Click;

            cmdFoto.Click += cmdFoto_Click;
            btnIrPara.Click += btnIrPara_Click;

            // FocusChange fires both when the field gains focus and when it loses it, so the
            // record is saved each time. Save2(2) is the silent mode, so no success popup appears
            // while the user moves between fields.
            txtInteressado.FocusChange += (s,e)=>

            {
                Save2(2);
            };
           
        }

        void finaliza()
        {

            using (var db = new Database())
            {
                var repoRF = new Repositorio<DlgRfTablet>(db);
                var dlgRF = repoRF.Get(DlgId.Value);

                txtDataSolicita.Text = dlgRF.DataSolicitacao.Value.ToString("dd/MM/yyyy");
            }
            
        }
        void btnIrPara_Click(object senders, EventArgs args)
        {
            // Sending needs either a mobile data or a WiFi connection. Without one, the user only
            // gets a toast and nothing is read from or written to the database.
            if (NetworkUtil.Conexao3GAtiva(Activity) || NetworkUtil.ConexaoWiFiAtiva(Activity))
            {
                UtilActivity.MensagemDeConfirmacao(Activity, "Envio de Eventos de Diligencias", "Confirma envio?", () => EnviarDLG());

            }
            else
            {
                UtilActivity.Toaster(Activity, "Voce precisa estar conectado via WiFi ou 3G/4G! ", TipoToaster.Information);
            }
        }
        void cmdDlgMov_Click(object senders, EventArgs args)
        {
            // The diligence number goes to DlgMov under the key "rf_id". The "caller" value lets
            // the opened screen tell which list it came from.
            var intent = new Intent(Activity, typeof(DlgMov));
            intent.PutExtra("rf_id", txtDiligencia.Text);
            intent.PutExtra("caller", "listaRF");
            UtilActivity.AbreActivityParaDireita<DlgMov>(Activity, intent);
        }

        void cmdFoto_Click(object senders, EventArgs args)
        {
            // The photo screen opens only after the user confirms. The diligence number is passed
            // under "dlg_id", the name of the folder FotosDlg saves into, which EnviarDLG later
            // reads.
            UtilActivity.MensagemDeConfirmacao(Activity, "Inserir/consultar fotos", "Deseja prosseguir? ", () => validar());
        }

        void validar()
        {
            var intent = new Intent(Activity, typeof(DLG_Main));
            intent.PutExtra("dlg_id", txtDiligencia.Text);
            intent.PutExtra("caller", "listaRF");
            var TabletMov = new DlgTabletMov();
            var Tablet = new DlgTabletMov();
            using (var db = new Database())
            {
                UtilActivity.AbreActivityParaDireita<TabFisc.Mobile.Activities.DLG_Main>(Activity, intent);
            }
        }

        void cmdGps_Click(object sender, System.EventArgs e)
        {
            // A GPS point cannot be captured while the provider is off, so the method stops here
            // after showing the warning.
            if (!UtilActivity.GPSLigado(Activity))
            {
                AlteraMensagemBotaoGPS("GPS desligado!", sucesso: false);
                return;
            }

            // With a connection, the user can either capture a new point or look up the CEP from
            // the coordinates already shown. Without one, only a new capture is offered, because
            // the CEP lookup needs the network.
            if (NetworkUtil.Conexao3GAtiva(Activity) || NetworkUtil.ConexaoWiFiAtiva(Activity))
            {
                UtilActivity.MensagemComDuasOpcoes(
                    Activity, 
                    "Atenção", 
                    "Deseja alterar as coordenadas?", 
                    "Sim, alterar",
                    () =>
                    {
                        // The coordinate fields are cleared on purpose: OnLocationChanged ignores
                        // any fix while either field holds text, so without this step a new
                        // capture would never take effect.
                        txtLatitude.Text = "";
                        txtLongitude.Text = "";
                        txtPrecisao.Text = "";

                        AlteraMensagemBotaoGPS("Capturando ponto GPS...");

                        UtilActivity.IniciarCapturaPontoGPS(Activity, this);
                    },
                    "Não, Buscar CEP",
                    () =>
                    {
                        // The CEP lookup runs only when both coordinates are present. Otherwise
                        // the choice closes without doing anything.
                        if (txtLatitude.Text != "" && txtLongitude.Text != "")
                        {
                            buscaCepGps(txtLatitude.Text, txtLongitude.Text);
                        }
                    }
                );
            }
            else
            {
                UtilActivity.MensagemDeConfirmacao(
                    Activity,
                    "Atenção",
                    "Deseja alterar as coordenadas?",
                    () =>
                    {
                        txtLatitude.Text = "";
                        txtLongitude.Text = "";
                        txtPrecisao.Text = "";

                        AlteraMensagemBotaoGPS("Capturando ponto GPS...");

                        UtilActivity.IniciarCapturaPontoGPS(Activity, this);
                    }
                );
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            // Location updates are stopped when the screen pauses, so this listener gets no fixes,
            // and Save2 does not run, once the screen is in the background.
            UtilActivity.PararCapturaPontoGPS(Activity, this);
        }

        public override void CarregaDlg()
        {
            // Today's date is shown first, so a new record has a request date. For an existing
            // record it is replaced further down by the stored DataSolicitacao.
            txtDataSolicita.Text = DateTime.Now.ToString("dd/MM/yyyy");

            if (!DlgId.HasValue)
            {
                return;
            }
            
            // From here on a record with DlgId exists. Its origin data is copied into the fields,
            // which are then made read-only.
            using (var db = new Database())
            {
                var repoRF = new Repositorio<DlgRfTablet>(db);
                var dlgRF = repoRF.Get(DlgId.Value);
                var identificador = dlgRF.Diligencia;
                var gps = Context.GetSystemService(Android.Content.Context.LocationService) as LocationManager;
                var gpsAtivado = gps.IsProviderEnabled(LocationManager.GpsProvider);
                if (string.IsNullOrEmpty(dlgRF.DlgLatitute) || string.IsNullOrEmpty(dlgRF.DlgLongitude))
                {

                    txtLatitude.Text = "";
                    txtLongitude.Text = "";
                    txtPrecisao.Text = "";
                }
                else
                {
                    dlgRF.DlgLatitute.Replace(".", ",");
                    
                    dlgRF.DlgLongitude.Replace(".", ",");

                    txtLatitude.Text = "";
                    txtLongitude.Text = "";
                    txtPrecisao.Text = "";
                    txtPrecisao.Text.Split(',');
                }

                // DataSolicitacao is read through .Value, so a stored record is expected to carry
                // a request date.
                txtDataSolicita.Text = dlgRF.DataSolicitacao.Value.ToString("dd/MM/yyyy");
                txtInteressado.Text = dlgRF.NomeOrigem;
                txtDiligencia.Text = dlgRF.Diligencia;

                txtRuaProp.Text = dlgRF.LogradouroOrigem;
                txtNumeroProp.Text = dlgRF.NumeroOrigem;
                txtComplementoProp.Text = dlgRF.ComplementoOrigem;
                txtBairroProp.Text = dlgRF.BairroOrigem;
                txtCidadeProp.Text = dlgRF.CidadeOrigem;

                // ObservacaoOrigem packs three parts as <one leading
                // character><observation>@@<identifier>##<area>. For example, with "Xobs@@ID##AR",
                // "@@" is at 4 and "##" at 8, so tamanho is 4. The identifier is Substring(6, 2) =
                // "ID", the area is Substring(10) = "AR", and the observation is Substring(1, 3) =
                // "obs".
                int tamanho = 0;
                int inicio = 0;
                int final = 0;
                try
                {
                    final = (dlgRF.ObservacaoOrigem.IndexOf("@@"));
                    inicio = (dlgRF.ObservacaoOrigem.IndexOf("##"));
                    tamanho = inicio - final;
                }
                catch (NullReferenceException)
                {
                    tamanho = 0;
                    inicio = 0;
                    final = 0;
                }
                // tamanho is positive only when "##" comes after "@@". If the markers are in the
                // other order, or both are missing (both -1, giving 0), the text is not split.
                if (tamanho > 0)
                {
                    string _identificador = dlgRF.ObservacaoOrigem.Substring(final + 2, tamanho - 2);
                    txtIdentificador.Text = _identificador;
                    string _area = dlgRF.ObservacaoOrigem.Substring(inicio + 2);
                    txtAreaAtuacao.Text = _area;
                    string _obs = dlgRF.ObservacaoOrigem.Substring(1, final - 1);
                    txtObs.Text = _obs;



                }

                txtMeioFisico.Text = dlgRF.MeioFisico;

                lblNumDlg.SetText(Html.FromHtml(string.Format("Dados da Diligência: <font color=\"white\">{0}</font>", dlgRF.Diligencia)), TextView.BufferType.Spannable);

                // A stored CEP of 0 or an empty value means none was recorded, so the field keeps
                // whatever it had instead of showing "0".
                var cepOrigem = System.Convert.ToString(dlgRF.CepOrigem);
                
                if (cepOrigem != "0" && cepOrigem != "")
                {
                    txtCep.Text = cepOrigem;
                }

                // A loaded record is read-only on this screen. Its data comes from the origin, and
                // only the coordinates are written back by Save2.
                txtDiligencia.Enabled = false;
                txtInteressado.Enabled = false;
                txtIdentificador.Enabled = false;
                txtDataSolicita.Enabled = false;
                txtRuaProp.Enabled = false;
                txtNumeroProp.Enabled = false;
                txtComplementoProp.Enabled = false;
                txtBairroProp.Enabled = false;
                txtCidadeProp.Enabled = false;
                txtObs.Enabled = false;
                txtMeioFisico.Enabled = false;
                txtAreaAtuacao.Enabled = false;
                txtCep.Enabled = false;
               

                // A record that already has a transmission time, or whose FunExe was set to 0 when
                // an event-36 movement was sent, can no longer take photos or be sent again.
                if (dlgRF.DataTransmicao > DateTime.MinValue || dlgRF.FunExe == 0)
                {
                    cmdFoto.Enabled = false;
                    btnIrPara.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Checks the three required fields and joins the messages with " \n". For example, with an
        /// empty name and an empty street the popup shows "Nome/Razão Social não informado \nRua da
        /// pessoa física ou jurídica não informado". Save2 runs only when all three are filled.
        /// </summary>
        public override void Save()
        {
            string msgerro = "";

            if (txtInteressado.Text.Trim() == "")
            {
                if (msgerro != "")
                {
                    msgerro = msgerro + " \n";
                }
                msgerro = msgerro + "Nome/Razão Social não informado";
            }

            if (txtCidadeProp.Text.Trim() == "")
            {
                if (msgerro != "")
                {
                    msgerro = msgerro + " \n";
                }
                msgerro = msgerro + "Município da pessoa física ou jurídica não informado";
            }

            if (txtRuaProp.Text.Trim() == "")
            {
                if (msgerro != "")
                {
                    msgerro = msgerro + " \n";
                }
                msgerro = msgerro + "Rua da pessoa física ou jurídica não informado";
            }

            if (msgerro != "")
            {
                UtilActivity.PopUp(Activity, msgerro, exibeAteClique: false);
                return;
            }



                Save2(0);
            
        }

        /// <summary>
        /// obj selects the mode: 2 means a silent save (focus change, GPS fix), and any other
        /// value, such as Save's 0, shows the success popup for an existing record. The record is
        /// loaded by DlgId, updated in memory and written inside one transaction.
        /// </summary>
        private void Save2(int obj)
        {
            var rf = new DlgRfTablet();
            using (var db = new Database())
            {
                if (DlgId.HasValue)
                    rf = db.Get<DlgRfTablet>(DlgId.Value);
                var dia = DateTime.Now.ToString("dddd");


                // A record without a request date can only be saved while
                // HorarioLiberadoParaFinalizar allows it. Otherwise the popup explains why and
                // nothing is written.
                if (rf.DataSolicitacao == null && (!rf.HorarioLiberadoParaFinalizar()))
                {
                    UtilActivity.PopUp(Activity, "Usuário sem permissão para a criação e/ou envio de relatórios fora do horário de expediente.", exibeAteClique: false, tipo: TipoToaster.Information);
                    return;
                }

                // The current inspector from AppControl becomes the record's executor.
                // AppControl.Fiscal must have a value here, or .Value throws.
                rf.FunExe = AppControl.Fiscal.Value;


                // Stored coordinates are overwritten only when at least one field has text, so
                // clearing both fields for a new capture does not erase the saved point. Each
                // value is cut to 10 characters.
                if (txtLatitude.Text != "" || txtLongitude.Text != "")
                {
                    rf.DlgLatitute = txtLatitude.Text.Truncate(10);
                    rf.DlgLongitude = txtLongitude.Text.Truncate(10);
                    rf.DlgAccuracyGPS = txtPrecisao.Text.Truncate(10);
                }
                rf.NomeOrigem = txtInteressado.Text;

                db.RunInTransaction(() => 
                {
                    db.Update(rf);
                    if (DlgId.HasValue == true && obj != 2)
                    {
                        UtilActivity.PopUp(Activity, string.Format("Diligência alterada com sucesso", rf.Diligencia), exibeAteClique: false, tipo: TipoToaster.Information);
                    }
                });
            }
        }

        private void AlteraNumeroRF(string rf)
        {
        }

        /// <summary>
        /// Moves the entry whose Id is 6 to the front of the list, changing the given list in
        /// place. For example, ids [2, 6, 9] become [6, 2, 9]. If no entry has Id 6, null is
        /// returned and the list is left as it was.
        /// </summary>
        private IEnumerable<Bindable> MudaOrdemListaTiposDeFiscalizacaoPda(IList<Bindable> lst)
        {
            var itemTrue = lst.FirstOrDefault(x => x.Id == 6);
            if (itemTrue == null)
                return null;

            lst.Remove(itemTrue);
            lst.Insert(0, itemTrue);

            return lst;
        }

        

        #region Métodos relacionados ao GPS
        
        /// <summary>
        /// Only the first fix after the fields are cleared is used: once either coordinate holds
        /// text, later fixes are ignored. The UI work runs on the UI thread because the callback
        /// may come from elsewhere.
        /// </summary>
        public void OnLocationChanged(Location location)
        {
            if (!string.IsNullOrEmpty(txtLatitude.Text) || !string.IsNullOrEmpty(txtLongitude.Text)) return;

            Activity.RunOnUiThread(() =>
            {
                // A missing location, or one with latitude exactly 0, counts as a failed capture,
                // and the fields stay empty.
                if (location == null || location.Latitude == 0)
                {
                    AlteraMensagemBotaoGPS("Erro ao recuperar Ponto GPS!", sucesso: false);

                    return;
                }

                // The coordinates are stored with '.' as the decimal separator whatever the device
                // culture, so a pt-BR "-23,55" becomes "-23.55". EnviarDLG later turns '.' back
                // into ',' before parsing with pt-BR.
                var latitude = location.Latitude.ToString().Replace(",", ".");
                var longitude = location.Longitude.ToString().Replace(",", ".");

                txtLatitude.Text = latitude;
                txtLongitude.Text = longitude;

                txtPrecisao.Text = location.Accuracy.ToString();
                
                AlteraMensagemBotaoGPS("Ponto GPS capturado. \nPrecisão: " + txtPrecisao.Text.Truncate(4), sucesso: true);
                // Each fix that is accepted is saved at once in silent mode, so the point survives
                // even if the user leaves without pressing save.
                Save2(2); 
            });
        }

        /// <summary>
        /// The progress dialog is opened on the UI thread and the HTTP call runs on a pool thread.
        /// Results and errors are posted back with RunOnUiThread, and the dialog is dismissed on
        /// every path, success or exception.
        /// </summary>
        public void buscaCepGps(string lat, string lon)
        {
            string cep = "", cep2="", rua = "", bairro = "";
            ProgressDialog prgDlg = null;

            Activity.RunOnUiThread(() =>
            {
                prgDlg = ProgressDialog.Show(Activity, "Coordenadas capturadas", "Buscando CEP...", true);
            });

            System.Threading.ThreadPool.QueueUserWorkItem((o) =>
            {
                try
                {
                    WebClient xml = new WebClient();
                    xml.Headers.Add("Content-Type", "binary/octet-stream");

                    string url = "https://maps.googleapis.com/maps/api/geocode/json?latlng="+ lat +"," + lon;
                    // UploadString sends a POST with a one-space body. The reply text is the JSON
                    // that the splitting below works on.
                    var resultado = xml.UploadString(url, " ");

                    // The geocoding JSON is split on plain text instead of parsed. A key missing from
                    // the reply (a point with no street number, say) leaves its value empty.
                    string[] function = resultado.Split(new string[] { "],"},StringSplitOptions.None);
                    // Each part (CEP, route, street number) is taken as the text after its key and
                    // the next "long_name", up to the next comma. Quotes, " : " and '-' are then
                    // removed.
                    if(function[0] != "")
                    {   
                        string[] partesGoogle = new string[function.Count()];

                        string[] arrCidade = function[0].Split(new string[] { "country" }, StringSplitOptions.None);
                        if(arrCidade.Length > 1 && arrCidade[1] != "")
                        {
                            string[] arrCidade2 = arrCidade[1].Split(new string[] { "long_name" }, StringSplitOptions.None);
                            if(arrCidade2.Length > 1 && arrCidade2[1] != "")
                            {
                                string[] arrCidade3 = arrCidade2[1].Split(new string[] { "," }, StringSplitOptions.None);
                                if (arrCidade3[0] != "")
                                {
                                    cep = arrCidade3[0].Replace("-", "");
                                    cep = cep.Replace(" : ", "");
                                    cep = cep.Replace('"', ' ');
                                    cep = cep.Trim();

                                    // A value of 8 digits is used as it is. A 5-digit value is
                                    // completed by finding "<value>-" in the whole reply and
                                    // appending what follows it up to the comma. For example,
                                    // "12345" with "12345-678" in the reply gives "12345678". Any
                                    // other length after that is discarded.
                                    if(cep.Length != 8)
                                    {
                                        if(cep.Length == 5)
                                        {
                                            string[] _cep = resultado.Split(new string[] { cep+"-" }, StringSplitOptions.None);
                                            if (_cep.Length > 1 && _cep[1] != "")
                                            {
                                                string[] _cep2 = _cep[1].Split(new string[] { "," }, StringSplitOptions.None);
                                                cep2 = _cep2[0].Replace("-", "");
                                                cep2 = cep2.Replace('"', ' ');
                                                cep2 = cep2.Trim();

                                                cep = cep + cep2;

                                                if (cep.Length != 8)
                                                {
                                                    cep = "";
                                                    cep2 = "";
                                                }
                                            }   

                                        }
                                    }
                                }
                            }
                        }
                        string[] arrRt = function[0].Split(new string[] { "route" }, StringSplitOptions.None);
                        if (arrRt.Length > 1 && arrRt[1] != "")
                        {
                            string[] _arrCidade2 = arrRt[1].Split(new string[] { "long_name" }, StringSplitOptions.None);
                            if (_arrCidade2.Length > 1 && _arrCidade2[1] != "")
                            {
                                string[] _arrCidade3 = _arrCidade2[1].Split(new string[] { "," }, StringSplitOptions.None);
                                if (_arrCidade3[0] != "")
                                {
                                    bairro = _arrCidade3[0].Replace("-", "");
                                    bairro = bairro.Replace(" : ", "");
                                    bairro = bairro.Replace('"', ' ');
                                }
                            }
                        }
                        string[] arrBai = function[0].Split(new string[] { "street_number" }, StringSplitOptions.None);
                        if (arrBai.Length > 1 && arrBai[1] != "")
                        {
                            string[] _arrBai2 = arrBai[1].Split(new string[] { "long_name" }, StringSplitOptions.None);
                            if (_arrBai2.Length > 1 && _arrBai2[1] != "")
                            {
                                string[] _arrBai3 = _arrBai2[1].Split(new string[] { "," }, StringSplitOptions.None);
                                if (_arrBai3[0] != "")
                                {
                                    rua = _arrBai3[0].Replace("-", "");
                                    rua = rua.Replace(" : ", "");
                                    rua = rua.Replace('"', ' ');
                                }
                            }
                        }
                    }

                    // Empty strings are written for parts that were not found, so any earlier CEP,
                    // street or district shown in the form is overwritten.
                    Activity.RunOnUiThread(() =>
                    {
                        prgDlg.Dismiss();
                        txtCep.Text = cep;
                        txtRuaProp.Text = rua;
                        txtBairroProp.Text = bairro;
                    });
                }
                catch (SoapException erro)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        prgDlg.Dismiss();
                        UtilActivity.PopUp(Activity, erro.Actor ?? erro.Message, exibeAteClique: true);
                    });
                }
                catch (System.Exception erro)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        prgDlg.Dismiss();
                        UtilActivity.PopUp(Activity, erro.Message, exibeAteClique: true);
                    });

                }
            });
        }

        public DlgObra()
        {
        }

        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {
        }

        #endregion
        public override void Save3()
        {

        }

        protected override void BindObjects(View view)
        {
        }

        /// <summary>
        /// Runs on the thread that confirmed the send, one movement at a time. A movement counts as
        /// sent only after its photos were all accepted and the service answered OK. The app's
        /// VersionName from PackageManager goes with each request.
        /// </summary>
        void EnviarDLG()
        {
            string nrodil = txtDiligencia.Text;
            int statusSucessoDlg = 0;
            var packageInfo = new ContextWrapper(Context).PackageManager.GetPackageInfo(new ContextWrapper(Context).PackageName, PackageInfoFlags.Configurations);

            ProgressDialog prgDlg = null;
            var alertaDLG = new string[] {};

            List<string> avisos = new List<string>();


            try
            {

                using (var db = new Database())
                {
                    var irrg = new Repositorio<IrregularidadeTablet>(db);
                    var irreg = new Repositorio<IrregularidadeTablet>(db);

                    // First() throws when the current inspector has no local Fiscal row. The
                    // general catch below then shows that error, and nothing is sent.
                    var query = db.Table<TabFisc.Mobile.Core.Domain.Fiscal>().Where(x => x.Id_fiscal == AppControl.Fiscal.Value).First();
                    // Only movements of the shown diligence number that still have DataTransmicao
                    // at MinValue are pending. Marking them later with DateTime.Now removes them
                    // from this query.
                    var listamov = db.Table<DlgTabletMov>().Where(x => x.DataTransmicao == DateTime.MinValue && x.Diligencia == nrodil).ToList();

                    foreach (var item in listamov)
                    {
                        var id_movimento = item.DlgMovId;

                        decimal longitude = 0;
                        decimal latitude = 0;
                        double accuracy = 0;

                        if (item.longitude != null || item.latitude != null )
                        {
                            if(item.AccuracyGPS != "")
                            {
                                accuracy = Convert.ToDouble(item.AccuracyGPS);
                            }
                            else
                            {
                                accuracy = 0;
                            }

                            if (item.longitude != "")
                            {
                                // Stored coordinates use '.', and here they are switched to ','
                                // and parsed with pt-BR, where the comma is the decimal separator.
                                // For example, "-46.63" becomes "-46,63", which gives -46.63m. An
                                // empty string leaves the value at 0.
                                longitude = decimal.Parse(item.longitude.Replace(".", ","), new System.Globalization.CultureInfo("pt-BR"));
                            }
                            if (item.latitude != "")
                            {
                                latitude = decimal.Parse(item.latitude.Replace(".", ","), new System.Globalization.CultureInfo("pt-BR"));
                            }
                        }

                        var DataMovimento = DateTime.Today;
                        var DataPrazo = DateTime.Today;
                        var DataAtv = DateTime.Today;
                        var DataMov = item.DataMovimento;
                        var DataMovString = item.DataMovimento;
                        var DataPrazoString = item.DatadoPrazo;
                        var DataPrazoDate = item.DatadoPrazo;
                        var DataTransmicao = DateTime.Today;
                        if (item.DataTransmicao != null)
                        {
                            DataTransmicao = Convert.ToDateTime(item.DataTransmicao);
                        }

                        string obsMovimento;
                        if (item.ObsMovimento != null)
                        {
                            obsMovimento = item.ObsMovimento;
                        }
                        else
                        {
                            obsMovimento = " ";
                        }

                        // Line breaks in the observation are replaced by spaces in this copy, but
                        // the request below is built with the original obsMovimento.
                        string obsMovimentoSemQuebra = obsMovimento.Replace('\n', ' ');



                        string marcaModelo;
                        if (item.MarcaModelo != null)
                        {
                            marcaModelo = item.MarcaModelo;
                        }
                        else
                        {
                            marcaModelo = " ";
                        }
                        string marcaModeloSemQuebra = marcaModelo.Replace('\n', ' ');

                        // NroMov is always 1 and both dataPrazo and datatransmicao are today's
                        // date, whatever is stored on the movement. dataMovimento comes from the
                        // movement itself.
                        var InfoEvento = new TabFisc.Mobile.InfoFiscSyncWSMovimentoDiligencia.Sdt_Diligencia_Entrada()
                        {
                            idDiligencia = nrodil,
                            NroMov = 1,
                            Evento = Convert.ToInt16(item.Evento),
                            Relatorio = item.RelNro,
                            Protocolo = item.Protocolo,
                            Trdp = item.Trdp,
                            Notificacao = item.Notificacao,
                            supervisor = item.Supervisor,
                            fisc = query.Id_fiscal,
                            Pwd = "<SERVICE_PASSWORD>",
                            Versao = packageInfo.VersionName,
                            dataMovimento = DataMovString,
                            dataPrazo = DateTime.Today,
                            MarcaModelo = marcaModelo,
                            latitude = latitude,
                            longitude = longitude,
                            AccuracyGPS = accuracy,
                            datatransmicao = DateTime.Today,
                            ObsMovimento = obsMovimento
                        };

                        string ID = "";
                        int retorno = 0;
                        string retpara = "";

                        // Photos are read from Pictures/<diligence number with '/' as '-'>, where
                        // FotosDlg saves them. This folder is scanned again for every pending
                        // movement, so photos left over from one movement are uploaded with the
                        // next one.
                        _diretorioFotos2 = new File(
                     Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), nrodil.Replace("/", "-"));
                        
                        if (_diretorioFotos2.Exists())
                        {
                        var arquivosFotos = _diretorioFotos2.ListFiles();
                        var op = arquivosFotos.Length;
                        var arquivosFotosTotal = arquivosFotos.Length;
                        if (arquivosFotosTotal > 0)
                        {
                            string[] fotos;
                            fotos = new String[arquivosFotos.Length];
                            for (int countFoto = 0; countFoto < fotos.Length; countFoto++)
                            {
                                // Only names ending in "jpg" or "JPG" are uploaded; other files in
                                // the folder are skipped.
                                if (arquivosFotos[countFoto].Name.EndsWith("jpg") || arquivosFotos[countFoto].Name.EndsWith("JPG"))
                                {
                                    var path = _diretorioFotos2 + "/" + arquivosFotos[countFoto].Name;
                                    _diretorioFotos3 = new File(
                         Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), nrodil.Replace("/", "-") + '/' + arquivosFotos[countFoto].Name);
                                    if (_diretorioFotos3.Exists())
                                    {

                                        WebClient xml = new WebClient();
                                        xml.Headers.Add("Content-Type", "binary/octet-stream");
                                        string url = "https://uploads.example/UploadObras/processouploadDLG.php?relatorio=" + nrodil;
                                        // The file is POSTed with the diligence number as the
                                        // relatorio query value. Only the exact UTF-8 reply
                                        // "Enviado" counts as success.
                                        byte[] resultado = xml.UploadFile(url, "POST", path);
                                        string result1 = Encoding.UTF8.GetString(resultado, 0, resultado.Length);

                                        // A refused photo sets retorno to 1, so the service call
                                        // below is skipped and this movement stays pending. The
                                        // loop still tries the remaining photos.
                                        if (result1 != "Enviado")
                                        {
                                            retorno = 1;
                                            retpara = " em fotos";
                                        }
                                        else
                                        {
                                            // An accepted photo is deleted from the device, and
                                            // the AnexoTablet rows of origin 'D' linked to this
                                            // diligence's DlgRfTablet Id are removed in a separate
                                            // database connection.
                                            _diretorioFotos3.Delete();
                                            using (var dbase = new Database())
                                            {
                                                dbase.RunInTransaction(() =>
                                                {


                                                    int lstbk = dbase.ExecuteScalar<int>("SELECT Id FROM DlgRfTablet WHERE Diligencia=?", item.Diligencia);
                                                    dbase.Execute("DELETE FROM AnexoTablet WHERE origem = 'D' and idRf = ?", lstbk.ToString());
                                                });
                                            }

                                        }

                                    }
                                }

                            }

                        }
                        }

                        if (retorno == 0)
                        {
                            try
                            {
                                // The timeout is in milliseconds, so each service call waits at
                                // most five seconds.
                                wsRF.Timeout = 5000;

                                TabFisc.Mobile.InfoFiscSyncWSMovimentoDiligencia.Sdt_Diligencia_SaidaSdt_Diligencia_SaidaItem[] result = wsRF.Execute(InfoEvento);

                                // The first item of the reply decides the outcome: V3Result_1 must
                                // be "OK". Any other text is kept in ID and shown in the result
                                // list as the reason.
                                var result1 = result[0].V3Result_1.Trim();
                                var result2 = result[0].V3Result_2.Trim();

                                if (result1 != "OK")
                                {
                                    retorno = 1;
                                    ID = result1;
                                }
                            }
                            catch (WebException w)
                            {
                                // A network failure ends the whole send with a toast. Movements
                                // already sent in this run keep their transmission time, and the
                                // rest stay pending for the next try.
                                var stat = w.Status;

                                UtilActivity.Toaster(Activity, "Falha na conexão. Tente novamente daqui alguns minutos (" + stat + ").", TipoToaster.Information);
                                return;
                            }
                        }

                        if (retorno == 0)
                        {
                            avisos.Add(string.Format("DLG: {0}  [Enviado com sucesso as {1}]", item.Diligencia, DateTime.Now.ToShortTimeString()));
                            // Stamping DataTransmicao with the current time is what keeps this
                            // movement from being picked up by the pending query again.
                            db.RunInTransaction(() =>
                            {
                                var up = db.Get<DlgTabletMov>(item.DlgMovId);
                                up.DataTransmicao = DateTime.Now;
                                db.Update(up);
                            });

                          
                            // These events also update the diligence record itself, at most once
                            // per run through statusSucessoDlg. Events 4, 5, 6, 19, 25 and 34
                            // stamp its transmission time. Event 36 sets FunExe to 0. Either
                            // change makes CarregaDlg disable the photo and send buttons.
                            if (item.Evento == 4 || item.Evento == 5 || item.Evento == 6 || item.Evento == 19 || item.Evento == 25 || item.Evento == 34 || item.Evento == 36 )
                            {
                                if (statusSucessoDlg == 0)
                                {
                                    var dlgMov2 = new DlgRfTablet();

                                    using (var dbase = new Database())
                                    {
                                        // The record is loaded by DlgId.Value, so this step
                                        // expects the screen to have been opened for an existing
                                        // diligence.
                                        dlgMov2 = dbase.Get<DlgRfTablet>(DlgId.Value);
                                        dlgMov2.Diligencia = txtDiligencia.Text;
                                        if (item.Evento == 4 || item.Evento == 5 || item.Evento == 6 || item.Evento == 19 || item.Evento == 25 || item.Evento == 30 || item.Evento == 34)
                                        {
                                            dlgMov2.DataTransmicao = DateTime.Now;
                                        }
                                        else
                                        {
                                            dlgMov2.FunExe = 0;
                                        }
                                        dbase.Update(dlgMov2);
                                    }
                                
                                    statusSucessoDlg = 1;
                                }
                            }


                            // A toast is shown after each movement that succeeds, so sending
                            // several movements shows it several times.
                            UtilActivity.Toaster(Activity, "Movimento(s) da Diligência enviado(s) com sucesso.", TipoToaster.Information);

                        }
                        else if (retorno == 1)
                        {
                            // Refused movements are listed with the service's reason in ID, or
                            // with " em fotos" when a photo upload was refused.
                            avisos.Add(string.Format("RF: {0}  [{1} Erro ao enviar {2}]", item.Diligencia, ID, retpara));
                        }
                        else if (retorno > 1)
                        {
                            avisos.Add(string.Format("RF: {0}  [{1} Erro ao enviar {2}]", item.Diligencia, retorno, retpara));
                        }

                        avisos.AddRange(alertaDLG);
                    }

                    // A movement that the photo upload or the service refused stays pending, and the
                    // list of results is shown so that the inspector knows.
                    if (avisos.Any(x => x.Contains("Erro ao enviar")))
                        UtilActivity.PopUp(Activity, avisos, exibeAteClique: true);
                }
            }
            catch (SoapException erro)
            {
                // SOAP faults prefer the fault's Actor text when present and fall back to the
                // exception message. The popup is shown through RunOnUiThread.
                this.Activity.RunOnUiThread(() =>
                {
                    if (prgDlg != null)
                        prgDlg.Dismiss();
                    UtilActivity.PopUp(Activity, erro.Actor ?? erro.Message, exibeAteClique: true);
                });
            }
            catch (System.Exception erro)
            {
                // Any other exception, including a parse error on stored coordinates or a missing
                // Fiscal row, stops the run and shows its message. Movements already stamped
                // remain sent.
                if (prgDlg != null)
                    prgDlg.Dismiss();
                UtilActivity.PopUp(Activity, erro.Message, exibeAteClique: true);
            }

        }
    }


}
