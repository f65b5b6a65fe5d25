using System;
using System.IO;
using System.Linq;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;
using Xunit;

namespace TabFisc.Tests
{
    /// <summary>Issue 7 (J11–J14, J17, J18, J21): the report list, pages 1–2 of the report, look-ups, CEP import, RF from a company or professional.</summary>
    public class RelatoriosTests
    {
        /// <summary>
        /// Semana is a weekday morning inside working hours; Sabado is a Saturday morning, which
        /// the out-of-hours test expects to be refused. Either one is handed to Dispositivo as its
        /// clock.
        /// </summary>
        private const string Semana = "2026-12-14 10:00:00", Sabado = "2026-12-12 10:00:00";
        /// <summary>
        /// Folder where opening the list writes one XML backup per pending report; J11 reads its
        /// files back.
        /// </summary>
        private const string Backups = "/sdcard/Android/.hidden Telmetro/";

        /// <summary>What the set-up jobs (J2–J8) leave on the tablet: inspector, reference tables, free report numbers; plus two pending reports.</summary>
        private static void Prepara(int numeros = 3)
        {
            // Rebuilds the database before seeding, so every test starts from the same rows
            // whatever the run order.
            Dispositivo.PreparaBanco();
            // Removing old backups means J11's file checks prove the files were written during
            // this run.
            if (Directory.Exists(Backups))
                Directory.Delete(Backups, true);
            using (var db = new Database())
            {
                // the inspector the server stand-in knows (J2/J3)
                db.Insert(new Fiscal { Id_fiscal = 101, Nome_fiscal = "ANA FISCAL", Senha_fiscal = "senha1" });
                // Points the configuration at inspector 101; J13 expects a new report's
                // Funcionario to come from here.
                db.Execute("UPDATE Configuracao SET Fiscal = ?", 101);
                // J13 picks this special action as list item 1 and expects AcaoEspecial 7 on the
                // new report.
                db.Insert(new acoesEspeciais { Id = 7, Descricao = "Operação Verão", DataInicial = new DateTime(2026, 11, 1), DataFinal = new DateTime(2027, 1, 31) });
                db.Insert(new TipoDeFiscalizacaoTablet { Id = 1, Descricao = "Obra" });
                // As J7 writes them: the city carries " - UF", and CidadesPR is rebuilt from the RS CEPs.
                db.Insert(new Cep { Id = 90010000, NomeLogradouro = "Rua dos Andradas", Bairro = "Centro", IdCidade = 4314902, Cidade = "Porto Alegre - RS", Uf = "RS", IdInsp = 1 });
                db.Insert(new Cep { Id = 95010000, NomeLogradouro = "Rua Sinimbu", Bairro = "Centro", IdCidade = 4305108, Cidade = "Caxias do Sul - RS", Uf = "RS", IdInsp = 1 });
                db.Insert(new CidadesPR { Id = 4314902, Cidade = "Porto Alegre - RS", Uf = "RS", IdInsp = 1 });
                db.Insert(new CidadesPR { Id = 4305108, Cidade = "Caxias do Sul - RS", Uf = "RS", IdInsp = 1 });
                // Company 501 with a punctuated CNPJ; J14 and J21 expect its Id, its digits-only
                // CNPJ and its street to be copied into a report.
                db.Insert(new Empresa { Id = 501, RazaoSocial = "CONSTRUTORA SUL LTDA", NomeFantasia = "Construtora Sul", CNPJ = "12.345.678/0001-95", Endereco = "Rua Sinimbu,100", Bairro = "Centro", Cep = 95010000, Situacao = 1 });
                // The professional's city has no " - UF" suffix; J13 and J21 expect it matched to
                // "4314902-Porto Alegre - RS", and the CPF "529.982.247-25" stored as
                // "52998224725".
                db.Insert(new Profissional { Id = 601, Nome = "CARLOS PEREIRA", Carteira = "RS123456", CPF = "529.982.247-25", Cidade = "Porto Alegre", Uf = "RS", DDDCelular = "51", FoneCelular = "99999-0000", DDDComercial = "0", FoneComercial = "0", Situacao = 1 });
                // Infringement 11 and finding 21 are what J17's searches for "sem ART" and "placa"
                // are expected to find.
                db.Insert(new TipoDeServico { Id = 11, Descricao = "Execução de obra sem ART", Ordenacao = 1 });
                db.Insert(new Constatacao { Id = 21, Descricao = "Obra sem placa do responsável", Ativo = 1, TipoDeServico = 11 });
                // Free report numbers counting up from 2026101; with the default 3 a new report
                // takes 2026101, while Prepara(0) leaves none, so creation is refused.
                for (int i = 0; i < numeros; i++)
                    db.Insert(new NumeracaoRfTablet { NumeroProcesso = (2026101 + i).ToString() });
                var dia = new DateTime(2026, 12, 10);
                // Report 2026001 is filled in enough to show green in the list, and its owner
                // address is what J14 copies to the work address.
                db.Insert(new RfTablet { NumeroProcesso = "2026001", Proprietario = "Maria Lima", RegistrProprietario = "RS111111", IndicacaoFiscal = "0", DataDigitacao = dia, DataFiscalizacao = dia, Latitute = "-30.0", Longitude = "-51.2", AccuracyGPS = "8",
                    AcaoEspecial = 7, TipoProprietario = Rf.enTipoProprietario.Fisica, CidadeProprietario = "4314902-Porto Alegre - RS", LogradouroProprietario = "Rua dos Andradas", NumeroLogradouroProprietario = "10", CepProprietario = 90010000, BairroProprietario = "Centro",
                    TipoObra = Rf.enTipoObra.Fisica, CidadeObra = "4314902-Porto Alegre - RS", LogradouroObra = "Rua A", Camara = 1 });
                // Report 2026002 has indication "2", shown as OBRA PARALIZADA and the only row
                // under filter 3.
                db.Insert(new RfTablet { NumeroProcesso = "2026002", Proprietario = "Joao Souza", IndicacaoFiscal = "2", DataDigitacao = dia, DataFiscalizacao = dia });
                // A transmitted report (DataTransmicao set), which J11 expects to be left out of
                // the pending list and its counts.
                db.Insert(new RfTablet { NumeroProcesso = "2025999", Proprietario = "Enviado", DataDigitacao = dia, DataFiscalizacao = dia, DataTransmicao = dia });
                // J11 expects this row and the next in the backup XML of 2026002 as FOTO and ART
                // entries; J12 expects the attachment to be gone once that report is deleted.
                db.Insert(new AnexoTablet { IdRF = 2, Sequencia = 1, NomeDoArquivo = "foto1.jpg", Origem = "R" });
                db.Insert(new IrregularidadeTablet { IdRF = 2026002, Sequencia = 123456, Complemento = 999 });
            }
        }

