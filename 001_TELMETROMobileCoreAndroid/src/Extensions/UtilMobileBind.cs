using System;
using System.Linq;
using System.Collections.Generic;

using Android.App;
using Android.Views;
using Android.Widget;

using TELMETRO.Mobile.Core.DTO;
using TELMETRO.Mobile.Core.Extensions;
using TELMETRO.Mobile.Core.Android.Adapters;
using TELMETRO.Mobile.Core.Android.Entities.Correios;

namespace TELMETRO.Mobile.Core.Android.Extensions
{
	public static class UtilMobileBind
	{
		/// <summary>
		/// Faz o BindData de um Enum no formato de value pair, para ser inserido em um Spinner. É possível inserir o promp no Index 0
		/// </summary>
		/// <typeparam name="T">É o Enum</typeparam>
		/// <param name="act">Classe Activity da Tela</param>
		/// <param name="ddl">Entidade Spinner na tela de Activity</param>
        /// <param name="prompt">Mensagem que será informada no index 0, default informado.</param>
		public static void BindSpinnerAndInsertSelect<T>(this Spinner ddl, Activity act, string prompt = "--Selecione--", Action<object, AdapterView.ItemSelectedEventArgs> callback = null) where T : struct, IConvertible
		{
			// Generic constraints cannot require an enum, so the check happens at run time before
			// any conversion.
			if (!typeof(T).IsEnum)
			{
				throw new ArgumentException("Tipo para Bind de enum inválido");
			}

			// Each enum entry becomes a Bindable built from the Key and Value pairs returned by
			// UtilEnum.ToList.
			IEnumerable<Bindable> dtos = (UtilEnum.ToList<T>().Select(x => new Bindable(x.Key, x.Value)));
			// The prompt gets Id 0, which BindableIdOrNull reports as null, so choosing the prompt
			// reads as "nothing selected".
			Bindable[] prompt_ = { new Bindable(0, prompt) };

			if (dtos != null)
            {
                // The prompt is concatenated first so it sits at position 0, the row BindAdapter
                // hides in the open list.
                ddl.BindSpinner(act, prompt_.Concat(dtos), prompt, callback);
            }
            else
            {
                ddl.BindSpinner(act, prompt_, prompt, callback);
            }
		}

		/// <summary>
		/// Faz o BindData de um DTO IEnumerable, para ser inserido em um Spinner. É possível inserir o promp no Index 0
		/// </summary>
		/// <typeparam name="T">T:class O tipo do DTO poderia ser uma classe ou uma struct.</typeparam>
		/// <param name="act">Classe Activity da Tela</param>
		/// <param name="ddl">Entidade Spinner na tela de Activity</param>
		/// <param name="dto">Lista Ienumerable de <T/></param>
        /// <param name="prompt">Mensagem que será informada no index 0, default informado.</param>
		public static void BindSpinnerAndInsertSelect<T>(this Spinner ddl, Activity act, IEnumerable<T> dto, string prompt = "--Selecione--", Action<object, AdapterView.ItemSelectedEventArgs> callback = null) where T : new()
		{
			// An empty prompt falls back to the default text. A null prompt is kept as it is.
			if (prompt == "")
                prompt = "--Selecione--";

			// Only Bindable and BindableStr lists are bound. For any other T, the method returns
			// without touching the Spinner.
			if (typeof(T) == typeof(Bindable))
			{
				// The prompt array is Bindable, so Cast<T> succeeds only because T was just
				// checked to be Bindable.
				Bindable[] prompt_ = { new Bindable(0, prompt) };
                if (dto != null)
                    ddl.BindSpinner<T>(act, prompt_.Cast<T>().Concat(dto), prompt, callback);
                else
                    ddl.BindSpinner<T>(act, prompt_.Cast<T>(), prompt, callback);
			}

            if (typeof(T) == typeof(BindableStr))
            {
                // String ids use "" for the prompt, which BindableIdOrVazio treats as no
                // selection.
                BindableStr[] prompt_ = { new BindableStr("", prompt) };
                if (dto != null)
                    ddl.BindSpinner<T>(act, prompt_.Cast<T>().Concat(dto), prompt, callback);
                else
                    ddl.BindSpinner<T>(act, prompt_.Cast<T>(), prompt, callback);
            }
		}

		/// <summary>
		/// Faz o BindData de um DTO Array[] de Strings
		/// </summary>
		/// <param name="act">Classe Activity da Tela</param>
		/// <param name="ddl">Entidade Spinner na tela de Activity</param>
        /// <param name="prompt">Mensagem que será informada no index 0, default informado.</param>
		public static void BindArraySpinner(this Spinner ddl, Activity act, string[] dto, string prompt = "--Selecione--", Action<object, AdapterView.ItemSelectedEventArgs> callback = null)
		{
			// This uses a plain ArrayAdapter, so no row is hidden and the prompt text is not
			// inserted into the list.
			var dataAdapter = new ArrayAdapter<string>(act, global::Android.Resource.Layout.SimpleSpinnerItem, dto);
			dataAdapter.SetDropDownViewResource(global::Android.Resource.Layout.SimpleSpinnerDropDownItem);
			ddl.Adapter = dataAdapter;
			ddl.Prompt = prompt;
			if (callback != null)
			{
				// Every call adds another handler. Binding the same Spinner twice runs the
				// callback twice per selection.
				ddl.ItemSelected += (s, e) => { callback(s, e); };
			}
		}

