using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;
using Xunit;

namespace TabFisc.Tests
{
    /// <summary>Issue 12: diligences — fetch, browse and filter, movements, photos and sending (J30–J33), against the server stand-in.</summary>
    public class DiligenciasTests
    {
        /// <summary>
        /// Both are passed to faketime as the device clock: 2026-12-14 is a Monday at 10:00, inside
        /// working hours, and 2026-12-12 is a Saturday, which the time gate refuses.
        /// </summary>
        private const string Semana = "2026-12-14 10:00:00", Sabado = "2026-12-12 10:00:00";
        /// <summary>
        /// Fotos holds one folder per diligence for its attachments. Galeria is the camera folder
        /// the app's gallery lists.
        /// </summary>
        private const string Fotos = "/sdcard/Pictures/", Galeria = "/sdcard/DCIM/Camera/";

        /// <summary>The tablet after set-up (J3–J7): ANA authenticated, the inspectors and the diligence events synced (as the server's seed has them).</summary>
        private static void Prepara()
        {
            // No default inspector is created, so only the two inspectors inserted below exist and
            // ANA is the one logged in.
            Dispositivo.PreparaBanco(false);
            using (var db = new Database())
            {
                db.Insert(new Fiscal { Id_fiscal = 101, Nome_fiscal = "ANA FISCAL", Senha_fiscal = "senha1", Nivel_fiscal = 4 });
                db.Insert(new Fiscal { Id_fiscal = 103, Nome_fiscal = "CARLA SUPERVISORA", Senha_fiscal = "senha3", Nivel_fiscal = 2 });
                db.Execute("UPDATE Configuracao SET Fiscal = ?", 101);
                // Event 7 alone gets a validity date in the past, and it is missing from the
                // events J32 expects to be offered.
                foreach (var e in new[] { 1, 2, 4, 5, 6, 7, 19, 25, 30, 31, 32, 34, 36 })
                    db.Insert(new eventoDiligencia { Id = e, Descricao = "EVENTO " + e, eventoDataValidade = DateTime.Today.AddDays(e == 7 ? -10 : 365) });
            }
            // Photo folders left by earlier tests would add gallery entries and break the file
            // counts J33 checks.
            foreach (var pasta in new[] { Fotos, "/sdcard/DCIM" })
                if (Directory.Exists(pasta)) Directory.Delete(pasta, true);
        }

        /// <summary>The device on the main menu (number download declined), then the diligence list opened.</summary>
        private static Dispositivo AbreLista(Servidor s, string relogio = Semana)
        {
            var d = new Dispositivo(relogio, s);
            // The main menu opens with the number-download prompt, which must be answered before
            // any other command reaches the menu.
            d.Do("dialog negative");
            // Opening the list is what syncs diligences with the server, so each call fetches
            // again.
            d.Do("click cmdDLGs");
            return d;
        }

        /// <summary>Opens a diligence from the list filtered by situation (1 open, 2 in execution).</summary>
        private static void AbreDlg(Dispositivo d, int situacao)
        {
            // The ddlSituacaoDLG index is 0 for open plus in execution, 1 for open, 2 for in
            // execution and 3 for sent, as J31_FiltroPorSituacao shows. The filter must leave the
            // wanted diligence as the first row.
            d.Do("select ddlSituacaoDLG " + situacao);
            d.Do("item lstDLGs 0");
        }

        private static string Jpeg(string caminho)
        {
            // Bitmap.Save does not create missing folders.
            Directory.CreateDirectory(Path.GetDirectoryName(caminho));
            // A blank bitmap is enough to get a readable JPEG file.
            using (var bmp = new Bitmap(64, 48))
                bmp.Save(caminho, ImageFormat.Jpeg);
            return caminho;
        }

