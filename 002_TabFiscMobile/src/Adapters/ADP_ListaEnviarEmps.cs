using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using TELMETRO.Mobile.Core.Android.Extensions;
using Java.Lang;
using SQLite;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;

namespace TabFisc.Mobile.Adapters
{
    /// <summary>
    /// Adapter over infraction activities for the record RfId; a tick is kept on each item's
    /// Marcado flag and read back by ItensMarcados.
    /// </summary>
    public class ListaEnviarEmpsAdapter : BaseAdapter<InfracaoAtividade>
    {
        List<InfracaoAtividade> items;

        Android.Support.V4.App.FragmentActivity context;

        readonly int RfId;

        public ListaEnviarEmpsAdapter(Android.Support.V4.App.FragmentActivity context, List<InfracaoAtividade> items, int RfId)
        {
            this.context = context;
            this.items = items;
            this.RfId = RfId;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override InfracaoAtividade this[int position]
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

        public IList<InfracaoAtividade> ItensMarcados()
        {
            // Returns the ticked items ordered by activity id.
            return items.Where(x => x.Marcado).OrderBy(x => x.IdAtividade).ToList();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];

            View view = convertView;
            // A new row is inflated on every call, so the Click handler added below is attached to
            // a fresh checkbox each time and handlers do not pile up on a reused view.
            view = ((Android.App.Activity)context).LayoutInflater.Inflate(Resource.Layout.Tela_Grid_One_Row_Checkbox, null);

            UtilMobileColor.DefineCorAlternada(view, position, Color.LightGray, 40);

            view.FindViewById<TextView>(Resource.Id.chxCampo1).Text = item.IdAtividade.ToString() + " - " + item.IdTipoInfracao.ToString();
            using (var db = new Database())
            {
                var query = "SELECT Descricao FROM Atividade WHERE Id=?";
                // The description is looked up by activity id for each row bind; a missing
                // activity gives null and an empty field.
                var Descricao = db.ExecuteScalar<string>(query, item.IdAtividade);

                view.FindViewById<TextView>(Resource.Id.chxCampo3).Text = Descricao;
            }

            view.FindViewById<TextView>(Resource.Id.chxCampo2).Text = "---";

            var chkRf = view.FindViewById<CheckBox>(Resource.Id.chxCampoChecked);
            using (var db = new Database())
            {
                // A stored link for this record, activity and infraction type sets Marcado to
                // true. It never sets it to false, so a stored link re-ticks the box on every
                // redraw even after the user unticks it.
                var ret = db.Table<RfInfracaoAtividade>()
                    .Where(x => x.IdRf == RfId && 
                                x.IdAtv == item.IdAtividade &&
                                x.IdInf == item.IdTipoInfracao)
                    .ToList();

                foreach (var i in ret) item.Marcado = true;
            }

            chkRf.Checked = item.Marcado;
            chkRf.Click += delegate
            {
                // Single throws if two items share an activity id or none has it, so activity ids
                // must be unique in the list.
                items.Single(x => x.IdAtividade == item.IdAtividade).Marcado = chkRf.Checked;
                ClicaLinha(view, chkRf.Checked, position);
            };

            return view;
        }

        protected void ClicaLinha(View view, bool marcado, int position)
        {
            var color = Color.Wheat;
            if (marcado)
            {
                // A ticked row gets a wheat colour at alpha 100 of 255; unticking restores the
                // alternate shading for its position.
                view.SetBackgroundColor(Color.Argb(100, color.R, color.G, color.B));
            }
            else
            {
                UtilMobileColor.DefineCorAlternada(view, position, Color.LightGray, 40);
            }
        }
    }
}
