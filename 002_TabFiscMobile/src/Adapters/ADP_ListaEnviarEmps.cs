/*
 * Shows infraction–activity pairs as checkbox rows for one RF id and collects the ones the user
 * ticks. Each GetView inflates a fresh row and fills its labels, using a database lookup for the
 * description. On an item's first draw, any stored RfInfracaoAtividade link is copied into the
 * item's Marcado flag. The checkbox click writes Marcado back and retints the row, and
 * ItensMarcados returns the ticked items ordered by activity id.
 */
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
    public class ListaEnviarEmpsAdapter : BaseAdapter<InfracaoAtividade>
    {
        List<InfracaoAtividade> items;

        Android.Support.V4.App.FragmentActivity context;

        /// <summary>
        /// The record id matched against IdRf when stored links are read.
        /// </summary>
        readonly int RfId;

        // Items whose stored link has been read; after that the user's tick or untick stands.
        readonly HashSet<InfracaoAtividade> lidos = new HashSet<InfracaoAtividade>();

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
            // Reads Marcado from the items, so it reflects user clicks and the stored links of
            // items already drawn. Items never drawn have not had their stored link read yet.
            // Results are ordered by IdAtividade.
            return items.Where(x => x.Marcado).OrderBy(x => x.IdAtividade).ToList();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];

            View view = convertView;
            // A new row is inflated on every call, so the Click handler added below is attached to
            // this view only.
            view = context.LayoutInflater.Inflate(Resource.Layout.Tela_Grid_One_Row_Checkbox, null);

            UtilMobileColor.DefineCorAlternada(view, position, Color.LightGray, 40);

            // For example, activity 5 with infraction type 2 shows "5 - 2".
            view.FindViewById<TextView>(Resource.Id.chxCampo1).Text = item.IdAtividade.ToString() + " - " + item.IdTipoInfracao.ToString();
            // Looks up the activity's description by id on every draw, opening and disposing a
            // connection each time.
            using (var db = new Database())
            {
                var query = "SELECT Descricao FROM Atividade WHERE Id=?";
                var Descricao = db.ExecuteScalar<string>(query, item.IdAtividade);

                view.FindViewById<TextView>(Resource.Id.chxCampo3).Text = Descricao;
            }

            view.FindViewById<TextView>(Resource.Id.chxCampo2).Text = "---";

            var chkRf = view.FindViewById<CheckBox>(Resource.Id.chxCampoChecked);
            // A stored link for this record, activity and infraction type sets Marcado to true
            // when the item is first drawn only, so a redraw does not re-tick a box the user
            // unticked.
            if (lidos.Add(item))
            {
                using (var db = new Database())
                {
                    var ret = db.Table<RfInfracaoAtividade>()
                        .Where(x => x.IdRf == RfId && 
                                    x.IdAtv == item.IdAtividade &&
                                    x.IdInf == item.IdTipoInfracao)
                        .ToList();

                    // Any matching row sets Marcado. With no match it is left as it was and never
                    // cleared.
                    foreach (var i in ret) item.Marcado = true;
                }
            }

            chkRf.Checked = item.Marcado;
            // The closure captures this row's item, view and position.
            chkRf.Click += delegate
            {
                // The row's own item takes the tick, even when another item shares its activity id.
                item.Marcado = chkRf.Checked;
                ClicaLinha(view, chkRf.Checked, position);
            };

            return view;
        }

        /// <summary>
        /// Ticked rows get a wheat tint at alpha 100 of 255; unticked ones return to the
        /// alternating colour for their position. The first draw uses the alternating colour even
        /// for marked items, and only a click applies the wheat tint.
        /// </summary>
        protected void ClicaLinha(View view, bool marcado, int position)
        {
            var color = Color.Wheat;
            if (marcado)
            {
                view.SetBackgroundColor(Color.Argb(100, color.R, color.G, color.B));
            }
            else
            {
                UtilMobileColor.DefineCorAlternada(view, position, Color.LightGray, 40);
            }
        }
    }
}
