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
        private const string Marca = "=== tela ===";
        public const string PastaDados = "/sdcard/.hidden Telmetro/";
        private readonly Process _processo;

        public string Tela { get; private set; }

        public Dispositivo(string relogio = null)
        {
            var exe = Path.Combine(Path.GetDirectoryName(typeof(Dispositivo).Assembly.Location), "Device.exe");
            var psi = relogio == null ? new ProcessStartInfo("mono", "\"" + exe + "\"") : new ProcessStartInfo("faketime", "'" + relogio + "' mono \"" + exe + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardInput = psi.RedirectStandardOutput = true;
            psi.StandardOutputEncoding = Encoding.UTF8;
            psi.EnvironmentVariables["DEVICE_MARK"] = Marca;
            _processo = Process.Start(psi);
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
            while ((linha = _processo.StandardOutput.ReadLine()) != null && linha != Marca)
                sb.AppendLine(linha);
            return sb.ToString();
        }

        public void Dispose()
        {
            if (!_processo.HasExited)
            {
                _processo.StandardInput.WriteLine("quit");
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
            Database.AtualizaDB();
            if (comFiscal)
                using (var db = new Database())
                {
                    db.Insert(new Fiscal { Id_fiscal = 42, Nome_fiscal = "Ana Souza", Senha_fiscal = "segredo" });
                    db.Execute("UPDATE Configuracao SET Fiscal = ?", 42);
                }
        }
    }
}
