/*
 * Lists DlgTabletMov records to send as checkbox rows, showing each diligence with its attachment
 * count and a coloured status field that also decides whether the checkbox is shown.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using TELMETRO.Mobile.Core.Android.Extensions;
using Java.Lang;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;

namespace TabFisc.Mobile.Adapters
{
    public class ListaEnviarDLGsAdapter : BaseAdapter<DlgTabletMov>
    {
        List<DlgTabletMov> items;

        Activity context;

        public ListaEnviarDLGsAdapter(Activity context, List<DlgTabletMov> items)
        {
            this.context = context;
            this.items = items;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override DlgTabletMov this[int position]
        {
            get
            {
                return items[position];
            }
        }

        public override int Count
        {
            get
            {
                return items.Count;
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];
            View view = convertView;
            // A fresh row is inflated on every call, so the visibility and colours set below
            // always start from the layout defaults.
            view = context.LayoutInflater.Inflate(Resource.Layout.Tela_Grid_One_Row_Checkbox, null);

            view.FindViewById<TextView>(Resource.Id.chxCampo1).Text = item.Diligencia;

            int iAnexos = 0;

            using (var db = new Database())
            {
                // Counts attachments whose IdRF equals the movement's DlgMovId and whose Origem is
                // "R". AsEnumerable makes this filter run in memory over every AnexoTablet row.
                // Three matches show as "F: 3".
                iAnexos = db.Table<AnexoTablet>().AsEnumerable().Count(x => x.IdRF == item.DlgMovId && x.Origem == "R");

                string texto = string.Format("F: {0}", iAnexos);

                view.FindViewById<TextView>(Resource.Id.chxCampo3).Text = texto;
            }

            int iCordenada = 0;
            // Either condition, both coordinates null or Evento equal to 0, hides the checkbox
            // below.
            if (item.longitude == null && item.latitude == null) iCordenada = 1;
            if (item.Evento == 0) iCordenada = 1;

            // Invisible keeps the checkbox's space in the layout. chxCampo2's background becomes
            // red in this case, or lime green when the row keeps its checkbox.
            if (iCordenada == 1)
            {
                view.FindViewById<CheckBox>(Resource.Id.chxCampoChecked).Visibility = ViewStates.Invisible;
                view.FindViewById<TextView>(Resource.Id.chxCampo2).SetBackgroundColor(Color.Red);
            }
            else
                view.FindViewById<TextView>(Resource.Id.chxCampo2).SetBackgroundColor(Color.LimeGreen);

            return view;
        }
    }
}
