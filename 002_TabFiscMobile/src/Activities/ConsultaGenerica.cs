/*
 * Shows a search screen over local database tables and either returns the chosen record's id to
 * the caller or starts a new report from a chosen company or professional. Three intent extras fix
 * the mode for the activity's lifetime: the kind of search, whether an id must be returned, and an
 * info line. Typing at least three characters and pressing search runs one query per search kind,
 * puts the rows in a kind-specific adapter and shows a count message. A tap on a row either sends
 * back an id through SetResult or, after an office-hours check and a confirmation, takes the
 * lowest free process number, inserts an RfTablet row, links the number to it and opens the RF
 * screen.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using LegacyBar.Library.Bar;
using TabFisc.Mobile.Adapters;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;
using TabFisc.Mobile.Util;
using TELMETRO.Mobile.Core.Android.Extensions;
using TELMETRO.Mobile.Core.Extensions;

namespace TabFisc.Mobile.Activities
{
    /// <summary>
    /// Locked to portrait; the view is the shared layCrud_generico layout, whose controls are
    /// looked up by id in BindControls.
    /// </summary>
    [Activity(
        Theme = "@style/Theme.PadraoOBTELIO",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ConsultaGenerica : OBTELIOBarActivity
    {
        /// <summary>
        /// True when the caller wants a record id back (selection mode) instead of a new report;
        /// missing extra means false.
        /// </summary>
        public bool RecuperaID { get { return Intent.GetBooleanExtra("recupera_id", false); } }
        /// <summary>
        /// Search kind cast from an int extra, 0 when absent; it selects the hint, the query, the
        /// title and which adapter field gets filled.
        /// </summary>
        public enTipoDeConsulta TipoConsulta { get { return (enTipoDeConsulta)Intent.GetIntExtra("tipo_consulta", 0); } }
        /// <summary>
        /// Optional text shown above the results until the first search replaces it with the count
        /// message.
        /// </summary>
        public string Info { get { return Intent.GetStringExtra("info_consulta"); } }

        /// <summary>
        /// One adapter field per search kind. Because TipoConsulta never changes within the
        /// activity, every search assigns the same field, and lstResultado_ItemClick finds it by
        /// testing which fields are non-null.
        /// </summary>
        private ConsultaEmpresaAdapter lstEmp;
        private ConsultaProfissionalAdapter lstProf;
        private ConsultaInfringenciaAdapter lstInfringencia;
        private ConsultaCidadeAdapter lstCidade;
        private ConsultaInfringenciaAdapter lstTipoServ;
        private ConsultaCepAdapter lstConsultaCEP;
        private ConsultaConstatacaoAdapter lstConstatacao;

        private EditText txtCriterio;
        private ListView lstResultado;
        private TextView lblInfo;
        /// <summary>
        /// Order matters: the layout must be set before BindControls looks up views, and
        /// BindObjects uses the bar and label that BindControls found.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.layCrud_generico);
            this.RecuperaAnimacaoViaIntent();
            BindControls();
            BindObjects();
        }

        private void BindControls()
        {
            LegacyBar = FindViewById<LegacyBar.Library.Bar.LegacyBar>(Resource.Id.lb_consulta);
            txtCriterio = FindViewById<EditText>(Resource.Id.txtCriterio);
            lstResultado = FindViewById<ListView>(Resource.Id.lstResultado);
            lblInfo = FindViewById<TextView>(Resource.Id.lblInfo);
            txtCriterio.EditorAction += txtCriterio_EditorAction;
            lstResultado.ItemClick += lstResultado_ItemClick;
            // Only the hint differs per kind here; kinds with an empty case keep whatever hint the
            // layout defines.
            switch (TipoConsulta)
            {
                case enTipoDeConsulta.Empresa:
                    txtCriterio.Hint = "Buscar por Empresa, CNPJ ou Registro OBTELIO";
                    break;
                case enTipoDeConsulta.Profissional:
                case enTipoDeConsulta.ProfSecagem:
                    txtCriterio.Hint = "Buscar por Nome, CPF ou Registro OBTELIO";
                    break;
                case enTipoDeConsulta.Cidades:
                    break;
                case enTipoDeConsulta.CepObra:
                    txtCriterio.Hint = "Buscar por Logradouro Cidade Bairro (nesta ordem)";
                    break;
                case enTipoDeConsulta.CepProprietario:
                    txtCriterio.Hint = "Buscar por Logradouro Cidade Bairro (nesta ordem)";
                    break;
                case enTipoDeConsulta.TipoServico:
                    break;
                case enTipoDeConsulta.ART:
                    break;
                case enTipoDeConsulta.ARTServicoImport:
                    break;
                default:
                    break;
            }
        }
        private void txtCriterio_EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            // Lets the keyboard's search key run the same search as the button, and marks the
            // event handled so it needs no further processing.
            if (e.ActionId == Android.Views.InputMethods.ImeAction.Search)
            {
                imgPesquisa_Click(sender, e);
                e.Handled = true;
            }
        }
        private void BindObjects()
        {
            // The back arrow in the bar goes through CancelaPesquisa, so it behaves differently in
            // selection mode.
            this.AddHomeAction(() => CancelaPesquisa(), Resource.Drawable.icone_arrow_back, true);
            LegacyBar.Title = TipoConsulta.GetDescription();
            lblInfo.Text = Info;
            // Hides the label when the info extra was empty so it takes no space.
            lblInfo.Visibility = lblInfo.Text.Length > 0 ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
        }
        private void CancelaPesquisa()
        {
            // In selection mode the caller gets Canceled with an empty intent and no id; otherwise
            // the user is taken to MainActivity.
            if (RecuperaID)
            {
                SetResult(Result.Canceled, new Intent());
                this.Finish();
                return;
            }
            else
                this.AbreActivityParaDireita<MainActivity>();
        }
        private void imgPesquisa_Click(object sender, EventArgs e)
        {
            // Inputs shorter than three non-blank characters are refused with a toast, and the
            // previous results stay on screen.
            if (txtCriterio.Text.Trim().Length < 3)
            {
                this.Toaster("Digite no mínimo 3 caracteres", TELMETRO.Mobile.Core.Android.Extensions.TipoToaster.Exclamation);
                return;
            }
            string msgResult;
            using (var db = new Database())
            {
                switch (TipoConsulta)
                {
                    case enTipoDeConsulta.Empresa:
                        {
                            // Spaces become %, the same rewrite the CEP query uses as a LIKE
                            // wildcard, so separate words can match with text between them.
                            var criterio = txtCriterio.Text.Replace(" ", "%");
                            criterio = UtilText.ReplaceAccentUnderscore(criterio);
                            lstEmp = new ConsultaEmpresaAdapter(this, db.Table<Empresa>().Where(x => x.RazaoSocial.Contains(criterio)).Take(500).OrderBy(x => x.RazaoSocial).ToList());
                            // Fallback chain when the name finds nothing: if the input with spaces
                            // removed parses as an int (for example "12 345" gives 12345) it is
                            // tried as the company Id, then the CNPJ; otherwise the CNPJ is tried
                            // directly.
                            if (lstEmp.Count < 1)
                            {
                                int idEmpresa;
                                if (int.TryParse(txtCriterio.Text.Replace(" ", ""), out idEmpresa))
                                {
                                    lstEmp = new ConsultaEmpresaAdapter(this, db.Table<Empresa>().Where(x => x.Id == idEmpresa).Take(500).OrderBy(x => x.RazaoSocial).ToList());
                                    if (lstEmp.Count < 1)
                                    {
                                        lstEmp = new ConsultaEmpresaAdapter(this, db.Table<Empresa>().Where(x => x.CNPJ.Contains(criterio)).Take(500).OrderBy(x => x.RazaoSocial).ToList());
                                    }
                                }
                                else
                                {
                                    lstEmp = new ConsultaEmpresaAdapter(this, db.Table<Empresa>().Where(x => x.CNPJ.Contains(criterio)).Take(500).OrderBy(x => x.RazaoSocial).ToList());
                                }
                            }
                            lstResultado.Adapter = lstEmp;
                        }
                        break;
                    case enTipoDeConsulta.Profissional:
                    case enTipoDeConsulta.ProfSecagem:
                    case enTipoDeConsulta.ProfBeneficiamento:
                    case enTipoDeConsulta.ProfClassificacao:
                    case enTipoDeConsulta.ProfOrganico:
                    case enTipoDeConsulta.ProfPPCI:
                    case enTipoDeConsulta.ProfPPRA:
                    case enTipoDeConsulta.ProfSPDA:
                        {
                            var criterio = txtCriterio.Text.Replace(" ", "%");
                            criterio = UtilText.ReplaceAccentUnderscore(criterio);
                            // Professionals are searched by name, then registration number
                            // (Carteira), then CPF, each step only when the previous one returned
                            // no rows. All the professional kinds share this query and adapter.
                            lstProf = new ConsultaProfissionalAdapter(this, db.Table<Profissional>().Where(x => x.Nome.Contains(criterio)).Take(500).OrderBy(x => x.Nome).ToList());
                            if (lstProf.Count < 1)
                            {
                                lstProf = new ConsultaProfissionalAdapter(this, db.Table<Profissional>().Where(x => x.Carteira.Contains(criterio)).Take(500).OrderBy(x => x.Nome).ToList());
                                if (lstProf.Count < 1)
                                {
                                    lstProf = new ConsultaProfissionalAdapter(this, db.Table<Profissional>().Where(x => x.CPF.Contains(criterio)).Take(500).OrderBy(x => x.Nome).ToList());
                                }
                            }
                            lstResultado.Adapter = lstProf;
                        }
                        break;
                    case enTipoDeConsulta.Cidades:
                        {
                            var criterio = txtCriterio.Text.Replace(" ", "%");
                            lstCidade = new ConsultaCidadeAdapter(this, db.Table<CidadesPR>().Where(x => x.Cidade.Contains(criterio)).Take(500).OrderBy(x => x.Cidade).ToList());
                            lstResultado.Adapter = lstCidade;
                        }
                        break;
                    case enTipoDeConsulta.TipoServico:
                        {
                            // Only TipoDeServico rows with Ordenacao equal to 1 are searched,
                            // using the raw typed text, without the space rewrite.
                            lstTipoServ = new ConsultaInfringenciaAdapter(this, db.Table<TipoDeServico>().Where(x => x.Ordenacao == 1 && x.Descricao.Contains(txtCriterio.Text)).Take(500).OrderBy(x => x.Descricao).ToList());
                            lstResultado.Adapter = lstTipoServ;
                        }
                        break;
                    case enTipoDeConsulta.Constatacao:
                        {
                            var criterio = txtCriterio.Text.Replace(" ", "%");
                            lstConstatacao = new ConsultaConstatacaoAdapter(this, db.Table<Constatacao>().Where(x => x.Descricao.Contains(txtCriterio.Text)).Take(500).OrderBy(x => x.Descricao).ToList());
                            lstResultado.Adapter = lstConstatacao;
                        }
                        break;
                    case enTipoDeConsulta.CepObra:
                    case enTipoDeConsulta.CepProprietario:
                        {
                            var criterio = txtCriterio.Text.Replace(" ", "%");
                            // The three address columns are joined with nulls read as empty, and
                            // the pattern is wrapped in % on both sides. Typing "Rua A Centro"
                            // gives "%Rua%A%Centro%", which matches only when those words appear
                            // in street, city, district order, as the hint says. This query stops
                            // at 100 rows instead of 500.
                            lstConsultaCEP = new ConsultaCepAdapter(this, db.Query<Cep>(@"
            SELECT 
                Cep.Id,
                Cep.NomeLogradouro,
                Cep.Cidade,
                Cep.Bairro,
                Cep.Uf
            FROM 
                Cep
            WHERE
                 ((IFNULL(NomeLogradouro, '') || IFNULL(Cidade, '') || IFNULL(Bairro, ''))) like ?
            ORDER BY
                Cep.NomeLogradouro,
                Cep.Cidade
            LIMIT 100", string.Format("{0}{1}{0}", "%", criterio)).ToList());
                            lstResultado.Adapter = lstConsultaCEP;
                        }
                        break;
                }
                // Count comes from the adapter now attached, so it reflects whichever fallback
                // step produced rows.
                msgResult = "Encontrados " + lstResultado.Count + " resultados para '" + txtCriterio.Text + "'";
                if (lstResultado.Count == 1)
                {
                    msgResult = "Encontrado " + lstResultado.Count + " resultado para '" + txtCriterio.Text + "'";
                }

                // Exactly 500 rows (100 for the CEP query) is read as the cap being hit, so the
                // message says "more than" the cap.
                if (lstResultado.Count == 500 || (lstResultado.Adapter == lstConsultaCEP && lstResultado.Count == 100))
                {
                    msgResult = "Encontrados mais de " + lstResultado.Count + " resultados para '" + txtCriterio.Text + "'";
                }
                // With no rows the label is cleared and hidden, and the toast below reports the
                // empty result instead.
                if (lstResultado.Count == 0)
                {
                    msgResult = "";

                }
            }
            lblInfo.Text = msgResult;
            lblInfo.Visibility = lblInfo.Text.Length > 0 ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
            // The keyboard is hidden only when there is something to look at; on no results it
            // stays open for another try.
            if (lstResultado.Count > 0)
            {
                this.EscondeTeclado();
            }
            else
            {
                this.Toaster("Nenhum resultado encontrado para '" + txtCriterio.Text + "'", TELMETRO.Mobile.Core.Android.Extensions.TipoToaster.Exclamation);
            }
        }
        private void lstResultado_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            // Outside selection mode only company and professional results act on a tap; other
            // kinds do nothing.
            if (!RecuperaID)
            {
                if (lstEmp != null)
                {
                    // The hours check runs before the confirmation dialog, so outside permitted
                    // hours nothing is created.
                    if (!new RfTablet().HorarioLiberadoParaFinalizar())
                    {
                        this.Toaster("Usuário sem permissão para criação de relatórios fora do horário de expediente.", TELMETRO.Mobile.Core.Android.Extensions.TipoToaster.Exclamation);
                        return;
                    }
                    // The position is captured in the lambda and read again from lstEmp when the
                    // user confirms.
                    this.MensagemDeConfirmacao("Atenção", "Deseja criar Novo RF a partir da Empresa selecionada?", () => NovaRFEmpresa(e.Position), null);
                    return;
                }
                if (lstProf != null)
                {
                    if (!new RfTablet().HorarioLiberadoParaFinalizar())
                    {
                        this.Toaster("Usuário sem permissão para criação de relatórios fora do horário de expediente.", TELMETRO.Mobile.Core.Android.Extensions.TipoToaster.Exclamation);
                        return;
                    }
                    this.MensagemDeConfirmacao("Atenção", "Deseja criar Novo RF a partir do Profissional selecionado?", () => NovaRFProfissional(e.Position), null);
                    return;
                }
            }
            else {
                // Exactly one adapter field is set for the current search kind, so only one
                // PutExtra runs and the caller receives that record's Id under "id".
                Intent i = new Intent();
                if (lstEmp != null)
                    i.PutExtra("id" , lstEmp[e.Position].Id);
                if (lstProf != null)
                    i.PutExtra("id", lstProf[e.Position].Id);
                if (lstCidade != null)
                    i.PutExtra("id", lstCidade[e.Position].Id);
                if (lstTipoServ != null)
                    i.PutExtra("id", lstTipoServ[e.Position].Id);
                if (lstInfringencia != null)
                    i.PutExtra("id", lstInfringencia[e.Position].Id);
                if (lstConstatacao != null)
                    i.PutExtra("id", lstConstatacao[e.Position].Id);
                if (lstConsultaCEP != null)
                    i.PutExtra("id", lstConsultaCEP[e.Position].Id);
                // Finishing right after SetResult delivers the id to the activity that started
                // this one for a result.
                SetResult(Result.Ok, i);
                this.Finish();

            }
        }
        /// <summary>
        /// Builds a new legal-entity report from the tapped company and opens it.
        /// </summary>
        private void NovaRFEmpresa(int posicao)
        {
            using (var db = new Database())
            {
                // Claims the free numbering row (IdRfTablet null) with the smallest
                // NumeroProcesso. When none is left, a toast is shown and no report is inserted.
                var numeracao = db.Table<NumeracaoRfTablet>().Where(x => x.IdRfTablet == null).OrderBy(x => x.NumeroProcesso).FirstOrDefault();
                if (numeracao == null)
                {
                    this.Toaster("Impossível criar RF. Nenhuma numeração disponivel!", TELMETRO.Mobile.Core.Android.Extensions.TipoToaster.Exclamation);
                    return;
                }
                var empresa = lstEmp[posicao];
                var rf = new RfTablet();
                rf.NumeroProcesso = numeracao.NumeroProcesso;
                rf.DataDigitacao = DateTime.Now;
                rf.DataFiscalizacao = DateTime.Now;
                rf.Proprietario = empresa.NomeFantasia;
                // Dots, dashes and slashes are stripped so the CNPJ is stored as digits only.
                string cnpj = empresa.CNPJ.Replace(".", "");
                cnpj = cnpj.Replace("-", "");
                cnpj = cnpj.Replace("/", "");
                rf.CnpjCpfProprietario = cnpj;
                rf.LogradouroProprietario = empresa.Endereco;
                rf.BairroProprietario = empresa.Bairro;
                rf.TipoProprietario = Rf.enTipoProprietario.Juridica;
                // The postal code is copied only when its text form is exactly 8 characters;
                // otherwise CepProprietario is left unset.
                if (empresa.Cep.ToString().Length == 8)
                {
                    rf.CepProprietario = empresa.Cep;
                }
                // Insert comes first because the numbering row is then linked through rf.Id, which
                // marks that number as used for later searches.
                db.Insert(rf);
                numeracao.IdRfTablet = rf.Id;
                db.Update(numeracao);
                // The id passed to the RF screen is read back by process number; ExecuteScalar
                // takes the first row, which with ORDER BY id is the lowest id carrying that
                // number.
                int rfId = db.ExecuteScalar<int>("SELECT id FROM RfTablet WHERE NumeroProcesso=? ORDER BY id ", numeracao.NumeroProcesso);
                var intent = new Intent(this, typeof(RF));
                intent.PutExtra("rf_id", rfId);
                this.AbreActivityParaEsquerda<RF>(intent);
            }
        }
        /// <summary>
        /// Builds a new natural-person report from the tapped professional, with the same numbering
        /// claim, insert, link and open steps as NovaRFEmpresa.
        /// </summary>
        private void NovaRFProfissional(int posicao)
        {
            using (var db = new Database())
            {
                var numeracao = db.Table<NumeracaoRfTablet>().Where(x => x.IdRfTablet == null).OrderBy(x => x.NumeroProcesso).FirstOrDefault();
                if (numeracao == null)
                {
                    this.Toaster("Impossível criar RF. Nenhuma numeração disponível!", TELMETRO.Mobile.Core.Android.Extensions.TipoToaster.Exclamation);
                    return;
                }
                var profissional = lstProf[posicao];
                var rf = new RfTablet();
                rf.NumeroProcesso = numeracao.NumeroProcesso;
                rf.DataDigitacao = DateTime.Now;
                rf.DataFiscalizacao = DateTime.Now;
                rf.Proprietario = profissional.Nome;
                string cpf = profissional.CPF.Replace(".", "");
                cpf = cpf.Replace("-", "");
                cpf = cpf.Replace("/", "");
                rf.CnpjCpfProprietario = cpf;
                rf.TipoProprietario = Rf.enTipoProprietario.Fisica;
                rf.TipoObra = Rf.enTipoObra.Fisica;

                // A stored value of "0" means no phone. A number is its area code plus a space
                // plus the cleaned digits: DDDCelular "(51)" and FoneCelular "9999-1234" give "51
                // 99991234".
                string telefone = "";
                string dddCelular = profissional.DDDCelular;
                if (dddCelular == "0")
                    dddCelular = "";
                else
                    dddCelular = LimpaTelefone(dddCelular);
                string celular = profissional.FoneCelular;
                if (celular == "0")
                    celular = "";
                else
                    celular = dddCelular + " " + LimpaTelefone(celular);
                string dddComercial = profissional.DDDComercial;
                if (dddComercial == "0")
                    dddComercial = "";
                else
                    dddComercial = LimpaTelefone(dddComercial);
                string comercial = profissional.FoneComercial;
                if (comercial == "0")
                    comercial = "";
                else
                    comercial = dddComercial + " " + LimpaTelefone(comercial);
                // When both numbers exist, the office number is checked second and wins; with
                // neither, Telefone is an empty string.
                if (celular != "")
                    telefone = celular;
                if (comercial != "")
                    telefone = comercial;
                rf.Telefone = telefone;
                rf.RegistrProprietario = profissional.Carteira;

                // The city is looked up as "<name> - RS", with one pass replacing double spaces by
                // single ones; a stored name ending in a space thus still yields a single space
                // before the dash.
                string cidade = profissional.Cidade + " - RS";
                cidade = cidade.Replace("  ", " ");
                var cidades = db.Table<CidadesPR>().Where(x => x.Cidade == cidade).OrderBy(x => x.Cidade).ToList();
                // Stored as "<Id>-<Cidade>" from the first exact match; with no match
                // CidadeProprietario stays unset.
                if (cidades.Count > 0)
                    rf.CidadeProprietario = cidades[0].Id + "-" + cidades[0].Cidade;

                db.Insert(rf);
                numeracao.IdRfTablet = rf.Id;
                db.Update(numeracao);
                int rfId = db.ExecuteScalar<int>("SELECT id FROM RfTablet WHERE NumeroProcesso=? ORDER BY id ", numeracao.NumeroProcesso);
                var intent = new Intent(this, typeof(RF));
                intent.PutExtra("rf_id", rfId);
                this.AbreActivityParaEsquerda<RF>(intent);
            }
        }
        /// <summary>
        /// Removes dashes, parentheses and slashes; spaces and other characters are kept as they
        /// are.
        /// </summary>
        private static string LimpaTelefone(string telefone)
        {
            telefone = telefone.Replace("-", "");
            telefone = telefone.Replace("(", "");
            telefone = telefone.Replace(")", "");
            telefone = telefone.Replace("/", "");
            return telefone;
        }
    }

}
