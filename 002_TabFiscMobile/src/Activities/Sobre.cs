/*
 * Portrait Android screen that shows information about the app. On creation it loads the layout,
 * binds the bar and text view, then fills the text. If the database was never created, it shows a
 * reinstall message. Otherwise it shows the package version name, the database version and the
 * last sync date through a formatted string resource.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Text;
using TabFisc.Mobile.Util;
using TabFisc.Mobile.Core.Infra;

namespace TabFisc.Mobile.Activities
{
    [Activity(Theme = "@style/Theme.PadraoOBTELIO", ScreenOrientation = ScreenOrientation.Portrait)]
    public partial class Sobre : OBTELIOBarActivity
    {
        private TextView txtSobre;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Sobre);

            BindControls();
            // Must run after BindControls, because it sets the title on the LegacyBar assigned
            // there.
            BindObjects();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
        }

        private void BindControls()
        {
            LegacyBar = FindViewById<LegacyBar.Library.Bar.LegacyBar>(Resource.Id.legacyBar);
            txtSobre = FindViewById<TextView>(Resource.Id.txtSobre);
        }

        private void BindObjects()
        {
            LegacyBar.Title = "Sobre";

            TextView txtSobre = FindViewById<TextView>(Resource.Id.txtSobre);

            // The early return skips the version lookups, which read from the database.
            if (!Database.DbCriado())
            {
                txtSobre.Text = "Banco de Dados não foi criado. Reinstale a aplicação";
                return;
            }

            PackageInfo pi = PackageManager.GetPackageInfo(PackageName, PackageInfoFlags.Configurations);
            // The three values fill format arguments 0, 1 and 2 of the resource string, in that
            // order.
            var options = string.Format(GetString(Resource.String.SobreDetalhe), pi.VersionName, Database.Versao(), Database.DataUltimaSincronizacao());

            // FromHtml turns markup in the formatted resource into styled text.
            txtSobre.TextFormatted = Html.FromHtml(options);
        }

        private void mnuFechar()
        {
        }
    }
}