        [Fact]
        public void J30_AbrirAListaBuscaAsDiligenciasDoFiscal()
        {
            Prepara();
            using (var s = new Servidor())
            using (var d = AbreLista(s))
            {
                Assert.Contains("[toast] Diligências carregas com Sucesso", d.Tela);
                Assert.Contains("DLG-0001 (JOSE PEREIRA)", d.Tela);
                Assert.Contains("DLG-0002 (COOPERATIVA TRIGAL)", d.Tela);
                Assert.DoesNotContain("DLG-0003", d.Tela);
                using (var db = new Database())
                {
                    Assert.Equal(101, db.Table<DlgRfTablet>().Single(x => x.Diligencia == "DLG-0002").FunExe);
                    var movs = db.Table<DlgTabletMov>().Where(x => x.Diligencia == "DLG-0001").ToList();
                    Assert.Equal(new[] { 1, 2 }, movs.Select(x => x.Evento).OrderBy(x => x).ToArray());
                    // Movements that came from the server carry DateTime.MaxValue as their
                    // transmission date. Unsent local ones carry MinValue, and sent ones carry a
                    // real date in between.
                    Assert.All(movs, m => Assert.Equal(DateTime.MaxValue.Date, m.DataTransmicao.Value.Date));
                }
                // Nothing new on the server: open diligences are pruned, the inspector's stay.
                var web = new System.Net.WebClient { Proxy = new System.Net.WebProxy("http://127.0.0.1:" + s.Porta) };
                web.DownloadString("http://servidor.example/__set?dlg=vazio");
                d.Do("click actionbar_home_btn");
                // Going home shows the number-download prompt again.
                d.Do("dialog negative");
                Assert.Contains("[toast] Nenhuma nova Diligência encontrada", d.Do("click cmdDLGs"));
                Assert.DoesNotContain("DLG-0001", d.Tela);
                Assert.Contains("DLG-0002", d.Tela);
                // The service fails: the error is shown and the local list stays.
                web.DownloadString("http://servidor.example/__set?falha=importaDlg");
                d.Do("click actionbar_home_btn");
                d.Do("dialog negative");
                Assert.Contains("[popup] Serviço importaDlg indisponível", d.Do("click cmdDLGs"));
                Assert.Contains("DLG-0002", d.Tela);
                // No network: the warning and the local list.
                d.Do("net off");
                d.Do("click actionbar_home_btn");
                d.Do("dialog negative");
                Assert.Contains("[toast] Voce precisa estar conectado via WiFi ou 3G/4G para atualizar Diligências.", d.Do("click cmdDLGs"));
                Assert.Contains("DLG-0002", d.Tela);
            }
        }

        [Fact]
        public void J31_AbreUmaDiligenciaESalvaOCabecalho()
        {
            Prepara();
            using (var s = new Servidor())
            using (var d = AbreLista(s))
            {
                AbreDlg(d, 1);
                // The trailing space is part of the identifier as the screen prints it.
                Assert.Contains("EditText #txtIdentificador \"PROC 2026-0101 \" disabled", d.Tela);
                Assert.Contains("EditText #txtAreaAtuacao \"OBRAS\" disabled", d.Tela);
                d.Do("type txtLatitude -30.0277");
                d.Do("type txtLongitude -51.2287");
                // The action bar item on this screen saves the header.
                Assert.Contains("[popup] Diligência alterada com sucesso", d.Do("click actionbar_item"));
            }
            // The device is disposed first, so the database is read after the app has closed.
            using (var db = new Database())
            {
                var dlg = db.Table<DlgRfTablet>().Single(x => x.Diligencia == "DLG-0001");
                Assert.Equal(101, dlg.FunExe);
                Assert.Equal("-30.0277", dlg.DlgLatitute);
                Assert.Equal("-51.2287", dlg.DlgLongitude);
            }
        }

