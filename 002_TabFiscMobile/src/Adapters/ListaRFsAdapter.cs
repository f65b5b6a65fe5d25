/*
 * Binds a list of RfTablet records to list rows, each showing process number, owner, site address,
 * fiscal indication, a red or green completeness marker, attachment and ART counts, and GPS
 * accuracy. GetView does all the work: it reuses or inflates a row, checks the record field by
 * field to pick the marker colour, then runs two count queries against the local Database for that
 * record. The list is held by reference, so Count and the indexer always reflect its current
 * contents.
 */
using System.Collections.Generic;
using Android.Widget;
using Android.App;
using Android.Views;
using System;
using Android.Content;
using TabFisc.Mobile.Core.Domain;
using Android.Graphics;
using TabFisc.Mobile.Core.Infra;
using static TabFisc.Mobile.Core.Domain.Rf;
using TELMETRO.Mobile.Core.Android.Extensions;
using TELMETRO.Mobile.Core.Android;
using Android.Graphics.Drawables;
using TELMETRO.Mobile.Core.Extensions;

namespace TabFisc.Mobile.Adapters
{
    public class ListaRFsAdapter : BaseAdapter<RfTablet>
    {
        /// <summary>
        /// Shared with the caller, not copied, so changes to that list show up here once the
        /// adapter is refreshed.
        /// </summary>
        List<RfTablet> items;
        Activity context;
        public ListaRFsAdapter(Activity context, List<RfTablet> items)
        {
            this.context = context;
            this.items = items;
        }

        #region implemented abstract members of BaseAdapter

        /// <summary>
        /// The id is just the position, so it is not stable if items are inserted or removed.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        public override RfTablet this[int position]
        {
            get { return items[position]; }
        }
        public override int Count
        {
            get { return items.Count; }
        }

