/*
 * Fragment page whose data is edited in other screens. OnCreateView inflates the layout,
 * BindControls wires the search button, the add button and the services list, and CarregaRF fills
 * both lists from the database. The ART list is found by the RF's process number and the services
 * list by its row Id, so both need a saved RF. Changes are made in the RfDocumento and
 * RfIrregularidade dialogs and in the ART search, and Save and Save3 have empty bodies.
 */
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using TELMETRO.Mobile.Core.Android.Extensions;
using TELMETRO.Mobile.Core.Extensions;
using TabFisc.Mobile.Activities;
using TabFisc.Mobile.Adapters;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.DTO;
using TabFisc.Mobile.Core.Infra;

namespace TabFisc.Mobile.Fragments
{
    /// <summary>
    /// Page 6 of the RF: the ARTs attached to the report (IrregularidadeTablet rows with
    /// Complemento 999 and IdRF = process number), attached through the ART search, and the
    /// documents and irregularities of the report, edited in the RfDocumento / RfIrregularidade
    /// dialogs.
    /// </summary>
    public class RfArt : RfBase
    {
        /// <summary>
        /// Zero-based tab index: the sixth page has index 5.
        /// </summary>
        public const int TAB_NUMBER = 5;

        private View view;
        private ListView lstARTs;
        private TextView txtNumARTs;
        private Button btnPesquisarARTs;
        private ListView lstServicos;
        private Button cmdIncluir;
        private ListaArtsAnexadasAdapter listaDeARTs;
        private ListaServicosAdapter listaDeServicos;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.RFArt, container, false);
            BindControls(view);
            BindObjects(view);

            CarregaRF();

            return view;
        }

        protected override void BindControls(View view)
        {
            lstARTs = view.FindViewById<ListView>(Resource.Id.lstARTs);
            txtNumARTs = view.FindViewById<TextView>(Resource.Id.txtNumARTs);
            btnPesquisarARTs = view.FindViewById<Button>(Resource.Id.btnPesquisarARTs);
            lstServicos = view.FindViewById<ListView>(Resource.Id.lstServicos);
            cmdIncluir = view.FindViewById<Button>(Resource.Id.cmdIncluir);

            btnPesquisarARTs.Click += (s, e) => PesquisarARTs();
            cmdIncluir.Click += (s, e) =>
            {
                // Before the RF is saved there is no row Id to attach a new document to, so the
                // click does nothing.
                if (RfId != null)
                    AbreDialogo(new RfDocumento(this, view, null, RfId.Value));
            };
            lstServicos.ItemClick += (s, e) =>
            {
                var item = listaDeServicos[e.Position];
                // Rows of type "D" are documents and reopen RfDocumento with their Id; any other
                // type opens RfIrregularidade.
                if (item.Tipo == "D")
                    AbreDialogo(new RfDocumento(this, view, null, RfId.Value, item.Id));
                else
                    AbreDialogo(new RfIrregularidade(this, view, null, RfId.Value, item.Id));
            };
            // A long click on a document records an irregularity found in it.
            lstServicos.ItemLongClick += (s, e) =>
            {
                var item = listaDeServicos[e.Position];
                if (item.Tipo == "D")
                    AbreDialogo(new RfIrregularidade(this, view, RfId.Value, item.Id));
            };
        }

        protected override void BindObjects(View view)
        {
        }

        /// <summary>
        /// Opens the ART search with the process number in "rf_id", as RfRiv does; an empty
        /// retornaTipoART makes ARTPesquisaResult attach every selected ART to this RF and reopen it.
        /// </summary>
        private void PesquisarARTs()
        {
            // Both the process number and retornaTipoART come from the saved row, so the search
            // cannot start without it.
            if (RfId == null)
            {
                Activity.PopUp("Só é possível anexar ARTs após salvar o RF");
                return;
            }

            int numeroProcesso;
            using (var db = new Database())
            {
                var rf = db.Get<RfTablet>(RfId.Value);
                // This is stored before the search opens, because the intent does not carry it and
                // ARTPesquisaResult takes it from the saved RF.
                rf.retornaTipoART = "";
                db.Update(rf);
                // NumeroProcesso is text; ToInt parses it with the invariant culture and throws
                // FormatException if it is not an integer.
                numeroProcesso = rf.NumeroProcesso.ToInt();
            }

            var intent = new Intent(Activity, typeof(ARTPesquisa));
            // The extra carries the process number, not the row Id that RfComplementar and RfRiv
            // receive.
            intent.PutExtra("rf_id", numeroProcesso);
            Activity.AbreActivityParaEsquerda<ARTPesquisa>(intent);
        }

        private void AbreDialogo(Android.Support.V4.App.DialogFragment dialogo)
        {
            dialogo.SetStyle(Android.Support.V4.App.DialogFragment.StyleNormal, Resource.Style.FragmentDialogFullScreenStyle);
            dialogo.Show(FragmentManager, "dialog");
        }

        /// <summary>
        /// Also called by RfDocumento / RfIrregularidade when they close.
        /// </summary>
        public override void CarregaRF()
        {
            // For an RF that has not been saved there is nothing to load, and the lists stay as
            // they were.
            if (!RfId.HasValue)
                return;

            using (var db = new Database())
            {
                var numeroProcesso = db.Get<RfTablet>(RfId.Value).NumeroProcesso.ToInt();

                // The adapters are rebuilt on every call, so reloading after a dialog closes shows
                // that dialog's changes.
                listaDeARTs = new ListaArtsAnexadasAdapter(Activity, db.Table<IrregularidadeTablet>().Where(x => x.Complemento == 999 && x.IdRF == numeroProcesso).ToList());
                lstARTs.Adapter = listaDeARTs;
                txtNumARTs.Text = listaDeARTs.Count + " ARTs";

                // RfId is passed for both bound parameters of ServicosDTO.SQL.
                listaDeServicos = new ListaServicosAdapter(Activity, db.Query<ServicosDTO>(ServicosDTO.SQL, RfId.Value, RfId.Value));
                lstServicos.Adapter = listaDeServicos;
            }
        }

        public override void Save()
        {
        }

        public override void Save3()
        {
        }
    }
}
