/*
 * Two list adapters over Riv records, both reading the caller's list by reference and using the
 * position as the item id. ListaRIVsAdapter fills a row with the record's number, ART, wallet,
 * plate and inspection date, with position-based alternating shading. ListaPlacasAdapter fills a
 * smaller row with only the plate and applies no shading. Each reuses the recycled row view when
 * one is passed in.
 */
using System.Collections.Generic;
using Android.Widget;
using Android.App;
using Android.Views;
using Android.Content;
using TabFisc.Mobile.Core.Domain;
using Android.Graphics;
using TabFisc.Mobile.Core.Infra;
using TELMETRO.Mobile.Core.Android;
using Android.Graphics.Drawables;
using TELMETRO.Mobile.Core.Extensions;
using TELMETRO.Mobile.Core.Android.Extensions;

namespace TabFisc.Mobile.Adapters
{
    public class ListaRIVsAdapter : BaseAdapter<Riv>
    {
        /// <summary>
        /// Shared with the caller; Count and the indexer read it live.
        /// </summary>
        List<Riv> items;
        Activity context;
        public ListaRIVsAdapter(Activity context, List<Riv> items)
        {
            this.context = context;
            this.items = items;
        }

        #region implemented abstract members of BaseAdapter

        /// <summary>
        /// Position doubles as the id, so ids shift when the list changes.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        public override Riv this[int position]
        {
            get { return items[position]; }
        }
        public override int Count
        {
            get { return items.Count; }
        }

        public override Android.Views.View GetView(int position, Android.Views.View convertView, ViewGroup parent)
        {
            var item = items[position];
            // All five text fields are rewritten on every call so a recycled row shows no stale
            // values.
            var view = convertView; // re-use an existing view, if one is available
            if (view == null) // otherwise create a new one
                view = context.LayoutInflater.Inflate(Resource.Layout.riv_list, null);

            // Reapplied on every call because shading follows the position, not the view.
            UtilMobileColor.DefineCorAlternada(view, position, Color.LightGray, 40);

            view.FindViewById<TextView>(Resource.Id.tvRIVTalonario).Text = item.riv_numero.ToString();
            view.FindViewById<TextView>(Resource.Id.tvRivArt).Text = item.riv_art.ToString();
            view.FindViewById<TextView>(Resource.Id.tvRivCarteira).Text = item.riv_carteira.ToString();
            view.FindViewById<TextView>(Resource.Id.tvRIVPlaca).Text = item.riv_placa.ToString();
            // The "d" format gives the short date pattern of the current culture, so the display
            // varies with device locale.
            view.FindViewById<TextView>(Resource.Id.tvRIVDate).Text = item.riv_dataVistoria.ToString("d");

            return view;
        }

        #endregion
    }

    /// <summary>
    /// Same list type as ListaRIVsAdapter, but renders only the plate.
    /// </summary>
    public class ListaPlacasAdapter : BaseAdapter<Riv>
    {
        List<Riv> items;
        Activity context;
        public ListaPlacasAdapter(Activity context, List<Riv> items)
        {
            this.context = context;
            this.items = items;
        }

        #region implemented abstract members of BaseAdapter

        public override long GetItemId(int position)
        {
            return position;
        }
        public override Riv this[int position]
        {
            get { return items[position]; }
        }
        public override int Count
        {
            get { return items.Count; }
        }

        public override Android.Views.View GetView(int position, Android.Views.View convertView, ViewGroup parent)
        {
            var item = items[position];
            var view = convertView; // re-use an existing view, if one is available
            // No alternating shading is applied here, unlike ListaRIVsAdapter.
            if (view == null) // otherwise create a new one
                view = context.LayoutInflater.Inflate(Resource.Layout.riv_placas_list, null);

            // The only field set, so a recycled row is fully refreshed by this one line.
            view.FindViewById<TextView>(Resource.Id.tvRIVPlaca).Text = item.riv_placa.ToString();
            
            return view;
        }

        #endregion
    }
}
