using System;
using System.Drawing;
using System.IO;
using System.Linq;
using TabFisc.Mobile.Activities;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;
using Xunit;

namespace TabFisc.Tests
{
    /// <summary>Issue 11: sending reports to the server (J29), its gate, the completeness rule and the conversions.</summary>
    public class EnvioTests
    {
        private const string Semana = "2026-12-14 10:00:00", Sabado = "2026-12-12 10:00:00";
        /// <summary>
        /// Backups is where report XML backups are written, one file per report number and date.
        /// </summary>
        private const string Fotos = "/sdcard/Pictures/", Backups = "/sdcard/Android/.hidden Telmetro/";

        /// <summary>The tablet after set-up: the server's inspector, and report numbers downloaded through the main menu's prompt.</summary>
        private static string[] Prepara(Servidor s)
        {
            Dispositivo.PreparaBanco(false);
            using (var db = new Database())
            {
                db.Insert(new Fiscal { Id_fiscal = 101, Nome_fiscal = "ANA FISCAL", Senha_fiscal = "senha1" });
                db.Execute("UPDATE Configuracao SET Fiscal = ?", 101);
            }
            if (Directory.Exists(Fotos)) Directory.Delete(Fotos, true);
            using (var d = new Dispositivo(Semana, s))
                d.Do("dialog positive");
            using (var db = new Database())
                return db.Table<NumeracaoRfTablet>().ToList().Select(x => x.NumeroProcesso).OrderBy(x => x).ToArray();
        }

        /// <summary>A report as the form leaves it after all pages (one activity, one infringement, one photo), with a change.</summary>
        private static RfTablet Relatorio(string numero, Action<RfTablet> muda = null)
        {
            var rf = new RfTablet
            {
                NumeroProcesso = numero, Funcionario = 101, AcaoEspecial = 1, DataDigitacao = new DateTime(2026, 12, 14, 9, 0, 0), DataFiscalizacao = new DateTime(2026, 12, 14),
                Latitute = "-30.03", Longitude = "-51.22", AccuracyGPS = "5", SituacaoTransmissao = RfTablet.enSituacaoTransmissao.RfPendenteNoTablet,
                Proprietario = "Maria Lima", TipoProprietario = Rf.enTipoProprietario.Fisica, CnpjCpfProprietario = "11144477735",
                CidadeProprietario = "4314-PORTO ALEGRE - RS", LogradouroProprietario = "Rua dos Andradas", NumeroLogradouroProprietario = "10", CepProprietario = 90010000,
                Executante = "Construtora Sul", TipoObra = Rf.enTipoObra.Juridica, CnpjCpfObra = "", CidadeObra = "4305-CAXIAS DO SUL - RS", LogradouroObra = "Rua Sinimbu", NumeroLogradouroObra = "5",
                Rel_NmeExe_2 = "Joao Pedreiro", Rel_TpoFisExe_2 = Rf.enTipoObra.Juridica, Rel_CpfExe_2 = "11222333000181",
                Rel_TpoFisExe_3 = Rf.enTipoObra.Juridica, Rel_TpoFisExe_4 = Rf.enTipoObra.Juridica, Rel_TpoFisExe_5 = Rf.enTipoObra.Juridica,
                AreaExistente = "120,5", AreaAmpliada = "", AreaReformada = "", AreaTotal = "", Incra = "", NumeroDePavimentos = "2,,,,", ObservacaoDaFase = "3,0,0,0,4",
                UnidadeMedida = "", NumeroDoCSV = "True,False,False,False,False,False,False,False", NumeroDoAlvara = "77", ProfissionalPresenteNaObra = false,
                Camara = 2, IndicacaoFiscal = "2", Rel_TpoInfCod = 1
            };
            muda?.Invoke(rf);
            using (var db = new Database())
            {
                db.Insert(rf);
                // Links the downloaded number to the report row.
                db.Execute("UPDATE NumeracaoRfTablet SET IdRfTablet = ? WHERE NumeroProcesso = ?", rf.Id, numero);
                db.Insert(new RfInfracaoAtividade { IdRf = rf.Id, IdInf = 1, IdAtv = 3 });
                // The photo name starts with the report number, and the server files it under that
                // number.
                var nome = numero + "_90000_14_122026_ABCDEF.JPG";
                Directory.CreateDirectory(Fotos + numero);
                using (var bmp = new Bitmap(40, 30))
                    bmp.Save(Fotos + numero + "/" + nome, System.Drawing.Imaging.ImageFormat.Jpeg);
                db.Insert(new AnexoTablet { IdRF = rf.Id, Sequencia = 1, NomeDoArquivo = nome, Legenda = nome, Origem = "R" });
            }
            return rf;
        }

