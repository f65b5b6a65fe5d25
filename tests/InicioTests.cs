/*
 * Runs the app through the Dispositivo driver, which returns screen text from d.Tela and from each
 * Do command, and checks the main menu, the About screen and first launch. Each test prepares a
 * fresh state first: PreparaBanco, or deleting the data folder for first launch.
 */
using Xunit;

namespace TabFisc.Tests
{
    /// <summary>J1 and J10: the app from its launcher, the main menu, About, leaving.</summary>
    public class InicioTests
    {
        [Fact]
        public void MenuPrincipalMostraVersaoENoveBotoesESairEncerra()
        {
            Dispositivo.PreparaBanco();
            using (var d = new Dispositivo())
            {
                Assert.Contains("== MainActivity ==", d.Tela);
                Assert.Contains("Nenhuma numeração disponível", d.Tela);
                // With no numbering loaded, launch opens a dialog. It must be dismissed with its
                // negative button before the menu's buttons can be reached.
                d.Do("dialog negative");
                Assert.Contains("\"TELMETRO - InfoFisc Offline 5.1.0\"", d.Tela);
                foreach (var botao in new[] { "cmdListaRFs", "cmdPesquisaARTs", "cmdSincronizaARTs", "cmdEnviarRFs", "cmdDLGs", "cmdConsultaEmp", "cmdConsultaProf", "cmdSobre", "cmdSair" })
                    Assert.Contains("Button #" + botao + " ", d.Tela);
                // Back only sends the app to the background. The second device shows that cmdSair
                // really ends it.
                d.Do("back");
                Assert.Contains("(the app is in the background)", d.Tela);
            }
            using (var d = new Dispositivo())
            {
                d.Do("dialog negative");
                d.Do("click cmdSair");
                Assert.Contains("(the app has ended)", d.Tela);
            }
        }

        [Fact]
        public void SobreMostraVersoesDoAplicativoEDoBanco()
        {
            Dispositivo.PreparaBanco();
            using (var d = new Dispositivo())
            {
                d.Do("dialog negative");
                d.Do("click cmdSobre");
                Assert.Contains("== Sobre ==", d.Tela);
                // Tela holds line breaks as a literal backslash-n pair, so replacing them with
                // spaces lets the three About lines match as one string.
                Assert.Contains("Versão do aplicativo: 5.1.0 Versão do banco de dados: 9,0 Última sincronização:", d.Tela.Replace("\\n", " "));
            }
        }

        [Fact]
        public void PrimeiraExecucaoCriaOBancoEMostraOGuia()
        {
            // Removing the data folder is what makes the next launch a first run.
            if (System.IO.Directory.Exists(Dispositivo.PastaDados))
                System.IO.Directory.Delete(Dispositivo.PastaDados, true);
            using (var d = new Dispositivo())
            {
                Assert.Contains("É a primeira vez que o aplicativo é executado!", d.Tela);
                Assert.True(TabFisc.Mobile.Core.Infra.Database.DbCriado());
                // The first-run guide is still an open dialog, so the driver refuses any click
                // behind it.
                Assert.Contains("error: a dialog is open", d.Do("click cmdSobre"));
            }
        }
    }
}
