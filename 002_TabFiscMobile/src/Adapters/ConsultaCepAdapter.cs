/*
 * Shows postal-code lookup results as four-column rows of id, street name, city and district,
 * reusing recycled rows.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using TabFisc.Mobile.Core.Domain;

namespace TabFisc.Mobile.Adapters
{
    public class ConsultaCepAdapter : BaseAdapter<Cep>
    {
        List<Cep> items;
        Activity context;

        public ConsultaCepAdapter(Activity context, List<Cep> items)
        {
            this.context = context;
            this.items = items;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override Cep this[int position]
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
            // Inflates only when no recycled view is offered; a recycled one is refilled below.
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.Tela_GridComItensConsulta, null);
            }

            // The alternating colour is applied on every bind, so a recycled row takes the shade
            // of its new position.
            TELMETRO.Mobile.Core.Android.Extensions.UtilMobileColor.DefineCorAlternada(view, position, Android.Graphics.Color.LightGray, 40);

            // All four labels are rewritten, so nothing from a recycled row's previous record
            // remains.
            view.FindViewById<TextView>(Resource.Id.chxCampo1).Text = item.Id.ToString();
            view.FindViewById<TextView>(Resource.Id.chxCampo2).Text = item.NomeLogradouro;
            view.FindViewById<TextView>(Resource.Id.chxCampo3).Text = item.Cidade;
            view.FindViewById<TextView>(Resource.Id.chxCampo4).Text = item.Bairro;
            return view;
        }
    }
}
