/*
 * Drives the app through Dispositivo command strings to check the restricted clear-and-restore
 * screen. Semeia resets the database and backup folder and inserts two pending reports.
 * GravaBackups opens the report list so the app writes one XML backup per report. LimpaRFs reaches
 * the restricted screen with the admin password and clears the report tables. Tests share one
 * database and backup folder on disk, so each reseeds first, then checks the rendered screen text
 * and the database afterwards.
 */
using System;
using System.IO;
using System.Linq;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;
using Xunit;

namespace TabFisc.Tests
{
    /// <summary>J34 and J35: the restricted screen (set-up → clear tables → admin password) clears tables and restores reports from their XML backups.</summary>
    public class AdministracaoTests
    {
        /// <summary>
        /// Clock handed to each Dispositivo here; the backup file names asserted below carry its
        /// day with underscores, and the restore list shows it with slashes.
        /// </summary>
        private const string Relogio = "2026-12-14 10:00:00";
        private const string Senha = "ADMIN_SENHA@1412"; // the code's prefix + ddMM of the (moved) day
        /// <summary>
        /// Expected backup paths are built by plain concatenation onto this string, so the trailing
        /// slash is needed; Semeia deletes it recursively so no file from an earlier test survives.
        /// </summary>
        private const string PastaBk = "/sdcard/Android/.hidden Telmetro/";

        /// <summary>Two reports as the earlier jobs leave them (report, an ART keyed by the process number, an infringement and a photo keyed by the row id).</summary>
        private static void Semeia()
        {
            // Resets the database so later counts start from these rows alone.
            Dispositivo.PreparaBanco();
            if (Directory.Exists(PastaBk))
                Directory.Delete(PastaBk, true);
            using (var db = new Database())
                foreach (var n in new[] { 501001, 501002 })
                {
                    // Marked pending, which is what qualifies it for a backup when GravaBackups
                    // opens the list.
                    var rf = new RfTablet { NumeroProcesso = n.ToString(), Funcionario = 42, Proprietario = "Dono " + n, DataDigitacao = new DateTime(2026, 12, 14, 9, 0, 0), DataFiscalizacao = new DateTime(2026, 12, 14, 9, 0, 0), SituacaoTransmissao = RfTablet.enSituacaoTransmissao.RfPendenteNoTablet };
                    db.Insert(rf);
                    // Keyed by the process number n rather than rf.Id, with Sequencia,
                    // TipoInfracao and TipoDeServicoART all n + 1; for 501001 the restore test
                    // finds it again with Sequencia 501002.
                    db.Insert(new IrregularidadeTablet { IdRF = n, Sequencia = n + 1, TipoInfracao = n + 1, TipoDeServicoART = n + 1, Complemento = 999 });
                    // Keyed by rf.Id, the database row id, so after a restore it must point at the
                    // restored report's new Id; Complemento 1 keeps it apart from the 999 row.
                    db.Insert(new IrregularidadeTablet { IdRF = rf.Id, Sequencia = 5, TipoInfracao = 5, Complemento = 1 });
                    db.Insert(new AnexoTablet { IdRF = rf.Id, Sequencia = 1, NomeDoArquivo = n + "_1.jpg", Origem = "R" });
                }
        }

        /// <summary>The main menu after the launcher, past the report-number prompt.</summary>
        private static Dispositivo Inicia()
        {
            var d = new Dispositivo(Relogio);
            // Dismisses the start-up report-number prompt so the next command runs on the main
            // menu.
            d.Do("dialog negative");
            return d;
        }

        /// <summary>
        /// Returns the screen after confirming, so callers see Restauracao for the right password,
        /// or Configuracoes with no dialog open for a wrong one.
        /// </summary>
        internal static string AbreRestauracao(Dispositivo d, string senha = Senha)
        {
            d.Do("click actionbar_item");
            d.Do("click cmdLimpDB");
            d.Do("dialog type EditText " + senha);
            return d.Do("dialog positive");
        }

        /// <summary>The report list opens and writes one backup per pending report.</summary>
        private static void GravaBackups()
        {
            Semeia();
            // The device is disposed straight after the click; the backups are then checked on
            // disk.
            using (var d = Inicia())
                d.Do("click cmdListaRFs");
            Assert.True(File.Exists(PastaBk + "501001-14_12_2026.xml") && File.Exists(PastaBk + "501002-14_12_2026.xml"));
        }

        internal static void LimpaRFs(Dispositivo d)
        {
            AbreRestauracao(d);
            // Only the reports box is ticked, so the Fiscal table is kept.
            d.Do("check chkRFs on");
            d.Do("click cmdLimpar");
        }

