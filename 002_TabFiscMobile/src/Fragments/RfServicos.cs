/*
 * Drives the services tab of an RF form: up to five service-type slots and an observations text,
 * all kept on one RfTablet record selected by RfId. OnCreateView binds the controls and loads the
 * stored values through CarregaRF. Lookup icons set a pending slot marker and open a search, and
 * OnActivityResult uses that marker to write the chosen id and description into the matching slot
 * before calling Salvar. The Infringencia fields carry the slot ids between screen and record,
 * with 0 meaning empty. Salvar and Delete each open their own Database connection, reload the
 * record, check the working-hours rule and update it in a transaction.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;

using TELMETRO.Mobile.Core.Android.Extensions;

using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;
using SQLite;
using TabFisc.Mobile.Core.Repositories;
using TabFisc.Mobile.Util;
using Newtonsoft.Json;

namespace TabFisc.Mobile.Fragments
{
    public class RfServicos : RfBase
    {
        public const int TAB_NUMBER = 2;
        /// <summary>
        /// Which infringement slot, 1 to 5, the pending service-type lookup should fill; a click
        /// handler sets it before opening the search and OnActivityResult resets it to 0 after use.
        /// </summary>
        public int TipoServico = 0;
        /// <summary>
        /// Marks which observation button started the current action; OnActivityResult compares it
        /// with the values set by the two Constatacao click handlers, then resets it to 0.
        /// </summary>
        public int Constatacao = 0;
        /// <summary>
        /// Ids of the service types chosen for slots 1 to 5, kept in step with txtInfringencia1..5
        /// and copied into Rel_TpoInfCod..Rel_TpoInfCod5 by Salvar; 0 means the slot is empty.
        /// </summary>
        public int Infringencia1 = 0;
        public int Infringencia2 = 0;
        public int Infringencia3= 0;
        public int Infringencia4 = 0;
        public int Infringencia5 = 0;

        View view;

        ImageView imgPesquisaInfringencia1;
        ImageView imgPesquisaInfringencia2;
        ImageView imgPesquisaInfringencia3;
        ImageView imgPesquisaInfringencia4;
        ImageView imgPesquisaInfringencia5;
        ImageView imgPesquisaConstatacao1;
        ImageView imgPesquisaConstatacao2;
        ImageView imgDelete;
        public TextView txtInfringencia1;
        public TextView txtInfringencia2;
        public TextView txtInfringencia3;
        public TextView txtInfringencia4;
        public TextView txtInfringencia5;        
        TableRow tableRowInfringencia;
        TableRow tableRowInfringencia2;
        TableRow tableRowInfringencia3;
        TableRow tableRowInfringencia4;
        TableRow tableRowInfringencia5;        
        TableRow tableRowConstatacao;        
        public EditText txtConstatacaoRF;
        public TextView lblLenObsRF;

        #region "LifeCycle"

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            #region Variaveis
            // Clears any pending lookup marker so a result arriving for this new view is not
            // routed to a slot chosen earlier.
            TipoServico = 0;
            Constatacao = 0;
            #endregion

            view = inflater.Inflate(Resource.Layout.RFServico, container, false);
            // Controls must be bound before CarregaRF, which writes the stored values into them.
            BindControls(view);
            BindObjects(view);

            CarregaRF();
            return view;
        }
        public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            // The request code doubles as the lookup kind, so it is cast back to enTipoDeConsulta
            // to decide which table the returned id belongs to.
            var tipoDeConsulta = (enTipoDeConsulta)requestCode;

            // A cancelled lookup returns before Salvar, leaving fields, markers and the record
            // unchanged.
            if (resultCode == Result.Canceled)
            {
                return;
            }


            if (tipoDeConsulta == enTipoDeConsulta.TipoServico)
            {
                // The id falls back to 0 when the result carries no such extra; the query below
                // expects a matching row, so First throws if none exists.
                var idCriterio = data.GetIntExtra("id", 0);

                using (var db = new TabFisc.Mobile.Core.Infra.Database())
                {
                var criterio = db.Table<TipoDeServico>().Where(x => x.Id == idCriterio).First();

                    // Only the slot named by TipoServico gets the id; its text shows id and
                    // description, so id 12 with description X becomes "12-X".
                    if (TipoServico == 1)
                    {
                        txtInfringencia1.Text = idCriterio + "-" +  criterio.Descricao;
                        Infringencia1 = idCriterio;
                    }
                    if (TipoServico == 2)
                    {                        
                        txtInfringencia2.Text = idCriterio + "-" + criterio.Descricao;
                        Infringencia2 = idCriterio;
                    }
                    if (TipoServico == 3)
                    {                        
                        txtInfringencia3.Text = idCriterio + "-" + criterio.Descricao;
                        Infringencia3 = idCriterio;
                    }
                    if (TipoServico == 4)
                    {                        
                        txtInfringencia4.Text = idCriterio + "-" + criterio.Descricao;
                        Infringencia4 = idCriterio;
                    }
                    if (TipoServico == 5)
                    {                        
                        txtInfringencia5.Text = idCriterio + "-" + criterio.Descricao;
                        Infringencia5 = idCriterio;
                    }
                    // Reset so a later result cannot fill the same slot without a new click.
                    TipoServico = 0;
                }   
                
            }
            else if(tipoDeConsulta == enTipoDeConsulta.Constatacao)
                {
                    var idCriterio = data.GetIntExtra("id", 0);

                    using (var db = new TabFisc.Mobile.Core.Infra.Database())
                    {
                        var criterio = db.Table<Constatacao>().Where(x => x.Id == idCriterio).First();

                      if (Constatacao == 16)
                     {
                               txtConstatacaoRF.Text = "ERRO";
                      }
                      // Appends a space and the chosen description to what is already typed, so
                      // "abc" plus "def" gives "abc def".
                      if (Constatacao == 17)
                      {
                                txtConstatacaoRF.Text =txtConstatacaoRF.Text + " " + criterio.Descricao;
                      }
                        Constatacao = 0;
                    }            
                }

            // Persists the slot ids and observation text after either lookup kind, so a chosen
            // value is stored without waiting for a focus change.
            Salvar();
            }

        #endregion

        #region "Eventos"        
        
        void cmdNovaIrr_Click(object sender, EventArgs e)
        {
            // Without RfId there is no stored record yet, so the user is told to save first.
            if (RfId == null)
            {
                Activity.PopUp("Só é possível cadastrar uma irregularidade após salvar o RF");
                return;
            }
        }

        void CoimgPesquisaConstatacao1(object sender, EventArgs e)
        {
            Activity.PopUp("Só é possível cadastrar uma irregularidade após salvar o RF");
        }
                              

        #endregion            

        #region "Métodos"

        /// <summary>
        /// Looks up every control from the inflated layout and wires the click and focus handlers;
        /// the later methods rely on these fields being set.
        /// </summary>
        protected override void BindControls(View view)
        {
            txtInfringencia1 = view.FindViewById<TextView>(Resource.Id.txtInfringencia1);
            txtInfringencia2 = view.FindViewById<TextView>(Resource.Id.txtInfringencia2);
            txtInfringencia3 = view.FindViewById<TextView>(Resource.Id.txtInfringencia3);
            txtInfringencia4 = view.FindViewById<TextView>(Resource.Id.txtInfringencia4);
            txtInfringencia5 = view.FindViewById<TextView>(Resource.Id.txtInfringencia5);
            tableRowInfringencia = view.FindViewById<TableRow>(Resource.Id.rowinfringencia);
            tableRowInfringencia2 = view.FindViewById<TableRow>(Resource.Id.rowinfringencia2);
            tableRowInfringencia3 = view.FindViewById<TableRow>(Resource.Id.rowinfringencia3);
            tableRowInfringencia4 = view.FindViewById<TableRow>(Resource.Id.rowinfringencia4);
            tableRowInfringencia5 = view.FindViewById<TableRow>(Resource.Id.rowinfringencia5);            
            tableRowConstatacao = view.FindViewById<TableRow>(Resource.Id.rowconstatacao);            
            txtConstatacaoRF = view.FindViewById<EditText>(Resource.Id.txtConstatacaoRF);

            lblLenObsRF = view.FindViewById<TextView>(Resource.Id.lblLenObsRF);

            imgPesquisaInfringencia1 = view.FindViewById<ImageView>(Resource.Id.imgPesquisaInfringencia1);
            imgPesquisaInfringencia2 = view.FindViewById<ImageView>(Resource.Id.imgPesquisaInfringencia2);
            imgPesquisaInfringencia3 = view.FindViewById<ImageView>(Resource.Id.imgPesquisaInfringencia3);
            imgPesquisaInfringencia4 = view.FindViewById<ImageView>(Resource.Id.imgPesquisaInfringencia4);
            imgPesquisaInfringencia5 = view.FindViewById<ImageView>(Resource.Id.imgPesquisaInfringencia5);
            imgPesquisaConstatacao1 = view.FindViewById<ImageView>(Resource.Id.imgPesquisaConstatacao1);
            imgPesquisaConstatacao2 = view.FindViewById<ImageView>(Resource.Id.imgPesquisaConstatacao2);
            imgDelete = view.FindViewById<ImageView>(Resource.Id.imgDelete);

            // Each infringement icon records its slot number before opening the service-type
            // search, which is how OnActivityResult knows where to put the result.
            imgPesquisaInfringencia1.Click += (s, e) =>
            {
                TipoServico = 1;
                Uteis.AbrePesquisaPadrao(this, enTipoDeConsulta.TipoServico, "");
               
            };
            imgPesquisaInfringencia2.Click += (s, e) =>
            {
                TipoServico = 2;
                Uteis.AbrePesquisaPadrao(this, enTipoDeConsulta.TipoServico, "");
            };
            imgPesquisaInfringencia3.Click += (s, e) =>
            {
                TipoServico = 3;
                Uteis.AbrePesquisaPadrao(this, enTipoDeConsulta.TipoServico, "");
            };            
            imgPesquisaInfringencia4.Click += (s, e) =>
            {
                TipoServico = 4;
                Uteis.AbrePesquisaPadrao(this, enTipoDeConsulta.TipoServico, "");
            };
            imgPesquisaInfringencia5.Click += (s, e) =>
            {
                TipoServico = 5;
                Uteis.AbrePesquisaPadrao(this, enTipoDeConsulta.TipoServico, "");
            };            
            // Fills the observation text from the Constatacao rows tied to the filled slots,
            // without opening a search screen.
            imgPesquisaConstatacao1.Click += (s, e) =>
            {                
                // Runs only when at least one slot shows text; if all five are empty nothing
                // happens.
                if (txtInfringencia1.Text != "" || txtInfringencia2.Text != "" ||  txtInfringencia3.Text != "" || txtInfringencia4.Text != "" || txtInfringencia5.Text != "" )
                {
                    Constatacao = 16;
                    using (var db = new TabFisc.Mobile.Core.Infra.Database())
                    {                     
                        // For each slot with an id above 0, the first Constatacao whose
                        // TipoDeServico equals that id is appended with a leading space; with
                        // slots 1 and 4 filled and an empty box, the text becomes " A B" for their
                        // two descriptions in slot order. Nothing is saved here; saving follows
                        // the next focus change.
                        if (Infringencia1 > 0)
                        {
                            var TabelaConstatacao = db.Table<Constatacao>().Where(x => x.TipoDeServico == Infringencia1).First(); ;
                            txtConstatacaoRF.Text = txtConstatacaoRF.Text + (" " + TabelaConstatacao.Descricao); 
                        }
                        if (Infringencia2 > 0)
                        {
                            var TabelaConstatacao = db.Table<Constatacao>().Where(x => x.TipoDeServico == Infringencia2).First();
                            txtConstatacaoRF.Text = txtConstatacaoRF.Text + (" " + TabelaConstatacao.Descricao);
                        }
                        if (Infringencia3 > 0)
                        {
                            var TabelaConstatacao = db.Table<Constatacao>().Where(x => x.TipoDeServico == Infringencia3).First();
                            txtConstatacaoRF.Text = txtConstatacaoRF.Text + (" " + TabelaConstatacao.Descricao);
                        }
                        if (Infringencia4 > 0)
                        {
                            var TabelaConstatacao = db.Table<Constatacao>().Where(x => x.TipoDeServico == Infringencia4).First();                            
                            txtConstatacaoRF.Text = txtConstatacaoRF.Text + (" " + TabelaConstatacao.Descricao);
                        }
                        if (Infringencia5 > 0)
                        {
                            var TabelaConstatacao = db.Table<Constatacao>().Where(x => x.TipoDeServico == Infringencia5).First();                            
                            txtConstatacaoRF.Text = txtConstatacaoRF.Text + (" " + TabelaConstatacao.Descricao);
                        }                        
                    }                    
                }
            };
            // Opens the Constatacao search; OnActivityResult then appends the chosen description
            // to the text.
            imgPesquisaConstatacao2.Click += (s, e) =>
            {
                Constatacao = 17;
                Uteis.AbrePesquisaPadrao(this, enTipoDeConsulta.Constatacao, "");
            };

            // Delete clears the slots and the stored observations, then CarregaRF reloads the
            // record so the text box shows the saved, now empty, value.
            imgDelete.Click += (s, e) =>
            {
                Delete();
                CarregaRF();                
            };


            // FocusChange fires both when the box gains and when it loses focus, so Salvar runs on
            // each, writing whatever text is present.
            txtConstatacaoRF.FocusChange += (s, e) =>
            {
                Salvar();
            };

        }

        /// <summary>
        /// Runs the SQL held in TipoDeServico.ServicosDeEdificacao_SQL and builds the array inside
        /// the using block, before the connection is disposed.
        /// </summary>
        protected TipoDeServico[] ListaDeServicosDeEdificacao()
        {
            using (var db = new TabFisc.Mobile.Core.Infra.Database())
            {
                return db.Query<TipoDeServico>(TipoDeServico.ServicosDeEdificacao_SQL).ToArray();
            }
        }

        protected override void BindObjects(View view)
        {


            if (RfId == null)
            {
            }

        }

        /// <summary>
        /// Resets all five slots to 0 in memory, on screen and in the record, and blanks
        /// Observacoes, then updates the record in a transaction.
        /// </summary>
        void Delete()
        {
            RfTablet rf = new RfTablet();

            using (var db = new TabFisc.Mobile.Core.Infra.Database())
            {

                // With no RfId the newly built RfTablet is the one checked and updated.
                if (RfId != null)
                {
                    rf = db.Get<RfTablet>(RfId);
                }

                var diaMobile = DateTime.Now.ToString("dddd");

                // Records without a DataFiscalizacao may only change when
                // HorarioLiberadoParaFinalizar allows it; otherwise a message is shown and nothing
                // is cleared or written.
                if (rf.DataFiscalizacao == null && !rf.HorarioLiberadoParaFinalizar())
                {
                    Activity.PopUp("Usuário sem permissão para a criação e/ou envio de relatórios fora do horário de expediente.");
                    return;
                } 
                     
                rf.Rel_TpoInfCod = 0;
                rf.Rel_TpoInfCod2 =0;
                rf.Rel_TpoInfCod3 =0;
                rf.Rel_TpoInfCod4 =0;
                rf.Rel_TpoInfCod5 = 0;

                Infringencia1 = 0;
                Infringencia2 = 0;
                Infringencia3 = 0;
                Infringencia4 = 0;
                Infringencia5 = 0;

                txtInfringencia1.Text = "";
                txtInfringencia2.Text = "";
                txtInfringencia3.Text = "";
                txtInfringencia4.Text = "";
                txtInfringencia5.Text = "";
                // The text box itself is not cleared here; the CarregaRF call that follows Delete
                // refreshes it from this value.
                rf.Observacoes = "";

                db.RunInTransaction(() =>
                {
                    db.Update(rf);
                });
            }

        }

        /// <summary>
        /// Copies the slot ids and observation text into the record and updates it in one
        /// transaction, under the same working-hours rule as Delete.
        /// </summary>
        void Salvar()
        {
            RfTablet rf = new RfTablet();

            using (var db = new TabFisc.Mobile.Core.Infra.Database())
            {

                if (RfId != null)
                {
                    // The record is reread on each save, so columns this tab does not set keep
                    // their stored values.
                    rf = db.Get<RfTablet>(RfId);
                }

                var diaMobile = DateTime.Now.ToString("dddd");

                if (rf.DataFiscalizacao == null && !rf.HorarioLiberadoParaFinalizar())   
                {
                    Activity.PopUp("Usuário sem permissão para a criação e/ou envio de relatórios fora do horário de expediente.");
                    return;
                }            


                // Only positive ids are written, so a slot at 0 keeps whatever the record already
                // stores; Infringencia2 = 0 leaves Rel_TpoInfCod2 unchanged, and only Delete sets
                // these columns back to 0.
                if (Infringencia1 > 0)
                    rf.Rel_TpoInfCod = Infringencia1;

                if (Infringencia2 > 0)                    
                    rf.Rel_TpoInfCod2 = Infringencia2;
                
                    if (Infringencia3 > 0)                        
                        rf.Rel_TpoInfCod3 = Infringencia3;
                

                if (Infringencia4 > 0)
                    rf.Rel_TpoInfCod4 = Infringencia4;
                
                if (Infringencia5 > 0)
                    rf.Rel_TpoInfCod5 = Infringencia5;
                

                // The observation text is always written, empty text included.
                rf.Observacoes = txtConstatacaoRF.Text;
                
                db.RunInTransaction(() =>
                {
                    db.Update(rf);
                });
            }
        }

        /// <summary>
        /// Loads the record for RfId into the controls and the Infringencia fields; without RfId it
        /// does nothing.
        /// </summary>
        public override void CarregaRF()
        {             

            if (RfId == null)
            {
                return;
            }


            using (var db = new TabFisc.Mobile.Core.Infra.Database())
            {
                var repo = new Repositorio<RfTablet>(db);

                // RfId.Value can be read here because the null case already returned.
                var rf = repo.Get(RfId.Value);

                txtConstatacaoRF.Text = rf.Observacoes;
                // The Rel_TpoInfCod columns are nullable; a null compares as not greater than 0,
                // so null and 0 both leave the slot as it is.
                if (rf.Rel_TpoInfCod > 0)
                {                    
                    var repoRel_TpoInfCod = new Repositorio<TipoDeServico>(db);
                    // Each stored id is resolved to its TipoDeServico to rebuild the
                    // "id-description" text that OnActivityResult writes.
                    var resultRel_TpoInfCod = repoRel_TpoInfCod.Get(rf.Rel_TpoInfCod.Value);
                    txtInfringencia1.Text = rf.Rel_TpoInfCod + "-" + resultRel_TpoInfCod.Descricao;
                    Infringencia1 = rf.Rel_TpoInfCod.Value;
                }

                if (rf.Rel_TpoInfCod2 > 0)
                {

                    var repoRel_TpoInfCod2 = new Repositorio<TipoDeServico>(db);
                    var resultRel_TpoInfCod2 = repoRel_TpoInfCod2.Get(rf.Rel_TpoInfCod2.Value);
                    txtInfringencia2.Text = rf.Rel_TpoInfCod2 + "-" + resultRel_TpoInfCod2.Descricao;
                    Infringencia2 = rf.Rel_TpoInfCod2.Value;
                }

                if (rf.Rel_TpoInfCod3 > 0)
                {

                    var repoRel_TpoInfCod3 = new Repositorio<TipoDeServico>(db);
                    var resultRel_TpoInfCod3 = repoRel_TpoInfCod3.Get(rf.Rel_TpoInfCod3.Value);
                    txtInfringencia3.Text = rf.Rel_TpoInfCod3 + "-" + resultRel_TpoInfCod3.Descricao;
                    Infringencia3 = rf.Rel_TpoInfCod3.Value;
                }

                if (rf.Rel_TpoInfCod4 > 0)
                {

                    var repoRel_TpoInfCod4 = new Repositorio<TipoDeServico>(db);
                    var resultRel_TpoInfCod4 = repoRel_TpoInfCod4.Get(rf.Rel_TpoInfCod4.Value);
                    txtInfringencia4.Text = rf.Rel_TpoInfCod4 + "-" + resultRel_TpoInfCod4.Descricao;
                    Infringencia4 = rf.Rel_TpoInfCod4.Value;
                }

                if (rf.Rel_TpoInfCod5 > 0)
                {

                    var repoRel_TpoInfCod5 = new Repositorio<TipoDeServico>(db);
                    var resultRel_TpoInfCod5 = repoRel_TpoInfCod5.Get(rf.Rel_TpoInfCod5.Value);
                    txtInfringencia5.Text = rf.Rel_TpoInfCod5 + "-" + resultRel_TpoInfCod5.Descricao;
                    Infringencia5 = rf.Rel_TpoInfCod5.Value;
                }

            }
        }

        public override void Save()
        { 
        }
        public override void Save3()
        {
        }
                              

        /// <summary>
        /// Sets a fixed label text rather than a count of the typed characters.
        /// </summary>
        void txtConstatacaoRF_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            lblLenObsRF.Text = "Máximo de 8000 caracteres";
        }
        


        #endregion
    }
}
