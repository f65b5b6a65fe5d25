/*
 * Runs a named check in a child Mono process started under faketime, so code reading the current
 * time sees a chosen moment, and returns what the child printed. Main is the child's entry point:
 * for "horario" it prints three finalize-hour results separated by spaces and exits 0, and for
 * anything else it exits 1.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using TabFisc.Mobile.Core.Domain;

namespace TabFisc.Tests
{
    /// <summary>
    /// Runs a check in a child Mono process under faketime, so a rule reads the moved clock as it would on the tablet.
    /// </summary>
    public static class Relogio
    {
        public static string Executa(string momento, string verificacao)
        {
            var exe = typeof(Relogio).Assembly.Location;
            // The moment goes in single quotes and the executable path in double quotes.
            var psi = new ProcessStartInfo("faketime", "'" + momento + "' mono \"" + exe + "\" " + verificacao)
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            using (var p = Process.Start(psi))
            {
                var saida = p.StandardOutput.ReadToEnd();
                var erro = p.StandardError.ReadToEnd();
                p.WaitForExit();
                // A non-zero exit, including an unknown check name, throws with the child's error
                // output.
                if (p.ExitCode != 0)
                    throw new Exception("faketime " + momento + ": " + erro);
                return saida.Trim();
            }
        }

        public static int Main(string[] args)
        {
            // Fixes the pt-BR culture so the printed results do not depend on the host's culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            switch (args[0])
            {
                case "horario":
                    Console.WriteLine(string.Join(" ", new RfTablet().HorarioLiberadoParaFinalizar(),
                        new DlgRfTablet().HorarioLiberadoParaFinalizar(), new DlgTabletMov().HorarioLiberadoParaFinalizar()));
                    return 0;
            }
            return 1;
        }
    }
}