        private static Dispositivo Abre(string relogio = Semana, Servidor servidor = null)
        {
            var d = new Dispositivo(relogio, servidor);
            // Declining keeps the seeded numbers unchanged and leaves the main menu on screen for
            // the test's first command.
            d.Do("dialog negative"); // the prompt to download report numbers (10 or fewer free)
            return d;
        }

        /// <summary>
        /// Sends each command in order and returns only the final screen text; screens in between
        /// are not checked.
        /// </summary>
        private static string Faz(Dispositivo d, params string[] comandos)
        {
            foreach (var c in comandos)
                d.Do(c);
            return d.Tela;
        }

        /// <summary>
        /// Reads the stored report by process number, or null when none exists, which J12 uses to
        /// confirm a deletion.
        /// </summary>
        private static RfTablet Relatorio(string numero)
        {
            using (var db = new Database())
                return db.Table<RfTablet>().Where(x => x.NumeroProcesso == numero).FirstOrDefault();
        }

        /// <summary>
        /// Returns the IdRfTablet the numbering row is bound to, or null while the number is still
        /// free; First throws if the number was never seeded.
        /// </summary>
        private static string Numero(string numero)
        {
            using (var db = new Database())
                return db.Table<NumeracaoRfTablet>().Where(x => x.NumeroProcesso == numero).First().IdRfTablet?.ToString();
        }

