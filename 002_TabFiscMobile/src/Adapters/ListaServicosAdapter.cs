using Android.Widget;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using TELMETRO.Mobile.Core.Android.Extensions;
using TabFisc.Mobile.Core.DTO;

namespace TabFisc.Mobile.Adapters
{
	/// <summary>
	/// Adapter for the services of a report, one row per service.
	/// </summary>
	public class ListaServicosAdapter : BaseAdapter<ServicosDTO>
	{
		List<ServicosDTO> items;
		Activity context;

		/// <summary>
		/// Construtor do adapter
		/// </summary>
		/// <param name="context"></param>
		/// <param name="items"></param>
		public ListaServicosAdapter (Activity context, List<ServicosDTO> items)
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
		public override ServicosDTO this [int position]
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
			if (view == null) {
				view = this.context.LayoutInflater.Inflate (Resource.Layout.ListaServicosRow, null);
			}

			view.DefineCorAlternada (position, Color.LightGray, 40);

			// The sequence is padded to two digits, so 7 shows as "07 " and 123 stays "123 ".
			view.FindViewById<TextView> (Resource.Id.txtNumeroSequencia).Text = item.Sequencia.ToString ("00") + " ";
			view.FindViewById<TextView> (Resource.Id.txtNatureza).Text = item.Servico;
			view.FindViewById<TextView> (Resource.Id.txtART).Text = item.ArtOuProcessoDestino;

			return view;
			
		}
	}
}