        [Fact]
        public void LimparRecusaSenhaErradaENenhumaTabelaMarcada()
        {
            Semeia();
            using (var d = Inicia())
            {
                // A password with other digits is refused: the screen stays on Configuracoes and
                // no dialog stays open.
                var tela = AbreRestauracao(d, "ADMIN_SENHA@0101");
                Assert.Contains("== Configuracoes ==", tela);
                Assert.DoesNotContain("-- dialog --", tela);
                Assert.Contains("== Restauracao ==", AbreRestauracao(d));
                // Nothing ticked, so clearing is refused with a toast and the screen stays put.
                tela = d.Do("click cmdLimpar");
                Assert.Contains("[toast] Selecione acima as tabelas que deseja Limpar", tela);
                Assert.Contains("== Restauracao ==", tela);
            }
            using (var db = new Database())
                Assert.Equal(2, db.Table<RfTablet>().Count());
        }

        [Fact]
        public void LimparApagaAsTabelasMarcadasEVoltaAoLauncher()
        {
            GravaBackups();
            using (var d = Inicia())
            {
                LimpaRFs(d);
                // After clearing, the app goes back to MainActivity and says no report number is
                // available.
                Assert.Contains("== MainActivity ==", d.Tela);
                Assert.Contains("Nenhuma numeração disponível", d.Tela);
                d.Do("dialog negative");
                // Keeps only the text after the lstRFs marker; no [0] item index there means the
                // list is empty.
                Assert.DoesNotContain("[0]", d.Do("click cmdListaRFs").Split(new[] { "#lstRFs" }, StringSplitOptions.None)[1]);
            }
            using (var db = new Database())
            {
                Assert.Equal(0, db.Table<RfTablet>().Count() + db.Table<IrregularidadeTablet>().Count() + db.Table<AnexoTablet>().Count());
                // Fiscal was not ticked, so the single row left by set-up remains.
                Assert.Equal(1, db.Table<Fiscal>().Count());
            }
        }

        [Fact]
        public void RestaurarTrazORelatorioComSuasARTsEApagaOBackup()
        {
            GravaBackups();
            using (var d = Inicia())
            {
                LimpaRFs(d);
                // Dismisses the no-number dialog shown after clearing before reopening the
                // restricted screen.
                d.Do("dialog negative");
                var tela = AbreRestauracao(d);
                Assert.Contains("CheckBox \"501001-14/12/2026\" [ ]", tela);
                // Checkbox commands address boxes by their index among CheckBox rows, so the index
                // of 501001 among the backup boxes is computed rather than assumed.
                var linha = tela.Split('\n').Where(l => l.Contains("CheckBox \"50100")).ToList().FindIndex(l => l.Contains("501001"));
                d.Do("check CheckBox:" + linha + " on");
                tela = d.Do("click cmdRestaurar");
                Assert.Contains("[toast] RFs importados!", tela);
                Assert.DoesNotContain("501001-14/12/2026", tela);
                // Only the restored backup file is deleted; the unticked one stays.
                Assert.False(File.Exists(PastaBk + "501001-14_12_2026.xml"));
                Assert.True(File.Exists(PastaBk + "501002-14_12_2026.xml"));
            }
            using (var db = new Database())
            {
                // Single holds because only the ticked backup was restored.
                var rf = db.Table<RfTablet>().Single();
                Assert.Equal("501001", rf.NumeroProcesso);
                Assert.Equal("Dono 501001", rf.Proprietario);
                Assert.Equal(new DateTime(2026, 12, 14, 9, 0, 0), rf.DataDigitacao);
                // The row keyed by process number keeps that key and its Sequencia.
                Assert.Equal(501002, db.Table<IrregularidadeTablet>().Single(x => x.Complemento == 999 && x.IdRF == 501001).Sequencia);
                // The row keyed by row id now follows the restored report's Id, whatever value it
                // got.
                Assert.Equal(5, db.Table<IrregularidadeTablet>().Single(x => x.Complemento < 990 && x.IdRF == rf.Id).Sequencia);
                Assert.Equal("501001_1.jpg", db.Table<AnexoTablet>().Single(x => x.IdRF == rf.Id).NomeDoArquivo);
            }
            // A fresh session lists the restored report with one ART counted on its line.
            using (var d = Inicia())
                Assert.Contains("1 ARTs", d.Do("click cmdListaRFs").Split('\n').Single(l => l.Contains("| 501001 | Dono 501001 |")));
        }
    }
}
