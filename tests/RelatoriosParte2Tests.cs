/*
 * Drives a pending report (RF) through its later tabs, photos, validation, the grain form and
 * vehicle inspections, then reads back what the app wrote to its database and photo folder. Every
 * test starts from Semeia, which seeds one pending RF and returns its id, and most open that RF
 * with AbreRf. Jpeg and ComGps build camera-like photo files for the photo tests. After the device
 * is disposed, the database rows and files are checked with Le or Database queries.
 * RegrasDeValidacaoDoRf calls ValidaRF directly, without a device.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;
using Xunit;

namespace TabFisc.Tests
{
    /// <summary>Issue 8: RF pages 3–8, photos, validation, the grain report and vehicle inspections (J15, J16, J19, J20, J26, J27).</summary>
    public class RelatoriosParte2Tests
    {
        /// <summary>
        /// This clock string is passed to every device opened on a report. J15 expects the
        /// confirmed date picker to show this same day, 14/12/2026.
        /// </summary>
        private const string Hora = "2026-12-14 10:00:00";

        /// <summary>
        /// What the set-up jobs and reports part 1 leave: an inspector, a special action, the reference tables the pages
        /// read, one number block entry linked to a pending RF with pages 1 and 2 filled.
        /// </summary>
        private static int Semeia()
        {
            // Database rows inserted below sit on top of whatever PreparaBanco leaves.
            Dispositivo.PreparaBanco();
            using (var db = new Database())
            {
                // The action's range covers all of 2026, so Hora falls inside it and the seeded RF
                // passes that validation rule.
                db.Insert(new acoesEspeciais { Id = 1, Descricao = "Operação Verão", DataInicial = new DateTime(2026, 1, 1), DataFinal = new DateTime(2026, 12, 31) });
                db.Insert(new TipoDeInfracao { Id = 7, Descricao = "Armazenagem de grãos", TipoArrolado = 2 });
                db.Insert(new Atividade { Id = 3, Descricao = "Secagem", Ativo = 1 });
                db.Insert(new Atividade { Id = 4, Descricao = "Silagem", Ativo = 1 });
                // Activities 3 and 4 are linked to infraction type 7, which is why page four lists
                // exactly those two once the enterprise type is 7.
                db.Insert(new InfracaoAtividade { IdTipoInfracao = 7, IdAtividade = 3 });
                db.Insert(new InfracaoAtividade { IdTipoInfracao = 7, IdAtividade = 4 });
                db.Insert(new TipoDeServico { Id = 11, Descricao = "Falta de ART de execução", Ordenacao = 1 });
                db.Insert(new Constatacao { Id = 1, Descricao = "Obra sem placa", Ativo = 1, TipoDeServico = 11 });
                db.Insert(new Profissional { Id = 5, Nome = "JOAO SILVA", Carteira = "RS123456", Cidade = "Porto Alegre", Uf = "RS", CPF = "11144477735" });
                db.Insert(new Art { NUMERO_ART = "9876543", PROFISSIONAL = "JOAO SILVA", PROFISSIONAL_CARTEIRA = "RS123456" });
                // This RIV shares its ART number, professional card and plate with the ART row
                // above, so J27 can find it by ART or by plate.
                db.Insert(new Riv { Id = "1", riv_numero = 555, riv_art = 9876543, riv_placa = "ABC1234", riv_carteira = "RS123456", riv_dataVistoria = new DateTime(2026, 12, 1) });
                var rf = new RfTablet
                {
                    NumeroProcesso = "2026000101", Funcionario = 42, AcaoEspecial = 1, DataDigitacao = new DateTime(2026, 12, 14, 9, 0, 0),
                    DataFiscalizacao = new DateTime(2026, 12, 14), Latitute = "-30.03", Longitude = "-51.22", AccuracyGPS = "5",
                    SituacaoTransmissao = RfTablet.enSituacaoTransmissao.RfPendenteNoTablet,
                    Proprietario = "Maria Lima", TipoProprietario = Rf.enTipoProprietario.Fisica, CidadeProprietario = "4314902-Porto Alegre", LogradouroProprietario = "Rua A",
                    Executante = "Construtora Sul", TipoObra = Rf.enTipoObra.Juridica, CidadeObra = "4314902-Porto Alegre", LogradouroObra = "Rua B"
                };
                db.Insert(rf);
                // Linking the number block entry to the RF's Id is what makes the RF appear in the
                // list.
                db.Insert(new NumeracaoRfTablet { NumeroProcesso = rf.NumeroProcesso, IdRfTablet = rf.Id });
                // Tests pass this Id to Le and to queries on IdRF. Rows keyed by the process
                // number 2026000101 are a separate case.
                return rf.Id;
            }
        }

        /// <summary>The report, opened from the list as a user does.</summary>
        private static Dispositivo AbreRf()
        {
            // The launch dialog is dismissed before anything else, as on every device here.
            var d = new Dispositivo(Hora);
            d.Do("dialog negative");
            d.Do("click cmdListaRFs");
            // Semeia seeds only one RF, so position 0 is always that report.
            d.Do("item lstRFs 0");
            return d;
        }

        private static RfTablet Le(int id)
        {
            // A new Database per read means each assertion sees what the app stored, not an object
            // the test still holds.
            using (var db = new Database())
                return db.Get<RfTablet>(id);
        }

        /// <summary>A JPEG as the camera or the gallery would hold it; noisy pixels make a large file.</summary>
        private static string Jpeg(string caminho, int largura, int altura, bool ruido)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(caminho));
            using (var bmp = new Bitmap(largura, altura, PixelFormat.Format24bppRgb))
            {
                // A 24-bit bitmap's rows are padded to the stride, so the buffer is stride times
                // height. For example, a 64-pixel row takes 192 bytes.
                var dados = bmp.LockBits(new Rectangle(0, 0, largura, altura), ImageLockMode.WriteOnly, bmp.PixelFormat);
                var bytes = new byte[dados.Stride * altura];
                // The fixed seed makes the noise the same on every run, so the file size, and the
                // ratio derived from it later, stays repeatable. Without noise the buffer stays
                // zero and compresses to a small file.
                if (ruido) new Random(1).NextBytes(bytes);
                System.Runtime.InteropServices.Marshal.Copy(bytes, 0, dados.Scan0, bytes.Length);
                bmp.UnlockBits(dados);
                var codec = ImageCodecInfo.GetImageEncoders().First(c => c.MimeType == "image/jpeg");
                var parametros = new EncoderParameters(1);
                // Quality 95 keeps the noisy image large enough to exceed the resize threshold.
                parametros.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 95L);
                bmp.Save(caminho, codec, parametros);
            }
            return caminho;
        }

        /// <summary>
        /// Attachments of the seeded RF land in this folder, named after its process number.
        /// </summary>
        private const string PastaFotos = "/sdcard/Pictures/2026000101";

        /// <summary>A southern, western point in the photo's EXIF, as a camera with GPS writes it.</summary>
        private static string ComGps(string caminho)
        {
            var exif = new Android.Media.ExifInterface(caminho);
            // EXIF stores each coordinate as degrees, minutes and seconds rationals, with the
            // hemisphere in a separate Ref tag. Each entry is split once at '=' into tag and
            // value.
            foreach (var t in new[] { "GPSLatitude=30/1,1/1,0/1", "GPSLatitudeRef=S", "GPSLongitude=51/1,13/1,0/1", "GPSLongitudeRef=W" })
                exif.SetAttribute(t.Split('=')[0], t.Split('=')[1]);
            // Without SaveAttributes the tags stay in memory and the file carries no GPS.
            exif.SaveAttributes();
            return caminho;
        }

        [Fact]
        public void J15_PaginasTresQuatroEOitoGravamObraResultadoAtividadesELocal()
        {
            var id = Semeia();
            using (var db = new Database())
            {
                // the enterprise type and one activity ticked before; unticked below
                db.Execute("UPDATE RfTablet SET Camara = 7 WHERE Id = ?", id);
                db.Insert(new RfInfracaoAtividade { IdRf = id, IdInf = 7, IdAtv = 3 });
            }
            using (var d = AbreRf())
            {
                d.Do("tab 2");
                // The area is typed with a decimal comma and is read back as the same text.
                d.Do("type txtEdificacaoArea 120,5");
                d.Do("type txtEdificacaoPav 2");
                d.Do("select ddlFundacao 3");
                d.Do("check chkAtuacaoAgronomia on");
                d.Do("type txtAprovacaoNum 77");
                d.Do("check chkAprovacaoMun on");
                // The date icon opens a picker, and btnConfirmar takes the device's current day.
                d.Do("click imgAprovacaoData");
                d.Do("click btnConfirmar");
                Assert.Contains("EditText #txtAprovacaoData \"14/12/2026\"", d.Tela);
                d.Do("tab 3");
                d.Do("select ddlTipoEmp 1");
                d.Do("select ddlResultado 2");
                // Each row shows activity id, then infraction type, then description. Unticking
                // Secagem must remove the pre-seeded link row, and ticking Silagem must add one.
                Assert.Contains("[0] [ ] | 3 - 7 | --- | Secagem", d.Do("check chxCampoChecked:0 off"));
                Assert.Contains("[1] [x] | 4 - 7 | --- | Silagem", d.Do("check chxCampoChecked:1 on"));
                d.Do("tab 7");
                Assert.Contains("TextView #txtLatitude \"-30.03\"", d.Tela);
                // The GPS icon opens a map link built from the RF's stored latitude and longitude.
                Assert.Contains("[opened] http://mapas.example/fiscalizacao/maps.php?lat=-30.03&lon=-51.22", d.Do("click imgGps"));
                d.Do("back");
                // Two backs leave page eight and then the report. The RF is read only after the
                // device closes, so the asserts check what leaving stored.
                Assert.Contains("== ListaRFs ==", d.Do("back"));
            }
            var rf = Le(id);
            // Multi-valued fields are stored as comma-joined strings. Two floors fill the first of
            // five floor slots. Foundation choice 3 fills the first of five values. Ticking
            // chkAtuacaoAgronomia sets only the second of eight flags.
            Assert.Equal(new[] { "120,5", "2,,,,", "3,0,0,0,0", "False,True,False,False,False,False,False,False", "77" },
                new[] { rf.AreaExistente, rf.NumeroDePavimentos, rf.ObservacaoDaFase, rf.NumeroDoCSV, rf.NumeroDoAlvara });
            Assert.Equal(new DateTime(2026, 12, 14), rf.DataDoAlvara);
            // Ticking chkAprovacaoMun is stored as ProfissionalPresenteNaObra.
            Assert.True(rf.ProfissionalPresenteNaObra);
            Assert.Equal(7, rf.Camara);
            // Picking position 2 of ddlResultado stores "1", while picking position 1 of
            // ddlTipoEmp leaves Camara at 7.
            Assert.Equal("1", rf.IndicacaoFiscal);
            using (var db = new Database())
                Assert.Equal(new[] { 4 }, db.Table<RfInfracaoAtividade>().Where(x => x.IdRf == id).Select(x => x.IdAtv).ToArray());
        }

        [Fact]
        public void J16_PaginaCincoEscolheInfringenciaEConstatacaoEExclui()
        {
            var id = Semeia();
            using (var d = AbreRf())
            {
                d.Do("tab 4");
                d.Do("click imgPesquisaInfringencia1");
                d.Do("type txtCriterio Falta");
                d.Do("search txtCriterio");
                // Search results show service type id and description, and picking one fills the
                // page's first infringement.
                Assert.Contains("TextView #txtInfringencia1 \"11-Falta de ART de execução\"", d.Do("item lstResultado 0"));
                d.Do("click imgPesquisaConstatacao2");
                d.Do("type txtCriterio placa");
                d.Do("search txtCriterio");
                d.Do("item lstResultado 0");
                // The choices are in the database while the report is still open, so picking a
                // result saves at once.
                Assert.Equal(11, Le(id).Rel_TpoInfCod);
                // The chosen finding's description is written into Observacoes, padded, hence the
                // Trim.
                Assert.Equal("Obra sem placa", Le(id).Observacoes.Trim());
                // imgDelete clears the infringement, and its label falls back to the placeholder
                // text. The code and Observacoes return to 0 and empty.
                Assert.Contains("TextView #txtInfringencia1 (Serviço 1)", d.Do("click imgDelete"));
            }
            Assert.Equal(0, Le(id).Rel_TpoInfCod);
            Assert.Equal("", Le(id).Observacoes);
        }

        /// <summary>Page 6 lists the report's irregularities; one opens the dialog that shows the first 21 by service type.</summary>
        [Fact]
        public void Pagina6AbreAsIrregularidadesDoRelatorio()
        {
            var id = Semeia();
            using (var db = new Database())
                for (int i = 1; i <= 22; i++)
                    db.Insert(new IrregularidadeTablet { IdRF = id, TipoInfracao = 11, TipoDeServicoART = 11, Sequencia = i, Complemento = i });
            using (var d = AbreRf())
            {
                d.Do("tab 5");
                var tela = d.Do("item lstServicos 0");
                Assert.Contains("TextView #txtinf1 \"1 - Falta de ART de execução\"", tela);
                Assert.Contains("TextView #txtinf21 \"21 - Falta de ART de execução\"", tela);
            }
        }

        [Fact]
        public void J19_FotosDaCameraEDaGaleriaVistasEExcluidas()
        {
            var id = Semeia();
            // Both folders are removed so the gallery starts empty and the photo folder holds only
            // files this test adds.
            foreach (var pasta in new[] { "/sdcard/Pictures", "/sdcard/DCIM" })
                if (Directory.Exists(pasta)) Directory.Delete(pasta, true);
            var foto = ComGps(Jpeg(Path.Combine(Path.GetTempPath(), "rf2-camera.jpg"), 64, 48, false));
            using (var d = AbreRf())
            {
                d.Do("tab 6");
                // The photo command hands this file to the next camera request. Bar item 0 on this
                // tab is the camera, and item 1 is the gallery.
                d.Do("photo " + foto);
                Assert.Contains("[camera] photo saved to " + PastaFotos, d.Do("click actionbar_item:0"));
                // no gallery folder: the grid keeps the attachments, and a tap opens one
                Assert.Contains("Galeria vazia", d.Do("click actionbar_item:1"));
                Assert.Contains("[opened] file://" + PastaFotos, d.Do("item grdFotos 0"));
                // A gallery file now exists, so opening the gallery lists it, and tapping it
                // attaches a copy.
                ComGps(Jpeg("/sdcard/DCIM/Camera/IMG_0001.jpg", 64, 48, false));
                d.Do("click actionbar_item:1");
                Assert.Contains("[toast] Imagem Anexada ao RF", d.Do("item grdFotos 0"));
                using (var db = new Database())
                {
                    var anexos = db.Table<AnexoTablet>().Where(x => x.IdRF == id).OrderBy(x => x.Sequencia).ToList();
                    // The camera photo and the gallery copy get sequences 1 and 2 in the order
                    // attached, and both are marked origin "R".
                    Assert.Equal(new[] { 1, 2 }, anexos.Select(x => x.Sequencia).ToArray());
                    Assert.All(anexos, a => Assert.Equal("R", a.Origem));
                    // Every attachment row has exactly one file in the photo folder, and no extra
                    // file exists there.
                    Assert.Equal(anexos.Select(x => x.NomeDoArquivo).OrderBy(x => x), Directory.GetFiles(PastaFotos).Select(Path.GetFileName).OrderBy(x => x));
                    // The gallery copy keeps the original file name behind a prefix.
                    Assert.EndsWith("_IMG_0001.jpg", anexos[1].NomeDoArquivo);
                    // Both saved copies still carry the south and west references written by
                    // ComGps.
                    Assert.All(anexos, a => Assert.Equal("S W", string.Join(" ", new[] { "GPSLatitudeRef", "GPSLongitudeRef" }
                        .Select(t => new Android.Media.ExifInterface(Path.Combine(PastaFotos, a.NomeDoArquivo)).GetAttribute(t)))));
                    // back from the gallery (where a long press deletes nothing) by the label, a tap opens the attachment
                    d.Do("click actionbar_item:1");
                    Assert.DoesNotContain("Confirma exclusão", d.Do("longitem grdFotos 0"));
                    d.Do("click lblInfoFotos");
                    Assert.Contains("[opened] file://" + PastaFotos + "/" + anexos[0].NomeDoArquivo, d.Do("item grdFotos 0"));
                }
                // In the attachment grid a long press asks for confirmation, and the positive
                // answer deletes the row and its file.
                d.Do("longitem grdFotos 0");
                Assert.Contains("[toast] Foto excluída", d.Do("dialog positive"));
                // back on page 1 the bar saves again
                d.Do("tab 0");
                // Bar item 0 is the camera on the photo tab but saves the report on page one.
                Assert.Contains("RF alterado com sucesso", d.Do("click actionbar_item:0"));
            }
            using (var db = new Database())
            {
                var resta = db.Table<AnexoTablet>().Where(x => x.IdRF == id).Select(x => x.NomeDoArquivo).ToList();
                // After the deletion, the one remaining row and the folder's single file still
                // match.
                Assert.Equal(resta, Directory.GetFiles(PastaFotos).Select(Path.GetFileName));
                Assert.Single(resta);
            }
            // Deleting an attachment copied from the gallery leaves the gallery's own file in
            // place.
            Assert.True(File.Exists("/sdcard/DCIM/Camera/IMG_0001.jpg"));
        }

        [Fact]
        public void J20_ValidarNomeiaCadaCampoEmFaltaEDepoisValida()
        {
            Semeia();
            using (var db = new Database())
                db.Insert(new NumeracaoRfTablet { NumeroProcesso = "2026000102" });
            using (var d = new Dispositivo(Hora))
            {
                // a brand-new RF: page 2 (the executor) was never saved
                foreach (var c in new[] { "dialog negative", "click cmdListaRFs", "click actionbar_item", "type txtInformante Pedro", "type txtProprietario Maria" })
                    d.Do(c);
                // Bar item 1 validates. The new report lists the missing executor because page two
                // was never saved.
                Assert.Contains("Nome do Executante não informado\n", d.Do("click actionbar_item:1"));
            }
            using (var d = AbreRf())
            {
                d.Do("tab 2");
                d.Do("check chkAprovacaoMun on");
                d.Do("tab 0");
                var tela = d.Do("click actionbar_item:1");
                // Ticking chkAprovacaoMun makes the approval date required. Missing fields are
                // listed one per line, in this order.
                Assert.Contains("[popup] Data Aprovação não informada\nTipo de Empreendimento não informado\nResultado do Relatório não informado\n", tela);
                d.Do("tab 2");
                d.Do("check chkAprovacaoMun off");
                d.Do("tab 3");
                d.Do("select ddlTipoEmp 1");
                d.Do("select ddlResultado 1");
                d.Do("tab 2");
                // Validation passes after unticking the approval and choosing both page-four
                // dropdowns. It runs from whatever page is showing.
                Assert.Contains("[toast] Campos validados!", d.Do("click actionbar_item:1"));
            }
        }

        [Fact]
        public void J26_RelatorioDeGraosGravaCamposResponsavelEArtUmaVez()
        {
            var id = Semeia();
            using (var d = AbreRf())
            {
                d.Do("tab 3");
                // The grain row on page four opens a separate RfComplementar screen.
                Assert.Contains("== RfComplementar ==", d.Do("click tableArmazenagem"));
                d.Do("type txtProdutosArmazenados Soja");
                // A long press on a responsible field opens the professional search. Picking a
                // result writes the professional's card number into that field.
                d.Do("longclick txtResponsavelSecagem");
                d.Do("type txtCriterio JOAO");
                d.Do("search txtCriterio");
                var tela = d.Do("item lstResultado 0");
                Assert.Contains("== RfComplementar ==", tela);
                Assert.Contains("EditText #txtResponsavelSecagem \"RS123456\"", tela);
                d.Do("type txtARTBeneficiamento 9876543");
                // Leaving an ART field, by typing in the next one, asks whether to attach that ART
                // to the report.
                Assert.Contains("Deseja anexar ART 9876543 ao Relatório?", d.Do("type txtCaldeira sim"));
                d.Do("dialog positive");
                d.Do("type txtARTPPCI 9876543");
                // The same ART typed into a second field is recognised as already attached, so no
                // second prompt appears and no second row is written.
                Assert.Contains("[toast] ART 9876543 já esta anexadas ao Relatório", d.Do("type txtBalanca ok"));
                // Bar item 0 closes the grain screen and returns to the report, storing the grain
                // fields.
                Assert.Contains("== RF ==", d.Do("click actionbar_item:0"));
            }
            var rf = Le(id);
            Assert.Equal(new[] { "Soja", "RS123456", "9876543", "RS123456", "sim", "" },
                new[] { rf.GraosProdutosArmazenados, rf.GraosResponsavelSecagem, rf.GraosARTBeneficiamento, rf.GraosResponsavelBeneficiamento, rf.GraosCaldeira, rf.retornaTipoART });
            // Drying got a responsible while no classification field was filled, and the two flags
            // read back as true and false.
            Assert.True(rf.GraostemSecagem);
            Assert.False(rf.GraostemClassificacao);
            using (var db = new Database())
                Assert.Single(db.Table<IrregularidadeTablet>().Where(x => x.IdRF == 2026000101 && x.Complemento == 999 && x.TipoDeServicoART == 9876543).ToList());
        }

        [Fact]
        public void J27_VistoriaVeicularPorArtOuPlacaAnexadaERemovida()
        {
            var id = Semeia();
            using (var db = new Database())
                db.Insert(new RfTabletRiv { NumeroProcesso = 2026000102, NumeroRiv = 555, Placa = "ABC1234" }); // another report's
            using (var d = AbreRf())
            {
                d.Do("tab 3");
                Assert.Contains("== RfRiv ==", d.Do("click tableVeicular"));
                // Searching with neither ART nor plate only shows a notice.
                Assert.Contains("[toast] Informe numero da ART ou Placa", d.Do("click RfRiv_btnPesquisar"));
                d.Do("type RfRiv_txtART 98765430000");
                var tela = d.Do("click RfRiv_btnPesquisar");
                Assert.Contains("== RfRiv ==", tela);
                // The ART match is exact, so a longer number sharing the same leading digits finds
                // nothing.
                Assert.DoesNotContain("[0] 555", tela);
                d.Do("type RfRiv_txtART 9876543");
                Assert.Contains("[0] 555 | 9876543 | RS123456 | ABC1234 | 01/12/2026", d.Do("click RfRiv_btnPesquisar"));
                // The ART field is cleared so the next search goes by plate only. Letters and
                // digits are typed separately.
                d.Do("type RfRiv_txtART");
                d.Do("type RfRiv_txtPlacaLetras ABC");
                d.Do("type RfRiv_txtPlacaNumeros 1234");
                Assert.Contains("[0] 555 | 9876543", d.Do("click RfRiv_btnPesquisar"));
                // A long press on a result attaches both the RIV and its ART, and the report shows
                // the plate.
                Assert.Contains("[toast] RIV e ART anexadas!", d.Do("longitem RfRiv_lstRivs 0"));
                Assert.Contains("TextView \"ABC1234\"", d.Tela);
                using (var db = new Database())
                {
                    Assert.Single(db.Table<RfTabletRiv>().Where(x => x.NumeroProcesso == 2026000101 && x.NumeroRiv == 555 && x.Placa == "ABC1234").ToList());
                    // The ART row is keyed by the process number, as the duplicate check and the sending job read it.
                    Assert.Single(db.Table<IrregularidadeTablet>().Where(x => x.IdRF == 2026000101 && x.Complemento == 999 && x.Profissional == "RS123456").ToList());
                    // No ART row is stored under the RF's Id.
                    Assert.Empty(db.Table<IrregularidadeTablet>().Where(x => x.IdRF == id).ToList());
                }
                // Tapping the shown plate asks to remove that RIV, and the positive answer removes
                // it from the screen and the table.
                Assert.Contains("Placa: ABC1234 - RIV: 555", d.Do("click TextView:1"));
                Assert.DoesNotContain("TextView \"ABC1234\"", d.Do("dialog positive"));
            }
            using (var db = new Database())
                Assert.Equal(new[] { 2026000102 }, db.Table<RfTabletRiv>().ToList().Select(x => x.NumeroProcesso).ToArray());
        }

        [Fact]
        public void RegrasDeValidacaoDoRf()
        {
            Semeia();
            Func<Action<RfTablet>, string[]> valida = muda =>
            {
                var rf = new RfTablet
                {
                    AcaoEspecial = 1, Latitute = "-30", Longitude = "-51", Proprietario = "Maria", TipoProprietario = Rf.enTipoProprietario.Fisica,
                    CidadeProprietario = "POA", LogradouroProprietario = "Rua A", Executante = "Joao", TipoObra = Rf.enTipoObra.Fisica,
                    CidadeObra = "POA", LogradouroObra = "Rua B", Camara = 7, IndicacaoFiscal = "0"
                };
                muda(rf);
                return rf.ValidaRF().ToArray();
            };
            Assert.Empty(valida(rf => { }));
            Assert.Equal(new[] { "Tipo de Ação Especial não selecionado" }, valida(rf => rf.AcaoEspecial = 0));
            using (var db = new Database())
                db.Insert(new acoesEspeciais { Id = 2, Descricao = "Antiga", DataInicial = new DateTime(2025, 1, 1), DataFinal = new DateTime(2025, 12, 31) });
            Assert.Equal(new[] { "Altere Ação Especial, fora da validade!" }, valida(rf => rf.AcaoEspecial = 2));
            Assert.Equal(new[] { "Coordenadas de GPS não capturadas" }, valida(rf => rf.Latitute = null));
            Assert.Equal(new[] { "Nome do Proprietário não informado" }, valida(rf => rf.Proprietario = null)); // a restored RF keeps a blank owner as NULL
            // The CPF is checked for its check digits, not only its length.
            Assert.Equal(new[] { "CPF do Proprietário inválido" }, valida(rf => rf.CnpjCpfProprietario = "11111111112"));
            Assert.Empty(valida(rf => rf.CnpjCpfProprietario = "11144477735"));
            // A legal-entity executor switches the check to CNPJ rules.
            Assert.Equal(new[] { "CNPJ do Executante inválido" }, valida(rf => { rf.TipoObra = Rf.enTipoObra.Juridica; rf.CnpjCpfObra = "123"; }));
            Assert.Equal(new[] { "Data Aprovação não informada" }, valida(rf => rf.ProfissionalPresenteNaObra = true));
            Assert.Empty(valida(rf => { rf.ProfissionalPresenteNaObra = true; rf.DataDoAlvara = DateTime.Today; }));
            // Two missing fields give two messages, in the order the rules run.
            Assert.Equal(new[] { "Tipo de Empreendimento não informado", "Resultado do Relatório não informado" }, valida(rf => { rf.Camara = null; rf.IndicacaoFiscal = null; }));
        }

        /// <summary>
        /// Photos over 2.2 MB are shrunk by the truncated ratio 2200000/size, smaller ones keep their size; the camera's
        /// original is deleted; a cancelled camera attaches nothing.
        /// </summary>
        [Fact]
        public void RegraDeRedimensionamentoEAnexoDasFotos()
        {
            var id = Semeia();
            if (Directory.Exists("/sdcard/Pictures")) Directory.Delete("/sdcard/Pictures", true);
            var grande = Jpeg(Path.Combine(Path.GetTempPath(), "rf2-grande.jpg"), 2400, 1800, true);
            var pequena = Jpeg(Path.Combine(Path.GetTempPath(), "rf2-pequena.jpg"), 320, 240, false);
            // The expected ratio is 2200000 over the noisy file's size, cut to its first three
            // characters. For example, 4,000,000 bytes gives 0.55, cut to "0.5", so the width
            // should be 1200. The range check makes sure the file exceeds 2.2 MB and that the cut
            // keeps a nonzero digit.
            var razao = double.Parse((2200000.0 / new FileInfo(grande).Length).ToString(System.Globalization.CultureInfo.InvariantCulture).Substring(0, 3), System.Globalization.CultureInfo.InvariantCulture);
            Assert.InRange(razao, 0.1, 0.9);
            using (var d = AbreRf())
            {
                d.Do("tab 6");
                // The last path does not exist and stands for a cancelled camera. It must add
                // neither a row nor a file.
                foreach (var foto in new[] { grande, pequena, "/tmp/rf2-nao-existe.jpg" })
                {
                    d.Do("photo " + foto);
                    d.Do("click actionbar_item:0");
                }
                Assert.Contains("no photo given", d.Tela);
            }
            using (var db = new Database())
            {
                var anexos = db.Table<AnexoTablet>().Where(x => x.IdRF == id).OrderBy(x => x.Sequencia).ToList();
                Assert.Equal(2, anexos.Count);
                Assert.Equal(2, Directory.GetFiles(PastaFotos).Length);
                using (var a = Image.FromFile(Path.Combine(PastaFotos, anexos[0].NomeDoArquivo)))
                    Assert.Equal((int)(2400 * razao), a.Width, 1.0);
                using (var b = Image.FromFile(Path.Combine(PastaFotos, anexos[1].NomeDoArquivo)))
                    Assert.Equal(new Size(320, 240), b.Size);
            }
        }
    }
}
