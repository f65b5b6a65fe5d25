/*
 * Shows a list of ART rows matching a query passed in the starting Intent, lets the user tick
 * rows, and attaches the ticked ARTs to an RfTablet record: either a new one built from the ticked
 * rows, or the one whose NumeroProcesso matches RfID. OnCreate binds the views, chooses the back
 * action from RfID and runs the search. The local search builds artsAdapter, and the handlers
 * later read the user's ticks from it through ARTsSecundarias. Tapping a row while a mobile or
 * Wi-Fi connection is active offers a refresh from the web service or a browser download. A
 * refresh stores the returned rows and reruns the local search with atualiza 1. When the matching
 * RfTablet has a non-empty retornaTipoART, the screen allows one selection only and fills a single
 * ART field on that record.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using TELMETRO.Mobile.Core.Android.Extensions;
using TELMETRO.Mobile.Core.Android.Util;
using TELMETRO.Mobile.Core.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web.Services.Protocols;
using SQLite;
using TabFisc.Mobile.Adapters;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;
using TabFisc.Mobile.Core.Interfaces;
using TabFisc.Mobile.Core.QueryObjects;
using TabFisc.Mobile.Core.Repositories;
using TabFisc.Mobile.InfoFiscSyncWSArtAtualiza;
using TabFisc.Mobile.TabFiscSyncWS;
using TabFisc.Mobile.Util;

namespace TabFisc.Mobile.Activities
{
    /// <summary>
    /// Orientation and screen-layout changes are handled by the activity instead of recreating it,
    /// so OnCreate does not run again and the search is not repeated on rotation.
    /// </summary>
    [Activity(Theme = "@style/Theme.PadraoOBTELIO", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenLayout | Android.Content.PM.ConfigChanges.Orientation)]
    public class ARTPesquisaResult : OBTELIOBarActivity, IScrollListener, View.IOnClickListener
    {

        /// <summary>
        /// Counts OnClick calls since the last reset; together with selecionado it enforces one
        /// selection when retornaTipoART is set.
        /// </summary>
        int contador;
        /// <summary>
        /// Row position recorded on the first click in single-selection mode; later clicks are
        /// compared with it.
        /// </summary>
        int selecionado;
        /// <summary>
        /// Empty means the ticked ARTs are attached as a group; otherwise it holds the value copied
        /// from the RfTablet, such as "RIV" or "Secagem", which chooses the field that retornaART
        /// fills.
        /// </summary>
        string retornaTipoART = "";

        /// <summary>
        /// Assigned only by PesquisaARTEmbarcada with atualiza 0; the click, toggle and sort
        /// handlers read it, so they depend on that search having run.
        /// </summary>
        ListaARTsAdapter artsAdapter;
        /// <summary>
        /// These lookup adapters serve as result lists; the code reads only their first entry, and
        /// each lookup overwrites the field.
        /// </summary>
        ConsultaCidadeAdapter lstCid;
        ConsultaProfissionalAdapter lstProf;
        ConsultaEmpresaAdapter lstEmp;

        ListView lstARTs;
        ScrollViewObservable hScrollARTsData;
        TextView txtARTsSecundarias;
        TextView txtARTPrimaria;

        /// <summary>
        /// SOAP client called by atualizaART from a pool thread.
        /// </summary>
        public InfoFiscSyncWSArtAtualiza.wsbuscaART wsAtualizaArt = new InfoFiscSyncWSArtAtualiza.wsbuscaART();

        /// <summary>
        /// Read from the Intent on every access; false when the extra is absent.
        /// </summary>
        public bool PesquisaOnline { get { return Intent.GetBooleanExtra("pesquisaOnline", false); } }
        /// <summary>
        /// Deserialized again from the "query" extra on every access, so each read returns a fresh
        /// object.
        /// </summary>
        public ArtParametrosDTO ParametrosConsulta { get { return JsonConvert.DeserializeObject<ArtParametrosDTO>(Intent.GetStringExtra("query")); } }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // The layout must be set before BindControls, because FindViewById searches it.
            SetContentView(Resource.Layout.ARTPesquisaResult);
            this.RecuperaAnimacaoViaIntent();
            BindControls();
            BindObjects();
            // Runs last because the search assigns lstARTs.Adapter, which BindControls has
            // located.
            ExecutaPesquisa();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            base.OnCreateOptionsMenu(menu);
            // The ordernar menu supplies the two arrow items that OnOptionsItemSelected maps to
            // ascending and descending sorting.
            MenuInflater.Inflate(Resource.Menu.ordernar, menu);
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Returns true for every item, including items that match neither id.
            if (item.ItemId == Resource.Id.mnuAtivaSetaParaCima) OrdenaTabela("asc");
            if (item.ItemId == Resource.Id.mnuAtivaSetaParaBaixo) OrdenaTabela("desc");
            return true;
        }

        void BindControls()
        {
            LegacyBar = FindViewById<LegacyBar.Library.Bar.LegacyBar>(Resource.Id.barPadrao);
            lstARTs = FindViewById<ListView>(Resource.Id.lsArtResult);
            hScrollARTsData = FindViewById<ScrollViewObservable>(Resource.Id.horizontalScrollView);
            txtARTsSecundarias = FindViewById<TextView>(Resource.Id.txtARTsSecundarias);
            txtARTPrimaria = FindViewById<TextView>(Resource.Id.txtARTPrimaria);
            // The activity receives scroll events from the horizontal scroller through
            // IScrollListener.
            hScrollARTsData.setScrollViewListener(this);
            // The label is shown only while rows are ticked; tapping it starts attaching them.
            txtARTsSecundarias.Click += txtARTsSecundarias_ItemClick;
            lstARTs.ItemClick += lstARTs_ItemClick;
        }

        void BindObjects()
        {
            // The "mais" bar button opens the options menu, so sorting can also be reached from
            // the bar.
            LegacyBar.AddAction(new CustomActionBar(this, Resource.Drawable.mais, v => OpenOptionsMenu()));

            using (var db = new Database())
            {
                var repo = new Repositorio<RfTablet>(db);
                repo.Get(RfID);
            }

            // With RfID 0 back only closes the screen; otherwise it reopens the RF screen for the
            // record whose NumeroProcesso matches RfID.
            if (RfID == 0)
            {
                AddHomeAction(() => mnuFecharPesquisa(), Resource.Drawable.back, true);
            }
            else
            {
                AddHomeAction(() => mnuFecharPesquisaVoltaRF(), Resource.Drawable.back, true);
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // A cancelled result is ignored. Any other result for an ART request is passed back
            // to the caller, and the screen closes.
            if (resultCode == Result.Canceled)
            {
                return;
            }
            // The request code is read as an enTipoDeConsulta, so only requests started with the
            // ART value are answered here.
            var tipo = (enTipoDeConsulta)requestCode;

            if (tipo == enTipoDeConsulta.ART)
            {
                var i = new Intent();
                this.SetResult(Result.Ok, i);
                this.Finish();
            }
        }

        private void mnuFecharPesquisaVoltaRF()
        {
            using (var db = new Database())
            {
                // NumeroProcesso is compared with RfID as text, and the lowest matching id is
                // taken.
                int rfId = db.ExecuteScalar<int>("SELECT id FROM RfTablet WHERE NumeroProcesso=? ORDER BY id ", RfID.ToString());

                var i = new Intent(this, typeof(RF));
                i.PutExtra("rf_id", rfId);
                UtilActivity.AbreActivityParaEsquerda<RF>(this, i);
            }
        }

        /// <summary>
        /// Closes the screen and plays the slide-right animation.
        /// </summary>
        private void mnuFecharPesquisa()
        {
            this.Finish();
            this.AnimacaoDeslizaParaDireita();
        }

        private void ExecutaPesquisa()
        {
            /// executa a pesquisa de acordo tipo selecionado
            if (PesquisaOnline)
            {
                PesquisaARTViaWebService(ParametrosConsulta);
            }
            else
            {
                // atualiza 0 tells the search to bind a new list adapter instead of opening the
                // refresh dialog.
                PesquisaARTEmbarcada(ParametrosConsulta, 0);
            }
        }

        private void PesquisaARTViaWebService(ArtParametrosDTO parametros)
        {
            var inicio = DateTime.Now;

            try
            {
                using (var database = new Database())
                {
                    // First throws when no Fiscal row has the logged-in fiscal's id; the general
                    // catch below shows that message in a popup.
                    var Fiscais = (from f in database.Table<Fiscal>() where f.Id_fiscal == AppControl.Fiscal.Value select f).First();
                }
            }
            catch (SoapException erro)
            {
                // For SOAP faults the Actor is shown when present, otherwise the message, and the
                // fault is logged under "art_sync"; other exceptions are only shown.
                RunOnUiThread(() => UtilActivity.PopUp(this, erro.Actor ?? erro.Message, true, TipoToaster.Exclamation));
                LogMobileControl.GerarLog(erro, "art_sync", erro.Message);
            }
            catch (Exception erro)
            {
                RunOnUiThread(() => UtilActivity.PopUp(this, erro.Message, true, TipoToaster.Exclamation));
            }
        }

        private void txtARTsSecundarias_ItemClick(object senders, EventArgs args)
        {
            // A fresh RfTablet decides whether the current time allows creating reports; outside
            // it, a toast is shown and nothing else happens.
            if (!new RfTablet().HorarioLiberadoParaFinalizar())
            {
                UtilActivity.Toaster(this, "Usuário sem permissão para a criação relatórios fora do horário de expediente.", TipoToaster.Exclamation);
                return;
            }

            // RfID 0 leads to a new RF record; otherwise the existing record is loaded, and its
            // retornaTipoART picks between group and single attachment.
            if (RfID == 0)
            {
                this.MensagemDeConfirmacao("Anexar ART's selecionadas", "Deseja criar Novo RF com ART's selecionadas?", () => novoRf(), null);
            }
            else
            {
                using (var db = new Database())
                {
                    int rfId = db.ExecuteScalar<int>("SELECT id FROM RfTablet WHERE NumeroProcesso=? ORDER BY id ", RfID.ToString());
                    var repositorio = new Repositorio<RfTablet>(db);
                    var rftTemp = repositorio.Get(rfId);
                    retornaTipoART = rftTemp.retornaTipoART;

                    // An empty type attaches every ticked ART to the existing record through
                    // RfExistente.
                    if (retornaTipoART == "")
                    {
                        this.MensagemDeConfirmacao("Anexar ART's selecionadas", "Deseja anexar ART's ao RF " + RfID + "?", () => RfExistente(), null);
                        return;
                    }
                    else
                    {
                        // The label is visible only while at least one row is ticked, so First has
                        // a row when this runs from a label tap.
                        var listARTsSec = artsAdapter.ARTsSecundarias();
                        string tmpART = listARTsSec.First().ART;

                        // "RIV" looks up RIVs for the ART; every other type attaches the ART to
                        // the complementary grain report.
                        if (retornaTipoART == "RIV")
                        {
                            this.MensagemDeConfirmacao("Anexar ART selecionada", "Deseja buscar RIVs da ART " + tmpART + "?", () => retornaART(tmpART, retornaTipoART), null);
                        }
                        else
                        {
                            this.MensagemDeConfirmacao("Anexar ART selecionada", "Deseja anexar ART ao Relatório Complementar de Grãos " + RfID + "?", () => retornaART(tmpART, retornaTipoART), null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The RIV type stores the ART number on the record and opens RfRiv. The other types look
        /// up the professional, fill the ART/responsible pair for the type, save the record, add an
        /// IrregularidadeTablet row and open RfComplementar.
        /// </summary>
        private void retornaART(string ART, string retornaTipoART)
        {
            using (var db = new Database())
            {
                int rfId = db.ExecuteScalar<int>("SELECT id FROM RfTablet WHERE NumeroProcesso=? ORDER BY id ", RfID.ToString());
                var repositorio = new Repositorio<RfTablet>(db);
                var rftTemp = repositorio.Get(rfId);

                if (retornaTipoART == "RIV")
                {
                    // RivTemp carries the chosen ART number to RfRiv through the saved record;
                    // only rf_id travels in the Intent.
                    rftTemp.RivTemp = ART;
                    db.Update(rftTemp);

                    var iRiv = new Intent(this, typeof(RfRiv));
                    iRiv.PutExtra("rf_id", rfId);
                    UtilActivity.AbreActivityParaEsquerda<RfRiv>(this, iRiv);

                    return;
                }

                var listARTsSec = artsAdapter.ARTsSecundarias();
                string nomeProfissional = listARTsSec.First().PROFISSIONAL;
                // Matches the professional's name exactly; Take(500) runs before OrderBy, so the
                // cap applies before sorting.
                lstProf = new ConsultaProfissionalAdapter(this, db.Table<Profissional>().Where(x => x.Nome == nomeProfissional).Take(500).OrderBy(x => x.Nome).ToList());

                string carteiraProf = "";
                // Without a match carteiraProf stays empty and the name from the ART row is kept.
                if (lstProf.Count > 0)
                {
                    carteiraProf = lstProf[0].Carteira;
                    nomeProfissional = lstProf[0].Nome;
                }

                // Seven type values each fill one pair of fields. Any other value fills none, but
                // the record is still saved and the row below is still inserted.
                if (retornaTipoART == "Secagem")
                {
                    rftTemp.GraosARTSecagem = ART;
                    rftTemp.GraosResponsavelSecagem = carteiraProf;
                }
                if (retornaTipoART == "Beneficiamento")
                {
                    rftTemp.GraosARTBeneficiamento = ART;
                    rftTemp.GraosResponsavelBeneficiamento = carteiraProf;
                }
                if (retornaTipoART == "Classificacao")
                {
                    rftTemp.GraosARTClassificacao = ART;
                    rftTemp.GraosResponsavelClassificacao = carteiraProf;
                }
                if (retornaTipoART == "Organico")
                {
                    rftTemp.GraosARTOrganico = ART;
                    rftTemp.GraosResponsavelOrganico = carteiraProf;
                }
                if (retornaTipoART == "PPCI")
                {
                    rftTemp.GraosARTPPCI = ART;
                    rftTemp.GraosResponsavelPPCI = carteiraProf;
                }
                if (retornaTipoART == "PPRA")
                {
                    rftTemp.GraosARTPPRA = ART;
                    rftTemp.GraosResponsavelPPRA = carteiraProf;
                }
                if (retornaTipoART == "SPDA")
                {
                    rftTemp.GraosARTSPDA = ART;
                    rftTemp.GraosResponsavelSPDA = carteiraProf;
                }
                db.Update(rftTemp);

                // IdRF receives RfID as text, not the row id; the ART number fills TipoInfracao,
                // TipoDeServicoART and Sequencia, and Complemento is the fixed '999' marker.
                db.Execute("INSERT INTO IrregularidadeTablet (IdRF, TipoInfracao, TipoDeServicoART, Sequencia, Profissional, NomeProfissional, Complemento) values (?, ?, ?, ?, ?, ?, '999')  ;", RfID.ToString(), ART, ART, ART, carteiraProf, nomeProfissional);

                var i = new Intent(this, typeof(RfComplementar));
                i.PutExtra("rf_id", rfId);
                UtilActivity.AbreActivityParaEsquerda<RfComplementar>(this, i);
            }
        }

        /// <summary>
        /// Takes the first free process number, adds one IrregularidadeTablet row per ticked ART,
        /// builds an RfTablet from the primary ART's row, links the number to it and opens the RF
        /// screen.
        /// </summary>
        private void novoRf()
        {
            var listARTsSec = artsAdapter.ARTsSecundarias();

            using (var db = new Database())
            {
                // A NumeracaoRfTablet row with no IdRfTablet is a free number; the first one in
                // NumeroProcesso order is used.
                var ultimaNumeracao = db.Table<NumeracaoRfTablet>().Where(x => x.IdRfTablet == null).OrderBy(x => x.NumeroProcesso).FirstOrDefault();
                // Stored in Complemento on every inserted row; RfExistente searches for the same
                // value to detect ARTs already attached.
                int ultimaSequencia = 999;

                if (ultimaNumeracao != null)
                {
                    // IdRF on the inserted rows is written as the text of this integer.
                    int novaSeqNumero = ultimaNumeracao.NumeroProcesso.ToInt();
                    int posList = 0;
                    string criterio;

                    for (int c = 0; c <= listARTsSec.Count() - 1; c++)
                    {
                        // Each ART gets its own transaction. The lambda runs before
                        // RunInTransaction returns, so it reads the current value of c.
                        db.RunInTransaction(() =>
                        {
                            string nomeART = listARTsSec[c].ART;
                            criterio = listARTsSec[c].PROFISSIONAL;
                            // Contains matches the ART's professional name anywhere in Nome; only
                            // the first result is used.
                            lstProf = new ConsultaProfissionalAdapter(this,
                            db.Table<Profissional>().Where(x => x.Nome.Contains(criterio)).Take(500).OrderBy(x => x.Nome).ToList());

                            // Single quotes are removed and double quotes become spaces, so
                            // O'Brien becomes OBrien.
                            string nomeProfissional = listARTsSec[c].PROFISSIONAL.Replace("'", "");
                            nomeProfissional = nomeProfissional.Replace('"', ' ');

                            string carteiraProf = "";
                            if (lstProf.Count > 0)
                            {
                                carteiraProf = lstProf[0].Carteira;
                                carteiraProf = carteiraProf.Replace("'", "");
                                carteiraProf = carteiraProf.Replace('"', ' ');
                            }

                            db.Execute("INSERT INTO IrregularidadeTablet (IdRF, TipoInfracao, TipoDeServicoART, Sequencia, Profissional, NomeProfissional, Complemento) values (?, ?, ?, ?, ?, ?, ?)  ;", novaSeqNumero.ToString(), nomeART, nomeART, nomeART, carteiraProf, nomeProfissional, ultimaSequencia.ToString());
                        });

                        // posList becomes the index of the ticked row shown as primary, and stays
                        // 0 when none matches.
                        if (txtARTPrimaria.Text == listARTsSec[c].ART)
                            posList = c;
                    }

                    var rftTemp = new RfTablet();
                    rftTemp.NumeroProcesso = ultimaNumeracao.NumeroProcesso;
                    rftTemp.DataDigitacao = DateTime.Now;
                    rftTemp.DataFiscalizacao = DateTime.Now;

                    // These defaults are overwritten below from the CPF/CNPJ length and the
                    // executor lookup.
                    rftTemp.TipoProprietario = Rf.enTipoProprietario.Fisica;
                    rftTemp.TipoObra = Rf.enTipoObra.Fisica;

                    rftTemp.Proprietario = listARTsSec[posList].PROPRIETARIO;
                    // Dots, dashes and slashes are removed: "12.345.678/0001-90" leaves 14 digits
                    // and is Juridica, and "123.456.789-09" leaves 11 and is Fisica.
                    string cgc_cpf = listARTsSec[posList].CGC_CPF.Replace(".", "");
                    cgc_cpf = cgc_cpf.Replace("-", "");
                    cgc_cpf = cgc_cpf.Replace("/", "");
                    rftTemp.CnpjCpfProprietario = cgc_cpf;

                    if (cgc_cpf.Length == 14)
                        rftTemp.TipoProprietario = Rf.enTipoProprietario.Juridica;
                    else
                        rftTemp.TipoProprietario = Rf.enTipoProprietario.Fisica;

                    rftTemp.LogradouroProprietario = listARTsSec[posList].ENDERECOOBRA;
                    rftTemp.BairroProprietario = listARTsSec[posList].BAIRROOBRA;

                    // Only an 8-character CEP is stored. It is stored as an integer, so a leading
                    // zero is lost ("01234567" becomes 1234567), and Convert.ToInt32 throws on
                    // non-digits.
                    if (listARTsSec[posList].CEP.Length == 8)
                    {
                        rftTemp.CepProprietario = Convert.ToInt32(listARTsSec[posList].CEP);
                        rftTemp.CepDaObra = Convert.ToInt32(listARTsSec[posList].CEP);
                    }

                    // " - RS" is appended and each double space is collapsed once, so "X  Y"
                    // becomes "X Y - RS"; the city must then match Cidade exactly.
                    criterio = listARTsSec[posList].CIDADE + " - RS";
                    criterio = criterio.Replace("  ", " ");
                    lstCid = new ConsultaCidadeAdapter(this, db.Table<CidadesPR>().Where(x => x.Cidade == criterio).OrderBy(x => x.Cidade).ToList());

                    if (lstCid.Count > 0)
                    {
                        // City fields are stored as "<Id>-<Cidade>".
                        rftTemp.CidadeProprietario = lstCid[0].Id + "-" + lstCid[0].Cidade;
                        rftTemp.CidadeObra = lstCid[0].Id + "-" + lstCid[0].Cidade;
                    }

                    rftTemp.LogradouroObra = listARTsSec[posList].ENDERECOOBRA;
                    rftTemp.BairroObra = listARTsSec[posList].BAIRROOBRA;

                    rftTemp.Executante = listARTsSec[posList].PROFISSIONAL;
                    // Spaces become %, and sqlite-net turns Contains into LIKE, so each % matches
                    // any run of characters: "A B" also finds "A X B".
                    criterio = listARTsSec[posList].PROFISSIONAL.Replace(" ", "%");
                    lstProf = new ConsultaProfissionalAdapter(this,
                    db.Table<Profissional>().Where(x => x.Nome.Contains(criterio)).Take(500).OrderBy(x => x.Nome).ToList());

                    // A matching professional gives a Fisica executor with carteira and CPF.
                    // Otherwise a matching company gives a Juridica one. With neither, Executante
                    // keeps the raw name from the ART.
                    if (lstProf.Count > 0)
                    {
                        rftTemp.Executante = lstProf[0].Nome;
                        rftTemp.QuadraObra = lstProf[0].Carteira;
                        rftTemp.CnpjCpfObra = lstProf[0].CPF;
                        rftTemp.TipoObra = Rf.enTipoObra.Fisica;
                    }
                    else
                    {
                        lstEmp = new ConsultaEmpresaAdapter(this,
                        db.Table<Empresa>().Where(x => x.RazaoSocial.Contains(criterio)).Take(500).OrderBy(x => x.RazaoSocial).ToList());

                        if (lstEmp.Count > 0)
                        {
                            rftTemp.Executante = lstEmp[0].RazaoSocial;
                            rftTemp.QuadraObra = Convert.ToString(lstEmp[0].NumRegistroVisto);
                            rftTemp.CnpjCpfObra = lstEmp[0].CNPJ;
                            rftTemp.TipoObra = Rf.enTipoObra.Juridica;
                        }
                    }

                    db.Insert(rftTemp);

                    // Linking the number to the new record's Id marks it as used, so the next
                    // novoRf takes another free number.
                    ultimaNumeracao.IdRfTablet = rftTemp.Id;
                    db.Update(ultimaNumeracao);

                    // The new record's id is read back by its process number for the RF screen.
                    var rfId = db.ExecuteScalar<int>("SELECT id FROM RfTablet WHERE NumeroProcesso=? ORDER BY id ", ultimaNumeracao.NumeroProcesso);

                    var iRf = new Intent(this, typeof(RF));
                    iRf.PutExtra("rf_id", rfId);
                    UtilActivity.AbreActivityParaEsquerda<RF>(this, iRf);
                }
                else
                {
                    // With no free number nothing is written.
                    UtilActivity.Toaster(this, "Nenhuma numeração disponível. Processo não gravado", TipoToaster.Exclamation);
                    return;
                }
            }
        }

        /// <summary>
        /// Adds each ticked ART to the existing record. ARTs that already have a row with the same
        /// IdRF, ART and the 999 marker are skipped, so attaching the same ART again adds no
        /// duplicate.
        /// </summary>
        private void RfExistente()
        {
            var listARTsSec = artsAdapter.ARTsSecundarias();

            using (var db = new Database())
            {
                int ultimaSequencia = 999;

                for (int c = 0; c <= listARTsSec.Count() - 1; c++)
                {
                    db.RunInTransaction(() =>
                    {
                        string nomeART = listARTsSec[c].ART;

                        // The code treats 0 as "no such row yet".
                        var idIrr = db.ExecuteScalar<int>("SELECT id FROM IrregularidadeTablet WHERE IdRF=? AND TipoInfracao =? AND Complemento=? ORDER BY id ", RfID.ToString(), nomeART, ultimaSequencia.ToString());

                        if (idIrr == 0)
                        {
                            // Spaces are turned into % for the same loose name match used in
                            // novoRf.
                            var criterio = listARTsSec[c].PROFISSIONAL.Replace(" ", "%");
                            lstProf = new ConsultaProfissionalAdapter(this,
                            db.Table<Profissional>().Where(x => x.Nome.Contains(criterio)).Take(500).OrderBy(x => x.Nome).ToList());

                            string carteiraProf = "";
                            if (lstProf.Count > 0)
                            {
                                carteiraProf = lstProf[0].Carteira;
                            }

                            db.Execute("INSERT INTO IrregularidadeTablet (IdRF, TipoInfracao, TipoDeServicoART, Sequencia, Profissional, NomeProfissional, Complemento) values (?, ?, ?, ?, ?, ?, ?)  ;", RfID.ToString(), nomeART, nomeART, nomeART, carteiraProf, listARTsSec[c].PROFISSIONAL, ultimaSequencia.ToString());
                        }

                    });
                }

                var rfId = db.ExecuteScalar<int>("SELECT id FROM RfTablet WHERE NumeroProcesso=? ORDER BY id ", RfID.ToString());
                var i = new Intent(this, typeof(RF));
                i.PutExtra("rf_id", rfId);
                UtilActivity.AbreActivityParaEsquerda<RF>(this, i);
            }
        }

        /// <summary>
        /// Builds the download address from the ART number and carteira, separated by commas.
        /// </summary>
        private void AbreNavegador(string nArt, string nCarteira)
        {
            var uri = Android.Net.Uri.Parse("http://www1.consultaart.example:8080/apoloaplsrv01/servlet/org.example.apolo.prod.orel_consulta_art?" + nArt + "," + nCarteira + ",2");

            var intent = new Intent(Intent.ActionView);
            intent.SetData(uri);

            // A chooser is shown so the user picks which browser opens the address.
            var rfPerChooser = Intent.CreateChooser(intent, "Selecione um Navegador:");
            this.StartActivity(rfPerChooser);
        }

        public void lstARTs_ItemClick(object senders, AdapterView.ItemClickEventArgs e)
        {
            // Without a mobile or Wi-Fi connection a tap does nothing.
            if (NetworkUtil.Conexao3GAtiva(this) || NetworkUtil.ConexaoWiFiAtiva(this))
            {
                var nArt = artsAdapter[e.Position].ART;
                var nCarteira = "";
                var nInspetoria = 0;

                using (var database = new Database())
                {
                    // The carteira and inspectorate come from the local Art row with this number;
                    // First throws when that row is missing.
                    List<Art> listDatabase = database.Table<Art>().Where(x => x.NUMERO_ART == nArt).ToList();
                    nCarteira = listDatabase.First().PROFISSIONAL_CARTEIRA;
                    nInspetoria = listDatabase.First().COD_INSPETORIA;

                }

                // The two options either refresh the ART from the web service or open its PDF in a
                // browser.
                this.MensagemComDuasOpcoes("Atenção", "ART " + nArt + " selecionada, você deseja:", "Atualizar ART", () => atualizaART(nArt, nInspetoria), "Baixar em PDF", () => AbreNavegador(artsAdapter[e.Position].ART, nCarteira));
            }
        }

        /// <summary>
        /// Refreshes one ART from the web service, saves every returned row locally and reruns the
        /// local search by its number, which reopens the choice dialog.
        /// </summary>
        public void atualizaART(string nArt, int nInspetoria)
        {
            var usuario = "SENHA_PLACEHOLDER";

            // Numbers of 6 characters or fewer are rejected without calling the service, and the
            // screen closes.
            if (nArt.Length > 6)
            {
                int paginaValida = UtilText.ToInt(nArt);

                var request_name = new Sdt_BuscaAr_Ent()
                {
                    Ent_Pagina = paginaValida,
                    Ent_Senha = usuario
                };

                // The service is called on a pool thread, under a progress dialog, so the screen
                // does not freeze; messages and closing the screen go back to the UI thread.
                var prgDlg = ProgressDialog.Show(this, "Aguarde", "Atualizando ART...", true);
                ThreadPool.QueueUserWorkItem(o =>
                {
                    try
                    {
                        var art = wsAtualizaArt.Execute(request_name);

                        // A null response, or a first row carrying the Sai_NroArt value tested
                        // here, is reported as no ART found and closes the screen.
                        if ((art != null) && (art.First().Sai_NroArt != "ARTYYYY"))
                        {
                            var data = art.First<Sdt_BuscaAr_SaiSdt_BuscaAr_SaiItem>().Sai_DataRegistro.ToString();
                            // A registration year of 1901 counts as no date; when data is not a
                            // date, the ART is reported as registered but unpaid, and the screen
                            // closes.
                            if (art.First().Sai_DataRegistro.Year == 1901)
                            {
                                data = null;
                            }

                            if (data.IsDate())
                            {
                                using (var db = new Database())
                                {
                                    // All returned rows are written in one transaction;
                                    // InsertOrReplace overwrites the stored row with the same key.
                                    db.RunInTransaction(() =>
                                    {

                                        for (int a = 0; a <= art.Count() - 1; a++)
                                        {
                                            string atvTec = "";
                                            if (art[a].Sai_Item.Count() > 0)
                                            {
                                                // Items are joined as "AtvTec\nAtvEsp", with blank
                                                // lines between items: two items give
                                                // "T1\nE1\n\nT2\nE2".
                                                for (int b = 0; b <= art[a].Sai_Item.Count() - 1; b++)
                                                {
                                                    if (b == 0)
                                                    {
                                                        atvTec = art[a].Sai_Item[b].PrfSaiIte_AtvTec + "\n" + art[a].Sai_Item[b].PrfSaiIte_AtvEsp;
                                                    }
                                                    else
                                                    {
                                                        atvTec = atvTec + "\n\n" + (art[a].Sai_Item[b].PrfSaiIte_AtvTec + "\n" + art[a].Sai_Item[b].PrfSaiIte_AtvEsp);
                                                    }
                                                }
                                            }

                                            var profCarteira = "";
                                            if (!art[a].Sdt_CrtProf.EhNuloOuVazio())
                                            {
                                                profCarteira = art[a].Sdt_CrtProf;
                                            }

                                            // Free-text address and owner fields turn null into ""
                                            // and have their accents removed before saving.
                                            var Art = new TabFisc.Mobile.Core.Domain.Art()
                                            {
                                                NUMERO_ART = art[a].Sai_NroArt,
                                                PROFISSIONAL = art[a].Sai_NomeProf,
                                                EMPRESA = art[a].Sai_NomeEmp,
                                                CONTRATANTE = art[a].Sai_NomeCtr,
                                                DATA_PAGTO = art[a].Sai_DataRegistro,
                                                DATA_INICIO = art[a].Sai_DataInicio.ToString(),
                                                DATA_FIM = art[a].Sai_DataFim.ToString(),
                                                PROPRIETARIO = (art[a].Sai_NomeProp ?? "").RemoveAcentuação(),
                                                OBRA_ENDERECO = (art[a].Sai_EndObra ?? "").RemoveAcentuação(),
                                                OBRA_ENDERECO_NUMERO = Convert.ToString(art[a].Sai_NroObra),
                                                OBRA_ENDERECO_COMPLEMENTO = (art[a].Sai_CplObra ?? "").RemoveAcentuação(),
                                                OBRA_BAIRRO = (art[a].Sai_BairroObra ?? "").RemoveAcentuação(),
                                                OBRA_CIDADE = (art[a].Sai_MunObra ?? "").RemoveAcentuação(),
                                                ATIVIDADE_TECNICA = atvTec,
                                                SITUACAO = art[a].Sai_Situacao,
                                                AREA_TOTAL = art[a].Sai_AreDim.ToString(),
                                                CGC_CPF = art[a].Sai_CpjCtn,
                                                OBRA_CEP = art[a].Sai_CepObr.ToString(),
                                                COD_INSPETORIA = nInspetoria,
                                                PROFISSIONAL_CARTEIRA = profCarteira,
                                                EMPRESA_REGISTRO = art[a].Sdt_NroRegEmp
                                            };

                                            db.InsertOrReplace(Art);
                                        }
                                    });
                                }

                                // Only the ART number is set, so the local search returns just the
                                // refreshed ART.
                                var queryParams = new ArtParametrosDTO
                                {
                                    DataInicio = "",
                                    DataFim = "",
                                    NumeroART = nArt,
                                    Proprietario = "",
                                    Contratante = "",
                                    EnderecoObra = "",
                                    NumeroObra = "",
                                    Bairro = "",
                                    Cidade = "",
                                    Carteira = "",
                                    RegistroVisto = null
                                };

                                Thread.Sleep(500);
                                // atualiza 1 keeps the current list and reopens the update/PDF
                                // dialog for the refreshed ART.
                                PesquisaARTEmbarcada(queryParams, 1);
                            }
                            else
                            {
                                RunOnUiThread(() =>
                                {
                                    UtilActivity.Toaster(this, "ART consta como Cadastrada(não paga)", TipoToaster.Exclamation);
                                    this.Finish();
                                });
                                return;
                            }
                        }
                        else
                        {
                            RunOnUiThread(() =>
                            {
                                UtilActivity.Toaster(this, "Nenhuma ART encontrada!!!", TipoToaster.Exclamation);
                                this.Finish();
                            });
                        }
                    }
                    catch (SoapException erro)
                    {
                        RunOnUiThread(() => UtilActivity.PopUp(this, erro.Actor ?? erro.Message, true, TipoToaster.Exclamation));
                    }
                    catch (Exception erro)
                    {
                        RunOnUiThread(() => UtilActivity.PopUp(this, erro.Message, true, TipoToaster.Exclamation));
                    }
                    finally
                    {
                        // The progress dialog is dismissed on the UI thread whatever the outcome.
                        RunOnUiThread(() => prgDlg.Dismiss());
                    }
                });
            }
            else
            {
                UtilActivity.Toaster(this, "Nenhuma ART encontrada", TipoToaster.Exclamation);
                this.Finish();
            }
        }

        /// <summary>
        /// Handles clicks on row views, whose Tag holds the row position. In single-selection mode,
        /// a second pick of a different row is undone: tick row 3 (contador 1, selecionado 3), then
        /// tick row 5 (contador 2, 5 ≠ 3, row 5 unticked with a warning). Clicking row 3 again
        /// resets contador to 0.
        /// </summary>
        public void OnClick(View v)
        {
            int pos;
            // retornaTipoART is reloaded from the record on every click, so the selection mode
            // follows the stored record.
            if (RfID != 0)
            {
                using (var db = new Database())
                {
                    int rfId = db.ExecuteScalar<int>("SELECT id FROM RfTablet WHERE NumeroProcesso=? ORDER BY id ", RfID.ToString());
                    var repositorio = new Repositorio<RfTablet>(db);
                    var rftTemp = repositorio.Get(rfId);
                    retornaTipoART = rftTemp.retornaTipoART;
                }
            }

            contador++;
            // Relies on the adapter having stored an int position in the view's Tag.
            pos = (int)v.Tag;

            // Only the checkbox toggles selection; the rest of the method only applies the
            // single-selection rule.
            if (v.Id == Resource.Id.chkArtSecundaria)
            {
                artsAdapter.ChangeARTSecundaria(pos);
                artsAdapter.NotifyDataSetChanged();
                ToggleARTsSecundarias();
            }

            if (retornaTipoART != "")
            {
                if (contador > 1)
                {
                    if (selecionado != pos)
                    {
                        artsAdapter.ChangeARTSecundaria(pos);
                        artsAdapter.NotifyDataSetChanged();
                        ToggleARTsSecundarias();
                        UtilActivity.Toaster(this, "Selecione apenas 1 ART", TipoToaster.Exclamation);
                        return;
                    }

                    contador = 0;
                    return;
                }

                selecionado = pos;
            }
        }


        /// <summary>
        /// Runs ArtQuery on the calling thread. The list and dialog are updated through
        /// RunOnUiThread, because atualizaART calls this from a pool thread.
        /// </summary>
        private void PesquisaARTEmbarcada(ArtParametrosDTO parametros, int atualiza)
        {
            var inicio = DateTime.Now;

            using (var database = new Database())
            {
                ProgressDialog prgDlg = null;

                try
                {
                    var query = new ArtQuery(parametros);
                    var result = query.ExecuteSqlQuery();

                    // A search binds its results to the list; after a refresh the list is kept and
                    // only the dialog is driven from them.
                    RunOnUiThread(() =>
                    {
                        if (atualiza == 0)
                            lstARTs.Adapter = artsAdapter = new ListaARTsAdapter(this, result.ToList(), this, PesquisaOnline, false);

                        // The update/PDF dialog only appears after a refresh that found rows, for
                        // the refreshed ART (the search was by its number).
                        if ((atualiza == 1) && (result.Count > 0))
                        {
                            string nArt = result.First().ART;
                            int nInspetoria = 0;
                            try
                            {
                                // An inspectorate code that cannot be converted falls back to 0.
                                nInspetoria = Convert.ToInt32(result.First().COD_INSPETORIA);
                            }
                            catch (Exception e)
                            {
                                nInspetoria = 0;
                            }

                            // Here the carteira comes from the query result's
                            // CARTEIRA_PROFISSIONAL, not from the Art table.
                            this.MensagemComDuasOpcoes("Atenção", "ART " + nArt + " selecionada, você deseja:", "Atualizar ART", () => atualizaART(nArt, nInspetoria), "Baixar em PDF", () => AbreNavegador(result.First().ART, result.First().CARTEIRA_PROFISSIONAL));

                        }
                        else
                        {
                            return;
                        }
                    });
                }
                catch (NullReferenceException erro)
                {
                    RunOnUiThread(() =>
                    {
                        if (prgDlg != null)
                            prgDlg.Dismiss();
                        UtilActivity.PopUp(this, erro.Message + "  aqui", true, TipoToaster.Exclamation);
                    });
                }
                catch (IOException erro)
                {
                    RunOnUiThread(() =>
                    {
                        if (prgDlg != null)
                            prgDlg.Dismiss();
                        UtilActivity.PopUp(this, erro.Message, true, TipoToaster.Exclamation);
                    });
                }
                catch (Exception erro)
                {
                    RunOnUiThread(() =>
                    {
                        if (prgDlg != null)
                            prgDlg.Dismiss();
                        UtilActivity.PopUp(this, erro.Message, true, TipoToaster.Exclamation);
                    });
                }
            }
        }

        void CallHandler(string url, Action<string> retorno)
        {
        }

        /// <summary>
        /// Keeps the primary ART, the label text and the label's visibility in step with the ticked
        /// rows.
        /// </summary>
        void ToggleARTsSecundarias()
        {
            var artsSec = artsAdapter.ARTsSecundarias();
            var counter = artsSec.Count();

            // The primary ART is set only when exactly one row is ticked, so it stays as the first
            // ART that was ticked alone while more rows are added.
            if (counter == 1)
                txtARTPrimaria.Text = artsAdapter.ARTsSecundarias().First().ART;

            // The label animates out when the last tick is removed, and animates in when the first
            // tick appears.
            if (counter == 0 && txtARTsSecundarias.Visibility == ViewStates.Visible)
                this.AnimaObjeto<TextView>(Resource.Id.txtARTsSecundarias, Resource.Animation.BtnOut);
            else if (counter == 1 && txtARTsSecundarias.Visibility == ViewStates.Gone)
                this.AnimaObjeto<TextView>(Resource.Id.txtARTsSecundarias, Resource.Animation.BtnIn);

            if (counter > 0)
            {
                var secundarias = artsSec.Select(x => x.ART).Aggregate((a, b) => (a + ", " + b));
                var primario = txtARTPrimaria.Text;

                // With three ticked rows the text reads "ART Principal: X e mais 2 ART's
                // Selecionadas", counting every ticked row except the primary.
                if (counter == 1)
                    txtARTsSecundarias.Text = string.Format("ART Selecionada: {0} \nClique aqui para anexar ART ao RF", primario);
                else if (counter == 2)
                    txtARTsSecundarias.Text = string.Format("ART Principal: {0} e mais {1} ART Selecionada \nClique aqui para anexar ao RF", primario, (counter - 1));
                else
                    txtARTsSecundarias.Text = string.Format("ART Principal: {0} e mais {1} ART's Selecionadas \nClique aqui para anexar ao RF", primario, (counter - 1));
            }

            txtARTsSecundarias.Visibility = artsSec.Any() ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Opens a single-choice list of the camposChecklist labels; the label picked selects the
        /// field artsAdapter sorts by, in the given order.
        /// </summary>
        void OrdenaTabela(string ordem)
        {
            var campos = Resources.GetStringArray(Resource.Array.camposChecklist);

            AlertDialog.Builder builder = new AlertDialog.Builder(this)
               .SetIcon(ordem == "asc" ? Resource.Drawable.seta_para_cima_32x32 : Resource.Drawable.seta_para_baixo_32x32)
               .SetTitle(String.Format("Ordenação {0} por", ordem == "asc" ? "crescente" : "decrescente"))
               .SetSingleChoiceItems(campos, 0, (s, a) =>
               {
                   ((AlertDialog)s).Dismiss();

                   var result = campos[a.Which];
                   // Labels are compared as exact strings; a label that matches none leaves the
                   // order unchanged, and the list is only redrawn.
                   if (result == "ART")
                       artsAdapter.MudaOrdenacao(x => x.ART, ordem);

                   if (result == "Contratante")
                       artsAdapter.MudaOrdenacao(x => x.CONTRATANTE, ordem);

                   if (result == "Proprietário")
                       artsAdapter.MudaOrdenacao(x => x.PROPRIETARIO, ordem);

                   if (result == "Endereço")
                       artsAdapter.MudaOrdenacao(x => x.ENDERECOOBRA, ordem);

                   if (result == "Nº")
                       artsAdapter.MudaOrdenacao(x => x.NUMERO_ENDERECO, ordem);

                   if (result == "Bairro")
                       artsAdapter.MudaOrdenacao(x => x.BAIRROOBRA, ordem);

                   if (result == "Empresa")
                       artsAdapter.MudaOrdenacao(x => x.EMPRESA, ordem);

                   if (result == "Profissional")
                       artsAdapter.MudaOrdenacao(x => x.PROFISSIONAL, ordem);

                   if (result == "Situação da Obra")
                       artsAdapter.MudaOrdenacao(x => x.SITUACAO, ordem);

                   artsAdapter.NotifyDataSetChanged();
               });
            builder.Show();
        }

        public void onScrollChanged(IScrollListener scrollView, int x, int y, int oldx, int oldy)
        {
        }
    }
}
