/*
 * Fills one row of a professional search list. GetView reuses the recycled row when there is one
 * and sets the row shading. It then writes the card number, name, formatted CPF, a combined phone
 * line, city and state, titles and status. A phone value of "0" is treated the same as a missing
 * one.
 */
using System;
using Android.Widget;
using TabFisc.Mobile.Core.Domain;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Content.Res;
using TELMETRO.Mobile.Core.Android.Extensions;
using TabFisc.Mobile.Core.Infra;
using System.Linq.Expressions;
using TELMETRO.Mobile.Core.Extensions;

namespace TabFisc.Mobile.Adapters
{
	public class ConsultaProfissionalAdapter : BaseAdapter<Profissional>
	{
		List<Profissional> items;
		Activity context;

		/// <summary>
		/// Construtor do adapter
		/// </summary>
		/// <param name="context"></param>
		/// <param name="items"></param>
		public ConsultaProfissionalAdapter (Activity context, List<Profissional> items)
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
		public override Profissional this [int position]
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
				view = this.context.LayoutInflater.Inflate (Resource.Layout.ConsultaProfissionaisRow, null);
			}

			// Shading is set from the position, so it stays right when a row is recycled for
			// another position.
			view.DefineCorAlternada (position, Color.LightGray, 40);

			//Carteira
			view.FindViewById<TextView> (Resource.Id.txtCarteira).Text = item.Carteira;

			//Nome
			view.FindViewById<TextView> (Resource.Id.txtNome).Text = item.Nome;

			//CPF
			view.FindViewById<TextView> (Resource.Id.txtCPF).Text = "CPF: " + item.CPF.FormataCPF();

			//Telefone
			var telefone = "(Sem Telefone)";
			// These stay empty unless a usable number exists, and the check below relies on that.
			var telCelular = "";
			var telComercial = "";


			// The area code is only put in brackets when the number itself is present. For
			// example, DDD "41" and number "99999999" give "(41) 99999999 " (with a trailing
			// space).
			if (item.FoneCelular != "0" && item.FoneCelular != null) {
				if(item.DDDCelular != "0" && item.DDDCelular != null) {
					telCelular = "(" + item.DDDCelular + ") ";
				}
				// The trailing space keeps the mobile and office numbers apart when both are
				// shown.
				telCelular = telCelular + item.FoneCelular + " " ;
			}

			if (item.FoneComercial != "0" && item.FoneComercial != null) {
				if(item.DDDComercial != "0" && item.DDDComercial != null) {
					telComercial = "(" + item.DDDComercial + ") ";
				}
				// An office area code is added without its number only when the number is present
				// too. A missing or "0" area code leaves just the number.
				telComercial += item.FoneComercial;
			}

			// "(Sem Telefone)" stays only when both parts are empty. Otherwise the mobile part
			// comes first, then the office part.
			if (telCelular != "" || telComercial != "") {
				telefone = telCelular + telComercial;
			}
			// Titles arrive as one comma-separated string. A null value becomes empty, and each ",
			// " becomes a line break, giving one title per line.
			view.FindViewById<TextView> (Resource.Id.txtTelefone).Text = telefone;

			//Cidade
			view.FindViewById<TextView> (Resource.Id.txtCidade).Text = item.Cidade + " - " + item.Uf;

			//Titulos
			view.FindViewById<TextView> (Resource.Id.txtTitulos).Text = (item.Titulos ?? "").Replace(", ", "\n");

			//Situação
			view.FindViewById<TextView> (Resource.Id.txtSituacao).Text = ((Profissional.enSituacao)item.Situacao)
				.GetDescription();

			return view;
			
		}
	}
}
