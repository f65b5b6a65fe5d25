/*
 * Fills one row of a company search list for each Empresa in the list it is given. GetView reuses
 * the recycled row when there is one. It writes the type letter, names, CNPJ and status. It then
 * looks up the city and state for the company's Cep in the local Database. Which extra date lines
 * appear depends on whether RetornaTipo gives "R". Last, it sets the row shading and picks the
 * status colour. Every field is written again on each call, so a recycled row keeps no text or
 * visibility from the company it showed before.
 */
using Android.Widget;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using TELMETRO.Mobile.Core.Android.Extensions;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;
using Android.Content.Res;

namespace TabFisc.Mobile.Adapters
{
	/// <summary>
	/// The row layout is ConsultaEmpresasRow, and the item list is read in place rather than
	/// copied.
	/// </summary>
	public class ConsultaEmpresaAdapter : BaseAdapter<Empresa>
	{
		List<Empresa> items;
		Activity context;

		/// <summary>
		/// Construtor do adapter
		/// </summary>
		/// <param name="context"></param>
		/// <param name="items"></param>
		public ConsultaEmpresaAdapter (Activity context, List<Empresa> items)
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
		public override Empresa this [int position]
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

			// Only a missing convertView causes a new inflate; a recycled row is filled in again
			// below.
			if (view == null)
				view = this.context.LayoutInflater.Inflate (Resource.Layout.ConsultaEmpresasRow, null);

			view.FindViewById<TextView> (Resource.Id.txtLetra).Text = item.RetornaTipo();

			var txtRs = view.FindViewById<TextView> (Resource.Id.txtRs);
			// An empty or null RazaoSocial shows as "-" so the line is never blank.
			txtRs.Text = string.IsNullOrEmpty(item.RazaoSocial) ? "-" : item.RazaoSocial;

			view.FindViewById<TextView> (Resource.Id.txtId).Text = item.Id.ToString ();

			view.FindViewById<TextView> (Resource.Id.txtNf).Text = item.NomeFantasia;

			// The "CNPJ: " prefix is only added when a CNPJ exists; otherwise the field is
			// cleared.
			view.FindViewById<TextView> (Resource.Id.txtCnpj).Text = string.IsNullOrEmpty(item.CNPJ) ? "" : "CNPJ: " + item.CNPJ;

			var txtSituacao = view.FindViewById<TextView> (Resource.Id.txtSituacao);

			// Situacao is stored as an int and cast to enSituacaoEmpresa to get its description
			// text.
			txtSituacao.Text = ((Empresa.enSituacaoEmpresa)item.Situacao).GetDescription ();

			// A new Database is created each time a row is drawn, and city and state come from two
			// separate scalar queries on the same cep id.
			Database banco = new Database ();

			string sqlCidade = "SELECT cidade FROM cep WHERE id = ?";
			string sqlUf = "SELECT uf FROM cep WHERE id = ?";

			var cidade = banco.ExecuteScalar<string>(sqlCidade, item.Cep);
			var uf = banco.ExecuteScalar<string>(sqlUf, item.Cep);
		
			var enderecoComplemento = item.Bairro;

			// The suffix is only added when a city is found. For example, Bairro "Centro", city
			// "Cidade" and uf "PR" give "Centro - Cidade/PR". With no city, only the Bairro shows.
			if(cidade != null)
				enderecoComplemento = enderecoComplemento + " - " + cidade + "/" + uf;
			
			view.FindViewById<TextView> (Resource.Id.txtLogradouro).Text = item.Endereco;
			view.FindViewById<TextView> (Resource.Id.txtBairro).Text = enderecoComplemento;

			if (item.RetornaTipo () == "R") {
				view.FindViewById<TextView> (Resource.Id.txtInfo1).Text = item.AlteracaoContratual != "" ? "Ultima Alter. Contratual: " + item.AlteracaoContratual : "";
				view.FindViewById<TextView> (Resource.Id.txtInfo2).Text = item.DataSituacao == null ? "" : "Data Situação: " + item.DataSituacao.Value.ToString ("d");
				view.FindViewById<TextView> (Resource.Id.txtInfo3).Text = item.DataRegistro == null ? "" : "Data Registro: " + item.DataRegistro.Value.ToString ("d");
				// Both lines are made visible again because the other branch hides them, and a
				// recycled row may have last shown a company of that other type.
				view.FindViewById<TextView> (Resource.Id.txtInfo2).Visibility = view.FindViewById<TextView> (Resource.Id.txtInfo3).Visibility = Android.Views.ViewStates.Visible;
			} else {
				// For other company types only the visa due date is shown, formatted as
				// day/month/two-digit year.
				view.FindViewById<TextView> (Resource.Id.txtInfo1).Text = item.VencimentoVisto == null ? "" : "Venc. Visto: " + item.VencimentoVisto.Value.ToString ("dd/MM/yy");
				view.FindViewById<TextView> (Resource.Id.txtInfo2).Text = view.FindViewById<TextView> (Resource.Id.txtInfo3).Text = "";
				view.FindViewById<TextView> (Resource.Id.txtInfo2).Visibility = view.FindViewById<TextView> (Resource.Id.txtInfo3).Visibility = Android.Views.ViewStates.Gone;
			}

			view.DefineCorAlternada (position, Color.LightGray, 40);	

			// The RazaoSocial text colour is kept as the default, so a recycled row whose status
			// was red gets its normal colour back.
			var color = txtRs.TextColors;

			// Ativa e cancelada em vermelho
			if (item.Situacao == (int)Empresa.enSituacaoEmpresa.Normal || item.Situacao == (int)Empresa.enSituacaoEmpresa.Cancelada)
				txtSituacao.SetTextColor (context.Resources.GetColor(Resource.Color.Red));
			else
				txtSituacao.SetTextColor (color);

			return view;
			
		}
	}
}
