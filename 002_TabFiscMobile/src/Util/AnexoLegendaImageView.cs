using Android.Content;
using Android.Util;
using Android.Widget;

namespace TabFisc.Mobile.Util
{
    /// <summary>
    /// ImageView da miniatura de um anexo (linha AnexosRFRow).
    /// </summary>
    public class AnexoLegendaImageView : ImageView
    {
        public AnexoLegendaImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
