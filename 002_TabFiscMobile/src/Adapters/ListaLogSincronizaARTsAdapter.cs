using System;
using Android.Widget;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using TELMETRO.Mobile.Core.Android.Extensions;

namespace TabFisc.Mobile.Adapters
{
	/// <summary>
	/// Adapter for the sync log; it owns its own list, which is filled through AdicionaItem and
	/// AtualizaUltimaMensagem.
	/// </summary>
	public class ListaLogSincronizaARTsAdapter : BaseAdapter<string>
	{
		Activity context;
		IList<string> items = new List<string>();

		/// <summary>
		/// Construtor do adapter
		/// </summary>
		/// <param name="context"></param>
		public ListaLogSincronizaARTsAdapter (Activity context)
		{
			this.context = context;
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

		public void AdicionaItem(string msg, params object[] parametros)
		{
			// The message is a String.Format pattern, so literal braces in it must be doubled.
			items.Add (String.Format (msg, parametros));
		}

		public void AtualizaUltimaMensagem(string msg, params object[] parametros)
		{
			// Appends to the last entry with a space before it; the list must not be empty, or the
			// index -1 throws.
			items[this.items.Count-1] += " " + String.Format (msg, parametros); 
		}

		/// <summary>
		/// Método que recupera a View a ser utilizada
		/// </summary>
		public override Android.Views.View GetView (int position, Android.Views.View convertView, Android.Views.ViewGroup parent) 
		{
			
			var item = this.items [position];

			var view = convertView;
			if (view == null) // no view to re-use, create new
				view = this.context.LayoutInflater.Inflate (Resource.Layout.ListaLogEnviarRFsRow, null);

			// Recycled rows get their stripe colour set again, since it depends on the position.
			view.DefineCorAlternada (position, Color.LightGray, 40);

			var txtLog = view.FindViewById<TextView> (Resource.Id.txtLog);

			txtLog.Text = item;

			return view;
		}
	}
}
