/*
 * Enums for the RF form. enMenuItemId numbers the menu actions from 0 to 4. enTabs lists eight
 * tabs in page order, with their captions taken from EnumDescription. enTabsDlg and enMenuItemDlg
 * give the same kind of numbering for the dialog form.
 */
using System;
using Android.App;
using TELMETRO.Mobile.Core.Android.Extensions;
using TELMETRO.Mobile.Core.Extensions;
using Android.Views;

using Android.Widget;

using System.Linq;
using Android.OS;
using Android.Content;
using LegacyBar.Library.Bar;
using View = Android.Views.View;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Service;
using TabFisc.Mobile.Util;
using Environment = Android.OS.Environment;
using Uri = Android.Net.Uri;
using Bitmap = Android.Graphics.Bitmap;
using BitmapFactory = Android.Graphics.BitmapFactory;
using Android.Graphics;
using Java.IO;
using TELMETRO.Mobile.Core.Android;
using TabFisc.Mobile.Core.Infra;

namespace TabFisc.Mobile.Activities
{
    internal enum enMenuItemId
    {
        SalvarRF = 0,
        ValidarRF = 1,
        TirarFoto = 2,
        TirarFoto2 = 3,
        RetornaAnexos=4
    }

    /// <summary>Enumerable de tabs que serão exibidas no formulário de RF </summary>
    internal enum enTabs
    {
        [EnumDescription("Relatório (Pg. 1/8)")]
        RFObraProp,

        [EnumDescription("Obra (Pg. 2/8)")]
        Obra,

        [EnumDescription("Edificações e Atuação (Pg. 3/8)")]
        FaseAtual,

        [EnumDescription("Empreendimentos (Pg. 4/8)")]
        Empreend,

        [EnumDescription("Infringências (Pg. 5/8)")]
        Servicos,

        [EnumDescription("ARTs (Pg. 6/8)")]
        Art,

        [EnumDescription("Fotos/Anexos (Pg. 7/8)")]
        FotosAnexos,

        [EnumDescription("Localização/ (Pg. 8/8)")]
        Localizacao
    }

    /// <summary>Enumerable de tabs que serão exibidas no formulário de RF </summary>
    internal enum enTabsDlg
    {
        [EnumDescription("Diligência")]
        DlgSolicitacao,

        /// <summary>
        /// DlgSolicitacao is 0 by default and RFObraProp is set to 0 too, so the two members have
        /// the same value and compare equal.
        /// </summary>
        [EnumDescription("Diligência (Pg. 1/6)")]
        RFObraProp = 0,

        
    }
    internal enum enMenuItemDlg { 
              SalvarRF=0,
              ValidarRF=1,
              TirarFoto=2,
              TirarFoto2=3,
              RetornaAnexos=4
    }

  
}
