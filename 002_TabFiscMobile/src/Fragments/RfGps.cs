/*
 * Shows the GPS point stored for one RF record and opens that point in a web map page; nothing on
 * this page is edited. OnCreateView inflates the layout, binds the four controls (which also wires
 * the image tap), then CarregaRF copies Latitute, Longitude and AccuracyGPS from the RfTablet row
 * with id RfId into the text views. Tapping the image reloads the row, shows a popup if either
 * coordinate is empty, and otherwise starts WebViewer with a map URL, a title and a return extra.
 * Save and Save3 are empty, so leaving the page writes nothing.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using TELMETRO.Mobile.Core.Android.Extensions;
using TabFisc.Mobile.Activities;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;

namespace TabFisc.Mobile.Fragments
{
    /// <summary>
    /// Page 8 of the RF: the point captured on page 1 (Latitute, Longitude, AccuracyGPS) and, on
    /// request, that point on the web map. Nothing is edited here.
    /// </summary>
    public class RfGps : RfBase
    {
        public const int TAB_NUMBER = 7;

        private View view;
        private TextView txtLatitude;
        private TextView txtLongitude;
        private TextView txtPrecisaoGPS;
        private ImageView imgGps;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.RFGps, container, false);
            // BindControls must run before CarregaRF, because CarregaRF writes to the text views
            // that BindControls assigns.
            BindControls(view);
            BindObjects(view);

            CarregaRF();

            return view;
        }

        protected override void BindControls(View view)
        {
            txtLatitude = view.FindViewById<TextView>(Resource.Id.txtLatitude);
            txtLongitude = view.FindViewById<TextView>(Resource.Id.txtLongitude);
            txtPrecisaoGPS = view.FindViewById<TextView>(Resource.Id.txtPrecisaoGPS);
            imgGps = view.FindViewById<ImageView>(Resource.Id.imgGps);

            // The handler is attached each time a view is created, so it acts on that view's
            // fields.
            imgGps.Click += (s, e) => AbreMapa();
        }

        protected override void BindObjects(View view)
        {
        }

        /// <summary>
        /// WebViewer finishes back to the RF when "webviewer_retorno" is "RfGps".
        /// </summary>
        private void AbreMapa()
        {
            // The point may have been captured on page 1 after this page was built.
            CarregaRF();
            // CarregaRF turns a null column into "", so an empty text here means that coordinate
            // is not stored in the row.
            if (txtLatitude.Text == "" || txtLongitude.Text == "")
            {
                Activity.PopUp("Ponto GPS não capturado");
                return;
            }

            var intent = new Intent(Activity, typeof(WebViewer));
            // The coordinates go into the query string exactly as stored, for example lat=-30.03
            // and lon=-51.22 give "...?lat=-30.03&lon=-51.22".
            intent.PutExtra("webviewer_url", "http://mapas.example/fiscalizacao/maps.php?lat=" + txtLatitude.Text + "&lon=" + txtLongitude.Text);
            intent.PutExtra("webviewer_titulo", "Localização do RF");
            intent.PutExtra("webviewer_retorno", "RfGps");
            Activity.AbreActivityParaEsquerda<WebViewer>(intent);
        }

        public override void CarregaRF()
        {
            // Without an RF id the method returns before touching the views, so they keep whatever
            // text they already show.
            if (!RfId.HasValue)
                return;

            using (var db = new Database())
            {
                var rf = db.Get<RfTablet>(RfId.Value);
                txtLatitude.Text = rf.Latitute ?? "";
                txtLongitude.Text = rf.Longitude ?? "";
                txtPrecisaoGPS.Text = rf.AccuracyGPS ?? "";
            }
        }

        public override void Save()
        {
        }

        public override void Save3()
        {
        }
    }
}
