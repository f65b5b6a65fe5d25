using System;
using LegacyBar.Library.BarBase;

namespace TabFisc.Mobile.Util
{
    /// <summary>
    /// Base das telas com LegacyBar: lê os extras "rf_id" e "caller" da intent e oferece a ação de
    /// voltar com o ícone padrão.
    /// </summary>
    public class OBTELIOBarActivity : LegacyBarActivity
    {
        /// <summary>
        /// Extra int "rf_id"; 0 quando ausente.
        /// </summary>
        public int RfID { get { return Intent.GetIntExtra("rf_id", 0); } }

        /// <summary>
        /// Extra string "caller": a tela que abriu esta; null quando ausente.
        /// </summary>
        public string Caller { get { return Intent.GetStringExtra("caller"); } }

        /// <summary>
        /// Ação de voltar com o ícone padrão da barra.
        /// </summary>
        public void AddHomeAction(Action action)
        {
            AddHomeAction(action, Resource.Drawable.voltar, true);
        }
    }
}
