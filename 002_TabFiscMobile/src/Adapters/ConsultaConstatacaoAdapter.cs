/*
 * Shows Constatacao records as two-column rows of id and description, reusing recycled rows when
 * Android offers them.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using TabFisc.Mobile.Core.Domain;

namespace TabFisc.Mobile.Adapters
{
    public class ConsultaConstatacaoAdapter : BaseAdapter<Constatacao>
    {
        List<Constatacao> items;
        Activity context;

        public ConsultaConstatacaoAdapter(Activity context, List<Constatacao> items)
        {
            this.context = context;
            this.items = items;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override Constatacao this[int position]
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
            // A row is inflated only when Android offers none to reuse. No background colour is
            // set here, so rows keep the layout's own.
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.Tela_Grid_One_Row, null);
            }

            // Both labels are overwritten on every bind, which is all a recycled row needs, since
            // nothing else on it changes.
            view.FindViewById<TextView>(Resource.Id.chxCampo1).Text = item.Id.ToString();
            view.FindViewById<TextView>(Resource.Id.chxCampo2).Text = item.Descricao;
            return view;
        }
    }
}