        [Fact]
        public void J11_ListaFiltraPendentesGravaBackupEAbreORelatorioClicado()
        {
            Prepara();
            using (var d = Abre())
            {
                // The counts cover only the two pending reports; 2025999 is left out because it
                // was transmitted.
                var tela = d.Do("click cmdListaRFs");
                Assert.Contains("*[0] Todos (2)", tela);
                Assert.Contains("[3] Obra Paralizada (1)", tela);
                Assert.Contains("[0] bg #FF32CD32 | 2026001 | Maria Lima | Rua A,", tela); // green: the report is complete
                Assert.Contains("OBRA REGULAR | (0) | 0 ARTs | 8m", tela);
                Assert.Contains("[1] bg #FFFF0000 | 2026002 | Joao Souza |", tela);
                Assert.Contains("OBRA PARALIZADA | (1) | 1 ARTs | Não capturado", tela);
                Assert.DoesNotContain("2025999", tela);
                // A backup file is named with the report number, a dash and its typing day joined
                // by underscores.
                var xml = File.ReadAllText(Backups + "2026002-10_12_2026.xml");
                Assert.Contains("Proprietario=\"Joao Souza\"", xml);
                Assert.Contains("<ART Sequencial=\"1\" Art=\"123456\" />", xml);
                Assert.Contains("<FOTO Sequencial=\"1\" Foto=\"foto1.jpg\" />", xml);
                Assert.True(File.Exists(Backups + "2026001-10_12_2026.xml"));
                // Filter 3 keeps only the OBRA PARALIZADA report; the check starts at #lstRFs so
                // that only the list section is searched.
                tela = d.Do("select ddlSituacaoRF 3");
                Assert.DoesNotContain("2026001", tela.Substring(tela.IndexOf("#lstRFs")));
                // With one row left, item 0 is 2026002, and clicking it opens that report's data
                // page.
                Assert.Contains("Dados do Relatório: 2026002", Faz(d, "item lstRFs 0"));
            }
        }

        [Fact]
        public void J12_ExcluiORelatorioPressionado()
        {
            Prepara();
            using (var d = Abre())
            {
                // After filtering, item 0 is 2026002, so the long press targets it and not the
                // complete report.
                Faz(d, "click cmdListaRFs", "select ddlSituacaoRF 3", "longitem lstRFs 0");
                Assert.Contains("Confirma exclusão do RF?", d.Tela);
                var tela = d.Do("dialog positive");
                Assert.Contains("RF removido", tela);
                Assert.Contains("*[0] Todos (1)", tela);
                Assert.Null(Relatorio("2026002"));
                Assert.NotNull(Relatorio("2026001"));
                // The only attachment belonged to 2026002, so a count of zero shows that deleting
                // a report also removes its attachments.
                using (var db = new Database())
                    Assert.Equal(0, db.Table<AnexoTablet>().Count());
            }
        }

