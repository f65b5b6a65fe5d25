using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using SQLite;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;
using TabFisc.Mobile.Core.Service;
using Xunit;

namespace TabFisc.Tests
{
    /// <summary>003 as the app joins it: a fresh data folder, then the database created by AtualizaDB.</summary>
    public class CoreTests
    {
        private const string Pasta = "/sdcard/.hidden Telmetro/";

        public CoreTests()
        {
            // The expected "9,0" database version is the pt-BR decimal format.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            // xUnit builds a new instance per test, so every test starts from a freshly created
            // database.
            if (Directory.Exists(Pasta))
                Directory.Delete(Pasta, true);
            Directory.CreateDirectory(Pasta);
            Database.AtualizaDB();
        }

        private static string Esquema(SQLiteConnection db)
        {
            // Ordering by name makes the schema text comparable across runs.
            return string.Join("\n", db.QueryScalars<string>("SELECT sql FROM sqlite_master ORDER BY name"));
        }

        [Fact]
        public void PrimeiraExecucaoCriaOBancoEASegundaNaoMudaNada()
        {
            string esquema;
            using (var db = new Database())
            {
                esquema = Esquema(db);
                foreach (var tabela in new[] { "Configuracao", "Fiscal", "RfTablet", "NumeracaoRfTablet", "Cep", "CidadesPR", "Art", "DlgTabletMov", "RfInfracaoAtividade" })
                    Assert.Contains("CREATE TABLE \"" + tabela + "\"", esquema);
                Assert.Contains("\"GraosProdutosArmazenados\"", esquema);
                var config = db.Table<Configuracao>().Single();
                Assert.Equal(1, config.Id);
                Assert.Null(config.Fiscal);
                Assert.Equal("9,0", config.VersaoDatabase);
            }
            Assert.True(Database.DbCriado());
            Assert.False(Database.DbConfigurado());

            // A second run must leave the schema and the single Configuracao row unchanged.
            Database.AtualizaDB();
            using (var db = new Database())
            {
                Assert.Equal(esquema, Esquema(db));
                Assert.Equal(1, db.Table<Configuracao>().Count());
            }

            // before the database is set up, asking for the inspectors creates no file
            File.Delete(Pasta + "telmetro_data.db");
            // DbCriado staying false proves that FiscaisImportados did not recreate the file.
            Assert.False(Database.FiscaisImportados());
            Assert.False(Database.DbCriado());
        }

        [Fact]
        public void AtualizaDBAcrescentaCamposDeTextoQueGuardamZerosAEsquerda()
        {
            using (var db = new Database())
                db.Execute("ALTER TABLE Art DROP COLUMN PROFISSIONAL_CARTEIRA"); // a database from before that column
            Database.AtualizaDB();
            using (var db = new Database())
            {
                // The leading zeros survive only if the re-added column is text.
                db.Insert(new Art { NUMERO_ART = "1", PROFISSIONAL_CARTEIRA = "0012345" });
                Assert.Equal("0012345", db.Get<Art>("1").PROFISSIONAL_CARTEIRA);
            }
        }

        [Fact]
        public void PesquisaDeArtsPeloPeriodoNaoMudaOsParametrosEIndependeDaCultura()
        {
            using (var db = new Database())
            {
                // Payment at 15:00 on 5 March must still fall inside a range ending 05/03, so the
                // end date covers the whole day.
                db.Insert(new Art { NUMERO_ART = "100", OBRA_CIDADE = "PORTO ALEGRE", DATA_PAGTO = new DateTime(2026, 3, 5, 15, 0, 0) });
                db.Insert(new Art { NUMERO_ART = "200", OBRA_CIDADE = "PORTO ALEGRE", DATA_PAGTO = new DateTime(2026, 4, 10) });
                db.Insert(new Art { NUMERO_ART = "300", OBRA_CIDADE = "CANOAS", DATA_PAGTO = new DateTime(2026, 3, 2) });
                DateTime inicio = new DateTime(2026, 3, 1), fim = new DateTime(2026, 3, 31);
                // In March, only ART 100 matches Porto Alegre. 200 is in April and 300 is in
                // Canoas.
                Assert.Equal(1, db.ExecuteScalar<int>(Art.SQLQtdeArtPorCidade("PORTO ALEGRE", inicio, fim), "PORTO ALEGRE", inicio, fim));
            }
            var parametros = new TabFisc.Mobile.ArtParametrosDTO { DataInicio = "01/03/2026", DataFim = "05/03/2026", Cidade = "PORTO ALEGRE", NumeroART = "", Proprietario = "", EnderecoObra = "", Bairro = "", Contratante = "", Carteira = "", NumeroObra = "" };
            // Read month first, the range would run from 3 January to 3 May and include ART 200.
            // Getting only 100 shows the dates are read day first.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US"); // month first
            var query = new TabFisc.Mobile.Core.QueryObjects.ArtQuery(parametros);
            Assert.Equal(new[] { "100" }, query.ExecuteSqlQuery().Select(a => a.ART));
            // Running the query twice gives the same result, and DataFim keeps its typed value.
            Assert.Equal(new[] { "100" }, query.ExecuteSqlQuery().Select(a => a.ART));
            Assert.Equal("05/03/2026", parametros.DataFim);
            // Restores the culture that the rest of the class expects.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
        }

