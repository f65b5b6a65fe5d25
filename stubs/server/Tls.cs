// Stand-in for the inspection agency's servers (and the geocoder): TLS for CONNECT tunnels. A CA made with openssl at
// first start (kept in <state>-tls, which survives resetting the state) is added to Mono's user trust stores (legacy
// and BTLS, as cert-sync --user does, but without cert-sync's removal of every other user CA); each HTTPS host gets a
// certificate signed by it, so the app validates the server as usual. CA names are unique (the BTLS store files them
// by name hash).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace TabFisc.Server
{
    public static class Tls
    {
        static string pasta;
        static readonly Dictionary<string, X509Certificate2> certificados = new Dictionary<string, X509Certificate2>();

        public static void Preparar(string dir)
        {
            pasta = dir;
            Directory.CreateDirectory(pasta);
            if (!File.Exists(Path.Combine(pasta, "ca.crt")))
                Executar("openssl", "req -x509 -newkey rsa:2048 -nodes -keyout ca.key -out ca.crt -days 3650 -subj \"/CN=TabFisc stand-in CA " + Guid.NewGuid().ToString("N").Substring(0, 8) + "\""
                    + " -addext basicConstraints=critical,CA:TRUE -addext keyUsage=critical,keyCertSign,cRLSign");
            Confiar(File.ReadAllText(Path.Combine(pasta, "ca.crt")));
        }

        /// <summary>Mono.Security's X509StoreManager.CurrentUser/NewCurrentUser .TrustedRoot.Import(ca), by reflection (Mono only).</summary>
        static void Confiar(string pem)
        {
            var der = Convert.FromBase64String(pem.Replace("-----BEGIN CERTIFICATE-----", "").Replace("-----END CERTIFICATE-----", "").Trim());
            var ms = Type.GetType("Mono.Security.X509.X509StoreManager, Mono.Security, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756");
            if (ms == null) { Console.WriteLine("aviso: Mono.Security ausente; confie em {0}/ca.crt manualmente", pasta); return; }
            var tipo = ms.Assembly.GetType("Mono.Security.X509.X509Certificate");
            foreach (var loja in new[] { "CurrentUser", "NewCurrentUser" })
            {
                var lojas = ms.GetProperty(loja).GetValue(null);
                var store = lojas.GetType().GetProperty("TrustedRoot").GetValue(lojas);
                store.GetType().GetMethod("Import", new[] { tipo }).Invoke(store, new[] { Activator.CreateInstance(tipo, der) });
            }
        }

        public static X509Certificate2 Certificado(string host)
        {
            if (host.Any(c => !(char.IsLetterOrDigit(c) || c == '.' || c == '-'))) throw new IOException("host inválido: " + host);
            lock (certificados)
            {
                if (certificados.TryGetValue(host, out var c)) return c;
                if (!File.Exists(Path.Combine(pasta, host + ".pfx")))
                {
                    File.WriteAllText(Path.Combine(pasta, host + ".ext"), "subjectAltName=DNS:" + host + "\nextendedKeyUsage=serverAuth\n");
                    Executar("openssl", "req -newkey rsa:2048 -nodes -keyout " + host + ".key -out " + host + ".csr -subj /CN=" + host);
                    Executar("openssl", "x509 -req -in " + host + ".csr -CA ca.crt -CAkey ca.key -CAcreateserial -days 3650 -out " + host + ".crt -extfile " + host + ".ext");
                    Executar("openssl", "pkcs12 -export -out " + host + ".pfx -inkey " + host + ".key -in " + host + ".crt -passout pass: -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1");
                }
                return certificados[host] = new X509Certificate2(Path.Combine(pasta, host + ".pfx"), "");
            }
        }

        static void Executar(string programa, string argumentos)
        {
            // Under faketime from 2020, so the certificates are already valid when a device runs under faketime at an earlier hour or date.
            var p = Process.Start(new ProcessStartInfo("faketime", "'2020-01-01 00:00:00' " + programa + " " + argumentos) { WorkingDirectory = pasta, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            string saida = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
            p.WaitForExit();
            if (p.ExitCode != 0) throw new Exception(programa + " " + argumentos + " falhou: " + saida);
        }
    }
}
