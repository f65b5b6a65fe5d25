/*
 * Checks first run, inspector authentication, table syncs, the report-number download and the
 * version check against a Servidor whose behaviour is set by option strings, at construction or
 * mid-test through Muda. Prepara resets the database and inserts inspector 101 as the configured
 * one, so most tests start past the first-run import; the first-run and no-network tests instead
 * delete Dispositivo.PastaDados. Valor reads one scalar per call through its own Database.
 */
using System;
using System.IO;
using System.Linq;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;
using Xunit;

namespace TabFisc.Tests
{
    /// <summary>J2–J9: first run, authentication, syncs, report numbers and the update check, against the server stand-in.</summary>
    public class ConfiguracaoTests
    {
        /// <summary>What first run and authentication leave: the server's inspector list and inspector 101 (ANA FISCAL / senha1).</summary>
        static void Prepara()
        {
            Dispositivo.PreparaBanco(false);
            using (var db = new Database())
            {
                db.Insert(new Fiscal { Id_fiscal = 101, Nome_fiscal = "ANA FISCAL", Senha_fiscal = "senha1" });
                db.Execute("UPDATE Configuracao SET Fiscal = ?", 101);
            }
        }

        static void Muda(Servidor s, string opcoes)
        {
            // Goes through the server's port as an HTTP proxy, so the request reaches it whatever
            // the host name; the query after __set carries opcoes, and "falha=" is what lets the
            // later sync succeed.
            using (var web = new System.Net.WebClient { Proxy = new System.Net.WebProxy("http://127.0.0.1:" + s.Porta) })
                web.DownloadString("http://servidor.example/__set?" + opcoes);
        }

        /// <summary>
        /// Opens and disposes its own Database per call, so each read sees what the app has
        /// written.
        /// </summary>
        static T Valor<T>(string sql) { using (var db = new Database()) return db.ExecuteScalar<T>(sql); }

        [Fact]
        public void PrimeiraExecucaoImportaFiscaisEAutenticacaoRecusaEDesconecta()
        {
            // Without the data folder the app starts as a first run and imports the inspector
            // list.
            if (Directory.Exists(Dispositivo.PastaDados))
                Directory.Delete(Dispositivo.PastaDados, true);
            using (var s = new Servidor())
            using (var d = new Dispositivo(null, s))
            {
                d.Do("dialog positive");
                Assert.Contains("== Configuracoes ==", d.Tela);
                // Three inspectors are imported and listed, and the INSP CENTRAL name from the
                // server list does not appear.
                Assert.Contains("[3] CARLA SUPERVISORA", d.Tela);
                Assert.DoesNotContain("INSP CENTRAL", d.Tela);
                Assert.Equal(3, Valor<int>("SELECT COUNT(*) FROM Fiscal"));
                Assert.Equal("concluido", Valor<string>("SELECT statusSincronia FROM LogTabelas WHERE nomeTabela = 'Fiscal'"));
                Assert.Contains("[toast] Selecione um fiscal!", d.Do("click cmdAutenticar"));
                d.Do("select ddlFiscais 1");
                Assert.Contains("[toast] A senha é obrigatória", d.Do("click cmdAutenticar"));
                d.Do("type txtSenha errada");
                // The wrong password is refused.
                Assert.Contains("[toast] Senha não confere", d.Do("click cmdAutenticar"));
                d.Do("net off");
                // Network off and upper case: SENHA1 still matches the stored senha1, so the check
                // is case-insensitive and runs offline.
                d.Do("type txtSenha SENHA1");
                Assert.Contains("[toast] Sua identificação foi realizada com sucesso!", d.Do("click cmdAutenticar"));
                Assert.Contains("Button #cmdAutenticar \"Desconectar\"", d.Tela);
                Assert.Equal(101, Valor<int>("SELECT Fiscal FROM Configuracao WHERE Id = 1"));
                Assert.Contains("[toast] Usuário desconectado", d.Do("click cmdAutenticar"));
                // Disconnecting sets Fiscal to NULL, hence the nullable read.
                Assert.Null(Valor<int?>("SELECT Fiscal FROM Configuracao WHERE Id = 1"));
            }
        }