        [Fact]
        public void J13_NovoRelatorioPagina1ComProprietarioCepEGps()
        {
            Prepara();
            using (var d = Abre())
            {
                // Creates a new report from the list's bar button, picks special-action item 1 and
                // marks the owner as a person with optPFProp.
                Faz(d, "click cmdListaRFs", "click actionbar_item", "select ddlAcaoEspecial 1", "click optPFProp");
                Assert.Contains("Dados do Relatório: 2026101", d.Tela);
                // The first free number is taken, and its numbering row is bound to the new
                // report's Id.
                Assert.Equal(Relatorio("2026101").Id.ToString(), Numero("2026101"));
                // owner picked from the professionals (J17): the city is matched with its " - UF" suffix
                var tela = Faz(d, "longclick txtProprietario", "type txtCriterio CARLOS", "search txtCriterio", "item lstResultado 0");
                Assert.Contains("#txtPropCidade \"4314902-Porto Alegre - RS\"", tela);
                // Typing CEP 95010000 replaces the city taken from the professional with Caxias do
                // Sul from the Cep table and fills the street; the GPS dialog is accepted before
                // the fix arrives.
                tela = Faz(d, "type txtPropCep 95010000", "type txtPropNro 55", "click cmdGps", "dialog positive", "gps -30.0277123 -51.2287");
                Assert.Contains("#txtPropRua \"Rua Sinimbu\"", tela);
                Assert.Contains("Ponto GPS capturado.", tela);
                var rf = Relatorio("2026101");
                Assert.Equal(7, rf.AcaoEspecial);
                Assert.Equal(101, rf.Funcionario);
                // Worked values: the CPF loses its punctuation, the phone joins DDD and mobile
                // number with a space, and latitude -30.0277123 is stored as "-30.027712" while
                // -51.2287 keeps all its digits.
                Assert.Equal(new[] { "CARLOS PEREIRA", "52998224725", "RS123456", "51 99999-0000", "Rua Sinimbu", "55", "Centro", "4305108-Caxias do Sul - RS", "-30.027712", "-51.2287" },
                    new[] { rf.Proprietario, rf.CnpjCpfProprietario, rf.RegistrProprietario, rf.Telefone, rf.LogradouroProprietario, rf.NumeroLogradouroProprietario, rf.BairroProprietario, rf.CidadeProprietario, rf.Latitute, rf.Longitude });
                Assert.Equal(95010000, rf.CepProprietario);
                // Only one number is used up, so 2026102 stays free.
                Assert.Null(Numero("2026102"));
            }
        }

        [Fact]
        public void J14_Pagina2ExecutantesEnderecoDaObraCopiadoDoProprietario()
        {
            Prepara();
            using (var d = Abre())
            {
                // Tab 1 is page 2; choosing company 501 through the work registration look-up
                // fills the work address from the company.
                Faz(d, "click cmdListaRFs", "item lstRFs 0", "tab 1", "click optPJObra", "longclick txtRegistroObra", "type txtCriterio CONSTRUTORA", "search txtCriterio", "item lstResultado 0");
                Assert.Contains("#txtCidadeObra \"4305108-Caxias do Sul - RS\"", d.Tela);
                var rf = Relatorio("2026001");
                // QuadraObra receives the company Id as text, and the CNPJ is stored as digits
                // only.
                Assert.Equal(new[] { "CONSTRUTORA SUL LTDA", "501", "12345678000195", "Rua Sinimbu" }, new[] { rf.Executante, rf.QuadraObra, rf.CnpjCpfObra, rf.LogradouroObra });
                // Sets a second executant as a person, then confirms copying the owner address
                // into the work fields before typing a complement.
                Faz(d, "click optCpfExe_2", "type txtRel_NmeExe_2 JOSE ALVES", "type txtRel_CtrReg_2 RS654321", "click imgCopiarEnderecoProprietario", "dialog positive", "type txtComplementoObra fundos", "type txtRel_NmeExe_3 ");
                rf = Relatorio("2026001");
                // The copy overwrites executant, registration and address with the owner's values
                // (Maria Lima, RS111111, Rua dos Andradas 10). It keeps the typed complement and
                // leaves the second executant intact.
                Assert.Equal(new[] { "Maria Lima", "RS111111", "Rua dos Andradas", "10", "fundos", "Centro", "4314902-Porto Alegre - RS", "JOSE ALVES", "RS654321" },
                    new[] { rf.Executante, rf.QuadraObra, rf.LogradouroObra, rf.NumeroLogradouroObra, rf.ComplementoObra, rf.BairroObra, rf.CidadeObra, rf.Rel_NmeExe_2, rf.Rel_CtrReg_2 });
                // After the copy, the work type follows the owner's person type, replacing the
                // company choice.
                Assert.Equal(Rf.enTipoObra.Fisica, rf.TipoObra);
                Assert.Equal(Rf.enTipoObra.Fisica, rf.Rel_TpoFisExe_2);
                Assert.Equal(90010000, rf.CepDaObra);
            }
        }

