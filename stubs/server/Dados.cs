// Stand-in for the inspection agency's servers (and the geocoder): the seed data (seed.json) and the state folder
// (report-number counter, received reports, movements, photos and device reports), read back by /__stored.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TabFisc.Server
{
    public static class Dados
    {
        public static readonly object Trava = new object();
        /// <summary>Switches: versao (newest app version), rf (reply code to reports), dlg=vazio, falha (operations that fault; "registra": the device report), atraso (ms), inicial (a fixed NroRel_InfFisc reply, e.g. 0: the refusal).</summary>
        public static readonly Dictionary<string, string> Opcoes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public static JObject Semente;
        static string estado;

        public static void Carregar(string pastaEstado)
        {
            estado = pastaEstado;
            Directory.CreateDirectory(estado);
            Semente = Ler(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json"));
            foreach (var v in Semente.Descendants().OfType<JValue>().Where(x => x.Type == JTokenType.String).ToList())
            {
                var m = Regex.Match((string)v, @"^hoje([+-]\d+)?$");
                if (m.Success) v.Value = Texto(DateTime.Today.AddDays(m.Groups[1].Success ? int.Parse(m.Groups[1].Value) : 0));
            }
        }

        public static string Texto(DateTime d) => d.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
        public static DateTime Data(JToken t) => DateTime.TryParse((string)t, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : DateTime.MinValue;
        public static int Int(JToken t) => int.TryParse((string)t, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : 0;
        public static JArray T(string lista) => Semente[lista] as JArray ?? new JArray();
        public static string Opcao(string nome) => Opcoes.TryGetValue(nome, out var v) ? v : null;
        public static JObject Fiscal(int id) => T("CarregaFiscal").FirstOrDefault(f => (int)f["Id_fiscal"] == id) as JObject;

        /// <summary>Next report number to hand out (state file contador.txt; the seed gives the first).</summary>
        public static int Proximo
        {
            get { var f = Path.Combine(estado, "contador.txt"); return File.Exists(f) ? int.Parse(File.ReadAllText(f).Trim()) : (int)Semente["numeroInicial"]; }
            set { File.WriteAllText(Path.Combine(estado, "contador.txt"), value.ToString()); }
        }

        public static bool Reservado(int numero) => numero >= (int)Semente["numeroInicial"] && numero < Proximo;

        public static void Anotar(string arquivo, string linha) => File.AppendAllText(Path.Combine(estado, arquivo), linha + "\n");

        public static void Guardar(string pasta, string nome, JObject conteudo)
        {
            conteudo["recebido"] = Texto(DateTime.Now);
            GuardarArquivo(Path.Combine(pasta, nome), new System.Text.UTF8Encoding(false).GetBytes(conteudo.ToString()));
        }

        public static void GuardarArquivo(string relativo, byte[] conteudo)
        {
            var f = Path.Combine(estado, relativo);
            Directory.CreateDirectory(Path.GetDirectoryName(f));
            File.WriteAllBytes(f, conteudo);
        }

        /// <summary>Arrival number for the next file of a folder (0001, 0002, ...).</summary>
        public static string Sequencia(string pasta) =>
            ((Directory.Exists(Path.Combine(estado, pasta)) ? Directory.GetFiles(Path.Combine(estado, pasta)).Length : 0) + 1).ToString("D4");

        public static List<JObject> Lidos(string pasta) => !Directory.Exists(Path.Combine(estado, pasta)) ? new List<JObject>()
            : Directory.GetFiles(Path.Combine(estado, pasta), "*.json").OrderBy(f => f, StringComparer.Ordinal).Select(Ler).ToList();

        static JObject Ler(string arquivo)
        {
            using (var r = new JsonTextReader(File.OpenText(arquivo)) { DateParseHandling = DateParseHandling.None })
                return JObject.Load(r);
        }

        public static string[] Fotos(string sub)
        {
            var d = Path.Combine(estado, "fotos", sub);
            return Directory.Exists(d) ? Directory.GetFiles(d, "*", SearchOption.AllDirectories).Select(f => f.Substring(Path.Combine(estado, "fotos").Length + 1)).OrderBy(f => f).ToArray() : new string[0];
        }

        /// <summary>A stored file by its path under the state folder (null outside it or missing).</summary>
        public static string Arquivo(string relativo)
        {
            var f = Path.GetFullPath(Path.Combine(estado, relativo));
            return f.StartsWith(Path.GetFullPath(estado) + "/") && File.Exists(f) ? f : null;
        }

        public static JObject Recebidos() => new JObject
        {
            ["proximoNumero"] = Proximo,
            ["numeros"] = new JArray(File.Exists(Path.Combine(estado, "numeros.txt")) ? File.ReadAllLines(Path.Combine(estado, "numeros.txt")) : new string[0]),
            ["rf"] = new JArray(Lidos("rf")),
            ["movimentos"] = new JArray(Lidos("movimentos")),
            ["fotos"] = new JArray(Fotos("").Select(f => "fotos/" + f + " (" + new FileInfo(Path.Combine(estado, "fotos", f)).Length + " bytes)")),
            ["aparelho"] = new JArray(Lidos("aparelho")),
            ["opcoes"] = JObject.FromObject(Opcoes)
        };

        /// <summary>The device report (registra.php): its query fields, stored in arrival order.</summary>
        public static string RegistraAparelho(Pedido p)
        {
            var o = new JObject { ["url"] = p.Host + p.Caminho };
            foreach (var par in p.Consulta.Split('&').Where(x => x != ""))
            {
                var k = Uri.UnescapeDataString(par.Split('=')[0]);
                if (o[k] == null) o[k] = p.Parametro(k);
            }
            Guardar("aparelho", Sequencia("aparelho") + ".json", o);
            return "OK";
        }

        /// <summary>The diligences as they stand now: the seed plus every movement received, in arrival order
        /// (event 36 hands the DLG back to the inspectorate; 4, 5, 6, 19, 25, 34 close it).</summary>
        public static List<JObject> Diligencias()
        {
            var dlgs = T("importaDlg").Select(d => (JObject)d.DeepClone()).ToList();
            foreach (var m in Lidos("movimentos"))
            {
                var d = dlgs.FirstOrDefault(x => (string)x["Sai_DlgCod"] == (string)m["idDiligencia"]);
                if (d == null) continue;
                ((JArray)d["Sai_Mov"]).Add(new JObject { ["DlgSai_MovDta"] = m["dataMovimento"], ["DlgSai_MovEve"] = m["Evento"], ["DlgSai_MovObs"] = m["ObsMovimento"] });
                int evento = Int(m["Evento"]);
                if (evento == 36) { d["Sai_CodFunExe"] = 0; d["_concluida"] = false; }
                if (new[] { 4, 5, 6, 19, 25, 34 }.Contains(evento)) d["_concluida"] = true;
            }
            return dlgs;
        }
    }
}
