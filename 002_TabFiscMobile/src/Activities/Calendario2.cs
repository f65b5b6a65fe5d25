/*
 * A dialog fragment that lets the user step a date up or down by day, month or year and then
 * writes it into one date field of a stored RfTablet record. OnCreateView inflates the layout,
 * BindControls finds the views and wires the click handlers, and Carrega puts the first date into
 * txtData. The text of txtData is the only shared state: every step button parses it with
 * Convert.ToDateTime, shifts it, writes it back and calls alteraData to refresh the day, month and
 * year display. Confirming loads the record, sets the chosen field, saves it, runs the caller's
 * callback and closes the dialog through the same path as cancelling.
 */
using System;
using Android.App;
using TELMETRO.Mobile.Core.Android.Extensions;
using TELMETRO.Mobile.Core.Extensions;
using Android.Views;
using Android.Views.Animations;
using Android.Text;
using Android.Widget;

using Android.OS;
using Android.Content;
using LegacyBar.Library.Bar;
using View = Android.Views.View;
using TabFisc.Mobile.Core.Domain;
using Android.Support.V4.App;
using TabFisc.Mobile.Core.Service;
using TabFisc.Mobile.Util;
using TabFisc.Mobile.Core.Infra;


namespace TabFisc.Mobile.Activities
{
    public class Calendario2 : Android.Support.V4.App.DialogFragment
    {
        private View _view;
        private readonly View _viewCaller;
        /// <summary>
        /// Starting date as text; an empty string means today, and it is also the fallback when
        /// txtData is found empty.
        /// </summary>
        private readonly string _data;
        /// <summary>
        /// Name of the property to set on confirm; only "DataFiscalizacao" and "DataDoAlvara"
        /// change the record.
        /// </summary>
        private readonly string _campo;
        /// <summary>
        /// Primary key of the RfTablet to update; zero skips the database step entirely.
        /// </summary>
        private readonly int _IdRF;
        /// <summary>
        /// Run on confirm after the save step, before the dialog closes.
        /// </summary>
        private readonly Action _acaoAoFinalizar;

        private LegacyBar.Library.Bar.LegacyBar LegacyBar;
        private Button btnDiaMais, btnMesMais, btnAnoMais, btnDiaMenos, btnMesMenos, btnAnoMenos, txtDia, txtMes, txtAno;

        private TextView txtData;
        private Button btnConfirmar, cmdCancelar;
        private TextView txtDataExt;
        private LinearLayout layoutMain;

        public Calendario2(string data, string campo, int IdRF, Action acaoAoFinalizar)
        {
            _data = data;
            _IdRF = IdRF;
            _campo = campo;
            _acaoAoFinalizar = acaoAoFinalizar;
        }

        /// <summary>
        /// Form used by the report pages: viewCaller is the page's view.
        /// </summary>
        public Calendario2(TabFisc.Mobile.Fragments.RfBase fragmentRFBase, View viewCaller, string data, string campo, int IdRF, Action acaoAoFinalizar)
            : this(data, campo, IdRF, acaoAoFinalizar)
        {
            _viewCaller = viewCaller;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The order matters: BindControls must find the views before Carrega and alteraData
            // write into txtData, txtDia, txtMes, txtAno and txtDataExt.
            _view = inflater.Inflate(Resource.Layout.Calendario2, container, true);
            BindControls(_view);
            BindObjects();

            Carrega();
            return _view;
        }