        [Fact]
        public void SincronizaTodasAsTabelasComJanelaDasAcoesEspeciaisERelatorioDoAparelho()
        {
            Prepara();
            using (var s = new Servidor())
            using (var d = new Dispositivo(null, s))
            {
                d.Do("dialog negative");
                d.Do("click actionbar_item");
                foreach (var c in new[] { "chkFiscais", "chkTipoObraServ", "chkProf", "chkEmpresaComRegistro", "chkCepRS", "chkCepSC" })
                    d.Do("check " + c + " on");
                d.Do("click cmdSync");
                // Confirming runs all six ticked syncs; together they import 55 rows.
                Assert.Contains("55 registros importados", d.Do("dialog positive"));
                using (var db = new Database())
                {
                    Assert.Equal(3, db.Table<Fiscal>().Count());
                    // the window: starts by now+8 days and ends after now-8 days; blank names skipped
                    Assert.Equal(new[] { "OPERACAO VERAO NO LITORAL" }, db.Table<acoesEspeciais>().ToList().Select(a => a.Descricao));
                    Assert.Equal(5, db.Table<Profissional>().Count());
                    Assert.Equal(4, db.Table<Empresa>().Count());
                    Assert.Equal(4, db.ExecuteScalar<int>("SELECT COUNT(*) FROM Cep WHERE Uf = 'RS'"));
                    Assert.Equal(2, db.ExecuteScalar<int>("SELECT COUNT(*) FROM Cep WHERE Uf = 'SC'"));
                    Assert.Equal(new[] { 4305, 4314 }, db.Table<CidadesPR>().ToList().Select(c => c.Id).OrderBy(x => x));
                    // Every table's log row ends as concluido.
                    Assert.Equal(0, db.ExecuteScalar<int>("SELECT COUNT(*) FROM LogTabelas WHERE statusSincronia <> 'concluido'"));
                }
                // The server received a body whose fisc field matches the three inspectors.
                Assert.Contains("\"fisc\": \"3\"", s.Recebido());
            }
        }

        [Fact]
        public void PaginasRetomamDaMarcaGuardadaESincroniaDeltaDesdeAUltimaData()
        {
            Prepara();
            // The professionals service fails on the first sync.
            using (var s = new Servidor("falha=ListaProfissionais"))
            using (var d = new Dispositivo(null, s))
            {
                d.Do("dialog negative");
                d.Do("click actionbar_item");
                d.Do("check chkProf on");
                d.Do("click cmdSync");
                Assert.Contains("ListaProfissionais indisponível", d.Do("dialog positive"));
                // first run: the page mark lands on the row just inserted
                Assert.Equal("Pg 1 Erro", Valor<string>("SELECT statusSincronia FROM LogTabelas WHERE nomeTabela = 'Profissional'"));
                Muda(s, "falha=");
                using (var db = new Database())
                    db.Execute("UPDATE LogTabelas SET DataUltimaSincronia = ? WHERE nomeTabela = 'Profissional'", DateTime.Now.AddDays(-3).ToString("dd/MM/yyyy HH:mm:ss"));
                d.Do("click cmdSync");
                d.Do("dialog positive");
                // resumed as a delta: one call, only what changed in the last 3 days
                Assert.Equal(new[] { 7005 }, new Database().Table<Profissional>().ToList().Select(p => p.Id));
                Assert.Equal("concluido", Valor<string>("SELECT statusSincronia FROM LogTabelas WHERE nomeTabela = 'Profissional'"));
            }
        }

        [Fact]
        public void NumeracaoRecusaRespostaSemQuatroDigitosEBaixa50PelaConfiguracao()
        {
            Prepara();
            // With inicial=0 the start-up number download is refused with a reason, and nothing is
            // stored.
            using (var s = new Servidor("inicial=0"))
            using (var d = new Dispositivo(null, s))
            {
                Assert.Contains("Motivo: -49", d.Do("dialog positive"));
                Assert.Equal(0, Valor<int>("SELECT COUNT(*) FROM NumeracaoRfTablet"));
                d.Do("dialog positive");
                Muda(s, "inicial=");
                d.Do("click actionbar_item");
                Assert.Contains("Numeração baixada com sucesso", d.Do("click cmdBaixarNumeracao"));
                d.Do("dialog positive");
                // At 50 free numbers the download button is disabled.
                Assert.Contains("Button #cmdBaixarNumeracao \"Você tem 50 disponíveis. \" disabled", d.Tela);
                Assert.Equal(50, Valor<int>("SELECT COUNT(*) FROM NumeracaoRfTablet WHERE IdRfTablet IS NULL"));
                // NumeroProcesso is text, so MIN and MAX compare as text; that gives the numeric
                // bounds here because every number has six digits.
                Assert.Equal("100001 100050", Valor<string>("SELECT MIN(NumeroProcesso) || ' ' || MAX(NumeroProcesso) FROM NumeracaoRfTablet"));
            }
        }

