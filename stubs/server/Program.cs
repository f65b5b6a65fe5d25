// Stand-in for the inspection agency's servers (and the geocoder): the HTTP proxy front (plain requests and CONNECT
// tunnels), routing by host, path and SOAPAction, the plain URLs (photo uploads, registra.php, geocoder) and /__stored.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace TabFisc.Server
{
    /// <summary>One HTTP request as it reached the proxy.</summary>
    public class Pedido
    {
        public string Metodo, Host, Caminho, Consulta = "";
        public Dictionary<string, string> Cabecalhos = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] Corpo = new byte[0];

        public string Cabecalho(string nome) => Cabecalhos.TryGetValue(nome, out var v) ? v : "";

        public string Parametro(string nome) => Consulta.Split('&').Select(x => x.Split(new[] { '=' }, 2))
            .Where(x => x.Length == 2 && x[0] == nome).Select(x => Uri.UnescapeDataString(x[1].Replace('+', ' '))).FirstOrDefault() ?? "";
    }

    public static class Program
    {
        static readonly Encoding Latin1 = Encoding.GetEncoding(28591), Utf8 = new UTF8Encoding(false);
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>Server.exe [port] [--state=DIR] [versao=N] [rf=CODE] [dlg=vazio] [falha=Op,Op|*] [atraso=ms] [inicial=N]</summary>
        public static void Main(string[] args)
        {
            int porta = 8088;
            string estado = Environment.GetEnvironmentVariable("TABFISC_SERVER_STATE") ?? "/tmp/tabfisc-server";
            foreach (var a in args)
            {
                if (int.TryParse(a, out int p)) porta = p;
                else if (a.StartsWith("--state=")) estado = a.Substring(8);
                else if (a.Contains("=")) Dados.Opcoes[a.Substring(0, a.IndexOf('='))] = a.Substring(a.IndexOf('=') + 1);
                else { Console.Error.WriteLine("uso: Server.exe [porta] [--state=DIR] [versao=N] [rf=CODIGO] [dlg=vazio] [falha=Op,...|*] [atraso=ms] [inicial=N]"); Environment.Exit(2); }
            }
            Iniciar(porta, estado);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Loads the seed, prepares TLS and accepts connections on a background thread.</summary>
        public static TcpListener Iniciar(int porta, string estado)
        {
            Dados.Carregar(estado);
            Tls.Preparar(estado.TrimEnd('/') + "-tls");
            var escuta = new TcpListener(IPAddress.Loopback, porta);
            escuta.Start();
            Console.WriteLine("Servidor (stand-in) em http://127.0.0.1:{0} (http_proxy); dados recebidos em {1}", porta, estado);
            new Thread(() =>
            {
                try { while (true) { var c = escuta.AcceptTcpClient(); new Thread(() => Atender(c)) { IsBackground = true }.Start(); } }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { }
            }) { IsBackground = true }.Start();
            return escuta;
        }

        static void Atender(TcpClient cliente)
        {
            using (cliente)
                try
                {
                    Stream s = cliente.GetStream();
                    string tunel = null;
                    for (Pedido p; (p = Ler(s, tunel)) != null;)
                    {
                        if (p.Metodo == "CONNECT")
                        {
                            Escrever(s, Latin1.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
                            var ssl = new SslStream(s);
                            ssl.AuthenticateAsServer(Tls.Certificado(p.Host), false, SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12, false);
                            s = ssl;
                            tunel = p.Host;
                            continue;
                        }
                        var (status, tipo, corpo) = Rotear(p);
                        Console.WriteLine("{0} {1} {2}{3} -> {4} ({5} bytes)", DateTime.Now.ToString("HH:mm:ss"), p.Metodo, tunel != null ? "https://" : "http://", p.Host + p.Caminho, status, corpo.Length);
                        Escrever(s, Latin1.GetBytes(string.Format("HTTP/1.1 {0} {1}\r\nContent-Type: {2}\r\nContent-Length: {3}\r\n\r\n",
                            status, status == 200 ? "OK" : status == 404 ? "Not Found" : "Internal Server Error", tipo, corpo.Length)), corpo);
                    }
                }
                catch (Exception e) when (e is IOException || e is AuthenticationException || e is ObjectDisposedException) { }
                catch (Exception e) { Console.WriteLine("erro: " + e); }
        }

        static (int, string, byte[]) Rotear(Pedido p)
        {
            const string texto = "text/plain; charset=utf-8", json = "application/json; charset=utf-8";
            string url = p.Host + p.Caminho;
            if (p.Cabecalhos.ContainsKey("SOAPAction") && int.TryParse(Dados.Opcao("atraso"), out int ms)) Thread.Sleep(ms);
            lock (Dados.Trava)
            {
                if (p.Caminho == "/__stored")
                    return (200, json, Utf8.GetBytes(Dados.Recebidos().ToString()));
                if (p.Caminho.StartsWith("/__stored/"))
                {
                    var f = Dados.Arquivo(Uri.UnescapeDataString(p.Caminho.Substring(10)));
                    return f == null ? (404, texto, Utf8.GetBytes("nao encontrado")) : (200, "application/octet-stream", File.ReadAllBytes(f));
                }
                if (p.Caminho == "/__set")
                {
                    foreach (var par in p.Consulta.Split('&').Where(x => x.Contains("=")))
                    {
                        string k = par.Substring(0, par.IndexOf('=')), v = p.Parametro(k);
                        if (v == "") Dados.Opcoes.Remove(k); else Dados.Opcoes[k] = v;
                    }
                    return (200, json, Utf8.GetBytes(JObject.FromObject(Dados.Opcoes).ToString()));
                }
                if (p.Host == "infofisc-servidor.example" && p.Caminho.StartsWith("/servlet/") && p.Cabecalhos.ContainsKey("SOAPAction"))
                {
                    var (status, xml) = Soap.Atender(p);
                    return (status, "text/xml; charset=utf-8", Utf8.GetBytes(xml));
                }
                if ((p.Host == "infofisc-servidor.example" || p.Host == "servidor.example") && p.Caminho == "/pop/fiscalizacao/POPFISCA/INFOFISC/registra.php")
                    return (Dados.Opcao("falha") ?? "").Split(',').Contains("registra") ? (500, texto, Utf8.GetBytes("registra indisponível (falha simulada)"))
                        : (200, texto, Utf8.GetBytes(Dados.RegistraAparelho(p)));
                if (url == "servidor.example/UploadObras/processouploadAPP.php" || url == "uploads.example/UploadObras/processouploadDLG.php")
                    return (200, texto, Utf8.GetBytes(Upload(p, p.Caminho.Contains("DLG") ? "DLG" : "APP")));
                // Any key parameter is ignored, and the reply holds one result: the nearest seeded
                // address, however far away it is. Google's reverse geocoding instead rejects a
                // request without a valid key with status REQUEST_DENIED, and it normally returns
                // several results, ordered from most to least specific.
                if (url == "maps.googleapis.com/maps/api/geocode/json")
                    return (200, json, Utf8.GetBytes(Geocodifica(p.Parametro("latlng"))));
                return (404, texto, Utf8.GetBytes("Nao encontrado: " + url));
            }
        }

        /// <summary>Stores the "file" part of a multipart upload under fotos/APP|DLG/&lt;relatorio&gt;/; "Enviado" is what the app waits for.</summary>
        static string Upload(Pedido p, string tipo)
        {
            string rel = p.Parametro("relatorio"), ct = p.Cabecalho("Content-Type");
            if (tipo == "APP" ? !(int.TryParse(rel, out int n) && Dados.Reservado(n)) : !Dados.Diligencias().Any(d => (string)d["Sai_DlgCod"] == rel))
                return "Erro: relatorio " + rel + " desconhecido";
            int bi = ct.IndexOf("boundary=");
            if (bi < 0) return "Erro: envio sem multipart";
            byte[] b = p.Corpo, limite = Latin1.GetBytes("\r\n--" + ct.Substring(bi + 9).Trim('"'));
            int ini = Indice(b, Latin1.GetBytes("name=\"file\""), 0), dados = ini < 0 ? -1 : Indice(b, Latin1.GetBytes("\r\n\r\n"), ini) + 4;
            int fim = dados < 4 ? -1 : Indice(b, limite, dados);
            if (fim < 0) return "Erro: arquivo ausente";
            string cab = Latin1.GetString(b, ini, dados - ini), nome = "foto.jpg";
            int fi = cab.IndexOf("filename=\"");
            if (fi >= 0) nome = Path.GetFileName(cab.Substring(fi + 10, cab.IndexOf('"', fi + 10) - fi - 10));
            Dados.GuardarArquivo(Path.Combine("fotos", tipo, rel, nome), b.Skip(dados).Take(fim - dados).ToArray());
            return "Enviado";
        }

        static int Indice(byte[] b, byte[] x, int de)
        {
            for (int i = de; i <= b.Length - x.Length; i++)
            {
                int j = 0;
                while (j < x.Length && b[i + j] == x[j]) j++;
                if (j == x.Length) return i;
            }
            return -1;
        }

        /// <summary>Google-style reverse geocoding from the nearest seeded address, pretty printed as the app's text split expects.</summary>
        static string Geocodifica(string latlng)
        {
            var v = latlng.Split(',');
            if (v.Length == 4) v = new[] { v[0] + "." + v[1], v[2] + "." + v[3] };
            if (v.Length != 2 || !double.TryParse(v[0], NumberStyles.Float, Inv, out double lat) || !double.TryParse(v[1], NumberStyles.Float, Inv, out double lon))
                return "{\n   \"error_message\" : \"Invalid request. Invalid 'latlng' parameter.\",\n   \"results\" : [],\n   \"status\" : \"INVALID_REQUEST\"\n}\n";
            var e = Dados.T("geocode").OrderBy(g => Math.Pow((double)g["lat"] - lat, 2) + Math.Pow((double)g["lon"] - lon, 2)).FirstOrDefault();
            if (e == null) return "{\n   \"results\" : [],\n   \"status\" : \"ZERO_RESULTS\"\n}\n";
            string C(string longo, string curto, string tipos) => "            {\n               \"long_name\" : \"" + longo + "\",\n               \"short_name\" : \"" + curto
                + "\",\n               \"types\" : [ " + tipos + " ]\n            }";
            string S(string k) => (string)e[k];
            return "{\n   \"results\" : [\n      {\n         \"address_components\" : [\n" + string.Join(",\n",
                C(S("numero"), S("numero"), "\"street_number\""), C(S("rua"), S("rua"), "\"route\""),
                C(S("bairro"), S("bairro"), "\"political\", \"sublocality\", \"sublocality_level_1\""),
                C(S("cidade"), S("cidade"), "\"administrative_area_level_2\", \"political\""),
                C(S("estado"), S("uf"), "\"administrative_area_level_1\", \"political\""),
                C("Brasil", "BR", "\"country\", \"political\""), C(S("cep"), S("cep"), "\"postal_code\"")) + "\n         ],\n"
                + string.Format(Inv, "         \"formatted_address\" : \"{0} {1} - {2} - {3} - {4} - {5} - Brasil\",\n", S("rua"), S("numero"), S("bairro"), S("cidade"), S("uf"), S("cep"))
                + string.Format(Inv, "         \"geometry\" : {{\n            \"location\" : {{\n               \"lat\" : {0},\n               \"lng\" : {1}\n            }},\n            \"location_type\" : \"ROOFTOP\"\n         }},\n", (double)e["lat"], (double)e["lon"])
                + "         \"types\" : [ \"street_address\" ]\n      }\n   ],\n   \"status\" : \"OK\"\n}\n";
        }

        static Pedido Ler(Stream s, string tunel)
        {
            string linha;
            do { if ((linha = Linha(s)) == null) return null; } while (linha == "");
            var partes = linha.Split(' ');
            var p = new Pedido { Metodo = partes[0] };
            for (string h; (h = Linha(s)) != null && h != "";)
                if (h.IndexOf(':') > 0) p.Cabecalhos[h.Substring(0, h.IndexOf(':')).Trim()] = h.Substring(h.IndexOf(':') + 1).Trim();
            string alvo = partes.Length > 1 ? partes[1] : "/";
            if (p.Metodo == "CONNECT") { p.Host = alvo.Split(':')[0].ToLowerInvariant(); return p; }
            if (alvo.Contains("://"))
            {
                alvo = alvo.Substring(alvo.IndexOf("://") + 3);
                int b = alvo.IndexOf('/');
                p.Cabecalhos["Host"] = b < 0 ? alvo : alvo.Substring(0, b);
                alvo = b < 0 ? "/" : alvo.Substring(b);
            }
            p.Host = (tunel ?? p.Cabecalho("Host")).Split(':')[0].ToLowerInvariant();
            int q = alvo.IndexOf('?');
            p.Caminho = q < 0 ? alvo : alvo.Substring(0, q);
            if (q >= 0) p.Consulta = alvo.Substring(q + 1);
            if (p.Cabecalho("Expect").ToLowerInvariant().Contains("100-continue")) Escrever(s, Latin1.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
            if (int.TryParse(p.Cabecalho("Content-Length"), out int n)) p.Corpo = LerBytes(s, n);
            else if (p.Cabecalho("Transfer-Encoding").ToLowerInvariant().Contains("chunked"))
            {
                var ms = new MemoryStream();
                for (int t; (t = Convert.ToInt32(Linha(s).Split(';')[0].Trim(), 16)) > 0; Linha(s)) ms.Write(LerBytes(s, t), 0, t);
                while (!string.IsNullOrEmpty(Linha(s))) { }
                p.Corpo = ms.ToArray();
            }
            return p;
        }

        static string Linha(Stream s)
        {
            var b = new List<byte>();
            int c;
            while ((c = s.ReadByte()) >= 0 && c != '\n') b.Add((byte)c);
            return c < 0 && b.Count == 0 ? null : Latin1.GetString(b.ToArray()).TrimEnd('\r');
        }

        static byte[] LerBytes(Stream s, int n)
        {
            var b = new byte[n];
            for (int lido = 0, r; lido < n; lido += r)
                if ((r = s.Read(b, lido, n - lido)) <= 0) throw new IOException("conexao fechada");
            return b;
        }

        static void Escrever(Stream s, params byte[][] partes)
        {
            foreach (var b in partes) s.Write(b, 0, b.Length);
            s.Flush();
        }
    }
}