        private static RfTablet Le(int id)
        {
            using (var db = new Database())
                return db.Get<RfTablet>(id);
        }

        [Fact]
        public void J29_EnviaDoisRelatoriosComFotosAoServidor()
        {
            using (var s = new Servidor())
            {
                var n = Prepara(s);
                var a = Relatorio(n[0]);
                // An individual executor puts its document in CpfExe_2. IndicacaoFiscal "0"
                // reaches the server as statusrf "1".
                var b = Relatorio(n[1], rf => { rf.Rel_TpoFisExe_2 = Rf.enTipoObra.Fisica; rf.Rel_CpfExe_2 = "52998224725"; rf.IndicacaoFiscal = "0"; });
                // A blank owner makes the report incomplete: it is listed but cannot be ticked or
                // sent.
                var c = Relatorio(n[2], rf => rf.Proprietario = " ");
                var tamanho = new FileInfo(Fotos + n[0] + "/" + n[0] + "_90000_14_122026_ABCDEF.JPG").Length;
                // A file with no attachment row is deleted when the send screen opens.
                File.WriteAllText(Fotos + n[2] + "/solta.jpg", "sem anexo");
                Directory.CreateDirectory(Backups);
                // Of these two backups, opening the send screen removes the one dated 01_11_2026
                // and keeps the 01_12_2026 one.
                File.WriteAllText(Backups + n[3] + "-01_11_2026.xml", "<RF/>");
                File.WriteAllText(Backups + n[4] + "-01_12_2026.xml", "<RF/>");
                using (var d = new Dispositivo(Semana, s))
                {
                    var tela = d.Do("click cmdEnviarRFs");
                    Assert.Contains("[2] " + n[2] + " |  ", tela); // incomplete: no box to tick
                    Assert.False(File.Exists(Fotos + n[2] + "/solta.jpg"));
                    Assert.False(File.Exists(Backups + n[3] + "-01_11_2026.xml"));
                    Assert.True(File.Exists(Backups + n[4] + "-01_12_2026.xml"));
                    d.Do("check chkRf:0 on");
                    d.Do("check chkRf:1 on");
                    Assert.Contains("Confirma envio dos RF's selecionados?", d.Do("click actionbar_item"));
                    tela = d.Do("dialog positive");
                    Assert.Contains("[0] " + n[2] + " |", tela);
                    // Only the incomplete report remains in the list above the error list.
                    Assert.DoesNotContain("[1] ", tela.Substring(0, tela.IndexOf("#enviaRFs_listViewErro")));
                    // Results are listed in reverse order of the reports' numbers.
                    Assert.Contains("[0] RF: " + n[1] + " [Enviado em 14/12/2026 10:00", tela);
                    Assert.Contains("[1] RF: " + n[0] + " [Enviado em 14/12/2026 10:00", tela);
                }
                Assert.NotNull(Le(a.Id).DataTransmicao);
                Assert.NotNull(Le(b.Id).DataTransmicao);
                Assert.Null(Le(c.Id).DataTransmicao);
                // A sent report's photo folder is removed.
                Assert.False(Directory.Exists(Fotos + n[0]));
                var recebido = Newtonsoft.Json.Linq.JObject.Parse(s.Recebido());
                var rfs = recebido["rf"].ToDictionary(x => (string)x["idrf"]);
                Assert.Equal(new[] { n[0], n[1] }, rfs.Keys.ToArray());
                // City fields keep only the code before the first dash, so "4314-PORTO ALEGRE -
                // RS" becomes "4314".
                Assert.Equal(new[] { "Maria Lima", "F", "4314", "Construtora Sul", "J", "4305", "120.5", "C", "P", "S", "11", "3", "1" },
                    new[] { "Proprietario", "tipoprop", "cidadeprop", "executanteobra", "tipoexecutanteobra", "cidadeobra", "edificacaoarea", "etapafundacao", "etapainsthid", "atuacaocivil", "statusrf" }
                        .Select(k => (string)rfs[n[0]][k]).Concat(new[] { (string)rfs[n[0]]["Sdt_Atv"][0]["CodAtividade"], (string)rfs[n[0]]["Documentos"][0]["infringencia_id"] }).ToArray());
                // A legal-entity executor sends an empty CpfExe_2 and its document in CpjExe_2.
                Assert.Equal(new[] { "J", "", "11222333000181" }, new[] { "TpoFisExe_2", "CpfExe_2", "CpjExe_2" }.Select(k => (string)rfs[n[0]][k]).ToArray());
                Assert.Equal(new[] { "F", "52998224725", "", "1" }, new[] { "TpoFisExe_2", "CpfExe_2", "CpjExe_2", "statusrf" }.Select(k => (string)rfs[n[1]][k]).ToArray());
                Assert.Equal("APP/" + n[1] + "/" + n[1] + "_90000_14_122026_ABCDEF.JPG", (string)rfs[n[1]]["fotos"][0]);
                Assert.Contains("fotos/APP/" + n[0] + "/" + n[0] + "_90000_14_122026_ABCDEF.JPG (" + tamanho + " bytes)", recebido["fotos"].Select(x => (string)x));
                Assert.Equal("ANA FISCAL", (string)recebido["aparelho"][0]["usuario"]);
            }
        }

