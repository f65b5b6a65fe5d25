/*
 * Searches Riv records by plate and/or ART number for the report whose process number is read in
 * OnCreate. It attaches a chosen record to that report and shows the attached plates as a grid
 * whose entries can be removed. OnCreate resolves idRFManda first because every query and insert
 * keys on it, then wires the views, consumes any pending RivTemp value and draws the attached
 * plates. A long press on a search result writes an RfTabletRiv link and, when needed, an
 * IrregularidadeTablet row marked '999', both in one transaction. Each attach or removal rebuilds
 * the plate grid from the database, and the stored report's retornaTipoART is set to "RIV" before
 * ARTPesquisa opens and reset to empty on load and on leaving.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using LegacyBar.Library.Bar;
using LegacyBar.Library.BarActions;
using TabFisc.Mobile.Adapters;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Repositories;
using TabFisc.Mobile.Core.Infra;
using TabFisc.Mobile.Util;
using static TELMETRO.Mobile.Core.Android.Extensions.UtilActivity;
using TELMETRO.Mobile.Core.Android.Extensions;
using TELMETRO.Mobile.Core.Android.Util;

namespace TabFisc.Mobile.Activities
{
    [Activity(Theme = "@style/Theme.PadraoOBTELIO", ScreenOrientation = ScreenOrientation.Portrait)]
    public class RfRiv : OBTELIOBarActivity
    {
        /// <summary>
        /// Process number of the report, not its RfID; it keys RfTabletRiv.NumeroProcesso and
        /// IrregularidadeTablet.IdRF and is also passed as rf_id to ARTPesquisa.
        /// </summary>
        private int idRFManda;
        /// <summary>
        /// Current search result; the long-press handler indexes it by list position, so it must be
        /// the adapter shown in lstRIVs.
        /// </summary>
        private ListaRIVsAdapter listaDeRIVs;
        private ListaPlacasAdapter listaDePlacas;
        /// <summary>
        /// Professionals whose name matches the chosen ART's PROFISSIONAL; only the first one's
        /// Carteira is used.
        /// </summary>
        private ConsultaProfissionalAdapter lstProf;
        private ListView lstRIVs;
        private ListView lstPlacas;
        private EditText txtART, txtPlacaLetras, txtPlacaNumeros;
        private Button cmdPesquisar;
        /// <summary>
        /// tbRivs is the results section toggled by a search, while tbRIVs below is the row whose
        /// minimum height is stretched to fit the result list.
        /// </summary>
        private TableLayout tbRivs;
        private TableLayout tbIncluidas;
        private TableLayout tbPlacas;
        private TableRow tbRIVs;

        protected override void OnCreate(Bundle bundle)
        {
            // Loaded before base.OnCreate so idRFManda is ready for CarregaRF and ListarPlacas;
            // NumeroProcesso must be convertible to an int.
            using (Database bdSQLite = new Database())
            {
                RfTablet rf = new Repositorio<RfTablet>(bdSQLite).Get(RfID);
                idRFManda = Convert.ToInt32(rf.NumeroProcesso);
            }

            base.OnCreate(bundle);
            SetContentView(Resource.Layout.rfriv);

            // Order matters: views must be bound before CarregaRF and ListarPlacas use them, and
            // BindObjects needs the LegacyBar found in BindControls.
            BindControls();
            BindObjects();
            CarregaRF();
            ListarPlacas(1);
        }

        private void BindControls()
        {
            this.LegacyBar = FindViewById<LegacyBar.Library.Bar.LegacyBar>(Resource.Id.legacyBar1);
            txtART = FindViewById<EditText>(Resource.Id.RfRiv_txtART);
            txtPlacaLetras = FindViewById<EditText>(Resource.Id.RfRiv_txtPlacaLetras);
            txtPlacaNumeros = FindViewById<EditText>(Resource.Id.RfRiv_txtPlacaNumeros);
            cmdPesquisar = FindViewById<Button>(Resource.Id.RfRiv_btnPesquisar);

            lstRIVs = FindViewById<ListView>(Resource.Id.RfRiv_lstRivs);
            tbIncluidas = FindViewById<TableLayout>(Resource.Id.RfRiv_tbIncluidas);
            tbRivs = FindViewById<TableLayout>(Resource.Id.RfRiv_tbRIVs);
            tbPlacas = FindViewById<TableLayout>(Resource.Id.RfRiv_tbPlacas);
            tbRIVs = FindViewById<TableRow>(Resource.Id.RfRiv_tbRiv);

            lstRIVs.ItemLongClick += lstRIVs_ItemLongClick;  

            // Both sections start hidden; ListarPlacas shows tbIncluidas once any link exists.
            tbIncluidas.Visibility = ViewStates.Gone;
            tbRivs.Visibility = ViewStates.Gone;

            cmdPesquisar.Click += (s, e) =>
            {
                // A search runs when the ART box has more than 4 characters or the plate is
                // complete (3 letters and 4 digits). E.g. ART '12345' alone runs mode 2, while
                // plate 'ABC' + '1234' runs mode 1 even with an ART typed, which then narrows the
                // plate match.
                if (txtART.Length() > 4 || (txtPlacaLetras.Length() == 3 && txtPlacaNumeros.Length() == 4))
                {
                    tbRivs.Visibility = ViewStates.Visible;
                    tbIncluidas.Visibility = ViewStates.Visible;
                    lstRIVs.Visibility = ViewStates.Visible;

                    if (txtPlacaLetras.Length() == 3 && txtPlacaNumeros.Length() == 4)
                    {
                        ListarRIVs(1);
                    }
                    else
                    {
                        ListarRIVs(2);
                    }
                }
                else
                {
                    // tbIncluidas is left as it is, so attached plates stay visible after a
                    // rejected search.
                    tbRivs.Visibility = ViewStates.Gone;
                    lstRIVs.Visibility = ViewStates.Gone;
                    UtilActivity.Toaster(this, "Informe numero da ART ou Placa");
                }
            };
            txtART.LongClick += (s, e) => {
                // The marker is written to the stored report before ARTPesquisa opens; CarregaRF
                // and valida set it back to empty.
                alteraPesquisaART("RIV");
                Intent pesquisar = new Intent(this, typeof(ARTPesquisa));
                pesquisar.PutExtra("rf_id", idRFManda);
                this.AbreActivityParaEsquerda<ARTPesquisa>(pesquisar);
            };
        }

        /// <summary>
        /// Attaches the long-pressed RIV to this report inside one transaction, so the irregularity
        /// row and the link row are committed together.
        /// </summary>
        void lstRIVs_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            using (var db = new Database())
            {
                db.RunInTransaction(() =>
                {
                    var riv_escolhido = listaDeRIVs[e.Position].riv_numero;
                    var placa_escolhida = listaDeRIVs[e.Position].riv_placa;
                    var strArt = listaDeRIVs[e.Position].riv_art.ToString();
                    // ExecuteScalar yields 0 when no row matches, so 0 means this RIV and plate
                    // are not yet linked to the report.
                    if (db.ExecuteScalar<int>("SELECT id FROM RfTabletRiv WHERE NumeroProcesso=? AND NumeroRiv =? AND Placa=?  ", idRFManda, riv_escolhido, placa_escolhida) == 0)
                    {
                        int achouLink = 0;
                        // An ART becomes an irregularity at most once per report: rows created
                        // here carry Complemento '999' and are found by IdRF plus the ART number
                        // as TipoInfracao.
                        if (db.ExecuteScalar<int>("SELECT id FROM IrregularidadeTablet WHERE IdRF=? AND TipoInfracao =? AND Complemento='999' ORDER BY id ", idRFManda, strArt) == 0) {
                            var artSelecionada = db.Table<Art>().Where(x => x.NUMERO_ART == strArt).OrderBy(x => x.NUMERO_ART).FirstOrDefault();

                            if (artSelecionada != null)
                            {
                                // Only the first professional's Carteira is kept; with no match
                                // codigo stays empty and the insert still happens.
                                lstProf = new ConsultaProfissionalAdapter(this, db.Table<Profissional>().Where(x => x.Nome == artSelecionada.PROFISSIONAL).Take(500).OrderBy(x => x.Nome).ToList());
                                string codigo = "";
                                if (lstProf.Count > 0) {
                                    codigo = lstProf[0].Carteira;
                                }
                                // The ART number string fills TipoInfracao, TipoDeServicoART and
                                // Sequencia alike.
                                db.Execute("INSERT INTO IrregularidadeTablet (IdRF, TipoInfracao, TipoDeServicoART, Sequencia, Profissional, NomeProfissional, Complemento) values (?,?,?,?, ?, ?, '999')  ;", idRFManda, strArt, strArt, strArt, codigo, artSelecionada.PROFISSIONAL);
                                // Set only when this call inserts the irregularity; if a '999' row
                                // already exists or the ART is not in Art, the second message is
                                // shown.
                                achouLink = 1;
                            }
                        }
                        db.Execute( "INSERT INTO RfTabletRiv (NumeroProcesso, NumeroRiv, Placa) values (?, ?, ?)", idRFManda, riv_escolhido, placa_escolhida );

                        if (achouLink == 1)
                        {
                            UtilActivity.Toaster(this, "RIV e ART anexadas!");
                        } else
                        {
                            UtilActivity.Toaster(this, "RIV anexada, porém ART não foi encontrada!");
                        }

                    }
                    else
                    {
                        UtilActivity.Toaster(this, "RIV já esta anexada!");
                    }
                });

                // Runs after the transaction ends, so the grid is rebuilt from the written link.
                ListarPlacas(1);
            }
        }

        /// <summary>
        /// Persists the given marker in retornaTipoART of the stored report, on its own connection.
        /// </summary>
        private void alteraPesquisaART(string retornaTipoART)
        {
            using (Database bdSQLite = new Database())
            {
                RfTablet rf = new Repositorio<RfTablet>(bdSQLite).Get(RfID);
                rf.retornaTipoART = retornaTipoART;
                bdSQLite.Update(rf);
            }
        }

        private void BindObjects()
        {
            LegacyBar.AddAction(new CustomActionBar(this, Resource.Drawable.btn_back, this.valida));
        }

        /// <summary>
        /// Sets the bar title; RivTemp, when non-empty, is used once: copied into the ART box,
        /// cleared in the database, then searched by ART (mode 2).
        /// </summary>
        public void CarregaRF()
        {
            using (Database bdSQLite = new Database())
            {
                RfTablet rf = new Repositorio<RfTablet>(bdSQLite).Get(RfID);
                LegacyBar.Title = "RIV - " + rf.NumeroProcesso;
                if (rf.RivTemp != "")
                {
                    txtART.Text = rf.RivTemp;

                    rf.RivTemp = "";
                    bdSQLite.Update(rf);
                    tbRivs.Visibility = ViewStates.Visible;
                    tbIncluidas.Visibility = ViewStates.Visible;
                    ListarRIVs(2);
                }
                // Runs after the update above and reloads the record on its own connection, so the
                // cleared RivTemp is kept.
                alteraPesquisaART("");
            }
        }

        /// <summary>
        /// Back action: clears retornaTipoART and returns to the RF screen, passing RfID rather
        /// than the process number as rf_id.
        /// </summary>
        private void valida(View view)
        {
            using (Database bdSQLite = new Database())
            {
                RfTablet rf = new Repositorio<RfTablet>(bdSQLite).Get(RfID);
                rf.retornaTipoART = "";
                bdSQLite.Update(rf);
                Intent rf1 = new Intent(this, typeof(RF));
                rf1.PutExtra("rf_id", RfID);
                this.AbreActivityParaEsquerda<RF>(rf1);
            }
        }

        /// <summary>
        /// Mode 1 filters by the concatenated plate and, if the ART box is not empty, also by ART;
        /// mode 2 filters by ART only. In mode 2 with an empty ART box, listaDeRIVs keeps its
        /// previous value.
        /// </summary>
        private void ListarRIVs(int tipo)
        {
            var placa = txtPlacaLetras.Text + txtPlacaNumeros.Text;
            using (var db = new Database())
            {
                if (tipo == 1)
                {
                    String art = txtART.Text;
                    if (art != "")
                    {
                        // An ART that does not fit the int riv_art (not digits, or too long)
                        // matches no RIV; -1 stands for it.
                        int art2;
                        if (!int.TryParse(art, out art2)) art2 = -1;
                        listaDeRIVs = new ListaRIVsAdapter(this, db.Table<Riv>().Where(x => x.riv_placa == placa && x.riv_art == art2).OrderBy(x => x.riv_numero).ToList());
                    }
                    else
                    {
                        listaDeRIVs = new ListaRIVsAdapter(this, db.Table<Riv>().Where(x => x.riv_placa == placa).OrderBy(x => x.riv_numero).ToList());
                    }
                }
                else
                {
                    String art = txtART.Text;
                    if (art != "")
                    {
                        int art2;
                        if (!int.TryParse(art, out art2)) art2 = -1;
                        listaDeRIVs = new ListaRIVsAdapter(this, db.Table<Riv>().Where(x => x.riv_art == art2).OrderBy(x => x.riv_numero).ToList());
                    }
                }
                if (listaDeRIVs != null)
                {
                    lstRIVs.Adapter = listaDeRIVs;
                    // Minimum height of 140 px per result, e.g. 3 RIVs give 420.
                    int height = listaDeRIVs.Count * 140;
                    tbRIVs.SetMinimumHeight(height);
                    
                }

            }
        }

        private void ListarPlacas(int tipo)
        {
            using (var db = new Database())
            {
                // Cleared first so repeated calls after an attach or removal don't stack rows.
                tbPlacas.RemoveAllViews();
                var lstInclusasPlacas = db.Table<RfTabletRiv>().Where(x => x.NumeroProcesso == this.idRFManda).ToList();
                if (lstInclusasPlacas.Count > 0)
                {
                    int numberOfColumns = 4;
                    int numberOfRows;
                    int qtde = lstInclusasPlacas.Count;
                    // More than 4 links gives qtde / 4 + 1 rows, e.g. 5 links give 1 + 1 = 2 rows;
                    // up to 4 links give one row. Height is 44 px per row.
                    if (qtde > numberOfColumns)
                    {
                        int remainder;
                        numberOfRows = Math.DivRem(qtde, numberOfColumns, out remainder);
                        ++numberOfRows;
                    }
                    else
                    {
                        numberOfRows = 1;
                        
                    }
                    tbPlacas.SetMinimumHeight(numberOfRows * 44);
                    int executado = 0;
                    for (var z = 0; z <= numberOfRows - 1; ++z)
                    {
                        //inclui uma linha
                        var tbRow = new TableRow(this);
                        // Row Id comes from the link at index z of the list.
                        tbRow.Id = lstInclusasPlacas[z].NumeroRiv;
                        tbPlacas.AddView(tbRow);

                        // novoZ is the exclusive end index for this row, capped at qtde, and
                        // executado carries the start index across rows. E.g. with 6 links, row 0
                        // takes indexes 0–3 and row 1 takes 4–5.
                        int novoZ = numberOfColumns * (z + 1);
                        if(novoZ > qtde)
                        {
                            novoZ = qtde;
                        }

                        for (var i = executado; i <= novoZ - 1; ++i)
                        {
                            //inclui um TextView por coluna
                            executado = executado + 1;
                            var numeroRiv = lstInclusasPlacas[i].NumeroRiv;
                            var placa = lstInclusasPlacas[i].Placa;
                            var tvItem = new TextView(this);
                            tvItem.SetPadding(25, 20, 25, 20);
                            tvItem.Text = placa;
                            tvItem.SetTextColor(Android.Graphics.Color.DarkGray);
                            tvItem.SetTextSize(Android.Util.ComplexUnitType.Dip, 18);
                            // placa and numeroRiv are declared inside the loop, so each handler
                            // captures its own values.
                            tvItem.Click += (s, e) => {
                                TELMETRO.Mobile.Core.Android.Extensions.UtilActivity.MensagemDeConfirmacao(this, "Deseja remover?", "Placa: " + placa + " - RIV: " + numeroRiv, () =>
                                {
                                    removePlaca(placa, numeroRiv);
                                });
                            };
                            tbRow.AddView(tvItem);
                        }
                    }

                    // Only made visible when a link exists; with none, the grid is emptied but
                    // visibility is not changed.
                    tbIncluidas.Visibility = ViewStates.Visible;
                }
            }
        }

        /// <summary>
        /// Deletes one link and redraws the grid; an IrregularidadeTablet row with Complemento
        /// '999' added on attach is not removed here.
        /// </summary>
        private void removePlaca(string placa, int riv)
        {
            using (var db = new Database())
            {
                // The delete matches on RIV number and plate of this report only.
                db.Execute( "DELETE FROM RfTabletRiv WHERE NumeroRiv = ? AND Placa = ? AND NumeroProcesso = ?", riv, placa, idRFManda );
                ListarPlacas(1);
            }
        }
    }
}
