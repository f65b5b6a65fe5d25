using System;
using Android.Widget;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;

namespace TabFisc.Mobile.Adapters
{
	/// <summary>
	/// Adapter for the send log; each entry is a plain string and its text colour is chosen from
	/// what the string contains.
	/// </summary>
	public class ListaLogEnviarRFsAdapter : BaseAdapter<string>
	{
		List<String> items;
		Activity context;

		/// <summary>
		/// Construtor do adapter
		/// </summary>
		/// <param name="context"></param>
		/// <param name="items"></param>
		public ListaLogEnviarRFsAdapter (Activity context, List<String> items)
		{
			this.context = context;
			this.items = items;
		}

		/// <summary>
		/// Método que recupera a identificação do item
		/// </summary>
		public override long GetItemId (int position)
		{
			// The position doubles as the id, so ids are only stable while the list is not
			// reordered or changed.
			return position;
		}

		/// <summary>
		/// Recupera o item da lista neste adapter
		/// </summary>
		public override string this [int position]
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
			// Recycled rows are reused as they are, so every row must set its colour again below
			// or it keeps the last one.
			if (view == null) // no view to re-use, create new
				view = this.context.LayoutInflater.Inflate (Resource.Layout.ListaLogEnviarRFsRow, null);

			var txtLog = view.FindViewById<TextView> (Resource.Id.txtLog);

			// The success text is checked first, so an entry holding both the success text and
			// "Erro" shows as success.
			if (item.Contains ("Enviado com sucesso")) {
				txtLog.SetTextColor (context.Resources.GetColor (Resource.Color.RowSucesso));
			}
			else if (item.Contains ("Erro")) {
				txtLog.SetTextColor (context.Resources.GetColor (Resource.Color.RowErro));
			}
			else {
				txtLog.SetTextColor (context.Resources.GetColor (Resource.Color.RowOutros));
			}

			txtLog.Text = item;

			return view;
			
		}
	}
}
