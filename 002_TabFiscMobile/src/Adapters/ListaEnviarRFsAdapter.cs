/*
 * Lists RFs waiting to be sent, each row with a checkbox. GetView inflates a fresh row on every
 * call. It counts the RF's irregularities and its anexos with origin "R" from the Database, then
 * checks the required fields and CPF/CNPJ formats. A row that fails any check gets a red status
 * and a hidden checkbox. A row that passes gets a green status, and its checkbox writes Marcado
 * back onto the list item and highlights the row through ClicaLinha. ItensMarcados then gathers
 * the checked RFs.
 */
using System;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using TELMETRO.Mobile.Core.Android.Extensions;
using TabFisc.Mobile.Core.Infra;
using TabFisc.Mobile.Core.Domain;
using static TabFisc.Mobile.Core.Domain.Rf;
using TELMETRO.Mobile.Core.Extensions;

namespace TabFisc.Mobile.Adapters
{
	public class ListaEnviarRFsAdapter : BaseAdapter<RfTablet>
	{
		List<RfTablet> items;
		Activity context;

		/// <summary>
		/// Construtor do adapter
		/// </summary>
		/// <param name="context"></param>
		/// <param name="items"></param>
		public ListaEnviarRFsAdapter (Activity context, List<RfTablet> items)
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
		/// Recupera os itens marcados por camada (checkbox)
		/// </summary>
		/// <returns>Itens marcados</returns>
		public IList<RfTablet> ItensMarcados()
		{
			// Returns a new list of only the checked RFs, ordered by NumeroProcesso. It is empty
			// when none are checked.
			return this.items.Where<RfTablet> (x => x.Marcado)
				.OrderBy (x => x.NumeroProcesso)
				.ToList ();
		}

