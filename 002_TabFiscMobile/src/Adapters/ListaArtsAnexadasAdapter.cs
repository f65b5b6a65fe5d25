/*
 * Shows a list of IrregularidadeTablet rows, one row per item with its ART number and the
 * professional's code and name. The adapter holds the caller's list itself rather than a copy, so
 * Count, the indexer and GetView all read that same list.
 */
using Android.Widget;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Views;
using TELMETRO.Mobile.Core.Android.Extensions;
using TabFisc.Mobile.Core.Domain;

namespace TabFisc.Mobile.Adapters
{
	/// <summary>
	/// List of the ARTs (or infringements) attached to a report: ART number and professional.
	/// </summary>
	public class ListaArtsAnexadasAdapter : BaseAdapter<IrregularidadeTablet>
	{
		List<IrregularidadeTablet> items;
		Activity context;

		public ListaArtsAnexadasAdapter (Activity context, List<IrregularidadeTablet> items)
		{
			this.context = context;
			this.items = items;
		}

		public override long GetItemId (int position)
		{
			// The position doubles as the row id, so ids are stable only while the list order is.
			return position;
		}

		public override IrregularidadeTablet this [int position]
		{
			get 
			{
				return this.items [position];
			}
		}

		public override int Count
		{
			get 
			{
				return this.items.Count;
			}
		}

		public override View GetView (int position, View convertView, ViewGroup parent) 
		{
			var item = this.items [position];

			var view = convertView;
			// A recycled row is reused as is; a new one is inflated without a parent.
			if (view == null)
				view = this.context.LayoutInflater.Inflate (Resource.Layout.ViewListaArtsAnexadasAdapter, null);

			// This runs for recycled rows too, because a reused view still carries the colour set
			// for its former position.
			view.DefineCorAlternada (position, Color.LightGray, 40);

			// The ART number is kept in Sequencia (also in TipoInfracao and TipoDeServicoART).
			view.FindViewById<TextView> (Resource.Id.txtART).Text = item.Sequencia.ToString ();
			view.FindViewById<TextView> (Resource.Id.txtProfissional).Text = item.Profissional + " - " + item.NomeProfissional;

			return view;
		}
	}
}
