/*
 * Shows, in a full-screen dialog, the irregularity records stored for one RF, and lets the user
 * delete or save them in the local database. A constructor fixes the RF id and either an arrolado
 * type with an optional irregularity id, or a document id whose arrolado type is read at once.
 * OnCreateView looks up the views and fills up to 21 text rows from IrregularidadeTablet joined to
 * TipoDeServico. It then applies the irregularity or document it was given. Deleting through a
 * long press on the first row, and Salvar, both refill the rows through BindObjects. Fechar
 * refreshes the calling RF fragment before the dialog is dismissed.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using TELMETRO.Mobile.Core.Android.Extensions;
using TELMETRO.Mobile.Core.DTO;
using LegacyBar.Library.Bar;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;
using TabFisc.Mobile.Core.Repositories;
using TabFisc.Mobile.Util;
using AlertDialog = Android.App.AlertDialog;

#endregion

namespace TabFisc.Mobile.Fragments
{
    public class RfIrregularidade : Android.Support.V4.App.DialogFragment
    {
        /// <summary>
        /// Root of the inflated layout; set in OnCreateView and used by OnResume to find the
        /// container that gets the entry animation.
        /// </summary>
        private View view;

        /// <summary>
        /// View from the caller that Fechar makes visible again when this dialog closes.
        /// </summary>
        private readonly View _viewCaller;

        /// <summary>
        /// Calling fragment; Fechar asks it to reload its RF so it shows the changes made here.
        /// </summary>
        private readonly RfBase _fragmentRFBase;
        /// <summary>
        /// RF whose irregularities are listed; the row queries in BindObjects and the new sequence
        /// in Salvar are all filtered by it.
        /// </summary>
        private int _idRf;
        /// <summary>
        /// Set only by the document constructor; CarregaDocumentoParaGerarIrregularidade returns at
        /// once while it is null.
        /// </summary>
        private int? _idDocumento;
        /// <summary>
        /// When set, Salvar loads and updates this record instead of inserting a new one.
        /// </summary>
        private int? _idIrregularidade;
        /// <summary>
        /// Raw integer backing TipoArrolado; null means the arrolado type is not known yet.
        /// </summary>
        private int? _tipoArrolado;
        /// <summary>
        /// Enum name of the document's arrolado type, filled by the document constructor.
        /// </summary>
        private string _descrArrolado;

        private LegacyBar.Library.Bar.LegacyBar toolbar;
        /// <summary>
        /// Twenty-one fixed rows: BindObjects writes the i-th loaded irregularity into the field
        /// numbered i + 1, and only txtinf1 has a delete handler.
        /// </summary>
        private TextView txtinf1;
        private TextView txtinf2;
        private TextView txtinf3;
        private TextView txtinf4;
        private TextView txtinf5;
        private TextView txtinf6;
        private TextView txtinf7;
        private TextView txtinf8;
        private TextView txtinf9;
        private TextView txtinf10;
        private TextView txtinf11;
        private TextView txtinf12;
        private TextView txtinf13;
        private TextView txtinf14;
        private TextView txtinf15;
        private TextView txtinf16;
        private TextView txtinf17;
        private TextView txtinf18;
        private TextView txtinf19;
        private TextView txtinf20;
        private TextView txtinf21;

        public string Cep { get; set; }

        /// <summary>
        /// Typed view over _tipoArrolado: the getter casts the stored integer to the enum or
        /// returns null, and the setter stores the value through the ToInt extension.
        /// </summary>
        public Core.Domain.Rf.enTipoArrolado? TipoArrolado
        {
            get
            {
                if (!this._tipoArrolado.HasValue)
                {
                    return null;
                }

                return (Core.Domain.Rf.enTipoArrolado)_tipoArrolado.Value;
            }
            set { _tipoArrolado = value.ToInt(); }
        }

        public int? CodigoProfissional { get; set; }

        public int? CodigoEmpresa { get; set; }

        //INCLUIR IRREGULARIDADE
        public RfIrregularidade(RfBase fragmentRFBase, View viewCaller,int? tipoArrolado, int idRf, int? idIrr = null)
        {
            // Used to add an irregularity; passing idIrr makes Salvar load and update that record
            // instead of inserting.
            _fragmentRFBase = fragmentRFBase;
            _viewCaller = viewCaller;

            _tipoArrolado = tipoArrolado;

            if (tipoArrolado.HasValue) TipoArrolado = (Core.Domain.Rf.enTipoArrolado)tipoArrolado.Value;

            _idRf = idRf;

            _idIrregularidade = idIrr;
        }
        //INCLUIR IRREGULARIDADE A PARTIR DE UM DOCUMENTO
        public RfIrregularidade(RfBase fragmentRFBase, View viewCaller, int idRf, int idDocumento)
        {
            // Used to create an irregularity from a document; the document is read here in the
            // constructor, so its arrolado type is known before the view is built.
            _fragmentRFBase = fragmentRFBase;
            _viewCaller = viewCaller;

            _idRf = idRf;
            _idDocumento = idDocumento;
            //Traz o Tipo de arrolado do documento para o RF
            using (var db = new Database())
            {
                // The nullable id was just assigned from an int, so it always has a value at this
                // call.
                DocumentoTablet _documento = db.Get<DocumentoTablet>(_idDocumento);
                _tipoArrolado = ((int)_documento.TipoArrolado);
                _descrArrolado = _documento.TipoArrolado.ToString();
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Android needs window features requested before content is attached, which is why
            // this call comes before Inflate.
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            view = inflater.Inflate(Resource.Layout.RfIrregularidade, container, true);


            // Order matters: BindControls must assign the text fields before BindObjects writes
            // into them, and CarregaIrregularidade runs after BindObjects, so the type it reads
            // replaces any type BindObjects set.
            BindControls(view);

            BindObjects(view);

            CarregaIrregularidade(_idIrregularidade, view);

            CarregaDocumentoParaGerarIrregularidade(_idDocumento, view);

            return view;
        }

        public override void OnResume()
        {
            //fonte da animação de entrada
            ((LinearLayout)view.FindViewById(Resource.Id.root)).Animation = AnimationUtils.LoadAnimation(Activity, Resource.Animation.slide_in_up);
            // Stretches the dialog window to the full screen each time it resumes.
            Dialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            base.OnResume();
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            // The request code is read as the enTipoDeConsulta value of the query that was
            // started.
            var tipoDeConsulta = (enTipoDeConsulta)requestCode;

            // A cancelled result carries no usable data, so it returns before the intent is read.
            if (resultCode == (int)Result.Canceled)
            {
                return;
            }

            if (tipoDeConsulta == enTipoDeConsulta.TipoServico)
            {
                var idDoTipoDeServico = data.GetIntExtra("id", 0);
            }
        }

        private void BindControls(View view)
        {
            //ClickListeners

            toolbar = view.FindViewById<LegacyBar.Library.Bar.LegacyBar>(Resource.Id.toolbar);
            txtinf1 = view.FindViewById<TextView>(Resource.Id.txtinf1);
            txtinf2 = view.FindViewById<TextView>(Resource.Id.txtinf2);
            txtinf3 = view.FindViewById<TextView>(Resource.Id.txtinf3);
            txtinf4 = view.FindViewById<TextView>(Resource.Id.txtinf4);
            txtinf5 = view.FindViewById<TextView>(Resource.Id.txtinf5);
            txtinf6 = view.FindViewById<TextView>(Resource.Id.txtinf6);
            txtinf7 = view.FindViewById<TextView>(Resource.Id.txtinf7);
            txtinf8 = view.FindViewById<TextView>(Resource.Id.txtinf8);
            txtinf9 = view.FindViewById<TextView>(Resource.Id.txtinf9);
            txtinf10 = view.FindViewById<TextView>(Resource.Id.txtinf10);
            txtinf11 = view.FindViewById<TextView>(Resource.Id.txtinf11);
            txtinf12 = view.FindViewById<TextView>(Resource.Id.txtinf12);
            txtinf13 = view.FindViewById<TextView>(Resource.Id.txtinf13);
            txtinf14 = view.FindViewById<TextView>(Resource.Id.txtinf14);
            txtinf15 = view.FindViewById<TextView>(Resource.Id.txtinf15);
            txtinf16 = view.FindViewById<TextView>(Resource.Id.txtinf16);
            txtinf17 = view.FindViewById<TextView>(Resource.Id.txtinf17);
            txtinf18 = view.FindViewById<TextView>(Resource.Id.txtinf18);
            txtinf19 = view.FindViewById<TextView>(Resource.Id.txtinf19);
            txtinf20 = view.FindViewById<TextView>(Resource.Id.txtinf20);
            txtinf21 = view.FindViewById<TextView>(Resource.Id.txtinf21);

            // Long press on the first row: after confirmation it takes the text before the first
            // '-' as the record id, so "5 - Obra" gives "5". It deletes that row in a transaction
            // and refills the list.
            EventHandler<View.LongClickEventArgs> deletaItemSelecionado =
            (s, e) =>
            {

                this.Activity.MensagemDeConfirmacao("Excluir servico", "Confirma exclusao da infligencia?",
                    () =>
                    {
                        using (var db = new Database())
                        {
                            var textoInf1 = txtinf1.Text;
                            var partes = txtinf1.Text.Split('-');
                            string idInf = partes[0];
                            idInf = idInf.Trim();

                            db.RunInTransaction(() =>
                            {
                                db.Execute("DELETE FROM IrregularidadeTablet WHERE id=?;", idInf);
                           });


                            Activity.Toaster("Infligencia removida");
                            // Null is passed because BindObjects works only on the fields, not on
                            // its argument.
                            BindObjects(null);
                        }
                    });


            };


            txtinf1.LongClick += deletaItemSelecionado;
        }

        private void BindObjects(View view)
        {
            using (var db = new Database())
            {
                // Looks up the type from the stored irregularity only when no type was given and
                // an irregularity id exists.
                if (!this.TipoArrolado.HasValue && this._idIrregularidade.HasValue)
                {
                    var e = new Repositorio<Organograma>(db).Get<IrregularidadeTablet>(this._idIrregularidade.Value);
                    this.TipoArrolado = e.TipoArrolado;
                }

                var tipoServicoRepo = new Repositorio<TipoDeServico>(db);
                tipoServicoRepo.ListarTodos(x => x.Descricao).Select(dto => new Bindable(dto.Id, dto.Descricao)).ToList();

                // Only the first 21 rows are shown, one per text field below.
                int maxReg = Math.Min(db.ExecuteScalar<int>("SELECT Count(TipoInfracao) FROM IrregularidadeTablet WHERE idRF=" + _idRf), 21);
                // id holds the last id read; each pass asks for the smallest id above it under
                // this RF, so the rows are walked in ascending order. With ids 5, 9 and 12 the
                // passes yield 5, then 9, then 12.
                int id = 0;
                // Arrays are fixed at 21 entries to match the text fields; with fewer rows the
                // remaining entries stay 0 and null.
                int[] idInfracao = new int[21];
                string[] infracao = new string[21];
                for (int i = 0; i <= maxReg - 1; i++)
                {
                    id = db.ExecuteScalar<int>("SELECT id FROM IrregularidadeTablet WHERE idRF=" + _idRf + " AND id >" + id + " ORDER BY id ");
                    int tipoInfracao = db.ExecuteScalar<int>("SELECT TipoInfracao FROM IrregularidadeTablet WHERE idRF=" + _idRf + " AND id >" + id + " ORDER BY id ");
                    int tipoDeServicoART = db.ExecuteScalar<int>("SELECT TipoDeServicoART FROM IrregularidadeTablet WHERE idRF=" + _idRf + " AND id >" + id + " ORDER BY id ");
                    int IdRF = db.ExecuteScalar<int>("SELECT idRf FROM IrregularidadeTablet WHERE idRF=" + _idRf + " AND id >" + id + " ORDER BY id ");
                    int Sequencia = db.ExecuteScalar<int>("SELECT Sequencia FROM IrregularidadeTablet WHERE idRF=" + _idRf + " AND id >" + id + " ORDER BY id ");
                    idInfracao[i] = id;
                }
                var desc = "";
                for (int i = 0; i <= maxReg - 1; i++)
                {
                    // The description comes from the TipoDeServico row whose id equals the
                    // irregularity's TipoInfracao. Row text is "id - description", the form the
                    // delete handler splits on '-'.
                    desc = db.ExecuteScalar<string>("SELECT Descricao FROM TipoDeServico WHERE id = (SELECT TipoInfracao FROM IrregularidadeTablet WHERE id = ?)", idInfracao[i]);
                    infracao[i] = idInfracao[i] + " - " + desc;
                }

                // Fields past maxReg receive the null entries left in the array.
                txtinf1.Text = infracao[0];
                txtinf2.Text = infracao[1];
                txtinf3.Text = infracao[2];
                txtinf4.Text = infracao[3];
                txtinf5.Text = infracao[4];
                txtinf6.Text = infracao[5];
                txtinf7.Text = infracao[6];
                txtinf8.Text = infracao[7];
                txtinf9.Text = infracao[8];
                txtinf10.Text = infracao[9];
                txtinf11.Text = infracao[10];
                txtinf12.Text = infracao[11];
                txtinf13.Text = infracao[12];
                txtinf14.Text = infracao[13];
                txtinf15.Text = infracao[14];
                txtinf16.Text = infracao[15];
                txtinf17.Text = infracao[16];
                txtinf18.Text = infracao[17];
                txtinf19.Text = infracao[18];
                txtinf20.Text = infracao[19];
                txtinf21.Text = infracao[20];
            }





        }





        /// <summary>
        /// Reads the irregularity given at construction and takes its arrolado type; with no id
        /// there is nothing to load.
        /// </summary>
        private void CarregaIrregularidade(int? _idIrreg, View view) //carrega o IrregularidadeTablet por ID
        {
            if (!_idIrreg.HasValue)
            {
                return;
            }

            using (var db = new Database())
            {
                var r = new Repositorio<IrregularidadeTablet>(db);

                var irr = r.Get(_idIrreg.Value);

                TipoArrolado = irr.TipoArrolado;
            }
        }

        /// <summary>
        /// Returns when no document was given; otherwise reads the document by id on its own
        /// database connection.
        /// </summary>
        private void CarregaDocumentoParaGerarIrregularidade(int? _idDocumento, View view)
        {
            if (!_idDocumento.HasValue)
            {
                return;
            }

            using (var db = new Database())
            {
                var r = new Repositorio<DocumentoTablet>(db);

                var doc = db.Get<DocumentoTablet>(_idDocumento);
            }
        }

        /// <summary>
        /// Reloads the caller's RF and restores its view first, then slides the dialog out. Dismiss
        /// runs in the animation callback, so the dialog stays until the animation ends.
        /// </summary>
        private void Fechar(View view)
        {
            _fragmentRFBase.CarregaRF();
            _viewCaller.Visibility = ViewStates.Visible;
            this.Activity.AnimaObjeto(view, Resource.Animation.slide_out_down, (sender, e) =>
            {
                Dismiss();
            });
        }

        /// <summary>
        /// Returns the messages that block saving; Salvar shows them and stops when the list has
        /// entries, and an empty list lets it continue.
        /// </summary>
        private IList<string> ValidaDados()
        {
            var mensagens = new List<string>(5);

            return mensagens;
        }

        private void Salvar(View view)
        {
            // Starts as a new record with Id 0 and is replaced by the stored one when an
            // irregularity id was given; Id 0 then chooses insert over update.
            IrregularidadeTablet irr = new IrregularidadeTablet();

            IList<string> mensagens = ValidaDados();
            if (mensagens.Count > 0)
            {
                Activity.EscondeTeclado();
                Activity.Toaster(mensagens, TipoToaster.Exclamation);
                return;
            }

            //Salvar no banco
            using (var db = new Database())
            {
                var irrRepo = new Repositorio<IrregularidadeTablet>(db);
                if (this._idIrregularidade.HasValue)
                {
                    irr = irrRepo.Get(this._idIrregularidade.Value);
                }

                //Gravar dados na tabela IRREGULARIDADE
                irr.IdRF = _idRf;
                // TipoArrolado must have a value here; reading Value on an empty nullable throws
                // InvalidOperationException.
                irr.TipoArrolado = TipoArrolado.Value;

                db.RunInTransaction(() =>
                {

                    if (irr.Id == 0)
                    {
                        // A new record gets the next sequence for this RF from SQL_NOVA_SEQ,
                        // computed in the same transaction as the insert.
                        irr.Sequencia = db.ExecuteScalar<int>(IrregularidadeTablet.SQL_NOVA_SEQ, _idRf);
                        db.Insert(irr);
                    }
                    else
                    {
                        db.Update(irr);
                    }
                });
                Activity.Toaster("Infligencia Adicionada");

                //Atualiza tela inicial
                BindObjects(null);
            }
        }


        //CONSULTAS
        private string DescricaoTipoArrolado(int tipoArrolado)
        {
            // Maps arrolado codes to labels: 1 is professional, 2 and 4 both give company, and 3
            // is a person or entity without registration. Any other code yields an empty string.
            switch (tipoArrolado)
            {
                case 1:
                    return "Arrolado: Profissional";
                case 2:
                    return "Arrolado: Empresa";
                case 3:
                    return "Arrolado: PF/PJ Sem Registro";
                case 4:
                    return "Arrolado: Empresa";
            }
            return "";
        }
    }
}
