/*
 * Lists DlgRfTablet records, tinting each row by its execution and transmission state and showing
 * the diligence with its origin address on two lines.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using TELMETRO.Mobile.Core.Android.Extensions;
using TabFisc.Mobile.Core.Domain;

namespace TabFisc.Mobile.Adapters
{
    public class ListaDLGsAdapter : BaseAdapter<DlgRfTablet>
    {
        List<DlgRfTablet> items;

        Activity context;

        public ListaDLGsAdapter(Activity context, List<DlgRfTablet> items)
        {
            this.context = context;
            this.items = items;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override DlgRfTablet this[int position]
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
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.Tela_Grid_One_Row, null);
            }

            // There are three states, all at alpha 40: FunExe above 0 with a transmission date is
            // gray, FunExe above 0 without one is red, and FunExe 0 or below is lime green. The
            // tint is set on every bind, so recycled rows take the new record's colour.
            if (item.FunExe > 0)
            {
                // DateTime.MinValue, the default value, is read as no transmission date.
                if (item.DataTransmicao > System.DateTime.MinValue)
                    view.DefineCorComAlpha(Color.Gray, 40);
                else
                    view.DefineCorComAlpha(Color.Red, 40);
            }
            else
                view.DefineCorComAlpha(Color.LimeGreen, 40);

            // For example, diligence "D1" with origin name "N" shows as "D1 (N)".
            view.FindViewById<TextView>(Resource.Id.chxCampo1).Text = item.Diligencia + " (" + item.NomeOrigem + ")";

            // Each part is added with its separator only when it is not the empty string. For
            // example, street "Rua A", number "10", an empty complement, district "Centro" and
            // city "C" give "Rua A, 10 - Centro / C".
            var origem = item.LogradouroOrigem;
            if (item.NumeroOrigem != "")
                origem = origem + ", " + item.NumeroOrigem;

            if (item.ComplementoOrigem != "")
                origem = origem + " " + item.ComplementoOrigem;

            if (item.BairroOrigem != "")
                origem = origem + " - " + item.BairroOrigem;

            if (item.CidadeOrigem != "")
                origem = origem + " / " + item.CidadeOrigem;

            // When a transmission date is set, it is appended after " em " using the default
            // DateTime format.
            if (item.DataTransmicao > System.DateTime.MinValue)
                origem = origem + " em " + item.DataTransmicao.ToString();

            view.FindViewById<TextView>(Resource.Id.chxCampo2).Text = origem;

            return view;
        }
    }
}
