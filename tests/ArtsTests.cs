/*
 * Checks the ART flows end to end through Dispositivo commands against a Servidor. Prepara resets
 * the database and inserts inspector 101 of inspectorate 11, its inspectorate, professionals, a
 * company, a city and a chosen count of free report numbers. Sincroniza then runs the ART sync and
 * leaves the device on the main menu, so searching, creating a report, attaching to one and
 * refreshing start from there. Faz and Busca chain commands, Lista pulls ART numbers out of the
 * results screen, and ArtsDoRelatorio reads a report's ART rows back from the database.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;
using Xunit;

namespace TabFisc.Tests
{
    /// <summary>Issue 10 (J22–J25, J28): ARTs synced for offline use, searched, turned into a report, attached to a report, refreshed and opened as PDF.</summary>
    public class ArtsTests
    {
        /// <summary>
        /// Semana lets reports be created; Sabado triggers the out-of-hours refusal in the J23
        /// refusal test.
        /// </summary>
        private const string Semana = "2026-12-14 10:00:00", Sabado = "2026-12-12 10:00:00";

        /// <summary>What the set-up jobs (J2–J8) leave: the server's inspector 101 (inspectorate 11), its inspectorate, professionals, a company, a city, free numbers.</summary>
        private static void Prepara(int numeros = 3)
        {
            Dispositivo.PreparaBanco(false);
            using (var db = new Database())
            {
                // The inspectorate 11 here is what every synced ART carries as COD_INSPETORIA, and
                // the sync log row is keyed by complemento '11'.
                db.Insert(new Fiscal { Id_fiscal = 101, Nome_fiscal = "ANA FISCAL", Senha_fiscal = "senha1", IdOrganoLotacaoAtualInsp_fiscal = 11 });
                // Makes 101 the logged-in inspector for the app.
                db.Execute("UPDATE Configuracao SET Fiscal = ?", 101);
                db.Insert(new Inspetorias { Id = 11, Descricao = "PORTO ALEGRE", Codigo_Zonal = 1 });
                // Card numbers and names here come back on the ART rows of a created report in
                // J23.
                db.Insert(new Profissional { Id = 7001, Nome = "MARIA HELENA COSTA", Carteira = "RS210150", CPF = "12345678062", Situacao = 1 });
                db.Insert(new Profissional { Id = 7003, Nome = "FERNANDA LIMA", Carteira = "RS098765", CPF = "34567891228", Situacao = 2 });
                // Id 134500 is what a search on txtRegistroEmp matches in J22.
                db.Insert(new Empresa { Id = 134500, RazaoSocial = "AGRO SILOS DO SUL S.A.", CNPJ = "34.567.890/0001-30", Situacao = 1 });
                db.Insert(new CidadesPR { Id = 4314902, Cidade = "PORTO ALEGRE - RS", Uf = "RS", IdInsp = 1 });
                // Free numbers have no IdRfTablet yet; the default 3 gives 100001 to 100003, and 0
                // makes report creation fail for want of a number.
                for (int i = 0; i < numeros; i++)
                    db.Insert(new NumeracaoRfTablet { NumeroProcesso = (100001 + i).ToString() });
            }
        }

        /// <summary>J28 from the main menu, against the server stand-in; back on the main menu.</summary>
        private static Dispositivo Sincroniza(Servidor s, string relogio = Semana)
        {
            var d = new Dispositivo(relogio, s);
            // Opens the sync, runs it from the action bar and confirms, then goes home and
            // dismisses the start prompt again so the caller begins on the main menu.
            Faz(d, "dialog negative", "click cmdSincronizaARTs", "click actionbar_item", "dialog positive", "click actionbar_home_btn", "dialog negative");
            return d;
        }

        private static string Faz(Dispositivo d, params string[] comandos)
        {
            foreach (var c in comandos)
                d.Do(c);
            return d.Tela;
        }

        /// <summary>The ART numbers listed on the results screen, in order.</summary>
        private static string[] Lista(string tela) =>
            Regex.Matches(tela, @"\[\d+\] \[[ x]\] \| (\d+) \|").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();

        /// <summary>Searches with the given fields typed on ARTPesquisa, returns the ARTs found and goes back to the form with the fields cleared.</summary>
        private static string[] Busca(Dispositivo d, params string[] campoValor)
        {
            // campoValor is read in pairs (field id, value), so its length must be even.
            for (int i = 0; i < campoValor.Length; i += 2)
                d.Do("type " + campoValor[i] + " " + campoValor[i + 1]);
            var arts = Lista(d.Do("click btnPesquisarART"));
            d.Do("back");
            for (int i = 0; i < campoValor.Length; i += 2)
                d.Do("type " + campoValor[i]);
            return arts;
        }

        private static IrregularidadeTablet[] ArtsDoRelatorio(int numero)
        {
            using (var db = new Database())
                return db.Table<IrregularidadeTablet>().Where(x => x.IdRF == numero && x.Complemento == 999).OrderBy(x => x.TipoInfracao).ToArray();
        }

        [Fact]
        public void J28_SincronizaAsARTsDaInspetoria()
        {
            Prepara();
            using (var s = new Servidor())
            using (var d = new Dispositivo(Semana, s))
            {
                // Stops before going home so the sync summary is still on screen.
                Faz(d, "dialog negative", "click cmdSincronizaARTs", "click actionbar_item", "dialog positive");
                // One line per yearly period up to the clock's day, each with ART and city counts
                // and how many were imported.
                Assert.Contains("[0] 01/01/2025 a 31/12/2025: 1 ARTs em 1 cidades. Importadas: 1.", d.Tela);
                Assert.Contains("[1] 01/01/2026 a 14/12/2026: 2 ARTs em 1 cidades. Importadas: 2.", d.Tela);
                using (var db = new Database())
                {
                    Assert.Equal(new[] { "8812345", "9356922", "9400001" }, db.Table<Art>().OrderBy(x => x.NUMERO_ART).ToList().Select(x => x.NUMERO_ART).ToArray());
                    Assert.All(db.Table<Art>().ToList(), a => Assert.Equal(11, a.COD_INSPETORIA));
                    // The log status joins inspectorate name, ART count, first year and the sync
                    // day.
                    Assert.Equal("PORTO ALEGRE - 3 ARTs - 2025 - 14/12/2026", db.ExecuteScalar<string>("SELECT statusSincronia FROM LogTabelas WHERE nomeTabela = 'ART' AND complemento = '11'"));
                }
                var tela = Faz(d, "click actionbar_home_btn", "dialog negative", "click cmdPesquisaARTs");
                // The \n in the screen text is a literal backslash-n, hence the escaped backslash.
                Assert.Contains("PORTO ALEGRE - 3 ARTs: \\n   - 2025 \\n   - 2026 (até 14/12)", tela);
            }
        }

        [Fact]
        public void J22_PesquisaPorCidadeMostraOsResultadosMarcaEOrdena()
        {
            Prepara();
            using (var s = new Servidor())
            using (var d = Sincroniza(s))
            {
                var tela = Faz(d, "click cmdPesquisaARTs", "type txtCidade PORTO ALEGRE - RS", "click btnPesquisarART");
                // Results come in ART-number order before any sort is chosen.
                Assert.Equal(new[] { "9356922", "9400001" }, Lista(tela));
                Assert.Contains("| MARIA HELENA COSTA |", tela);
                // Row 1 (9400001) is ticked before row 0, and the first ticked ART becomes
                // principal, with the other counted as one more.
                tela = Faz(d, "check chkArtSecundaria:1 on", "check chkArtSecundaria:0 on");
                Assert.Contains("ART Principal: 9400001 e mais 1 ART Selecionada", tela);
                // Choosing the first sort option reverses the list, and the tick moves with
                // 9400001 to row 0.
                tela = Faz(d, "menu mnuAtivaSetaParaBaixo", "dialog item 0");
                Assert.Equal(new[] { "9400001", "9356922" }, Lista(tela));
                Assert.Contains("[0] [x] | 9400001", tela);
            }
        }

        [Fact]
        public void J23_CriaRelatorioDeDuasARTs()
        {
            Prepara();
            using (var s = new Servidor())
            using (var d = Sincroniza(s))
            {
                Faz(d, "click cmdPesquisaARTs", "type txtCidade PORTO ALEGRE - RS", "click btnPesquisarART", "check chkArtSecundaria:1 on", "check chkArtSecundaria:0 on", "click txtARTsSecundarias");
                Assert.Contains("Deseja criar Novo RF com ART's selecionadas?", d.Tela);
                // Confirming takes the first free number, 100001.
                Assert.Contains("Dados do Relatório: 100001", d.Do("dialog positive"));
                // each ART row with its own professional
                Assert.Equal(new[] { "9356922 RS210150 MARIA HELENA COSTA", "9400001 RS098765 FERNANDA LIMA" },
                    ArtsDoRelatorio(100001).Select(x => x.TipoInfracao + " " + x.Profissional + " " + x.NomeProfissional).ToArray());
                using (var db = new Database())
                {
                    var rf = db.Table<RfTablet>().Single();
                    // The report's fields come from the selected ARTs; the executante is the
                    // professional on the principal ART 9400001.
                    Assert.Equal(new[] { "100001", "COOPERATIVA TRIGAL", "34567890000130", "AVENIDA JOAO PESSOA", "FARROUPILHA", "4314902-PORTO ALEGRE - RS", "FERNANDA LIMA" },
                        new[] { rf.NumeroProcesso, rf.Proprietario, rf.CnpjCpfProprietario, rf.LogradouroObra, rf.BairroObra, rf.CidadeProprietario, rf.Executante });
                    Assert.Equal(Rf.enTipoProprietario.Juridica, rf.TipoProprietario);
                    // Number 100001 is now bound to the new report's Id, so it is no longer free.
                    Assert.Equal(rf.Id, db.Table<NumeracaoRfTablet>().Where(x => x.NumeroProcesso == "100001").First().IdRfTablet);
                }
            }
        }

        [Fact]
        public void J23_ForaDoExpedienteOuSemNumeroNaoCriaRelatorio()
        {
            Prepara(0);
            using (var s = new Servidor())
            {
                // At Sabado the creation is refused before any number is needed.
                using (var d = Sincroniza(s, Sabado))
                {
                    var tela = Faz(d, "click cmdPesquisaARTs", "type txtNumeroART 9356922", "click btnPesquisarART", "check chkArtSecundaria:0 on", "click txtARTsSecundarias");
                    Assert.Contains("Usuário sem permissão para a criação relatórios fora do horário de expediente.", tela);
                }
                // A second session on the same database, with ARTs already synced, passes the
                // hours check and then fails because no number exists.
                using (var d = new Dispositivo(Semana, s))
                {
                    var tela = Faz(d, "dialog negative", "click cmdPesquisaARTs", "type txtNumeroART 9356922", "click btnPesquisarART", "check chkArtSecundaria:0 on", "click txtARTsSecundarias", "dialog positive");
                    Assert.Contains("Nenhuma numeração disponível. Processo não gravado", tela);
                }
                // Neither attempt left a report or ART row behind.
                using (var db = new Database())
                    Assert.Equal(0, db.Table<IrregularidadeTablet>().Count() + db.Table<RfTablet>().Count());
            }
        }

        [Fact]
        public void J24_AnexaARTAoRelatorioPelaPagina6SemRepetir()
        {
            Prepara();
            using (var db = new Database())
            {
                // a report written before (J13), holding number 100002
                var rf = new RfTablet { NumeroProcesso = "100002", Proprietario = "PEDRO ALVES", IndicacaoFiscal = "0", DataDigitacao = new DateTime(2026, 12, 11), DataFiscalizacao = new DateTime(2026, 12, 11) };
                db.Insert(rf);
                // Binding 100002 to the report marks that number as used by it.
                db.Execute("UPDATE NumeracaoRfTablet SET IdRfTablet = ? WHERE NumeroProcesso = '100002'", rf.Id);
            }
            using (var s = new Servidor())
            using (var d = Sincroniza(s))
            {
                Faz(d, "click cmdListaRFs", "item lstRFs 0");
                // Attaches the same ART twice; the Single below proves the second pass added no
                // row.
                for (int vez = 0; vez < 2; vez++)
                {
                    Faz(d, "tab 5", "click btnPesquisarARTs", "type txtNumeroART 8812345", "click btnPesquisarART", "check chkArtSecundaria:0 on", "click txtARTsSecundarias");
                    Assert.Contains("Deseja anexar ART's ao RF 100002?", d.Tela);
                    Assert.Contains("[0] 8812345 |  - LUCIA MARTINS", Faz(d, "dialog positive", "tab 5"));
                }
                var art = ArtsDoRelatorio(100002).Single(); // attached once
                Assert.Equal("8812345 LUCIA MARTINS", art.TipoInfracao + " " + art.NomeProfissional);
                // a document date typed as day and month: the calendar opens on it, in this year
                Assert.Contains("title: 25/12/2026", Faz(d, "tab 5", "click cmdIncluir", "type txtNFData 25/12", "longclick txtNFData"));
                // Confirming the calendar writes the full date, with the year, back into the
                // field.
                Assert.Contains("#txtNFData \"25/12/2026\"", Faz(d, "dialog positive"));
            }
        }

        [Fact]
        public void J25_AtualizaUmaARTDoServidorEAbreOPdf()
        {
            Prepara();
            using (var s = new Servidor())
            using (var d = Sincroniza(s))
            {
                // Picking a result opens a dialog of actions for that ART.
                Faz(d, "click cmdPesquisaARTs", "type txtNumeroART 9356922", "click btnPesquisarART", "item lsArtResult 0");
                Assert.Contains("ART 9356922 selecionada, você deseja:", d.Tela);
                // The positive button refreshes the ART from the server and the dialog comes back
                // for the next action.
                Assert.Contains("ART 9356922 selecionada, você deseja:", d.Do("dialog positive"));
                using (var db = new Database())
                    Assert.NotNull(db.Find<Art>("9356922").DATA_INICIO); // written only by the refresh
                // The neutral button opens the ART document link, whose query carries the ART
                // number and the professional's card.
                Assert.Contains("[opened] http://www1.consultaart.example:8080/apoloaplsrv01/servlet/org.example.apolo.prod.orel_consulta_art?9356922,RS210150,2", d.Do("dialog neutral"));
            }
        }

        [Fact]
        public void J25_ARTNaoEncontradaOuNaoPagaFechaAPesquisa()
        {
            Prepara();
            using (var db = new Database())
            {
                // left by an earlier sync: one ART the server no longer has, one registered but unpaid
                db.Insert(new Art { NUMERO_ART = "7777777", DATA_PAGTO = new DateTime(2026, 6, 1), PROPRIETARIO = "ANTIGO", PROFISSIONAL = "X", PROFISSIONAL_CARTEIRA = "RS1", CGC_CPF = "", OBRA_CEP = "0" });
                db.Insert(new Art { NUMERO_ART = "1234567", DATA_PAGTO = new DateTime(2026, 6, 1), PROPRIETARIO = "ANTONIO SANTOS", PROFISSIONAL = "PAULO ROBERTO SOUZA", PROFISSIONAL_CARTEIRA = "RS145872", CGC_CPF = "", OBRA_CEP = "0" });
            }
            using (var s = new Servidor())
            using (var d = new Dispositivo(Semana, s))
            {
                // An ART the server no longer has: the message shows and the app goes back to the
                // search form.
                var tela = Faz(d, "dialog negative", "click cmdPesquisaARTs", "type txtNumeroART 7777777", "click btnPesquisarART", "item lsArtResult 0", "dialog positive");
                Assert.Contains("Nenhuma ART encontrada!!!", tela);
                Assert.Contains("== ARTPesquisa ==", tela);
                // A registered but unpaid ART is also refused, again back on the form.
                tela = Faz(d, "type txtNumeroART 1234567", "click btnPesquisarART", "item lsArtResult 0", "dialog positive");
                Assert.Contains("ART consta como Cadastrada(não paga)", tela);
                Assert.Contains("== ARTPesquisa ==", tela);
            }
            // the service failing is shown, and the results stay open
            using (var s = new Servidor("falha=wsbuscaART"))
            using (var d = new Dispositivo(Semana, s))
            {
                // With the service failing, the error shows but the results screen stays open.
                var tela = Faz(d, "dialog negative", "click cmdPesquisaARTs", "type txtNumeroART 1234567", "click btnPesquisarART", "item lsArtResult 0", "dialog positive");
                Assert.Contains("Serviço wsbuscaART indisponível (falha simulada)", tela);
                Assert.Contains("== ARTPesquisaResult ==", tela);
            }
        }

        [Fact]
        public void J22_CriteriosDaPesquisa()
        {
            Prepara();
            using (var s = new Servidor())
            using (var d = Sincroniza(s))
            {
                d.Do("click cmdPesquisaARTs");
                Assert.Equal(new[] { "9356922" }, Busca(d, "txtProprietario", "José", "txtBairro", "CENTRO"));          // accent folded, prefix
                Assert.Equal(new[] { "9400001" }, Busca(d, "txtContratante", "trigal"));
                Assert.Equal(new[] { "9356922" }, Busca(d, "txtEnderecoObra", "RUA DOS", "txtNumeroObra", "1500"));
                // A city given with accent and state suffix finds the ART from that city only.
                Assert.Equal(new[] { "8812345" }, Busca(d, "txtCidade", "Gravataí - RS"));
                Assert.Equal(new[] { "9356922" }, Busca(d, "txtPesquisarCarteira", "RS210150"));
                Assert.Equal(new[] { "9400001" }, Busca(d, "txtRegistroEmp", "134500"));
                // the ART number alone decides; the date range alone finds nothing
                Assert.Equal(new[] { "8812345" }, Busca(d, "txtNumeroART", "8812345", "txtCidade", "PORTO ALEGRE"));
                Assert.Empty(Busca(d));
                // A date range works alongside another criterion, narrowing the city's ARTs to
                // one.
                Assert.Equal(new[] { "9400001" }, Busca(d, "txtCidade", "PORTO ALEGRE", "txtDataInicio", "01/12/2026", "txtDataFim", "14/12/2026"));
                // refusals (the date fields are disabled on the tablet; the device types into them)
                Assert.Contains("Informe uma Data de Início", Faz(d, "click btnPesquisarART"));
                // A start date after the end date is refused, and the form stays open.
                Assert.Contains("Data de Início maior que data fim", Faz(d, "type txtDataInicio 02/01/2050", "type txtDataFim 01/01/2050", "click btnPesquisarART"));
                Assert.Contains("== ARTPesquisa ==", d.Tela);
            }
        }
    }
}