        [Fact]
        public void J17_PesquisaDevolveOIdEscolhidoACadaChamador()
        {
            Prepara();
            using (var d = Abre())
            {
                // Report 2026002 is item 1 in the unfiltered list; clicking the city row opens the
                // city search.
                Faz(d, "click cmdListaRFs", "item lstRFs 1", "click tableRowCidadeProp", "type txtCriterio Caxias", "search txtCriterio");
                Assert.Contains("Encontrado 1 resultado para 'Caxias'", d.Tela);
                Assert.Contains("#txtPropCidade \"4305108-Caxias do Sul - RS\"", Faz(d, "item lstResultado 0"));
                // A long press on the CEP field searches by street; picking Rua dos Andradas fills
                // the street and sets the CEP checked at the end.
                Assert.Contains("#txtPropRua \"Rua dos Andradas\"", Faz(d, "longclick txtPropCep", "type txtCriterio Andradas", "search txtCriterio", "item lstResultado 0"));
                // Tab 4 holds infringements; the chosen one is written as its id, a dash and its
                // description.
                Faz(d, "tab 4", "click imgPesquisaInfringencia1", "type txtCriterio sem ART", "search txtCriterio", "item lstResultado 0");
                Assert.Contains("#txtInfringencia1 \"11-Execução de obra sem ART\"", d.Tela);
                // The finding picked for slot 2 is expected to appear as text in the report's
                // Observacoes.
                Faz(d, "click imgPesquisaConstatacao2", "type txtCriterio placa", "search txtCriterio", "item lstResultado 0");
                var rf = Relatorio("2026002");
                Assert.Equal(11, rf.Rel_TpoInfCod);
                Assert.Contains("Obra sem placa do responsável", rf.Observacoes);
                Assert.Equal(90010000, rf.CepProprietario);
            }
        }

        [Fact]
        public void J18_ImportaDoServidorUmCepQueFaltaEAPaginaOUsa()
        {
            Prepara();
            using (var s = new Servidor())
            using (var d = Abre(Semana, s))
            {
                Faz(d, "click cmdListaRFs", "item lstRFs 0", "type txtPropCep 91110000", "type txtPropNro 5", "click imgImportarCep2", "click cmdPesquisar");
                Assert.Contains("Endereço: AVENIDA ASSIS BRASIL\\nBairro: SARANDI\\nCidade: PORTO ALEGRE-RS", d.Tela);
                // Import fills the city field with the code and name the server returned.
                Assert.Contains("#txtPropCidade \"4314-PORTO ALEGRE - RS\"", Faz(d, "click cmdImportar"));
                Assert.Contains("RF alterado com sucesso", d.Do("click actionbar_item")); // the bar's save
            }
            // Checked after the device and server are disposed: the imported CEP was stored
            // locally with the city in its " - UF" form.
            using (var db = new Database())
                Assert.Equal("PORTO ALEGRE - RS", db.Get<Cep>(91110000).Cidade);
            var rf = Relatorio("2026001");
            Assert.Equal(new[] { "AVENIDA ASSIS BRASIL", "SARANDI", "4314-PORTO ALEGRE - RS" }, new[] { rf.LogradouroProprietario, rf.BairroProprietario, rf.CidadeProprietario });
            Assert.Equal(91110000, rf.CepProprietario);
        }

