using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.Infra;

namespace TabFisc.Tests
{
    /// <summary>
    /// The app on the device stand-in, in its own Mono process (as a person starts it, optionally under faketime):
    /// a test sends the device's commands and reads the screen printed after each.
    /// </summary>
    public sealed class Dispositivo : IDisposable
    {
        /// <summary>
        /// The device prints this line after each screen. It reaches the app through DEVICE_MARK,
        /// so both sides use the same text.
        /// </summary>
        private const string Marca = "=== tela ===";
        /// <summary>
        /// PreparaBanco wipes and recreates this folder to give each test an empty database.
        /// </summary>
        public const string PastaDados = "/sdcard/.hidden Telmetro/";
        private readonly Process _processo;

        public string Tela { get; private set; }

        public Dispositivo(string relogio = null, Servidor servidor = null)
        {
            var exe = Path.Combine(Path.GetDirectoryName(typeof(Dispositivo).Assembly.Location), "Device.exe");
            // faketime makes the app see relogio as the current time. The quotes are needed
            // because relogio contains a space.
            var psi = relogio == null ? new ProcessStartInfo("mono", "\"" + exe + "\"") : new ProcessStartInfo("faketime", "'" + relogio + "' mono \"" + exe + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardInput = psi.RedirectStandardOutput = true;
            psi.StandardOutputEncoding = Encoding.UTF8;
            psi.EnvironmentVariables["DEVICE_MARK"] = Marca;
            if (servidor != null)
                psi.EnvironmentVariables["http_proxy"] = "http://127.0.0.1:" + servidor.Porta;
            _processo = Process.Start(psi);
            // Reads the first screen so Tela is filled before any command.
            Tela = Le();
        }

        public string Do(string comando)
        {
            _processo.StandardInput.WriteLine(comando);
            return Tela = Le();
        }

        private string Le()
        {
            var sb = new StringBuilder();
            string linha;
            // The loop also stops when the process has exited, so a crash returns what was printed
            // instead of blocking.
            while ((linha = _processo.StandardOutput.ReadLine()) != null && linha != Marca)
                sb.AppendLine(linha);
            return sb.ToString();
        }

        public void Dispose()
        {
            if (!_processo.HasExited)
            {
                _processo.StandardInput.WriteLine("quit");
                // "quit" lets the app close on its own. After 10 seconds it is killed.
                if (!_processo.WaitForExit(10000))
                    _processo.Kill();
            }
        }

        /// <summary>A tablet that was set up before: the database with an authenticated inspector, so the first-run guide does not show.</summary>
        public static void PreparaBanco(bool comFiscal = true)
        {
            if (Directory.Exists(PastaDados))
                Directory.Delete(PastaDados, true);
            Directory.CreateDirectory(PastaDados);
            // AtualizaDB builds the schema in the empty folder.
            Database.AtualizaDB();
            if (comFiscal)
                using (var db = new Database())
                {
                    db.Insert(new Fiscal { Id_fiscal = 42, Nome_fiscal = "Ana Souza", Senha_fiscal = "segredo" });
                    db.Execute("UPDATE Configuracao SET Fiscal = ?", 42);
                }
        }
    }

    /// <summary>The server stand-in in its own process, on a free port, with a fresh state folder.</summary>
    public sealed class Servidor : IDisposable
    {
        private readonly Process _processo;
        public int Porta { get; private set; }
        public string Estado { get; private set; }

        public Servidor(string opcoes = "")
        {
            // Port 0 makes the system pick a free port. The listener is stopped so the server can
            // bind it.
            var escuta = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            escuta.Start();
            Porta = ((System.Net.IPEndPoint)escuta.LocalEndpoint).Port;
            escuta.Stop();
            // The state folder is named after the port and emptied, so nothing stored by an
            // earlier run shows up.
            Estado = Path.Combine(Path.GetTempPath(), "tabfisc-teste-" + Porta);
            if (Directory.Exists(Estado))
                Directory.Delete(Estado, true);
            var exe = Path.Combine(Path.GetDirectoryName(typeof(Servidor).Assembly.Location), "Server.exe");
            _processo = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + Porta + " --state=" + Estado + " " + opcoes)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // The first output line is taken as the sign the server is listening.
            _processo.StandardOutput.ReadLine();
        }

        /// <summary>What the server received (GET /__stored), as JSON text.</summary>
        public string Recebido(string caminho = "")
        {
            using (var web = new System.Net.WebClient { Proxy = new System.Net.WebProxy("http://127.0.0.1:" + Porta) })
            {
                web.Encoding = Encoding.UTF8;
                return web.DownloadString("http://servidor.example/__stored" + caminho);
            }
        }

        public void Dispose()
        {
            // The server is killed outright and its state folder is left in place.
            _processo.Kill();
            _processo.WaitForExit();
        }
    }
}