        public override Android.Views.View GetView(int position, Android.Views.View convertView, ViewGroup parent)
        {
            var item = items[position];
            // Because rows are recycled, every widget value and style below is set on every call,
            // in both branches; skipping one would leave the previous row's value showing.
            var view = convertView; // re-use an existing view, if one is available
            if (view == null) // otherwise create a new one
                view = context.LayoutInflater.Inflate(Resource.Layout.rfTablet_item, null);

            // Shading depends on position, so it must be reapplied to recycled rows as well.
            UtilMobileColor.DefineCorAlternada(view, position, Color.LightGray, 40);

            view.FindViewById<TextView>(Resource.Id.tvNumeroProcesso).Text = item.NumeroProcesso;
            view.FindViewById<TextView>(Resource.Id.tvProprietario).Text = item.Proprietario;


            // 0 means complete, 1 means some check failed; checks only ever set it to 1 and never
            // reset it, so their order does not matter and a single failure marks the row red.
            int integridade = 0;
            // Coordinates fail only when both are missing; a record with just one of them passes.
            if (item.Longitude == null && item.Latitute == null)
                integridade = 1;
            if (item.AcaoEspecial == 0)
                integridade = 1;
            // Only the empty string fails this and the other == "" checks; a null value passes
            // them.
            if (item.Proprietario == "")
                integridade = 1;
            if (item.TipoProprietario == null)
                integridade = 1;
            if (item.CidadeProprietario == null)
                integridade = 1;
            if (item.LogradouroProprietario == "")
                integridade = 1;
            if (item.Executante == "")
                integridade = 1;
            if (item.TipoObra == null)
                integridade = 1;
            if (item.CidadeObra == null)
                integridade = 1;
            if (item.LogradouroObra == "")
                integridade = 1;
            // The permit date is required only when a professional is on site.
            if (item.ProfissionalPresenteNaObra == true)
            {
                if (item.DataDoAlvara == null)
                    integridade = 1;
            }
            if (item.Camara == null)
                integridade = 1;
            if (item.IndicacaoFiscal == null)
                integridade = 1;

            // These four checks validate a CPF or CNPJ only when the matching person type is set
            // and the number is non-empty; a blank or null number passes.
            if (item.TipoObra == enTipoObra.Fisica && item.CnpjCpfObra != "" && item.CnpjCpfObra != null && !UtilText.ValidaCPF(item.CnpjCpfObra))
            {
                integridade = 1;
            }
            if (item.TipoObra == enTipoObra.Juridica && item.CnpjCpfObra != "" && item.CnpjCpfObra != null && !UtilText.ValidaCNPJ(item.CnpjCpfObra))
            {
                integridade = 1;
            }
            if (item.TipoProprietario == enTipoProprietario.Fisica && item.CnpjCpfProprietario != "" && item.CnpjCpfProprietario != null && !UtilText.ValidaCPF(item.CnpjCpfProprietario))
            {
                integridade = 1;
            }
            if (item.TipoProprietario == enTipoProprietario.Juridica && item.CnpjCpfProprietario != "" && item.CnpjCpfProprietario != null && !UtilText.ValidaCNPJ(item.CnpjCpfProprietario))
            {
                integridade = 1;
            }

            // For example, a record with every field filled but an invalid owner CPF ends with
            // integridade 1 and shows red.
            if (integridade == 1)
            {
                view.FindViewById<ImageView>(Resource.Id.ivIntegridadeRFTablet).SetBackgroundColor(Android.Graphics.Color.Red);
            }
            else
            {
                view.FindViewById<ImageView>(Resource.Id.ivIntegridadeRFTablet).SetBackgroundColor(Android.Graphics.Color.LimeGreen);
            }

            //Capturo o endereco correto
            string endereco = item.LogradouroObra;
            //Capturo logradouro + número
            if (item.NumeroLogradouroObra != "")
                endereco = endereco + ", " + item.NumeroLogradouroObra;
            //capturo o bairro
            if (item.BairroObra != "")
                endereco = endereco + " - " + item.BairroObra;

            // Each part is appended only when not empty, e.g. "Rua A", "10", "Centro", "X" gives
            // "Rua A, 10 - Centro / X"; with an empty number it becomes "Rua A - Centro / X".
            if (item.CidadeObra != "")
                endereco = endereco + " / " + item.CidadeObra;


            view.FindViewById<TextView>(Resource.Id.tvLugarRFTablet).Text = endereco;

            //Devolvo a string da legenda
            string indicacaoFiscal = "";

            // Only codes "0" to "4" have a label; any other value, including null, leaves the
            // label empty.
            if (item.IndicacaoFiscal == "0") indicacaoFiscal = "OBRA REGULAR";
            else if (item.IndicacaoFiscal == "1") indicacaoFiscal = "EMPRESA REGULAR";
            else if (item.IndicacaoFiscal == "2") indicacaoFiscal = "OBRA PARALIZADA";
            else if (item.IndicacaoFiscal == "3") indicacaoFiscal = "PROFISSIONAL DE ARQUITETURA";
            else if (item.IndicacaoFiscal == "4") indicacaoFiscal = "EM CONSULTA";

            view.FindViewById<TextView>(Resource.Id.tvIndicacaoFiscal).Text = " " + indicacaoFiscal;
            
            // A new Database is created for each rendered row, so both count queries run every
            // time a row is drawn or recycled.
            var db = new Database();
            // Consulta em anexos    
            var queryAnexo = "SELECT COUNT(*) FROM AnexoTablet WHERE IdRf == ?";
            // Counts attachments linked by the record's Id, displayed like "(3)".
            var qtde_anexos = db.ExecuteScalar<int>(queryAnexo, item.Id);
            view.FindViewById<TextView>(Resource.Id.tvQtdeAnexos).Text =  "(" + qtde_anexos.ToString() + ")";

            //Carrego a quantidade de Infracoes ART
            var qtde_infra_by_rf = "SELECT COUNT(*) FROM IrregularidadeTablet WHERE Complemento == 999 AND IdRf == ?";
            // Counts irregularity rows with Complemento 999, matched on NumeroProcesso, displayed
            // like "2 ARTs".
            var qtde_infra = db.ExecuteScalar<int>(qtde_infra_by_rf, item.NumeroProcesso);
            view.FindViewById<TextView>(Resource.Id.tvQtdInfracoesARTRFTablet).Text = qtde_infra.ToString() + " ARTs";
            
            //Carrego a precisão do GPS
            if (item.AccuracyGPS != null)
            {
                // Keeps only the text before the first comma, so "4,75" is displayed as "4m";
                // without a comma the whole string is kept.
                var accGps = item.AccuracyGPS.Split(',')[0];
                view.FindViewById<TextView>(Resource.Id.tvGps).SetTextColor(context.Resources.GetColor(Resource.Color.verdeRemoanaTexto));
                view.FindViewById<TextView>(Resource.Id.tvGps).Text = accGps + "m";
                view.FindViewById<TextView>(Resource.Id.tvGps).TextSize = 16;
            }
            else
            {
                // Size and colour are set here too so a recycled row does not keep the green,
                // larger style.
                view.FindViewById<TextView>(Resource.Id.tvGps).Text = "Não capturado";
                view.FindViewById<TextView>(Resource.Id.tvGps).TextSize = 10;
                view.FindViewById<TextView>(Resource.Id.tvGps).SetTextColor(context.Resources.GetColor(Resource.Color.red));
            }

            return view;
        }
	#endregion
    }
}
