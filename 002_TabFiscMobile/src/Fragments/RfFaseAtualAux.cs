using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using TELMETRO.Mobile.Core.Android.Extensions;
using TELMETRO.Mobile.Core.DTO;
using TELMETRO.Mobile.Core.Extensions;
using TabFisc.Mobile.Activities;
using TabFisc.Mobile.Adapters;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;

namespace TabFisc.Mobile.Fragments
{
    /// <summary>
    /// Page 4 of the RF: type of enterprise (Camara), result of the report (IndicacaoFiscal) and
    /// the checklist of the enterprise type's activities (RfInfracaoAtividade rows); opens the
    /// grain-storage report and the vehicle inspections of the RF.
    /// </summary>
    public class RfFaseAtualAux : RfBase
    {
        public const int TAB_NUMBER = 3;

        // The position minus one is the IndicacaoFiscal code that ListaRFs filters on (same
        // labels) and EnviaRFs.converteResultado sends.
        private static readonly string[] resultados = { "--Selecione--", "Obra Regular", "Empresa Regular", "Obra Paralizada", "Análise da Supervisão", "Profissional da Arquitetura", "Em Consulta" };

        // Enterprise types are the infraction types that activities are linked to (InfracaoAtividade).
        private const string SQL_TIPOS_EMP = "SELECT Id, Descricao AS Text FROM TipoDeInfracao WHERE Id IN (SELECT IdTipoInfracao FROM InfracaoAtividade) ORDER BY Descricao";

        private View view;
        private bool carregando;
        private Spinner ddlTipoEmp;
        private Spinner ddlResultado;
        private ListView lstEmps;
        private ListaEnviarEmpsAdapter listaDeAtividades;
        private View tableArmazenagem;
        private View tableVeicular;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.RFFaseAtualAux, container, false);
            BindControls(view);
            BindObjects(view);

            CarregaRF();

            return view;
        }

        /// <summary>
        /// The activity ticks are kept by the adapter; they are written when the page is left.
        /// </summary>
        public override void OnPause()
        {
            Save2(2);
            base.OnPause();
        }

        protected override void BindControls(View view)
        {
            ddlTipoEmp = view.FindViewById<Spinner>(Resource.Id.ddlTipoEmp);
            ddlResultado = view.FindViewById<Spinner>(Resource.Id.ddlResultado);
            lstEmps = view.FindViewById<ListView>(Resource.Id.lstEmps);
            tableArmazenagem = view.FindViewById<View>(Resource.Id.tableArmazenagem);
            tableVeicular = view.FindViewById<View>(Resource.Id.tableVeicular);

            ddlTipoEmp.ItemSelected += (s, e) =>
            {
                ListarAtividades();
                Save2(2);
            };
            ddlResultado.ItemSelected += (s, e) => Save2(2);

            tableArmazenagem.Click += (s, e) => AbreComplemento<RfComplementar>();
            tableVeicular.Click += (s, e) => AbreComplemento<RfRiv>();
        }

        protected override void BindObjects(View view)
        {
            using (var db = new Database())
            {
                ddlTipoEmp.BindSpinnerAndInsertSelect(Activity, db.Query<Bindable>(SQL_TIPOS_EMP), "--Selecione--");
            }
            ddlResultado.BindArraySpinner(Activity, resultados);
        }

        /// <summary>
        /// Lists the activities of the selected enterprise type, ticked as stored for this RF.
        /// </summary>
        private void ListarAtividades()
        {
            if (RfId == null)
                return;

            var tipo = ddlTipoEmp.BindableIdOrNull();
            using (var db = new Database())
            {
                var marcadas = db.Table<RfInfracaoAtividade>().Where(x => x.IdRf == RfId.Value).ToList();
                var atividades = db.Table<InfracaoAtividade>().Where(x => x.IdTipoInfracao == tipo).ToList();
                foreach (var item in atividades)
                    item.Marcado = marcadas.Any(x => x.IdAtv == item.IdAtividade && x.IdInf == item.IdTipoInfracao);

                listaDeAtividades = new ListaEnviarEmpsAdapter(Activity, atividades, RfId.Value);
                lstEmps.Adapter = listaDeAtividades;
            }
        }

        /// <summary>
        /// RfComplementar and RfRiv take the row Id in "rf_id" and reopen the RF when done.
        /// </summary>
        private void AbreComplemento<T>()
        {
            if (RfId == null)
                return;

            Save2(2);
            var intent = new Intent(Activity, typeof(T));
            intent.PutExtra("rf_id", RfId.Value);
            Activity.AbreActivityParaEsquerda<T>(intent);
        }

        public override void CarregaRF()
        {
            if (!RfId.HasValue)
                return;

            carregando = true;
            using (var db = new Database())
            {
                var rf = db.Get<RfTablet>(RfId.Value);

                ddlTipoEmp.SelectItemById(rf.Camara);
                ddlResultado.SetSelection(rf.IndicacaoFiscal == null ? 0 : rf.IndicacaoFiscal.ToInt() + 1);
            }
            ListarAtividades();
            carregando = false;
        }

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
            if (carregando || RfId == null)
                return;

            using (var db = new Database())
            {
                var rf = db.Get<RfTablet>(RfId.Value);

                if (rf.DataFiscalizacao == null && !rf.HorarioLiberadoParaFinalizar())
                {
                    Activity.PopUp("Usuário sem permissão para a criação e/ou envio de relatórios fora do horário de expediente.", false, TipoToaster.Exclamation);
                    return;
                }

                rf.Camara = ddlTipoEmp.BindableIdOrNull();
                rf.IndicacaoFiscal = ddlResultado.SelectedItemPosition > 0 ? (ddlResultado.SelectedItemPosition - 1).ToString() : null;

                db.RunInTransaction(() =>
                {
                    db.Update(rf);

                    // The RF keeps only the ticks of the listed enterprise type; EnviaRFs sends them all.
                    if (listaDeAtividades != null)
                    {
                        db.Execute("DELETE FROM RfInfracaoAtividade WHERE IdRf = ?", rf.Id);
                        foreach (var item in listaDeAtividades.ItensMarcados())
                            db.Insert(new RfInfracaoAtividade { IdRf = rf.Id, IdInf = item.IdTipoInfracao, IdAtv = item.IdAtividade });
                    }
                });
            }

            if (obj != 2)
                Activity.PopUp("RF alterado com sucesso", false, TipoToaster.Information);
        }
    }
}