        [Fact]
        public void J31_FiltroPorSituacao()
        {
            Prepara();
            using (var db = new Database())
                db.Insert(new DlgRfTablet { Diligencia = "DLG-0009", NomeOrigem = "ENVIADA ONTEM", FunExe = 101, DataSolicitacao = DateTime.Today.AddDays(-5), DataTransmicao = DateTime.Today.AddDays(-1) });
            using (var s = new Servidor())
            using (var d = AbreLista(s))
            {
                // Rows are matched against a fixed id order, so the joined result does not depend
                // on the order the screen lists them in.
                string Lista(int situacao) => string.Join(",", new[] { "DLG-0001", "DLG-0002", "DLG-0009" }.Where(d.Do("select ddlSituacaoDLG " + situacao).Contains));
                Assert.Equal("DLG-0001", Lista(1));
                Assert.Equal("DLG-0002", Lista(2));
                Assert.Equal("DLG-0009", Lista(3));
                // Situation 0 leaves out sent diligences.
                Assert.Equal("DLG-0001,DLG-0002", Lista(0));
            }
        }

        [Fact]
        public void J32_RegistraUmMovimentoEVeALista()
        {
            Prepara();
            using (var s = new Servidor())
            using (var d = AbreLista(s))
            {
                AbreDlg(d, 2);
                d.Do("click cmdDlgMov");
                // The first action bar item on the movement list opens a new movement.
                d.Do("click actionbar_item");
                d.Do("gps -30.0277 -51.2287");
                // Index 0 of ddlEvento is no event, so index 1 is the first offered event, event
                // 4.
                d.Do("select ddlEvento 1");
                d.Do("type txtObsMov Vistoria feita");
                Assert.Contains("Relação de Movimentos da Diligência: DLG-0002", d.Do("click actionbar_item"));
                Assert.Contains("[1] [ ] | DLG-0002", d.Tela);
                // Back to the list, which syncs: the movement not yet sent stays.
                d.Do("click actionbar_home_btn");
                // The sync on leaving keeps the local movement that has not been sent.
                Assert.Contains("[toast] Diligências carregas com Sucesso", d.Do("back"));
            }
            using (var db = new Database())
            {
                var mov = db.Table<DlgTabletMov>().Single(x => x.Diligencia == "DLG-0002" && x.Evento == 4);
                Assert.Equal("Vistoria feita", mov.ObsMovimento);
                Assert.Equal("-30.0277", mov.latitude);
                // MinValue marks the movement as not yet sent.
                Assert.Equal(DateTime.MinValue, mov.DataTransmicao);
            }
        }

        [Fact]
        public void J32_RegrasDoMovimento_EventosOferecidosECamposObrigatorios()
        {
            Prepara();
            using (var s = new Servidor())
            using (var d = AbreLista(s))
            {
                AbreDlg(d, 2);
                d.Do("click cmdDlgMov");
                var tela = d.Do("click actionbar_item");
                // Dropdown rows read "[i] EVENTO n", and this keeps n.
                var eventos = tela.Split('\n').Where(l => l.Contains("] EVENTO ")).Select(l => l.Substring(l.IndexOf("EVENTO ") + 7).Trim()).ToArray();
                Assert.Equal(new[] { "4", "5", "6", "19", "25", "30", "34", "36" }, eventos);
                // The supervisor list offers the other inspectors, never the one logged in.
                Assert.Contains("[1] CARLA SUPERVISORA", tela);
                Assert.DoesNotContain("ANA FISCAL", tela);
                Assert.Contains("[popup] ERRO: Escolha um Evento para o movimento.", d.Do("click actionbar_item"));
                // Index 8 is event 36, which needs a supervisor. The database check below expects
                // inspector 103 there.
                d.Do("select ddlEvento 8");
                Assert.Contains("[popup] ERRO: Para este Evento é necessário informar o Supervisor.", d.Do("click actionbar_item"));
                // Index 4 is event 25, which needs a report.
                d.Do("select ddlEvento 4");
                Assert.Contains("[popup] ERRO: Para este Evento é necessário informar o Relatório.", d.Do("click actionbar_item"));
                // Index 6 is event 34. Even with "abc" typed, the TRDP error is still raised.
                d.Do("select ddlEvento 6");
                d.Do("type txtTrdp abc");
                Assert.Contains("[popup] ERRO: Para este Evento é necessário informar a TRDP.", d.Do("click actionbar_item"));
                d.Do("select ddlEvento 8");
                // Index 1 of ddlFiscais is CARLA SUPERVISORA, id 103.
                d.Do("select ddlFiscais 1");
                // Missing GPS and missing observation are reported together in one popup, one per
                // line.
                Assert.Contains("[popup] Coordenadas de GPS não capturadas\nObservação não informada", d.Do("click actionbar_item"));
                d.Do("gps -30.0277 -51.2287");
                d.Do("type txtObsMov Devolvida");
                Assert.Contains("Relação de Movimentos da Diligência", d.Do("click actionbar_item"));
            }
            using (var db = new Database())
                Assert.Equal(103, db.Table<DlgTabletMov>().Single(x => x.Evento == 36).Supervisor);
        }

