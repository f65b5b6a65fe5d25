/*
 * Screen for recording a movement against a diligence whose id arrives in the intent extra
 * "rf_id". On creation it finds the views, fills the event and supervisor spinners from the local
 * database, shows the diligence number and starts GPS capture with itself as the listener.
 * Location callbacks then fill the coordinate fields and recolour the GPS button. The done action
 * runs validar, which reads the form, applies the per-event required fields and the entity's own
 * rules, and inserts or updates a DlgTabletMov in one transaction. buscaCepGps separately
 * reverse-geocodes a coordinate on a worker thread and pulls fields out of the raw JSON text by
 * splitting strings.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Graphics;
using Android.Widget;
using Android.Views;
using Android.Content;
using Android.Locations;
using Android.Text;
using Android.Net;
using Android.Database;
using Android.Provider;

using System.Threading;
using System.Net;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Android.Util;

using TELMETRO.Mobile.Core.Extensions;
using TELMETRO.Mobile.Core.Android.Extensions;
using TELMETRO.Mobile.Core.DTO;

using TELMETRO.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Repositories;
using TabFisc.Mobile.Core.Infra;
using TabFisc.Mobile.Util;

using TabFisc.Mobile.Core;

namespace TabFisc.Mobile.Activities
{
    /// <summary>
    /// NoHistory keeps this activity out of the back stack once the user leaves it, and the screen
    /// is fixed to portrait.
    /// </summary>
    [Activity(NoHistory = true, Theme = "@style/Theme.PadraoOBTELIO", ScreenOrientation = ScreenOrientation.Portrait)]
    public class DlgMovimento : TabFisc.Mobile.Util.DLGBarActivity, ILocationListener
    {
        //Declarando os campos da tela
        public TextView lblNumDlg;
        View view;
        Button cmdGps;
        EditText txtLatitude, txtLongitude, txtPrecisao;
        EditText txtDataMovimento;
        ImageView imgDataMovimento;
        EditText txtDataPrazo;
        ImageView imgDataPrazo;
        EditText txtDiligencia;
        EditText txtMarcaModelo;
        EditText txtObsMov;
        ListView lstDLGs;
        EditText txtNroMov;
        EditText txtCodEvento;
        EditText txtRelNro;
        TextView txtProtocolo;
        EditText txtTrdp;
        TextView txtNotificacao;
        TextView txtEvento;
        TextView txtSup;
        public int? Depto { get; set; }

        public string GLatitude { get; set; }
        public string GLongitude { get; set; }
        public string GPrecisao { get; set; }
        public Bundle Diligencia { get; private set; }

        readonly ILocationListener locationListener;
        readonly object Listener;
        Spinner ddlEvento;
        Spinner ddlFiscais;

        public virtual Android.Content.Context Context { get; }

        /// <summary>
        /// SetContentView must run before BindControls, because every FindViewById depends on the
        /// inflated layout. BindControls must also run before BindObjects, which uses LegacyBar and
        /// cmdGps.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.DlgMovimento);
            this.RecuperaAnimacaoViaIntent();

            BindControls();
            BindObjects();
        }

        private void BindControls()
        {
            // LegacyBar is assigned here because BindObjects later clears its actions and adds the
            // done action to it.
            LegacyBar = this.FindViewById<LegacyBar.Library.Bar.LegacyBar>(Resource.Id.LegacyBarMovimento);

            txtLatitude = FindViewById<EditText>(Resource.Id.txtLatitude);
            txtLongitude = FindViewById<EditText>(Resource.Id.txtLongitude);
            txtPrecisao = FindViewById<EditText>(Resource.Id.txtPrecisao);
            ddlFiscais = FindViewById<Spinner>(Resource.Id.ddlFiscais);
            lblNumDlg = FindViewById<TextView>(Resource.Id.lblNumDLG);
            ddlEvento = FindViewById<Spinner>(Resource.Id.ddlEvento);

            cmdGps = FindViewById<Button>(Resource.Id.cmdGps);
            // The button only shows a status; tapping it gives a warning and does not let the user
            // edit the coordinates.
            cmdGps.Click += new EventHandler(cmdGps_Click);

            var now = DateTime.Today;

            // Each spinner uses its own Database instance, and the using block disposes it as soon
            // as the spinner is bound.
            using (var db = new Database())
            {
                var repEvento = new Repositorio<eventoDiligencia>(db);

                // Only events whose validity date is later than today and whose Id is in this
                // fixed list are offered. Each one is projected into a Bindable of (Id, Descricao)
                // for the spinner.
                var Evento = from item in repEvento.ListarPorFiltro(x => x.eventoDataValidade > DateTime.Today && (x.Id == 4 || x.Id == 5 || x.Id == 6 || x.Id == 25 || x.Id == 36 || x.Id == 19 || x.Id == 30 || x.Id == 34))
                                         select new Bindable(item.Id, item.Descricao);


                // validar treats a selected Id of 0 as "no event chosen", so the placeholder item
                // inserted here is expected to carry that Id.
                ddlEvento.BindSpinnerAndInsertSelect(this, Evento, "--Selecione--");
            }

            using (var db = new Database())
            {
                var repFiscal = new Repositorio<Fiscal>(db);
                // Only fiscals with Nivel_fiscal of 3 or lower are offered as supervisors.
                var Fiscais = from fiscal in repFiscal.ListarPorFiltro(x => x.Nivel_fiscal <= 3)
                              select new Bindable(fiscal.Id_fiscal, fiscal.Nome_fiscal);

                ddlFiscais.BindSpinnerAndInsertSelect(this, Fiscais, "Selecione um fiscal");
            }
        }

        private void BindObjects()
        {
            #region ACTIONS

            // The home action goes back to ListaDLGs without saving anything.
            this.AddHomeAction(() =>
            {
                this.AbreActivityParaDireita<ListaDLGs>();
            });

            // Existing actions are removed first, so the bar ends up with only the done action.
            // That action calls validar with the tapped view.
            LegacyBar.RemoveAllActions();
            this.LegacyBar.AddAction(new TabFisc.Mobile.Util.CustomActionBar(this, Resource.Drawable.baseline_done_white_24dp, validar));

            #endregion

            CarregaDLG();

            // The button goes dark red when GPS is off and gray (null sucesso) while a fix is
            // awaited. Capture is started below in both cases.
            if (!this.GPSLigado())
                AlteraMensagemBotaoGPS("GPS desligado!", false);
            else
                AlteraMensagemBotaoGPS("Capturando ponto GPS...", null);

            this.IniciarCapturaPontoGPS(this);
        }

        /// <summary>
        /// Queries the content resolver for the media Data column of the given uri and returns the
        /// value from the first row. GetColumnIndexOrThrow throws if that column is absent.
        /// </summary>
        public string getPath(Android.Net.Uri uri)
        {
            string[] projection = { MediaStore.Images.Media.InterfaceConsts.Data };
            ICursor cursor = base.ManagedQuery(uri, projection, null, null, null);
            int column_index = cursor.GetColumnIndexOrThrow(MediaStore.Images.Media.InterfaceConsts.Data);
            cursor.MoveToFirst();
            return cursor.GetString(column_index);
        }

        public void imgDataPrazo_Click(object sender, EventArgs e)
        {
        }

        void cmdGps_Click(object sender, EventArgs e)
        {
            this.PopUp("Não é permitido fazer correção de coordenadas geográficas. Inclua movimento no endereço da Diligência.", false, TipoToaster.Exclamation);
        }

        /// <summary>
        /// The body runs on the UI thread because it writes to views. A null location or a latitude
        /// of exactly 0 counts as a failed fix.
        /// </summary>
        public void OnLocationChanged(Android.Locations.Location location)
        {
            this.RunOnUiThread(() =>
            {
                if (location != null && location.Latitude != 0)
                {
                    // Commas become dots so a comma-decimal culture still yields "-23.55" rather
                    // than "-23,55".
                    var lat = location.Latitude.ToString().Replace(",", ".");
                    var lon = location.Longitude.ToString().Replace(",", ".");

                    this.txtLatitude.Text = lat;
                    this.txtLongitude.Text = lon;
                    this.txtPrecisao.Text = location.Accuracy.ToString();

                    // Splitting the accuracy text on a comma drops the decimals shown in the
                    // message, e.g. "12,5" becomes "12". Text without a comma is shown whole.
                    var precisao = this.txtPrecisao.Text.Split(',');
                    AlteraMensagemBotaoGPS("Ponto GPS capturado. \nPrecisão: " + precisao[0] + "m");
                }
                else
                {
                    AlteraMensagemBotaoGPS("Erro ao recuperar Ponto GPS!", false);
                }
            });
        }

        /// <summary>
        /// The progress dialog is shown on the UI thread and the HTTP work is queued to the thread
        /// pool. cep, rua and bairro stay empty for any key the reply does not contain.
        /// </summary>
        public void buscaCepGps(string lat, string lon)
        {
            string cep = "";
            string cep2 = "";
            string rua = "";
            string bairro = "";
            Android.App.ProgressDialog prgDlg = null;
            this.RunOnUiThread(() =>
            {
                prgDlg = Android.App.ProgressDialog.Show(this, "Coordenadas capturadas", "Buscando CEP...", true);
            });
            ThreadPool.QueueUserWorkItem(o =>
            {
                try
                {
                    using (WebClient clientMaps = new WebClient())
                    {
                        clientMaps.Headers.Add("Content-Type", @"binary/octet-stream");
                        // UploadString sends a POST with a single space as its body and returns
                        // the response text.
                        var resultMaps = clientMaps.UploadString("http://maps.googleapis.com/maps/api/geocode/json?latlng=" + lat + "," + lon, " ");

                        // The reply is cut at every "]," and only the text before the first cut is
                        // searched for address keys.
                        var enderecoClip = resultMaps.Split(new string[] { "]," }, StringSplitOptions.None);

                        if (enderecoClip[0] != "")
                        {
                            var resCep = new string[enderecoClip.Count()];

                            #region CEP

                            // The postal value is taken from the first "long_name" after the
                            // "country" key, up to the next comma.
                            var ctyClip = enderecoClip[0].Split(new string[] { "country" }, StringSplitOptions.None);
                            // Each key name is split on, and the text after it is searched for the
                            // next "long_name". The value is taken up to the following comma, with
                            // quotes, hyphens and " : " stripped out. A key missing from the reply
                            // leaves its value empty.
                            if (ctyClip.Length > 1 && ctyClip[1] != "")
                            {
                                var ctyLongName = ctyClip[1].Split(new string[] { "long_name" }, StringSplitOptions.None);

                                if (ctyLongName.Length > 1 && ctyLongName[1] != "")
                                {
                                    var postalCodeClip = ctyLongName[1].Split(new string[] { "," }, StringSplitOptions.None);
                                    if (postalCodeClip[0] != "")
                                    {
                                        cep = postalCodeClip[0].Replace("-", "");
                                        cep = cep.Replace(@" : ", "");
                                        cep = cep.Replace('"', ' ');
                                        cep = cep.Trim();

                                        // This branch runs only for a five-digit value. The full
                                        // reply is searched for that value followed by "-" to find
                                        // the suffix. For example, "01310" plus "100" gives
                                        // "01310100"; any combination that is not 8 characters
                                        // clears both parts.
                                        if (cep.Length != 8 && cep.Length == 5)
                                        {
                                            var postalCodeRestClip = resultMaps.Split(new string[] { cep + "-" }, StringSplitOptions.None);
                                            if (postalCodeRestClip.Length > 1 && postalCodeRestClip[1] != "")
                                            {
                                                var postalCodeClip2 = postalCodeRestClip[1].Split(new string[] { "," }, StringSplitOptions.None);
                                                cep2 = postalCodeClip2[0].Replace("-", "");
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

                            // The first "long_name" after "route" is stored in bairro, and the
                            // first one after "street_number" is stored in rua. Both go through
                            // the same cleanup as the postal value.
                            var routeClip = enderecoClip[0].Split(new string[] { "route" }, StringSplitOptions.None);
                            if (routeClip.Length > 1 && routeClip[1] != "")
                            {
                                var routeLongName = routeClip[1].Split(new string[] { "long_name" }, StringSplitOptions.None);

                                if (routeLongName.Length > 1 && routeLongName[1] != "")
                                {
                                    var bairroClip = routeLongName[1].Split(new string[] { "," }, StringSplitOptions.None);
                                    if (bairroClip[0] != "")
                                    {
                                        bairro = bairroClip[0].Replace("-", "");
                                        bairro = bairro.Replace(@" : ", "");
                                        bairro = bairro.Replace('"', ' ');
                                    }
                                }
                            }

                            var streetClip = enderecoClip[0].Split(new string[] { "street_number" }, StringSplitOptions.None);
                            if (streetClip.Length > 1 && streetClip[1] != "")
                            {
                                var streetLongName = streetClip[1].Split(new string[] { "long_name" }, StringSplitOptions.None);

                                if (streetLongName.Length > 1 && streetLongName[1] != "")
                                {
                                    var ruaClip = streetLongName[1].Split(new string[] { "," }, StringSplitOptions.None);
                                    if (ruaClip[0] != "")
                                    {
                                        rua = ruaClip[0].Replace("-", "");
                                        rua = rua.Replace(@" : ", "");
                                        rua = rua.Replace('"', ' ');
                                    }
                                }
                            }
                            #endregion
                        }
                        // The dialog is dismissed on the UI thread once parsing ends, whether or
                        // not any field was found.
                        this.RunOnUiThread(() =>
                        {
                            prgDlg.Dismiss();
                        });
                    };
                }
                catch (System.Web.Services.Protocols.SoapException erro)
                {
                    this.RunOnUiThread(() =>
                    {
                        prgDlg.Dismiss();
                        this.PopUp(erro.Actor ?? erro.Message, true);
                    });
                }
                catch (Exception erro)
                {
                    this.RunOnUiThread(() =>
                    {
                        prgDlg.Dismiss();
                        this.PopUp(erro.Message, true);
                    });
                }
            });
        }

        /// <summary>
        /// The three states map to text colours: null is gray (in progress), true is dark green,
        /// false is dark red. Callers that omit the argument get green.
        /// </summary>
        protected void AlteraMensagemBotaoGPS(string msg, bool? sucesso = true)
        {
            if (!sucesso.HasValue)
                cmdGps.SetTextColor(Color.Gray);
            else if (sucesso.Value == true)
                cmdGps.SetTextColor(Color.DarkGreen);
            else
                cmdGps.SetTextColor(Color.DarkRed);

            cmdGps.Text = msg;
        }

        /// <summary>
        /// The rf_id extra is placed inside an HTML font tag and rendered as a spannable. A missing
        /// extra formats as empty text.
        /// </summary>
        public void CarregaDLG()
        {
            var txtDiligencia = Intent.GetStringExtra("rf_id");

            lblNumDlg.SetText(Html.FromHtml(string.Format("Movimento para Diligência: <font color=\"white\">{0}</font>", txtDiligencia)), TextView.BufferType.Spannable);
        }

        /// <summary>
        /// Steps run in a fixed order: copy fields into a new DlgTabletMov, check event-specific
        /// required fields, run the entity rules, stamp the dates, then save. Any failed check
        /// shows a popup and returns before the transaction starts.
        /// </summary>
        private void validar(View view)
        {
            int obj = 1;

            var rf = new DlgTabletMov();

            using (var db = new Database())
            {
                DateTime diaSemana = new DateTime();
                string semana = System.DateTime.Now.ToString("dddd");

                diaSemana = rf.DataMovimento;

                #region DLG MOVIMENTO
                // These views are looked up here because BindControls does not bind them.
                txtObsMov = FindViewById<EditText>(Resource.Id.txtObsMov);
                txtLatitude = FindViewById<EditText>(Resource.Id.txtLatitude);
                txtLongitude = FindViewById<EditText>(Resource.Id.txtLongitude);
                txtPrecisao = FindViewById<EditText>(Resource.Id.txtPrecisao);
                txtRelNro = FindViewById<EditText>(Resource.Id.txtRelNro);
                txtProtocolo = FindViewById<TextView>(Resource.Id.txtProtocolo);
                txtTrdp = FindViewById<EditText>(Resource.Id.txtTrdp);

                

                var txtDiligencia = Intent.GetStringExtra("rf_id");

                #endregion
                // Appending "" turns a missing rf_id into an empty string.
                rf.Diligencia = txtDiligencia + "";
                rf.ObsMovimento = txtObsMov.Text;

                // Coordinates are copied only when latitude or longitude has text, and each value
                // goes through Truncate(10) first.
                if (txtLatitude.Text != "" || txtLongitude.Text != "")
                {
                    rf.latitude = txtLatitude.Text.Truncate(10);
                    rf.longitude = txtLongitude.Text.Truncate(10);
                    rf.AccuracyGPS = txtPrecisao.Text.Truncate(10);
                }

                rf.MarcaModelo = "Marca" + "";
                // The selected items are cast to Bindable. With the placeholder still selected,
                // Evento or Supervisor is 0.
                rf.Evento = ddlEvento.SelectedItem.Cast<Bindable>().Id;
                rf.Supervisor = ddlFiscais.SelectedItem.Cast<Bindable>().Id;

                #region VALIDA EVENTO
                if (rf.Evento == 0)
                {
                    this.PopUp("ERRO: Escolha um Evento para o movimento.", false, TipoToaster.Exclamation);
                    return;
                }

                // Event 36 needs a supervisor, event 19 needs a report number, and event 30 needs
                // a TRDP.
                if (rf.Evento == 36 && rf.Supervisor == 0)
                {
                    this.PopUp("ERRO: Para este Evento é necessário informar o Supervisor.", false, TipoToaster.Exclamation);
                    return;
                }

                // Empty, non-numeric or out-of-range text becomes 0. For example, a blank report
                // field with event 19 therefore fails the check below.
                try { rf.RelNro = Convert.ToInt32(txtRelNro.Text); }
                catch (FormatException) { rf.RelNro = 0; }
                catch (OverflowException) { rf.RelNro = 0; }

                if (rf.Evento == 19 && rf.RelNro == 0)
                {
                    this.PopUp("ERRO: Para este Evento é necessário informar o Relatório.", false, TipoToaster.Exclamation);
                    return;
                }

                // The protocol is parsed with the same fallback to 0 but is not required for any
                // event here.
                try { rf.Protocolo = Convert.ToInt32(txtProtocolo.Text); }
                catch (FormatException) { rf.Protocolo = 0; }
                catch (OverflowException) { rf.Protocolo = 0; }

                try { rf.Trdp = Convert.ToInt32(txtTrdp.Text); }
                catch (FormatException) { rf.Trdp = 0; }
                catch (OverflowException) { rf.Trdp = 0; }

                if (rf.Evento == 30 && rf.Trdp == 0)
                {
                    this.PopUp("ERRO: Para este Evento é necessário informar a TRDP.", false, TipoToaster.Exclamation);
                    return;
                }

                // The movement's own rules (coordinates, observation, event) run on the data
                // entered, and any failing rule stops the save.
                var lstErro = rf.ValidaDlgMov().ToList();

                if (lstErro.Count > 0)
                {
                    this.PopUp(lstErro, false);
                    return;
                }

                // The dates are set only after every check has passed, so a rejected form leaves
                // them at their defaults.
                rf.DataMovimento = System.DateTime.Now;
                rf.DataTransmicao = DateTime.MinValue;
                #endregion

                #region SAVE
                // DlgMovId == 0 inserts and anything else updates. Navigation to DlgMov happens
                // inside the transaction and only for an insert.
                db.RunInTransaction(() =>
                {
                    if (DlgMovId == 0)
                    {
                        db.Insert(rf);

                        if (rf.Evento != 31) //Acesso Restrito
                        {
                            // DlgMov receives the diligence id and the caller "listaRF".
                            var intent = new Intent(this, typeof(DlgMov));
                            intent.PutExtra("rf_id", txtDiligencia + "");
                            intent.PutExtra("caller", "listaRF");

                            this.AbreActivityParaDireita<DlgMov>(intent);
                        }
                    }
                    else
                    {
                        db.Update(rf);
                    }
                });
                #endregion
            }
        }

        /// <summary>
        /// Blank text starts the picker at today. Otherwise the text is split on '/' and rebuilt
        /// with a midnight time, and Convert.ToDateTime reads the parts in the current culture's
        /// order.
        /// </summary>
        public void SelecionaData32(EditText txt)
        {
            DateTime dt;

            if (txt.Text == "")
                dt = DateTime.Now;
            else
            {
                var d = txt.Text.Split('/');
                dt = Convert.ToDateTime(d[0] + "/" + d[1] + "/" + d[2] + " 12:00:00 AM");
            }

            int theme;

            theme = Resource.Style.AlertDialogTema;

            // The keyboard is hidden so it does not cover the date picker.
            this.EscondeTeclado();

            // DatePickerDialog months are zero-based, hence dt.Month - 1. The chosen date is
            // written back to txtDataPrazo as dd/MM/yyyy.
            new DatePickerDialog(this, theme, (s, e) =>
            {
                txtDataPrazo.Text = e.Date.ToString("dd/MM/yyyy");
            },
                dt.Year,
                dt.Month - 1,
                dt.Day).Show();
        }

        /// <summary>
        /// Provider enable/disable and status changes are ignored, so the button text changes only
        /// through OnLocationChanged.
        /// </summary>
        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {
        }

        /// <summary>
        /// Opens a transaction that shows the success popup when DlgMovId is non-null and obj is
        /// not 2.
        /// </summary>
        private void Save(int obj)
        {
            var Dlg = new DlgTabletMov();

            using (var db = new Database())
            {
                db.RunInTransaction(() =>
                {
                    if (DlgMovId != null && obj != 2)
                        this.PopUp(string.Format("Diligência alterada com sucesso", Dlg.Diligencia), false, TipoToaster.Information);
                });
            }
        }
    }
}