        [Fact]
        public void J35_RelatoriosRestauradosDoBackupSaoListadosEEnviados()
        {
            using (var s = new Servidor())
            {
                var n = Prepara(s);
                Relatorio(n[0]);
                Relatorio(n[1]);
                Relatorio(n[2], rf => rf.Proprietario = "");
                if (Directory.Exists(Backups)) Directory.Delete(Backups, true);
                using (var d = new Dispositivo(Semana, s))
                    d.Do("click cmdListaRFs"); // writes the backups
                using (var d = new Dispositivo(Semana, s))
                {
                    AdministracaoTests.LimpaRFs(d);
                    AdministracaoTests.AbreRestauracao(d);
                    foreach (var i in new[] { 0, 1, 2 })
                        d.Do("check CheckBox:" + i + " on");
                    Assert.Contains("[toast] RFs importados!", d.Do("click cmdRestaurar"));
                }
                using (var d = new Dispositivo(Semana, s))
                {
                    var tela = d.Do("click cmdEnviarRFs");
                    Assert.Contains("[2] " + n[2] + " | Rua Sinimbu", tela); // blank owner restored as NULL: listed, no box
                    d.Do("check chkRf:0 on");
                    d.Do("check chkRf:1 on");
                    d.Do("click actionbar_item");
                    tela = d.Do("dialog positive");
                    Assert.Contains("RF: " + n[0] + " [Enviado em 14/12/2026 10:00", tela);
                    Assert.Contains("RF: " + n[1] + " [Enviado em 14/12/2026 10:00", tela);
                }
                var rfs = Newtonsoft.Json.Linq.JObject.Parse(s.Recebido())["rf"];
                Assert.Equal(new[] { n[0], n[1] }, rfs.Select(x => (string)x["idrf"]).OrderBy(x => x).ToArray());
                // An empty AreaAmpliada is sent as "0".
                Assert.Equal(new[] { "Maria Lima", "4314", "J", "120.5", "0" }, new[] { "Proprietario", "cidadeprop", "TpoFisExe_2", "edificacaoarea", "ampliacaoarea" }.Select(k => (string)rfs[0][k]).ToArray());
            }
        }

        [Fact]
        public void PortaoDeHorarioRecusaSabadoEForaDoExpediente()
        {
            Dispositivo.PreparaBanco();
            // Saturday, one minute past 19:00, and one minute before 08:00 on a weekday are all
            // refused.
            foreach (var momento in new[] { Sabado, "2026-12-14 19:01:00", "2026-12-15 07:59:00" })
                using (var d = new Dispositivo(momento))
                {
                    d.Do("dialog negative");
                    var tela = d.Do("click cmdEnviarRFs");
                    Assert.Contains("Usuário sem permissão para a criação e/ou envio de relatórios fora do horário de expediente.", tela);
                    // The refusal keeps the app on the main menu.
                    Assert.Contains("== MainActivity ==", tela);
                }
        }

