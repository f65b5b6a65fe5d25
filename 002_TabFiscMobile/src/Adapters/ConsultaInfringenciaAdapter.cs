/*
 * Shows TipoDeServico records as id and description rows using the shared one-row layout, reusing
 * recycled rows when Android offers them.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Java.Lang;
using TabFisc.Mobile.Core.Domain;

namespace TabFisc.Mobile.Adapters
{
    public class ConsultaInfringenciaAdapter : BaseAdapter<TipoDeServico>
    {
        List<TipoDeServico> items;
        Activity context;

        public ConsultaInfringenciaAdapter(Activity context, List<TipoDeServico> items)
        {
            this.context = context;
            this.items = items;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override TipoDeServico this[int position]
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
            // Inflation happens only when Android hands over no recycled view.
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.Tela_Grid_One_Row, null);
            }

            // Id and description are rewritten on each bind, so a recycled row shows only the new
            // record. No colour is applied.
            view.FindViewById<TextView>(Resource.Id.chxCampo1).Text = item.Id.ToString();
            view.FindViewById<TextView>(Resource.Id.chxCampo2).Text = item.Descricao;
            return view;
        }
    }
}