		/// <summary>
		/// Método que recupera a View a ser utilizada
		/// </summary>
		public override Android.Views.View GetView (int position, Android.Views.View convertView, Android.Views.ViewGroup parent) 
		{
			var item = this.items [position];
			var view = convertView;

			var itens = 0;
			var anexos = 0;

			// convertView is ignored, so every row is new. This means each checkbox gets exactly
			// one Click handler, even though the list recycles views.
			view = this.context.LayoutInflater.Inflate (Resource.Layout.ListaEnviarRFsRow, null);
			view.DefineCorAlternada (position, Color.LightGray, 40);

			view.FindViewById<TextView> (Resource.Id.txtRF).Text = item.NumeroProcesso;
			view.FindViewById<TextView> (Resource.Id.txtProprietario).Text = item.Proprietario;
			view.FindViewById<TextView> (Resource.Id.txtEndereco).Text = item.LogradouroObra + (item.NumeroLogradouroObra != "" ? ", " + item.NumeroLogradouroObra : "");

			using (Database banco = new Database())
			{
				// The counts are shown as, for example, "I: 3\nF: 2" for three irregularities and
				// two anexos with origin "R".
				itens = banco.Table<IrregularidadeTablet>().Count(x => x.IdRF == item.Id);
				anexos = banco.Table<AnexoTablet>().Count(x => x.IdRF == item.Id && x.Origem == "R");
			}

			string txt = string.Format("I: {0}\nF: {1}",itens,anexos);

			view.FindViewById<TextView> (Resource.Id.txtInfoExtra).Text = txt;

			// Works as a flag. Any failed check below sets it to 1, and nothing sets it back to 0.
			int possuiMensagem = 0;

			// Location only counts as missing when both Longitude and Latitute are null.
			if (item.Longitude == null && item.Latitute == null) {
				possuiMensagem = 1;
			}

			if(item.AcaoEspecial == 0){
				possuiMensagem = 1;
			}

			// A null Proprietario, or one made only of spaces, counts as missing.
			if ((item.Proprietario ?? "").Trim () == "") {
				possuiMensagem = 1;
			}

			if (item.TipoProprietario == null) {
				possuiMensagem = 1;
			}

			if (item.CidadeProprietario == null) {
				possuiMensagem = 1;
			}

			// Only an empty string fails here; a null LogradouroProprietario passes this check.
			if (item.LogradouroProprietario == "") {
				possuiMensagem = 1;
			}

			if (item.Executante == "") {
				possuiMensagem = 1;
			}

			if (item.TipoObra == null) {
				possuiMensagem = 1;
			}

			if (item.CidadeObra == null) {
				possuiMensagem = 1;
			}

			if (item.LogradouroObra == "") {
				possuiMensagem = 1;
			}

			// DataDoAlvara is required only when ProfissionalPresenteNaObra is true.
			if (item.ProfissionalPresenteNaObra == true) {
				if (item.DataDoAlvara == null) {
					possuiMensagem = 1;
				}
			}

			if (item.Camara == null) {
				possuiMensagem = 1;
			}

			if (item.IndicacaoFiscal == null) {
				possuiMensagem = 1;
			}

			// A document is only checked when it is filled in and its type matches. An empty
			// CnpjCpfObra passes, and a CPF is checked only for Fisica and a CNPJ only for
			// Juridica.
			if (item.TipoObra == enTipoObra.Fisica
				&& !string.IsNullOrEmpty(item.CnpjCpfObra) 
				&& !item.CnpjCpfObra.ValidaCPF()) {
				possuiMensagem = 1;
			}

			if (item.TipoObra == enTipoObra.Juridica
				&& !string.IsNullOrEmpty(item.CnpjCpfObra) 
				&& !item.CnpjCpfObra.ValidaCNPJ()) {
				possuiMensagem = 1;
			}

			if (item.TipoProprietario == enTipoProprietario.Fisica
				&& !string.IsNullOrEmpty(item.CnpjCpfProprietario) 
				&& !item.CnpjCpfProprietario.ValidaCPF()) {
				possuiMensagem = 1;
			}

			if (item.TipoProprietario == enTipoProprietario.Juridica
				&& !string.IsNullOrEmpty(item.CnpjCpfProprietario) 
				&& !item.CnpjCpfProprietario.ValidaCNPJ()) {
				possuiMensagem = 1;
			}

			if (possuiMensagem == 1) {
				// The checkbox is made invisible rather than removed, so the row keeps its layout.
				view.FindViewById<CheckBox>(Resource.Id.chkRf).Visibility = Android.Views.ViewStates.Invisible;
				view.FindViewById<TextView>(Resource.Id.txtStatus).SetBackgroundColor (Android.Graphics.Color.Red);
			} else {
				view.FindViewById<TextView>(Resource.Id.txtStatus).SetBackgroundColor (Android.Graphics.Color.LimeGreen);
				var chkRf = view.FindViewById<CheckBox> (Resource.Id.chkRf);
				// The checkbox starts from the item's Marcado state, so checks made earlier
				// survive when the row is drawn again.
				chkRf.Checked = item.Marcado;
				chkRf.Click += (s, e) => 
				{
					// Single finds the item by Id. It throws if the list holds no item with that
					// Id or holds two, so Ids must be unique within the list.
					items.Single (x => x.Id == item.Id).Marcado = chkRf.Checked;
					this.ClicaLinha(view, chkRf.Checked, position);
				};
			}

			return view;
		}

		/// <summary>
		/// A checked row gets a Wheat background at alpha 100. An unchecked row goes back to the
		/// same shading by position that GetView applied.
		/// </summary>
		protected void ClicaLinha(Android.Views.View view, bool marcado, int position)
		{
			var corCelula = Android.Graphics.Color.Wheat;

			if (marcado)
			{
				view.SetBackgroundColor (Android.Graphics.Color.Argb (100, corCelula.R, corCelula.G, corCelula.B));
			} 
			else
			{
				view.DefineCorAlternada (position, Color.LightGray, 40);
			}
		}

	}
}
