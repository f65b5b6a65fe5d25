// Stand-in for the Android device: the console that a person types device commands into, one a line.
using System;
using System.Globalization;
using System.Linq;

namespace Android.Device
{
    public static class Program
    {
        private const string Ajuda = "commands: screen | click ID | longclick ID | type ID TEXT | search ID | check ID on|off | select ID POS | item ID POS | longitem ID POS | tab N | menu ID | dialog positive|negative|neutral|item N|type ID TEXT | back | gps LAT LON | net on|off | photo FILE | wait | quit";

        public static int Main(string[] args)
        {
            // A program driving the device (the tests) sets DEVICE_MARK to get a line that ends each screen.
            var marca = Environment.GetEnvironmentVariable("DEVICE_MARK");
            var tablet = new Tablet();
            tablet.Start();
            Console.Write(tablet.Screen());
            if (marca != null)
                Console.WriteLine(marca);
            string linha;
            while (!tablet.Encerrado && (linha = Console.ReadLine()) != null)
            {
                var p = linha.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                if (p.Length == 0)
                    continue;
                Console.WriteLine("> " + linha.Trim());
                Action comando;
                try
                {
                    comando = Comando(tablet, linha.Trim(), p);
                }
                catch (Exception)
                {
                    comando = null;
                }
                if (comando == null)
                {
                    Console.WriteLine(Ajuda);
                    continue;
                }
                if (p[0] == "quit")
                    return 0;
                try
                {
                    comando();
                }
                catch (ComandoInvalido e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
                catch (Exception e)
                {
                    // As on a device, an exception the app does not catch stops it.
                    Console.WriteLine("[crash] the app has stopped: " + e);
                    // Ends the whole console with 1, so the app cannot be started again in this
                    // run, unlike a device, where the launcher can start a crashed app anew.
                    return 1;
                }
                Console.Write(tablet.Screen());
                if (marca != null)
                    Console.WriteLine(marca);
            }
            return 0;
        }

        private static Action Comando(Tablet tablet, string linha, string[] p)
        {
            switch (p[0])
            {
                case "screen": return () => { };
                case "click": return () => tablet.Click(p[1]);
                case "longclick": return () => tablet.LongClick(p[1]);
                case "type": return () => tablet.Type(p[1], p.Length > 2 ? p[2] : "");
                case "search": return () => tablet.Search(p[1]);
                case "check": return () => tablet.Check(p[1], p[2] == "on");
                case "select": int posicao = int.Parse(p[2]); return () => tablet.Select(p[1], posicao);
                case "item": int linhaItem = int.Parse(p[2]); return () => tablet.Item(p[1], linhaItem);
                case "longitem": int linhaLonga = int.Parse(p[2]); return () => tablet.Item(p[1], linhaLonga, true);
                case "tab": int aba = int.Parse(p[1]); return () => tablet.Tab(aba);
                case "menu": return () => tablet.Menu(linha.Substring(5));
                case "dialog":
                    var d = linha.Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
                    return () => tablet.Dialog(d[1], d.Length > 2 ? d[2] : null, d.Length > 3 ? d[3] : "");
                case "back": return tablet.Back;
                case "gps":
                    double lat = double.Parse(p[1], CultureInfo.InvariantCulture), lon = double.Parse(p[2], CultureInfo.InvariantCulture);
                    return () => tablet.Gps(lat, lon);
                case "net": bool ligada = p[1] == "on"; return () => tablet.Net(ligada);
                case "photo": string foto = System.IO.Path.GetFullPath(p[1]); return () => tablet.Foto = foto;
                case "wait": return tablet.Wait;
                case "quit": return () => { };
            }
            return null;
        }
    }
}
