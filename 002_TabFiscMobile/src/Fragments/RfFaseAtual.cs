/*
 * Edits one page of a report by reading and writing the stored RfTablet row that RfId names.
 * OnCreateView finds the controls, binds the five phase spinners and then loads the row. After
 * that, every focus change, click or spinner selection calls Save2, which rereads the row, copies
 * every field on this page into it and updates it. The carregando flag is set while CarregaRF
 * fills the controls, so the change events those fills raise write nothing half-loaded. List
 * values are stored as comma-joined strings whose positions follow the control arrays.
 */
using System;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using TELMETRO.Mobile.Core.Android.Extensions;
using TELMETRO.Mobile.Core.Extensions;
using TabFisc.Mobile.Activities;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;

namespace TabFisc.Mobile.Fragments
{
    /// <summary>
    /// Page 3 of the RF: areas and floors of the building, stage of each phase, areas of activity,
    /// municipal approval and site plate. Every change is saved at once into the RfTablet row, in
    /// the encodings EnviaRFs.EnviarRF reads.
    /// </summary>
    public class RfFaseAtual : RfBase
    {
        /// <summary>
        /// Zero-based index of this page among the RF tabs: 2 is the third page.
        /// </summary>
        public const int TAB_NUMBER = 2;

        // The position is the code stored in ObservacaoDaFase (0..4 → NT, A, NI, C, P in
        // EnviaRFs.converteFase).
        private static readonly string[] fases = { "Não Tem", "Em Andamento", "Não Iniciada", "Concluída", "Paralisada" };

        private View view;
        /// <summary>
        /// True only while CarregaRF is filling the controls. Save2 returns at once while it is
        /// set.
        /// </summary>
        private bool carregando;

        // Edificação, ampliação, restauro, reforma, demolição: the order of NumeroDePavimentos.
        private EditText[] txtAreas;
        private EditText[] txtPavimentos;
        // Fundação, arquitetônico, estrutural, inst. elétrica, inst. hidráulica: the order of ObservacaoDaFase.
        private Spinner[] ddlFases;
        // Civil, agronomia, elétrica, geologia, segurança, industrial, química, florestal: the order of NumeroDoCSV.
        private CheckBox[] chkAtuacoes;
        private EditText txtEtapaOutro;
        private CheckBox chkAprovacaoMun;
        private EditText txtAprovacaoNum;
        private EditText txtAprovacaoData;
        private ImageView imgAprovacaoData;
        private CheckBox chkPlacaObra;

        /// <summary>
        /// BindControls must run first because BindObjects uses the ddlFases array it fills.
        /// CarregaRF comes last because SetSelection needs the spinners' adapters to be bound
        /// already.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.RFFaseAtual, container, false);
            BindControls(view);
            BindObjects(view);

            CarregaRF();

            return view;
        }