        [Fact]
        public void J21_RelatorioAPartirDeEmpresaEDeProfissional()
        {
            Prepara();
            using (var d = Abre())
            {
                Faz(d, "click cmdConsultaEmp", "type txtCriterio CONSTRUTORA", "search txtCriterio", "item lstResultado 0");
                Assert.Contains("Deseja criar Novo RF a partir da Empresa selecionada?", d.Tela);
                Assert.Contains("Dados do Relatório: 2026101", d.Do("dialog positive"));
                var rf = Relatorio("2026101");
                Assert.Equal(new[] { "Construtora Sul", "12345678000195", "Rua Sinimbu", "Centro" }, new[] { rf.Proprietario, rf.CnpjCpfProprietario, rf.LogradouroProprietario, rf.BairroProprietario });
                Assert.Equal(95010000, rf.CepProprietario);
                Assert.Equal(rf.Id.ToString(), Numero("2026101"));
            }
            using (var d = Abre())
            {
                Faz(d, "click cmdConsultaProf", "type txtCriterio PEREIRA", "search txtCriterio", "item lstResultado 0", "dialog positive");
                Assert.Contains("Dados do Relatório: 2026102", d.Tela);
                var rf = Relatorio("2026102");
                Assert.Equal(new[] { "CARLOS PEREIRA", "52998224725", "RS123456", "51 999990000", "4314902-Porto Alegre - RS" }, new[] { rf.Proprietario, rf.CnpjCpfProprietario, rf.RegistrProprietario, rf.Telefone, rf.CidadeProprietario });
            }
        }

        [Fact]
        public void CriarRelatorioForaDoExpedienteOuSemNumeroERecusado()
        {
            Prepara();
            // Saturday clock: both the list's new-report button and the company look-up must
            // refuse to create a report.
            using (var d = Abre(Sabado))
            {
                Assert.Contains("fora do horário de expediente", Faz(d, "click cmdListaRFs", "click actionbar_item"));
                Assert.Contains("== ListaRFs ==", d.Tela);
                // Goes home and declines the dialog that follows, then tries creating a report
                // from a company instead.
                Faz(d, "click actionbar_home_btn", "dialog negative", "click cmdConsultaEmp", "type txtCriterio CONSTRUTORA", "search txtCriterio", "item lstResultado 0");
                Assert.Contains("fora do horário de expediente", d.Tela);
                // The refusal comes before any create-report question is shown.
                Assert.DoesNotContain("-- dialog --", d.Tela);
            }
            // Reseeds with no free numbers, so creation fails for lack of a number even on a
            // weekday.
            Prepara(0);
            using (var d = Abre())
            {
                // Carriage returns are removed so the message matches with a plain newline.
                Assert.Contains("Nenhuma numeração disponível.\nImpossível criar novo RF.", Faz(d, "click cmdListaRFs", "click actionbar_item").Replace("\r", ""));
                Faz(d, "dialog positive", "click actionbar_home_btn", "dialog negative", "click cmdConsultaProf", "type txtCriterio CARLOS", "search txtCriterio", "item lstResultado 0", "dialog positive");
                Assert.Contains("Impossível criar RF. Nenhuma numeração disponível!", d.Tela);
            }
            // Only the three seeded reports exist, so no refused attempt left a row behind.
            using (var db = new Database())
                Assert.Equal(3, db.Table<RfTablet>().Count());
        }

        [Fact]
        public void PesquisaRecusaMenosDeTresCaracteresEAvisaMaisDe500()
        {
            Prepara();
            using (var db = new Database())
                db.InsertAll(Enumerable.Range(1, 600).Select(i => new Empresa { Id = 1000 + i, RazaoSocial = "OBRAS " + i, NomeFantasia = "O" + i, CNPJ = i.ToString(), Endereco = "Rua", Cep = 0 }));
            using (var d = Abre())
            {
                // The criterion is OB with surrounding spaces; the test expects it refused, so the
                // spaces do not count towards the three characters.
                Assert.Contains("Digite no mínimo 3 caracteres", Faz(d, "click cmdConsultaEmp", "type txtCriterio  OB ", "search txtCriterio"));
                Assert.Contains("Encontrados mais de 500 resultados para 'OBRAS'", Faz(d, "type txtCriterio OBRAS", "search txtCriterio"));
            }
        }
    }
}
