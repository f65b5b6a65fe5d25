/*
 * Binds a list of IArtResult records to Android list rows and keeps per-row state on the records
 * themselves. ListaARTsAdapter owns the list and inflates a row only when no recycled view is
 * offered. It stores a ListaARTsViewHolder in the row's Tag so later binds reuse the controls
 * already looked up. On each bind, the checkbox, the professional label and, in online search, the
 * actions button get the row position as their Tag and are hooked to one shared click listener.
 * The secondary tick, the linked-process text and the sort order all live in the items list, so
 * ARTsSecundarias, GetRFsVinculados and the indexer read whatever the last toggle, set or sort
 * left there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using TELMETRO.Mobile.Core.Android.Extensions;
using TELMETRO.Mobile.Core.Extensions;
using TabFisc.Mobile.Core.Interfaces;
using Java.Lang;

namespace TabFisc.Mobile.Adapters
{
    /// <summary>
    /// Every read and sort method works on the items field. MudaOrdenacao replaces that field with
    /// a new list, so the list passed to the constructor keeps its original order after a sort.
    /// </summary>
    public class ListaARTsAdapter : BaseAdapter<IArtResult>
    {
        /// <summary>
        /// One listener serves every tagged control in every row. The position is available to it
        /// only through the clicked view's Tag.
        /// </summary>
        View.IOnClickListener onClickListener;

        /// <summary>
        /// Handed unchanged to every view holder. When true the actions button is wired and kept;
        /// when false it is hidden.
        /// </summary>
        readonly bool pesquisaOnline;
        /// <summary>
        /// When true, the secondary-ART checkbox is hidden in every row.
        /// </summary>
        readonly bool pesquisaParaSelecao;
        List<IArtResult> items;

        Activity context;

        public ListaARTsAdapter(Activity context, List<IArtResult> items, View.IOnClickListener listenerClick, bool pesquisaOnline, bool pesquisaParaSelecao)
        {
            this.context = context;
            this.items = items;
            this.onClickListener = listenerClick;
            this.pesquisaOnline = pesquisaOnline;
            this.pesquisaParaSelecao = pesquisaParaSelecao;
        }

        public override long GetItemId(int position)
        {
            // The id is the position, so ids change when MudaOrdenacao reorders the list.
            return position;
        }

        public override IArtResult this[int position]
        {
            get
            {
                return items[position];
            }
        }

        /// <summary>
        /// Flips the secondary flag on the record itself, so the tick survives scrolling and is
        /// read back by ARTsSecundarias.
        /// </summary>
        public void ChangeARTSecundaria(int position)
        {
            items[position].ART_SECUNDARIA = !items[position].ART_SECUNDARIA;
        }

        public override int Count
        {
            get
            {
                return items.Count;
            }
        }

        public IList<IArtResult> ARTsSecundarias()
        {
            // Returns only ticked records, sorted by ART string order. When nothing is ticked the
            // result is an empty list, not null.
            return items.Where(x => x.ART_SECUNDARIA).OrderBy(x=> x.ART).ToList();
        }

        /// <summary>
        /// Re-sorts by the given key. Positions, ids and the Tag values on rows already bound refer
        /// to the old order until those rows are bound again.
        /// </summary>
        public void MudaOrdenacao<TOrder>(Func<IArtResult, TOrder> orderBy, string ordem)
        {
            // Only the exact lowercase string "asc" sorts ascending; "ASC", null or any other
            // value sorts descending. OrderBy is stable, so records with equal keys keep their
            // current relative order.
            if (ordem == "asc")
                items = items.OrderBy(orderBy).ToList();
            else
                items = items.OrderByDescending(orderBy).ToList();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ListaARTsViewHolder viewHolder;
            View view = convertView;
            var item = items[position];

            // A row is inflated only when Android offers no recycled view. A recycled view already
            // carries its holder in Tag.
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.Tela_ListaARTs, parent, false);

                // The holder copies both flags, which never change for this adapter, so a recycled
                // holder's visibility choices stay correct.
                viewHolder = new ListaARTsViewHolder(pesquisaOnline, pesquisaParaSelecao);
                viewHolder.BindControls(view);
                view.Tag = viewHolder;
            }

            // The alternating colour is reset on every bind, before the blue tint. This way a
            // recycled row that showed a record with linked processes does not stay blue for a
            // record without them.
            UtilMobileColor.DefineCorAlternada(view, position, Color.LightGray, 40);

            // A non-empty PROCESSOS_ART replaces the alternating colour with blue at alpha 80.
            if (!string.IsNullOrEmpty(item.PROCESSOS_ART))
            {
                UtilMobileColor.DefineCorComAlpha(view, Color.Blue, 80);
            }

            // Read back from Tag for both new and recycled rows, because the branch above only
            // sets it for new ones.
            viewHolder = (ListaARTsViewHolder)view.Tag;
            // Tags are reset on each bind because a recycled row's controls still carry the
            // position they were given for another record.
            setClickListenerAndTag(viewHolder.chkARTSec, position);
            setClickListenerAndTag(viewHolder.lblProfissional, position);
            // The actions button is tagged and listened to only in online search; otherwise
            // BindObjects hides it.
            if (pesquisaOnline)
                setClickListenerAndTag(viewHolder.lblProcessoAcoes, position);
            viewHolder.BindObjects(item, position);

            return view;
        }

        /// <summary>
        /// Attaches the shared listener and stores the position as the view's Tag. Overwriting both
        /// on every rebind leaves each control with exactly one listener and its current position.
        /// </summary>
        private void setClickListenerAndTag(View v, int position)
        {
            v.SetOnClickListener(onClickListener);
            v.Tag = position;
        }

        public string GetRFsVinculados(int position)
        {
            // Null is treated as empty and every space is removed, so "12, 34" becomes "12,34".
            return (items[position].PROCESSOS_ART ?? "").Replace(" ", "");
        }

        public void SetRFsVinculados(int position, string value)
        {
            // Writes straight to the record, so the next bind of that row turns it blue when the
            // value is non-empty.
            items[position].PROCESSOS_ART = value;
        }
    }

    /// <summary>
    /// Holds the looked-up controls of one row. It derives from Java.Lang.Object so it can be
    /// stored in View.Tag.
    /// </summary>
    public class ListaARTsViewHolder : Java.Lang.Object
    {
        readonly bool pesquisaOnline;
        readonly bool pesquisaParaSelecao;

        /// <summary>
        /// Public so the adapter can attach its click listener and position tag to these controls.
        /// </summary>
        public Button lblProcessoAcoes;
        public TextView lblProcessos;
        public CheckBox chkARTSec;

        TextView lblNumeroART;
        TextView lblProprietario;
        TextView lblCpfCnpj;

        TextView lblEnderecoObra;
        TextView lblNumeroObra;
        public TextView lblProfissional;
        TextView lblEmpresa;
        TextView lblTipoDeObra;
        TextView lblServicos;
        TextView lblObservacoes;
        TextView lblDataPagamento;
        TextView lblUnidadeMedida;
        TextView lblQuadra;
        TextView lblLote;
        TextView lblSituacaoObra;
        TextView lblTipoDeART;
        TextView lblAtividades;
        TextView lblDimensao;
        TextView lblDataRegistro;
        TextView lblDataInicio;
        TextView lblDataFim;
        TextView lblContratante;
        TextView lblCEPObra;
        TextView lblBairroObra;
        TextView lblCidadeObra;

        public ListaARTsViewHolder(bool pesquisaOnline, bool pesquisaParaSelecao)
        {
            this.pesquisaOnline = pesquisaOnline;
            this.pesquisaParaSelecao = pesquisaParaSelecao;
        }

        /// <summary>
        /// Runs once per inflated row. Each id looked up here must exist in the Tela_ListaARTs
        /// layout; otherwise the field stays null and BindObjects throws when it writes to it.
        /// </summary>
        public void BindControls(View view)
        {
            chkARTSec = view.FindViewById<CheckBox>(Resource.Id.chkArtSecundaria);
            lblNumeroART = view.FindViewById<TextView>(Resource.Id.lblNumeroART);

            lblProprietario = view.FindViewById<TextView>(Resource.Id.lblProprietario);
            lblCpfCnpj = view.FindViewById<TextView>(Resource.Id.lblCpfCnpj);

            lblProcessos = view.FindViewById<TextView>(Resource.Id.lblProcessos);
            lblProcessoAcoes = view.FindViewById<Button>(Resource.Id.lblProcessoAcoes);

            lblEnderecoObra = view.FindViewById<TextView>(Resource.Id.lblEnderecoObra);
            lblNumeroObra = view.FindViewById<TextView>(Resource.Id.lblNumeroObra);
            lblProfissional = view.FindViewById<TextView>(Resource.Id.lblProfissional);
            lblEmpresa = view.FindViewById<TextView>(Resource.Id.lblEmpresa);

            lblTipoDeObra = view.FindViewById<TextView>(Resource.Id.lblTipoDeObra);
            lblServicos = view.FindViewById<TextView>(Resource.Id.lblServicos);
            lblObservacoes = view.FindViewById<TextView>(Resource.Id.lblObservacoes);
            lblDataPagamento = view.FindViewById<TextView>(Resource.Id.lblDataPagamento);
            lblUnidadeMedida = view.FindViewById<TextView>(Resource.Id.lblUnidadeMedida);
            lblQuadra = view.FindViewById<TextView>(Resource.Id.lblQuadra);
            lblLote = view.FindViewById<TextView>(Resource.Id.lblLote);
            lblSituacaoObra = view.FindViewById<TextView>(Resource.Id.lblSituacao);
            lblTipoDeART = view.FindViewById<TextView>(Resource.Id.lblTipoDeART);

            lblContratante = view.FindViewById<TextView>(Resource.Id.lblContratante);
            lblCEPObra = view.FindViewById<TextView>(Resource.Id.lblCEPObra);
            lblBairroObra = view.FindViewById<TextView>(Resource.Id.lblBairroObra);
            lblCidadeObra = view.FindViewById<TextView>(Resource.Id.lblCidadeObra);
            lblAtividades = view.FindViewById<TextView>(Resource.Id.lblAtividades);
            lblDimensao = view.FindViewById<TextView>(Resource.Id.lblDimensao);

            lblDataRegistro = view.FindViewById<TextView>(Resource.Id.lblDataRegistro);
            lblDataInicio = view.FindViewById<TextView>(Resource.Id.lblDataInicio);
            lblDataFim = view.FindViewById<TextView>(Resource.Id.lblDataFim);
        }

        public void BindObjects(IArtResult item, int position)
        {
            chkARTSec.Visibility = pesquisaParaSelecao ? ViewStates.Gone : ViewStates.Visible;
            // Checked mirrors ART_SECUNDARIA, which ChangeARTSecundaria flips, so the tick follows
            // the record rather than the row.
            chkARTSec.Checked = item.ART_SECUNDARIA;
            lblNumeroART.Text = item.ART;
            // Wrapped in parentheses, so a value "X" shows as "(X)" and a null one as "()".
            lblSituacaoObra.Text = "(" + item.SITUACAO + ")";
            lblProfissional.Text = item.PROFISSIONAL;
            lblEmpresa.Text = item.EMPRESA;
            lblContratante.Text = item.CONTRATANTE;
            lblProprietario.Text = item.PROPRIETARIO;
            lblCpfCnpj.Text = item.CGC_CPF.FormataCpfOuCnpj();
            lblEnderecoObra.Text = item.ENDERECOOBRA;
            // Joined with a comma even when the complement is empty, so number "10" with no
            // complement shows as "10, ".
            lblNumeroObra.Text = item.NUMERO_ENDERECO + ", " + item.COMPLEMENTO_ENDERECO;
            lblBairroObra.Text = item.BAIRROOBRA;
            lblCEPObra.Text = item.CEP.FormataCEP();
            lblCidadeObra.Text = item.CIDADE;
            lblDimensao.Text = item.AREA;
            lblAtividades.Text = item.SERVICOS;
            lblCidadeObra.Text = item.CIDADE;
            // Uses the short-date pattern of the current culture.
            lblDataRegistro.Text = item.DATA_PAGAMENTO.ToString("d");
            // Start and end dates are only shown when they parse; otherwise the label is cleared,
            // so a recycled row does not keep the previous record's text.
            lblDataInicio.Text = item.DATA_INICIO.IsDate() ? Convert.ToDateTime(item.DATA_INICIO).ToString("d") : "";
            lblDataFim.Text = item.DATA_FIM.IsDate() ? Convert.ToDateTime(item.DATA_FIM).ToString("d") : "";

            // The button is only ever hidden, never made visible again. That holds up because
            // pesquisaOnline is fixed for every row of the adapter.
            if (!pesquisaOnline)
            {
                lblProcessoAcoes.Visibility = ViewStates.Gone;
            }
        }
    }

}