        protected override void BindControls(View view)
        {
            // Index i lines up across txtAreas, txtPavimentos and ddlFases: the load loop runs i
            // from 0 to 4 over all three arrays at once.
            txtAreas = new[] { Resource.Id.txtEdificacaoArea, Resource.Id.txtAmpliacaoArea, Resource.Id.txtRestauroArea, Resource.Id.txtReformaArea, Resource.Id.txtDemolicaoArea }
                .Select(id => view.FindViewById<EditText>(id)).ToArray();
            txtPavimentos = new[] { Resource.Id.txtEdificacaoPav, Resource.Id.txtAmpliacaoPav, Resource.Id.txtRestauroPav, Resource.Id.txtReformaPav, Resource.Id.txtDemolicaoPav }
                .Select(id => view.FindViewById<EditText>(id)).ToArray();
            ddlFases = new[] { Resource.Id.ddlFundacao, Resource.Id.ddlArquitetonico, Resource.Id.ddlEstrutural, Resource.Id.ddlInstEle, Resource.Id.ddlInstHid }
                .Select(id => view.FindViewById<Spinner>(id)).ToArray();
            chkAtuacoes = new[] { Resource.Id.chkAtuacaoCivil, Resource.Id.chkAtuacaoAgronomia, Resource.Id.chkAtuacaoEletrica, Resource.Id.chkAtuacaoGeologia,
                                  Resource.Id.chkAtuacaoSeguranca, Resource.Id.chkAtuacaoIndustrial, Resource.Id.chkAtuacaoQuimica, Resource.Id.chkAtuacaoFlorestal }
                .Select(id => view.FindViewById<CheckBox>(id)).ToArray();
            txtEtapaOutro = view.FindViewById<EditText>(Resource.Id.txtEtapaOutro);
            chkAprovacaoMun = view.FindViewById<CheckBox>(Resource.Id.chkAprovacaoMun);
            txtAprovacaoNum = view.FindViewById<EditText>(Resource.Id.txtAprovacaoNum);
            txtAprovacaoData = view.FindViewById<EditText>(Resource.Id.txtAprovacaoData);
            imgAprovacaoData = view.FindViewById<ImageView>(Resource.Id.imgAprovacaoData);
            chkPlacaObra = view.FindViewById<CheckBox>(Resource.Id.chkPlacaObra);

            // FocusChange is raised both when a field gains focus and when it loses it, so the
            // whole page is written back each time.
            foreach (var txt in txtAreas.Concat(txtPavimentos).Concat(new[] { txtEtapaOutro, txtAprovacaoNum }))
                txt.FocusChange += (s, e) => Save2(2);
            foreach (var chk in chkAtuacoes.Concat(new[] { chkAprovacaoMun, chkPlacaObra }))
                chk.Click += (s, e) => Save2(2);
            // SetSelection in CarregaRF raises ItemSelected as well, which is why the carregando
            // guard exists.
            foreach (var ddl in ddlFases)
                ddl.ItemSelected += (s, e) => Save2(2);

            imgAprovacaoData.Click += imgAprovacaoData_Click;
        }

        protected override void BindObjects(View view)
        {
            foreach (var ddl in ddlFases)
                ddl.BindArraySpinner(Activity, fases);
        }

        /// <summary>
        /// Calendario2 writes DataDoAlvara straight into the stored RF; the page then shows it.
        /// </summary>
        private void imgAprovacaoData_Click(object sender, EventArgs e)
        {
            // Calendario2 writes the date into a stored row, so there is nothing to do until the
            // RF exists.
            if (RfId == null)
                return;

            // After the calendar has stored the date, finaliza reads it back into the text box.
            var cal = new Calendario2(txtAprovacaoData.Text, "DataDoAlvara", RfId.Value, () => finaliza());
            cal.SetStyle(Android.Support.V4.App.DialogFragment.StyleNormal, Resource.Style.CalendarDayContainerInactive);
            cal.Show(FragmentManager, "dialog");
        }

        /// <summary>
        /// Reloads the row because the calendar changed DataDoAlvara in the database, not in this
        /// page's controls.
        /// </summary>
        void finaliza()
        {
            using (var db = new Database())
            {
                var rf = db.Get<RfTablet>(RfId.Value);
                txtAprovacaoData.Text = rf.DataDoAlvara.HasValue ? rf.DataDoAlvara.Value.ToString("dd/MM/yyyy") : "";
            }
        }