        [Fact]
        public void HorarioDeTrabalhoSoEmDiaUtilDas8As19()
        {
            // 14/12/2026 is a Monday, 12/12/2026 a Saturday, and 20:00 is after hours.
            Assert.Equal("True True True", Relogio.Executa("2026-12-14 10:00:00", "horario"));
            Assert.Equal("False False False", Relogio.Executa("2026-12-12 10:00:00", "horario"));
            Assert.Equal("False False False", Relogio.Executa("2026-12-14 20:00:00", "horario"));
        }

        [Fact]
        public void AutenticarFiscalRecusaEDepoisConecta()
        {
            using (var db = new Database())
            {
                db.Insert(new Fiscal { Id_fiscal = 42, Nome_fiscal = "Ana", Senha_fiscal = "segredo" });
                var servico = new ConfiguracaoService(db);

                Assert.Equal("É obrigatório selecionar o fiscal", servico.AutenticarFiscal(0, "segredo"));
                // A password of only spaces counts as missing.
                Assert.Equal("A senha é obrigatória", servico.AutenticarFiscal(42, "  "));
                Assert.Equal("Matrícula não localizada", servico.AutenticarFiscal(7, "segredo"));
                Assert.Equal("Senha não confere", servico.AutenticarFiscal(42, "outra"));
                // No failed attempt records an inspector.
                Assert.False(Database.DbConfigurado());

                // Success returns an empty message, and the password match ignores case.
                Assert.Equal("", servico.AutenticarFiscal(42, "SEGREDO"));
                Assert.True(Database.DbConfigurado());
                servico.DesconectarFiscal();
                Assert.False(Database.DbConfigurado());
            }
        }

        [Fact]
        public void NumeracoesSoSaoGravadasQuandoAPrimeiraTemQuatroDigitos()
        {
            using (var db = new Database())
            {
                var servico = new ConfiguracaoService(db);
                // The first entry does not start with four digits, so nothing from the batch is
                // stored.
                servico.GravarNumeracoesDeRF(new[] { "ERRO: sem numeração" });
                Assert.Equal(0, servico.NumeracoesDeRFsDisponiveis());

                servico.GravarNumeracoesDeRF(new[] { "2026000001", "2026000002" });
                Assert.Equal(2, servico.NumeracoesDeRFsDisponiveis());
            }
        }

        private static RfTablet RfCompleto()
        {
            return new RfTablet
            {
                AcaoEspecial = 1, Latitute = "-30,03", Longitude = "-51,22", Proprietario = "Maria", TipoProprietario = Rf.enTipoProprietario.Fisica,
                CnpjCpfProprietario = "529.982.247-25", CidadeProprietario = "Porto Alegre - RS", LogradouroProprietario = "Rua A",
                Executante = "Obras SA", TipoObra = Rf.enTipoObra.Juridica, CnpjCpfObra = "11.222.333/0001-81", CidadeObra = "Porto Alegre - RS",
                LogradouroObra = "Rua B", Camara = 1, IndicacaoFiscal = "1"
            };
        }

        [Fact]
        public void ValidaRFConfereDocumentosPeloTipoEAcaoEspecialPelaValidade()
        {
            using (var db = new Database())
            {
                var hoje = DateTime.Today;
                // Dates are stored as dd/MM/yyyy text. Action 1 runs from 3 days ago to 3 days
                // ahead, while action 2 ended 20 days ago.
                db.Execute("INSERT INTO acoesEspeciais (Id, Descricao, DataInicial, DataFinal) VALUES (?, ?, ?, ?)", 1, "Vigente", hoje.AddDays(-3).ToString("dd/MM/yyyy"), hoje.AddDays(3).ToString("dd/MM/yyyy"));
                db.Execute("INSERT INTO acoesEspeciais (Id, Descricao, DataInicial, DataFinal) VALUES (?, ?, ?, ?)", 2, "Vencida", hoje.AddDays(-30).ToString("dd/MM/yyyy"), hoje.AddDays(-20).ToString("dd/MM/yyyy"));
            }

            var rf = RfCompleto();
            Assert.Empty(rf.ValidaRF());

            rf.AcaoEspecial = 2;
            // Changing the last check digit makes the CPF invalid.
            rf.CnpjCpfProprietario = "529.982.247-24";
            // As Fisica, the executor's 14-digit document is checked as a CPF.
            rf.TipoObra = Rf.enTipoObra.Fisica;
            // A professional present on site requires an approval date.
            rf.ProfissionalPresenteNaObra = true;
            // The messages follow the order of the checks.
            Assert.Equal(new[] { "Altere Ação Especial, fora da validade!", "CPF do Proprietário inválido", "CPF do Executante inválido", "Data Aprovação não informada" }, rf.ValidaRF());

            rf = RfCompleto();
            rf.AcaoEspecial = 0;
            // As Juridica, the owner's CPF is checked as a CNPJ and fails.
            rf.TipoProprietario = Rf.enTipoProprietario.Juridica;
            rf.Camara = null;
            rf.IndicacaoFiscal = null;
            Assert.Equal(new[] { "Tipo de Ação Especial não selecionado", "CNPJ do Proprietário inválido", "Tipo de Empreendimento não informado", "Resultado do Relatório não informado" }, rf.ValidaRF());
        }
    }
}