        [Fact]
        public void EnvioRecusadoSemMarcaSemRedeEComRespostaDeErroDoServidor()
        {
            using (var s = new Servidor("rf=ERRO"))
            {
                var rf = Relatorio(Prepara(s)[0]);
                using (var d = new Dispositivo(Semana, s))
                {
                    d.Do("click cmdEnviarRFs");
                    Assert.Contains("Nenhum RF selecionado", d.Do("click actionbar_item"));
                    d.Do("check chkRf:0 on");
                    d.Do("net off");
                    Assert.Contains("Voce precisa estar conectado via WiFi ou 3G/4G!", d.Do("click actionbar_item"));
                    d.Do("net on");
                    d.Do("click actionbar_item");
                    Assert.Contains("Erro  Relatório " + rf.NumeroProcesso + " recusado pelo servidor", d.Do("dialog positive"));
                }
                Assert.Null(Le(rf.Id).DataTransmicao);
                // The refused report is not stored by the server.
                Assert.Empty(Newtonsoft.Json.Linq.JObject.Parse(s.Recebido())["rf"]);
            }
        }

        /// <summary>A report the service refuses does not stop the others, the device report nor the reload.</summary>
        [Fact]
        public void RelatorioRecusadoNaoInterrompeOsDemais()
        {
            using (var s = new Servidor())
            {
                var n = Prepara(s);
                var recusado = Relatorio("100"); // a number the server never handed out, sent first
                Directory.Delete(Fotos + "100", true); // no photo to upload: the service itself refuses it
                var rf = Relatorio(n[0]);
                using (var d = new Dispositivo(Semana, s))
                {
                    d.Do("click cmdEnviarRFs");
                    d.Do("check chkRf:0 on");
                    d.Do("check chkRf:1 on");
                    d.Do("click actionbar_item");
                    var tela = d.Do("dialog positive");
                    Assert.Contains("Erro  Número de relatório 100 não foi reservado", tela);
                    Assert.Contains("[0] RF: " + n[0] + " [Enviado em 14/12/2026 10:00", tela);
                }
                Assert.Null(Le(recusado.Id).DataTransmicao);
                Assert.NotNull(Le(rf.Id).DataTransmicao);
                // One device record per send, even with a report refused.
                Assert.Equal("ANA FISCAL", (string)Newtonsoft.Json.Linq.JObject.Parse(s.Recebido())["aparelho"].Single()["usuario"]);
            }
        }

        /// <summary>A row gets a box to tick only when the report is complete (ListaEnviarRFsAdapter).</summary>
        [Fact]
        public void SoRelatorioCompletoPodeSerMarcado()
        {
            Dispositivo.PreparaBanco();
            var casos = new (Action<RfTablet> muda, bool marcavel)[]
            {
                (rf => { }, true),
                (rf => rf.Latitute = null, true),
                (rf => { rf.Latitute = null; rf.Longitude = null; }, false),
                (rf => rf.AcaoEspecial = 0, false),
                (rf => rf.LogradouroObra = "", false),
                (rf => rf.CidadeObra = null, false),
                (rf => rf.ProfissionalPresenteNaObra = true, false),
                (rf => { rf.ProfissionalPresenteNaObra = true; rf.DataDoAlvara = new DateTime(2026, 12, 1); }, true),
                (rf => rf.Camara = null, false),
                (rf => rf.IndicacaoFiscal = null, false),
                (rf => rf.CnpjCpfProprietario = "11111111112", false),
                (rf => { rf.TipoObra = Rf.enTipoObra.Fisica; rf.CnpjCpfObra = "52998224725"; }, true),
            };
            for (int i = 0; i < casos.Length; i++)
                Relatorio((9001 + i).ToString(), casos[i].muda);
            using (var d = new Dispositivo(Semana))
            {
                d.Do("dialog negative");
                var tela = d.Do("click cmdEnviarRFs");
                for (int i = 0; i < casos.Length; i++)
                    Assert.True(tela.Contains("[" + i + "] [ ] | " + (9001 + i) + " |") == casos[i].marcavel, "caso " + i);
            }
        }

        [Fact]
        public void ConversoesDeResultadoEFase()
        {
            var envio = new EnviaRFs();
            // 0, 1, 2 and 3 map to 1, 8, 11 and 15. 4 and 10 map to 9999, and 11 maps to 0.
            Assert.Equal(new short[] { 1, 8, 11, 15, 9999, 9999, 0 }, new short[] { 0, 1, 2, 3, 4, 10, 11 }.Select(envio.converteResultado).ToArray());
            // Phases 0 to 4 map to NT, A, NI, C and P, and 5 maps to an empty string.
            Assert.Equal(new[] { "NT", "A", "NI", "C", "P", "" }, Enumerable.Range(0, 6).Select(envio.converteFase).ToArray());
        }
    }
}