        [Fact]
        public void VerificaVersaoAtualizadaEOfereceAtualizacaoQuandoHaNova()
        {
            Prepara();
            using (var s = new Servidor())
            using (var d = new Dispositivo(null, s))
            {
                d.Do("dialog negative");
                d.Do("click actionbar_item");
                Assert.Contains("[toast] Seu InfoFisc está atualizado, versão 5.1.0", d.Do("click cmdVerificaVersao"));
                Assert.Contains("LegacyBar #cabecalho 0 actions", d.Tela);
                Muda(s, "versao=520");
                // With a newer version on the server an update action appears in the header, and
                // pressing it opens the apk link.
                Assert.Contains("LegacyBar #cabecalho 1 actions", d.Do("click cmdVerificaVersao"));
                Assert.Contains("infofisc.apk", d.Do("click actionbar_item"));
            }
        }

        [Fact]
        public void FalhaDoServidorMostraOErroSemEncerrarOAplicativo()
        {
            Prepara();
            // Three services fail at once; the inspector sync is not among them.
            using (var s = new Servidor("falha=NroRel_InfFisc,VerInfFisc_Versao,registra"))
            using (var d = new Dispositivo(null, s))
            {
                Assert.Contains("[popup] Serviço NroRel_InfFisc indisponível", d.Do("dialog positive"));
                d.Do("click actionbar_item");
                Assert.Contains("[popup] Serviço NroRel_InfFisc indisponível", d.Do("click cmdBaixarNumeracao"));
                // Carriage returns are dropped so the check on the trailing newline holds with
                // either line ending.
                Assert.Contains("Button #cmdBaixarNumeracao \"Você tem 0 disponíveis. Baixar mais 50\"\n", d.Tela.Replace("\r", ""));
                Assert.Contains("[popup] Serviço VerInfFisc_Versao indisponível", d.Do("click cmdVerificaVersao"));
                d.Do("check chkFiscais on");
                d.Do("click cmdSync");
                // The inspector sync still works while other services fail.
                Assert.Contains("registros importados", d.Do("dialog positive"));
                // The app keeps running on Configuracoes after every failure.
                Assert.Contains("== Configuracoes ==", d.Do("screen"));
            }
        }

        [Fact]
        public void SemRedeCadaJobRecusa()
        {
            if (Directory.Exists(Dispositivo.PastaDados))
                Directory.Delete(Dispositivo.PastaDados, true);
            // No Servidor: the start-up import gets no answer, logs erro and stores no inspector.
            using (var d = new Dispositivo())
            {
                Assert.Contains("[popup] ", d.Do("dialog positive"));
                Assert.Equal(0, Valor<int>("SELECT COUNT(*) FROM Fiscal"));
                Assert.Equal("erro", Valor<string>("SELECT statusSincronia FROM LogTabelas WHERE nomeTabela = 'Fiscal'"));
            }
            Prepara();
            using (var s = new Servidor())
            using (var d = new Dispositivo(null, s))
            {
                d.Do("dialog negative");
                d.Do("net off");
                d.Do("click actionbar_item");
                d.Do("check chkProf on");
                foreach (var botao in new[] { "cmdSync", "cmdBaixarNumeracao", "cmdVerificaVersao" })
                    Assert.Contains("[toast] Você precisa estar conectado via WiFi ou 3G/4G!", d.Do("click " + botao));
                d.Do("click actionbar_home_btn");
                // The main menu reports no free number but, offline, offers no download.
                Assert.Contains("message: Nenhuma numeração disponível.", d.Tela);
                Assert.DoesNotContain("Deseja baixar agora?", d.Tela);
            }
        }
    }
}
