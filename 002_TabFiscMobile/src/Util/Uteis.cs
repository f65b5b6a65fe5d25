/*
 * Static helpers for Android forms. They look up a postal code, a professional's card number or a
 * service-type code in the local database and reflect the result in the form's fields, error
 * markers and labels. They also validate date fields and open lookup screens whose request code
 * identifies the query type. Each lookup opens and disposes its own Database inside a using block,
 * so nothing is shared between calls. CustomActionBar adapts a plain callback into an action-bar
 * item.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using Java.Lang;
using TELMETRO.Mobile.Core.Extensions;
using LegacyBar.Library.BarActions;
using TabFisc.Mobile.Activities;
using TELMETRO.Mobile.Core.Android.Extensions;
using Fragment = Android.Support.V4.App.Fragment;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;
using TabFisc.Mobile.Core.Repositories;

namespace TabFisc.Mobile.Util
{
    public static class Uteis {

        /// <summary>
        /// Non-numeric text unlocks street and district for manual typing and disables the import
        /// button. Otherwise the code is looked up by its integer value. A hit fills and locks
        /// fields only when the text is exactly 8 characters. A miss enables import only at 8
        /// characters, so partial input never offers import.
        /// </summary>
        public static void PesquisaCep(Activity act, EditText txtCep, EditText txtRua, EditText txtBairro, TextView txtCidade, Button imgImportarCep)
        {
            if (!txtCep.Text.IsNumeric())
            {
                txtRua.Enabled = true;
                txtBairro.Enabled = true;
                txtCep.Error = null;
                imgImportarCep.Enabled = false;
                imgImportarCep.SetTextColor(Color.Gray);
                return;
            }
            using (var database = new Database()){
                var repositorioCep = new Repositorio<Cep>(database);
                var cep = repositorioCep.Get(txtCep.Text.ToInt());
                if (cep != null)
                {
                    if (txtCep.Length() == 8)
                    {
                        // A non-empty street is copied and locked. An empty one is cleared only if
                        // the field was locked, meaning it was filled by an earlier lookup, so
                        // text the user typed is kept.
                        if (cep.NomeLogradouro != "")
                        {
                            txtRua.Text = cep.NomeLogradouro;
                            txtRua.Enabled = false;
                        }
                        else
                        {
                            if (!txtRua.Enabled)
                                txtRua.Text = "";
                            txtRua.Enabled = true;
                        }
                        if (cep.Bairro != "")
                        {
                            txtBairro.Text = cep.Bairro;
                            txtBairro.Enabled = false;
                        }
                        else
                        {
                            if (!txtBairro.Enabled)
                                txtBairro.Text = "";
                            txtBairro.Enabled = true;
                        }
                        // City is shown as id, dash and name; id 10 with name "X" gives "10-X".
                        txtCidade.Text = cep.IdCidade + "-" + cep.Cidade;
                        imgImportarCep.Enabled = false;
                        imgImportarCep.SetTextColor(Color.Gray);
                        txtCep.Error = null;
                    }
                    else
                    {
                        imgImportarCep.Enabled = false;
                        imgImportarCep.SetTextColor(Color.Gray);
                    }
                }
                else
                {
                    txtCep.Error = "Cep não localizado";
                    txtRua.Enabled = true;
                    txtBairro.Enabled = true;
                    if (txtCep.Length() == 8)
                    {
                        imgImportarCep.SetTextColor(Color.Black);
                        imgImportarCep.Enabled = true;
                    }
                    else
                    {
                        imgImportarCep.Enabled = false;
                        imgImportarCep.SetTextColor(Color.Gray);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the field gains focus, so the search runs on focus loss or when e is
        /// null for a direct call. Empty text returns null and leaves the label untouched.
        /// </summary>
        public static int? PesquisaProfissional(Activity act, EditText txtNumeroCarteira, TextView lblNomeProf, View.FocusChangeEventArgs e)
        {
            if (e != null && e.HasFocus)
                return null;
            using (var database = new Database()){
                var carteira = txtNumeroCarteira.Text;
                if (txtNumeroCarteira.Text == null || txtNumeroCarteira.Text == "")
                    return null;
                var repositorioProf = new Repositorio<Profissional>(database);
                var profissional = repositorioProf.GetPorFiltro(x => x.Carteira == carteira);
                
                // Not found clears the name label but leaves any existing error on the card field.
                if (profissional == null)
                {
                    lblNomeProf.Text = "";
                    return null;
                }
                else
                {
                    txtNumeroCarteira.Error = null;
                    // The resource string is filled with the name, the situation enum's
                    // description and the titles, then parsed as HTML.
                    lblNomeProf.TextFormatted = Html.FromHtml(String.Format(act.GetString(Resource.String.sdtNomeProf), profissional.Nome, ((Profissional.enSituacao)profissional.Situacao).GetDescriptionOrNull(), profissional.Titulos));
                    return profissional.Id;
                }
            }
        }

        /// <summary>
        /// Follows the same focus rule as PesquisaProfissional. Non-numeric text and codes with no
        /// match both set an error and blank the description. Only a match clears the error.
        /// </summary>
        public static void PesquisasTipoServico(EditText txtCodigoServico, TextView lblDescrServico, View.FocusChangeEventArgs e)
        {
            if (e != null && e.HasFocus)
                return;
            if (!txtCodigoServico.Text.IsNumeric())
            {
                txtCodigoServico.Error = "Tipo de serviço é obrigatório";
                lblDescrServico.Text = "";
                return;
            }
            using (var database = new Database()){
                var _repositorioTipoServico = new Repositorio<TipoDeServico>(database);
                var tipoDeServico = _repositorioTipoServico.Get(txtCodigoServico.Text.ToInt());
                if (tipoDeServico == null)
                {
                    lblDescrServico.Text = "";
                    txtCodigoServico.Error = "Tipo de serviço não encontrado";
                    return;
                }
                else
                {
                    txtCodigoServico.Error = null;
                    lblDescrServico.Text = tipoDeServico.Descricao;
                }
            }
        }

        /// <summary>
        /// The field's error text is always the fixed "Data inválida". The descricaoErro text is
        /// only appended to lstErros, when one is given, so callers can gather messages for several
        /// fields. Only a valid date clears the field error.
        /// </summary>
        public static void ValidaData(EditText txt, string descricaoErro = "Data inválida", System.Collections.Generic.IList<string> lstErros = null)
        {
            if (txt.Text != "")
            {
                var partesData = txt.Text.Split('/');
                // Text must split into exactly three slash-separated parts. A value with one slash
                // gives two parts and fails here without calling IsDate.
                if (partesData.Length == 3)
                {
                    // The parts are rejoined and a midnight time suffix is added before IsDate
                    // judges the whole string.
                    if (!(partesData[0] + "/" + partesData[1] + "/" + partesData[2] + " 12:00:00 AM").IsDate())
                    {
                        txt.Error = "Data inválida";
                        if (lstErros != null)
                            lstErros.Add(descricaoErro);
                        return;
                    }
                    else
                    {
                        txt.Error = null;
                        return;
                    }
                }
                else
                {
                    txt.Error = "Data inválida";
                    if (lstErros != null)
                        lstErros.Add(descricaoErro);
                    return;
                }
            }
            else
            {
                txt.Error = "Data inválida";
                if (lstErros != null)
                    lstErros.Add(descricaoErro);
            }

        }

        /// <summary>
        /// Focus-loss handler that validates with the default message and no error list.
        /// </summary>
        public static void txtData_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e != null && !e.HasFocus && sender != null)
                ValidaData((EditText)sender);
        }

        public static void txtEdificacaoArea_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Only casts the sender; a sender that is not an EditText throws InvalidCastException.
            if (e != null && !e.HasFocus && sender != null)
                _ = (EditText)sender;
        }

        /// <summary>
        /// The query type doubles as the request code, so the result handler can tell which lookup
        /// returned.
        /// </summary>
        public static void AbrePesquisa(this Fragment frag, enTipoDeConsulta tipo, Intent intent)
        {
            frag.StartActivityForResult(intent, tipo.ToInt());
        }

        // abre a consulta passada na assinatura
        public static void AbrePesquisa<T>(this Fragment frag, enTipoDeConsulta tipo)
        {
            var intent = new Intent(frag.Activity, typeof(T));
            frag.StartActivityForResult(intent, tipo.ToInt());
        }

        /// <summary>
        /// Opens ConsultaGenerica with the query type, the info text, the recupera_id flag and an
        /// animation name as extras. The Activity overload below uses the same keys and must be
        /// kept in step with this one.
        /// </summary>
        public static void AbrePesquisaPadrao(this Fragment frag, enTipoDeConsulta tipo, string info = "")
        {
            var intent = new Intent(frag.Activity, typeof(ConsultaGenerica));
            intent.PutExtra("tipo_consulta", tipo.ToInt());
            intent.PutExtra("info_consulta", info);
            intent.PutExtra("recupera_id", true);
            intent.PutExtra("tipo_animacao", "esquerda");
            
            frag.StartActivityForResult(intent, tipo.ToInt());
        }

        public static void AbrePesquisaPadrao(this Activity act, enTipoDeConsulta tipo, string info = "")
        {
            var intent = new Intent(act, typeof(ConsultaGenerica));
            intent.PutExtra("tipo_consulta", tipo.ToInt());
            intent.PutExtra("info_consulta", info);
            intent.PutExtra("recupera_id", true);
            intent.PutExtra("tipo_animacao", "esquerda");

            act.StartActivityForResult(intent, tipo.ToInt());
        }
    }

    /// <summary>
    /// Wraps a drawable id and a callback as a LegacyBarAction. Drawable and Context are set on the
    /// base.
    /// </summary>
    public class CustomActionBar : LegacyBarAction
    {
        private readonly Action<View> _action;

        public CustomActionBar(Context context, int drawable, Action<View> action)
        {
            Drawable = drawable;
            Context = context;
            _action = action;
        }

        public override int GetDrawable()
        {
            return Drawable;
        }

        public override void PerformAction(View view)
        {
            // Invokes the stored callback with the tapped view; a null action passed to the
            // constructor throws here.
            _action(view);
        }
    }
}