        public override void CarregaRF()
        {
            // The date box is read-only, so the date can be set only through the calendar.
            txtAprovacaoData.Enabled = false;

            if (!RfId.HasValue)
                return;

            // Spinner selections raise ItemSelected; nothing is saved until every field is loaded.
            carregando = true;
            using (var db = new Database())
            {
                var rf = db.Get<RfTablet>(RfId.Value);

                // The order here must match the five assignments in Save2, from AreaExistente
                // through AreaTotal.
                var areas = new[] { rf.AreaExistente, rf.AreaAmpliada, rf.AreaReformada, rf.Incra, rf.AreaTotal };
                // A row that was never saved gives five empty strings from ",,,,". The loop below
                // needs at least five parts.
                var pavimentos = (rf.NumeroDePavimentos ?? ",,,,").Split(',');
                // The default "0,0,0,0,0" puts every spinner at position 0, "Não Tem".
                var etapas = (rf.ObservacaoDaFase ?? "0,0,0,0,0").Split(',');
                // An empty value splits into one empty string, so every box stays unticked. For
                // example, "True,False" ticks Civil only, and the six missing parts count as
                // unticked.
                var atuacoes = (rf.NumeroDoCSV ?? "").Split(',');

                for (int i = 0; i < 5; i++)
                {
                    txtAreas[i].Text = areas[i];
                    txtPavimentos[i].Text = pavimentos[i];
                    ddlFases[i].SetSelection(etapas[i].ToInt());
                }
                for (int i = 0; i < chkAtuacoes.Length; i++)
                    chkAtuacoes[i].Checked = i < atuacoes.Length && atuacoes[i] == "True";

                txtEtapaOutro.Text = rf.UnidadeMedida;
                // The stored value is a nullable bool; null counts as unchecked.
                chkAprovacaoMun.Checked = rf.ProfissionalPresenteNaObra == true;
                txtAprovacaoNum.Text = rf.NumeroDoAlvara;
                txtAprovacaoData.Text = rf.DataDoAlvara.HasValue ? rf.DataDoAlvara.Value.ToString("dd/MM/yyyy") : "";
                chkPlacaObra.Checked = rf.DiarioDeObraPresente == true;
            }
            carregando = false;

            // Writes "" instead of null into the areas, which EnviaRFs reads with Replace.
            Save2(2);
        }

        /// <summary>
        /// Save shows a confirmation pop-up (obj 0). Save3 and the change handlers pass 2, which
        /// saves without one.
        /// </summary>
        public override void Save()
        {
            Save2(0);
        }

        public override void Save3()
        {
            Save2(2);
        }

        //Salva no banco de dados SQLite
        private void Save2(int obj)
        {
            // Skipped while loading and when there is no stored RF.
            if (carregando || RfId == null)
                return;

            using (var db = new Database())
            {
                // Reloading the row before writing keeps the fields that other pages own, since
                // only this page's columns are overwritten.
                var rf = db.Get<RfTablet>(RfId.Value);

                // Same gate as the other pages: a report without inspection date is only saved
                // inside working hours.
                if (rf.DataFiscalizacao == null && !rf.HorarioLiberadoParaFinalizar())
                {
                    Activity.PopUp("Usuário sem permissão para a criação e/ou envio de relatórios fora do horário de expediente.", false, TipoToaster.Exclamation);
                    // Nothing is written when the hours check fails, so the edits stay only on
                    // screen.
                    return;
                }

                rf.AreaExistente = txtAreas[0].Text;
                rf.AreaAmpliada = txtAreas[1].Text;
                rf.AreaReformada = txtAreas[2].Text;
                rf.Incra = txtAreas[3].Text;
                rf.AreaTotal = txtAreas[4].Text;
                // EnviaRFs converts each count and the approval number to integers: digits only.
                rf.NumeroDePavimentos = string.Join(",", txtPavimentos.Select(x => x.Text.SomenteNumeros()));
                // A spinner with no selection reports -1, and Math.Max turns it into 0. For
                // example, positions 1, 0, 3, -1 and 2 are stored as "1,0,3,0,2".
                rf.ObservacaoDaFase = string.Join(",", ddlFases.Select(x => Math.Max(x.SelectedItemPosition, 0)));
                rf.UnidadeMedida = txtEtapaOutro.Text;
                // This stores eight "True"/"False" values in the order of chkAtuacoes, such as
                // "True,False,False,False,False,False,False,False".
                rf.NumeroDoCSV = string.Join(",", chkAtuacoes.Select(x => x.Checked.ToString()));
                rf.ProfissionalPresenteNaObra = chkAprovacaoMun.Checked;
                rf.NumeroDoAlvara = txtAprovacaoNum.Text.SomenteNumeros();
                rf.DiarioDeObraPresente = chkPlacaObra.Checked;

                // Update writes the whole row, including the untouched fields loaded above.
                db.Update(rf);
            }

            // Only a save with obj other than 2 confirms with a pop-up.
            if (obj != 2)
                Activity.PopUp("RF alterado com sucesso", false, TipoToaster.Information);
        }
    }
}