        /// <summary>
        /// Faz o BindData de um objeto Generico Ienumerable. É possível inserir o promp no Index 0
        /// </summary>
        /// <param name="act">Classe Activity da Tela</param>
        /// <param name="ddl">Entidade Spinner na tela de Activity</param>
        /// <param name="dto">Lista Ienumerable de <T/></param>
        /// <param name="prompt">Mensagem que será informada no index 0, default informado.</param>
        public static void BindSpinner<T>(this Spinner ddl, Activity act, IEnumerable<T> dto, string prompt, Action<object, AdapterView.ItemSelectedEventArgs> callback = null)
        {
            // The list is materialized once, so a lazy query is enumerated only here.
            var dataAdapter = new BindAdapter<T>(act, global::Android.Resource.Layout.SimpleSpinnerItem, dto.ToList());

            dataAdapter.SetDropDownViewResource(global::Android.Resource.Layout.SimpleSpinnerDropDownItem);

            ddl.Adapter = dataAdapter;
            ddl.Prompt = prompt;

            if (callback != null)
            {
                // Handlers accumulate across repeated binds, the same as in BindArraySpinner.
                ddl.ItemSelected += (s, e) => { callback(s, e); };
            }
        }

		/// <summary>
		/// Utiliza Reflection para retornar o Id do Bindable selecionado para a entidade Spinenr. Se não houver deve ser retornado null;
		/// </summary>
		/// <param name="ddl">Entidade Spinner na tela de Activity</param>
		/// <returns>Retornar o Id do Bindable selecionado, caso o prompt esteja selecionado devolva null</returns>
		public static int? BindableIdOrNull(this Spinner ddl)
		{
			if (ddl.SelectedItem == null)
				return null;

			// Cast returns null when the item has no Instance property, so this line expects every
			// item to wrap a Bindable.
			if (ddl.SelectedItem.Cast<Bindable>().Id == 0)
				return null;

			return ddl.SelectedItem.Cast<Bindable>().Id;
		}

		public static string BindableIdOrVazio(this Spinner ddl)
		{
			if (ddl.SelectedItem == null)
				return "";

			// The empty id marks the prompt row, so it is returned as "" just like a missing
			// selection.
			if (ddl.SelectedItem.Cast<BindableStr>().Id == "")
				return "";

			return ddl.SelectedItem.Cast<BindableStr>().Id;
		}

		/// <summary>
		/// Utiliza Reflection para forçar a seleção em um Sipnner
		/// </summary>
		/// <param name="ddl">Entidade Spinner na tela de Activity</param>
		/// <param name="valor">Id do Bindable que será selecionado</param>
		public static void SelectItemById(this Spinner ddl, int valor)
		{
			// The loop does not stop at a match. With duplicate ids, the last matching position
			// stays selected.
			for (int i = 0; i < ddl.Count; i++)
				if (ddl.GetItemAtPosition(i).Cast<Bindable>().Id.Equals(valor))
					ddl.SetSelection(i);
		}

        public static void SelectItemById(this Spinner ddl, string valor)
        {
            for (int i = 0; i < ddl.Count; i++)
                if (ddl.GetItemAtPosition(i).Cast<BindableStr>().Id.Equals(valor))
                    ddl.SetSelection(i);
        }

        /// <summary>
        /// A null id leaves the current selection unchanged.
        /// </summary>
        public static void SelectItemById(this Spinner ddl, int? valor)
        {
            if (valor == null)
                return;

            ddl.SelectItemById(valor.Value);
        }

		public static void SelectItemByIdComPost(this Spinner ddl, int valor)
		{
			// Position 0 is the prompt, so it doubles as "not found". A match at index 0 is never
			// applied.
			int posicao = 0;

			for (int i = 0; i < ddl.Count; i++)
				if (ddl.GetItemAtPosition(i).Cast<Bindable>().Id.Equals(valor))
					posicao = i;

			if (posicao == 0)
				return;

			// The selection is posted to the view's queue so it runs after pending layout, with
			// animation enabled.
			ddl.Post(new Java.Lang.Runnable(() =>
			{
				ddl.SetSelection(posicao, true);
			}));
		}

		/// <summary>
		/// Utiliza Reflection para forçar a seleção em um Spinenr
		/// </summary>
		/// <param name="ddl">Entidade Spinner na tela de Activity</param>
		/// <param name="valor">String da descrição que será utilizada na seleção</param>
		public static void SelectItemByText(this Spinner ddl, string valor)
		{
			// This compares against each item's ToString(), so the text must match exactly, case
			// included.
			for (int i = 0; i < ddl.Count; i++)
				if (ddl.GetItemAtPosition(i).ToString().Equals(valor))
					ddl.SetSelection(i);
		}

        public static string TextDecimalBR(this TextView txt)
        {
            // With both separators present, dots are read as thousands separators and dropped, so
            // "1.234,5" becomes "1234,5".
            if (txt.Text.Contains(".") && txt.Text.Contains(","))
                return txt.Text.Replace(".", "").Replace(".", ",");
            else
                return txt.Text.Replace(".", ",");
        }
	}
}
