/*
 * Two enums for the diligence dialog. enTabsDlgMain lists its tabs, with display text from
 * EnumDescription. enMenuItemDlgMain numbers its menu actions from 0 to 4.
 */
using Android.App;
using TELMETRO.Mobile.Core.Android.Extensions;
using TELMETRO.Mobile.Core.Extensions;
using Android.Views;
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
    internal enum enTabsDlgMain
    {
        [EnumDescription("Diligência - Fotos ")]
        RFObraProp = 0,

        [EnumDescription("Fotos/Anexos (Pg. 5/6)")]
        FotosAnexos = 4
    }

    internal enum enMenuItemDlgMain
    {
        SalvarRF = 0,
        ValidarRF = 1,
        TirarFoto = 2,
        TirarFoto2 = 3,
        RetornaAnexos = 4
    }


}