        [Fact]
        public void J32_RegrasDoMovimento_QuandoNaoSePodeCriar()
        {
            Prepara();
            using (var s = new Servidor())
            {
                // On the Saturday clock the time gate refuses a new movement before any field is
                // asked for.
                using (var d = AbreLista(s, Sabado))
                {
                    AbreDlg(d, 2);
                    d.Do("click cmdDlgMov");
                    Assert.Contains("[toast] Usuário sem permissão para criação de relatórios fora do horário de expediente.", d.Do("click actionbar_item"));
                }
                using (var d = AbreLista(s))
                {
                    // An open diligence, as opposed to one in execution, refuses new movements.
                    AbreDlg(d, 1);
                    d.Do("click cmdDlgMov");
                    Assert.Contains("[toast] Diligência não está em EXECUÇÃO. Não é possível inserir movimento.", d.Do("click actionbar_item"));
                    d.Do("click actionbar_home_btn");
                    d.Do("back");
                    AbreDlg(d, 2);
                    d.Do("click cmdDlgMov");
                    d.Do("click actionbar_item");
                    d.Do("gps -30.0277 -51.2287");
                    d.Do("select ddlEvento 1");
                    d.Do("type txtObsMov Vistoria feita");
                    d.Do("click actionbar_item");
                    // Event 4, recorded just above, counts as a closing event, so a further
                    // movement is refused.
                    Assert.Contains("[toast] Diligência já possui EVENTO de fechamento. Não é possível inserir movimento.", d.Do("click actionbar_item"));
                }
            }
        }

