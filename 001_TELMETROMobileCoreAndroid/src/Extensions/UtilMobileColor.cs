/*
 * Tints view backgrounds with a translucent copy of a color, optionally alternating by row
 * position.
 */
using Android.Graphics;
using Android.App;
using Android.Widget;
using Android.Content.Res;
using Android.Views;
using Color = Android.Graphics.Color;

namespace TELMETRO.Mobile.Core.Android.Extensions
{
    public static class UtilMobileColor
    {
        /// <summary>
        /// Even positions get a transparent background and odd ones the tint; percentualAlpha goes
        /// straight into Argb's 0–255 alpha, so 40 gives about 16% opacity.
        /// </summary>
        public static void DefineCorAlternada(this View view, int position, Color corAlternada, int percentualAlpha = 40)
        {
            var colors = new[] { Color.Transparent, Color.Argb(percentualAlpha, corAlternada.R, corAlternada.G, corAlternada.B) };

            view.SetBackgroundColor(colors[position % 2]);
        }

        public static void DefineCorComAlpha(this View view, Color cor, int percentualAlpha = 40)
        {
            var corAlpha = Color.Argb(percentualAlpha, cor.R, cor.G, cor.B);

            view.SetBackgroundColor(corAlpha);
        }
    }
}
