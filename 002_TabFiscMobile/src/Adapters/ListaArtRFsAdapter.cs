using Android.Widget;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using TELMETRO.Mobile.Core.Android.Extensions;
using TabFisc.Mobile.Core.Infra;
using TabFisc.Mobile.Core.Domain;
using TELMETRO.Mobile.Core.Extensions;

namespace TabFisc.Mobile.Adapters
{
	/// <summary>
	/// Adapter listing reports by process number and owner.
	/// </summary>
	public class ListaArtRFsAdapter : BaseAdapter<RfTablet>
	{
		List<RfTablet> items;
		Activity context;

		/// <summary>
		/// Construtor do adapter
		/// </summary>
		/// <param name="context"></param>
		/// <param name="items"></param>
		public ListaArtRFsAdapter (Activity context, List<RfTablet> items)
		{
			this.context = context;
			this.items = items;
		}

		/// <summary>
		/// Método que recupera a identificação do item
		/// </summary>
		public override long GetItemId (int position)
		{
			return position;
		}

		/// <summary>
		/// Recupera o item da lista neste adapter
		/// </summary>
		public override RfTablet this [int position]
		{
			get 
			{
				return this.items [position];
			}
		}

		/// <summary>
		/// Totalizador de itens neste adapter
		/// </summary>
		public override int Count
		{
			get 
			{
				return this.items.Count;
			}
		}

		/// <summary>
		/// Método que recupera a View a ser utilizada
		/// </summary>
		public override Android.Views.View GetView (int position, Android.Views.View convertView, Android.Views.ViewGroup parent) 
		{
			var item = this.items [position];
			var view = convertView;

			if (view == null)
				view = this.context.LayoutInflater.Inflate (Resource.Layout.ListaArtRFRow, null);

			view.FindViewById<TextView> (Resource.Id.txtRF).Text = item.NumeroProcesso;
			// The status field shows the owner's name.
			view.FindViewById<TextView> (Resource.Id.txtStatus).Text = item.Proprietario;

			return view;
		}
	}
}