        public override void OnResume()
        {
            // Runs on every resume, so the slide-in animation and the wrap-content window size are
            // applied again each time the dialog comes back.
            _view.FindViewById<LinearLayout>(Resource.Id.calendarioLayout).Animation = AnimationUtils.LoadAnimation(Activity, Resource.Animation.SlideInTop);
            Dialog.Window.SetLayout(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            base.OnResume();
        }

        private void BindControls(View view)
        {
            LegacyBar = view.FindViewById<LegacyBar.Library.Bar.LegacyBar>(Resource.Id.legacyBar);
            cmdCancelar = view.FindViewById<Button>(Resource.Id.btnCancelar);
            layoutMain = view.FindViewById<LinearLayout>(Resource.Id.calendarioLayout);
            cmdCancelar.Click += (s, e) => { cmdCancelar_Click(); };

            btnDiaMais = view.FindViewById<Button>(Resource.Id.btnDiaMais);
            btnMesMais = view.FindViewById<Button>(Resource.Id.btnMesMais);
            btnAnoMais = view.FindViewById<Button>(Resource.Id.btnAnoMais);

            btnDiaMenos = view.FindViewById<Button>(Resource.Id.btnDiaMenos);
            btnMesMenos = view.FindViewById<Button>(Resource.Id.btnMesMenos);
            btnAnoMenos = view.FindViewById<Button>(Resource.Id.btnAnoMenos);

            txtDia = view.FindViewById<Button>(Resource.Id.txtDia);
            txtMes = view.FindViewById<Button>(Resource.Id.txtMes);
            txtAno = view.FindViewById<Button>(Resource.Id.txtAno);

            txtData = view.FindViewById<TextView>(Resource.Id.txtData);

            btnConfirmar = view.FindViewById<Button>(Resource.Id.btnConfirmar);
            cmdCancelar = view.FindViewById<Button>(Resource.Id.btnCancelar);

            txtDataExt = view.FindViewById<TextView>(Resource.Id.txtDataExt);

            // Parses txtData in the device culture, so the text written by Carrega or by the step
            // buttons must round-trip through Convert.ToDateTime.
            btnConfirmar.Click += (s, e) =>
            {
                
                RfTablet r = new RfTablet();

                using (var con = new Database())
                {

                    // With _IdRF zero no record is read or written, but the callback still runs
                    // and the dialog still closes.
                    if (_IdRF != 0)
                    {
                        r = con.Get<RfTablet>(_IdRF);
                        if (_campo == "DataFiscalizacao")
                        {
                            r.DataFiscalizacao = Convert.ToDateTime(txtData.Text);
                        }
                        if (_campo == "DataDoAlvara")
                        {
                            r.DataDoAlvara = Convert.ToDateTime(txtData.Text);
                        }
                        if (_campo == "DataFiscalizacao")
                        {
                            r.DataFiscalizacao = Convert.ToDateTime(txtData.Text);
                        }

                        // Update runs even when _campo matches neither name, saving the record
                        // unchanged.
                        con.Update(r);
                    }

                }

                _acaoAoFinalizar();
                cmdCancelar_Click();

            };


            // Each step handler works the same way: parse, shift, write the full
            // DateTime.ToString() text back, then refresh the parts. AddMonths and AddYears clamp
            // the day, so 31/01 plus one month gives 28/02 or 29/02, and 29/02/2024 plus one year
            // gives 28/02/2025.
            btnDiaMais.Click += (s, e) =>
            {
                DateTime dataCalendario = Convert.ToDateTime(txtData.Text);
                txtData.Text = dataCalendario.AddDays(1).ToString();
                alteraData();
            };

            btnMesMais.Click += (s, e) =>
            {
                DateTime dataCalendario = Convert.ToDateTime(txtData.Text);
                txtData.Text = dataCalendario.AddMonths(1).ToString();
                alteraData();
            };

            btnAnoMais.Click += (s, e) =>
            {
                DateTime dataCalendario = Convert.ToDateTime(txtData.Text);
                txtData.Text = dataCalendario.AddYears(1).ToString();
                alteraData();
            };

            btnDiaMenos.Click += (s, e) =>
            {
                DateTime dataCalendario = Convert.ToDateTime(txtData.Text);
                txtData.Text = dataCalendario.AddDays(-1).ToString();
                alteraData();
            };

            btnMesMenos.Click += (s, e) =>
            {
                DateTime dataCalendario = Convert.ToDateTime(txtData.Text);
                txtData.Text = dataCalendario.AddMonths(-1).ToString();
                alteraData();
            };

            btnAnoMenos.Click += (s, e) =>
            {
                DateTime dataCalendario = Convert.ToDateTime(txtData.Text);
                txtData.Text = dataCalendario.AddYears(-1).ToString();
                alteraData();
            };

        }

        private void BindObjects()
        {
            if (layoutMain == null)
                return;
        }

        public void Carrega()
        {
            // Today is written as a short date string in the current culture, which the later
            // Convert.ToDateTime calls parse back.
            if (_data == "")
                txtData.Text = DateTime.Now.ToShortDateString();
            else
                txtData.Text = _data;

            alteraData();
        }

        private void alteraData()
        {
            // Refills an empty field from _data before parsing.
            if (txtData.Text == "")
                txtData.Text = _data;

            DateTime dataCalendario = Convert.ToDateTime(txtData.Text);

            string dia = dataCalendario.Day.ToString();
            string mes = dataCalendario.Month.ToString();


            // Pads to two digits for display, e.g. day 5 becomes "05" while day 15 stays "15"; the
            // year is shown unpadded.
            if (dataCalendario.Day < 10)
                dia = "0" + dia;

            if (dataCalendario.Month < 10)
                mes = "0" + mes;

            txtDia.Text = dia;
            txtMes.Text = mes;
            txtAno.Text = dataCalendario.Year.ToString();

            // Long date form in the device culture, shown beside the numeric parts.
            txtDataExt.Text = dataCalendario.ToLongDateString();
        }

        /// <summary>
        /// Shared by the cancel button and the confirm handler: it starts the SlideOutTop animation
        /// on the view, and Dismiss runs only in the animation's completion callback.
        /// </summary>
        public void cmdCancelar_Click()
        {
            _view.Visibility = ViewStates.Gone;
            TELMETRO.Mobile.Core.Android.Extensions.UtilActivity.AnimaObjeto(
                this.Activity,
                _view,
                TabFisc.Mobile.Resource.Animation.SlideOutTop,
                                (o, e2) =>
                                {
                                    Dismiss();
                                });
            _view.Visibility = ViewStates.Invisible;


        }




    }
}