        [Fact]
        public void J33_FotosMovimentoDeImagensEEnvio()
        {
            Prepara();
            var foto = Jpeg(Path.Combine(Path.GetTempPath(), "dlg-camera.jpg"));
            // One gallery picture, so the gallery is not empty on its first opening.
            Jpeg(Galeria + "IMG_0001.jpg");
            using (var s = new Servidor())
            {
                using (var d = AbreLista(s))
                {
                    // Take the open diligence (saving the header), record a movement, add photos, send.
                    AbreDlg(d, 1);
                    // Saving the header takes the open diligence, which is what lets it receive a
                    // movement below.
                    d.Do("click actionbar_item");
                    d.Do("click cmdDlgMov");
                    d.Do("click actionbar_item");
                    d.Do("gps -30.0277 -51.2287");
                    d.Do("select ddlEvento 1");
                    d.Do("type txtObsMov Vistoria feita");
                    d.Do("click actionbar_item");
                    d.Do("click actionbar_home_btn");
                    d.Do("click cmdFoto");
                    d.Do("dialog positive");
                    // Sets the picture the next camera capture returns.
                    d.Do("photo " + foto);
                    Assert.Contains("[camera] photo saved to " + Fotos + "DLG-0001/", d.Do("click actionbar_item:0"));
                    d.Do("click actionbar_item:1");
                    // Picking a gallery image attaches it, giving two photos in total with the
                    // camera one.
                    Assert.Contains("[toast] Imagem Anexada a diligência", d.Do("item grdFotos 0"));
                    // Gallery, then its label back to the attachments (or an empty gallery): a tap opens the attachment.
                    d.Do("click actionbar_item:1");
                    // The label switches the gallery view back to the diligence's attachments.
                    d.Do("click lblInfo");
                    Assert.Contains("[opened] file://" + Fotos + "DLG-0001/", d.Do("item grdFotos 0"));
                    // With no gallery left, the gallery button shows the attachments directly.
                    Directory.Delete("/sdcard/DCIM", true);
                    d.Do("click actionbar_item:1");
                    Assert.Contains("[opened] file://" + Fotos + "DLG-0001/", d.Do("item grdFotos 0"));
                    Assert.Contains("Relação de Movimentos da Diligência: DLG-0001", d.Do("click actionbar_item:2"));
                    Assert.Contains("[opened] http://uploads.example/UploadObras/visualiza_thumbsdf2.php?relatorio=DLG-0001", d.Do("item lstDlgMov 3"));
                    d.Do("click actionbar_home_btn");
                    d.Do("click btnIrPara");
                    Assert.Contains("[toast] Movimento(s) da Diligência enviado(s) com sucesso.", d.Do("dialog positive"));
                }
                var recebido = JObject.Parse(s.Recebido());
                var movs = recebido["movimentos"].Where(m => (string)m["idDiligencia"] == "DLG-0001").ToList();
                // Only event 4 was recorded. The send adds event 31 with the observation "Envio de
                // imagens" for the photos.
                Assert.Equal(new[] { "4", "31" }, movs.Select(m => (string)m["Evento"]).ToArray());
                Assert.Equal("-30.0277", (string)movs[0]["latitude"]);
                Assert.Equal("Envio de imagens", (string)movs[1]["ObsMovimento"]);
                Assert.Equal(2, recebido["fotos"].Count(f => ((string)f).StartsWith("fotos/DLG/DLG-0001/")));
            }
            // After upload the photo files are deleted but the folder stays. Directory.GetFiles
            // would throw on a missing folder.
            Assert.Empty(Directory.GetFiles(Fotos + "DLG-0001"));
            using (var db = new Database())
            {
                Assert.Empty(db.Table<AnexoTablet>().ToList());
                Assert.True(db.Table<DlgRfTablet>().Single(x => x.Diligencia == "DLG-0001").DataTransmicao > DateTime.MinValue);
                // Sent movements hold a real date, neither MinValue (unsent) nor MaxValue
                // (synced).
                Assert.All(db.Table<DlgTabletMov>().Where(x => x.Evento == 4 || x.Evento == 31).ToList(), m => Assert.True(m.DataTransmicao > DateTime.MinValue && m.DataTransmicao < DateTime.MaxValue));
            }
        }

        [Fact]
        public void J33_EnvioRecusadoPeloServidorAvisaOFiscal()
        {
            Prepara();
            using (var db = new Database())
            {
                // This diligence exists only on the tablet, and it lands as the second row of the
                // in-execution list.
                db.Insert(new DlgRfTablet { Diligencia = "DLG-0009", NomeOrigem = "RETIRADA PELA INSPETORIA", FunExe = 101, DataSolicitacao = DateTime.Today.AddDays(-5) });
                db.Insert(new DlgTabletMov { Diligencia = "DLG-0009", Evento = 5, ObsMovimento = "Vistoria feita", DataMovimento = DateTime.Now, DataTransmicao = DateTime.MinValue });
            }
            using (var s = new Servidor())
            using (var d = AbreLista(s))
            {
                d.Do("select ddlSituacaoDLG 2");
                d.Do("item lstDLGs 1");
                d.Do("click btnIrPara");
                // The double space is as the app prints it.
                Assert.Contains("[popup] RF: DLG-0009  [DLG-INEXISTENTE Erro ao enviar ]", d.Do("dialog positive"));
            }
            using (var db = new Database())
                Assert.Equal(DateTime.MinValue, db.Table<DlgTabletMov>().Single(x => x.Diligencia == "DLG-0009").DataTransmicao);
        }
    }
}
