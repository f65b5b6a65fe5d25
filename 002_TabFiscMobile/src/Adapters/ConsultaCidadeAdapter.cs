using Android.Widget;
using TELMETRO.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;
using SQLite;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using TELMETRO.Mobile.Core.Android.Extensions;
using Android.Content;

namespace TabFisc.Mobile.Adapters
{
	/// <summary>
	/// Adapter for the city search results, showing code and name.
	/// </summary>
	public class ConsultaCidadeAdapter : BaseAdapter<CidadesPR>
	{
		List<CidadesPR> items;
		Activity context;

		/// <summary>
		/// Construtor do adapter
		/// </summary>
		/// <param name="context"></param>
		/// <param name="items"></param>
		public ConsultaCidadeAdapter (Activity context, List<CidadesPR> items)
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
		public override CidadesPR this [int position]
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
				view = this.context.LayoutInflater.Inflate (Resource.Layout.ConsultaCidadesRow, null);
			}

			// The id is shown as the city code.
			view.FindViewById<TextView> (Resource.Id.txtCodigo).Text = item.Id.ToString();

			view.FindViewById<TextView> (Resource.Id.txtCidade).Text = item.Cidade;

			return view;
			
		}
	}
}
