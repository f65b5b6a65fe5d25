// Stand-in for the inspection agency's servers (and the geocoder): the SOAP web services the app's proxies call
// (document/literal, namespace http://fiscalizacao.example/webservice, one Execute operation per service).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace TabFisc.Server
{
    public static class Soap
    {
        const string Ns = "http://fiscalizacao.example/webservice";

        class Falha : Exception { public Falha(string m) : base(m) { } }

        /// <summary>Operation (proxy class) → name of the reply array; its items are named array + "Item".</summary>
        static readonly Dictionary<string, string> Respostas = new Dictionary<string, string>
        {
            ["CarregaFiscal"] = "Sdt_Fiscal_Saida", ["NroRel_InfFisc"] = "Sdt_NroRel_InfFisc_Saida", ["VerInfFisc_Versao"] = "Sdt_Versao_InfFisc_Saida",
            ["ListarCepsDoRS"] = "SDT_ListarCepsDoRS_Saida", ["ConsultaCep"] = "Sdt_ConsultaCep_Saida", ["ListaEmpresas"] = "SDT_ListaEmpresas_Saida",
            ["ListaProfissionais"] = "SDT_ListaProfissionais_Saida", ["ListarFasesDaObra"] = "Sdt_ListarFasesDaObra_Saida",
            ["ListarTiposDeObra"] = "SDT_ListarTiposDeObra_Saida", ["ListarTipoDeServico"] = "SDT_ListarTipoDeServico_Saida",
            ["ListarTiposDeInfracaoTablet"] = "SDT_ListarTiposDeInfracaoTablet_Saida", ["ListarInspetorias"] = "SDT_ListarInspetorias_Saida",
            ["ListaAcoesEspeciais"] = "SDT_ListaEmpresas_Saida", ["WSEventoDiligencia"] = "SDT_EventoDiligencia_Saida", ["WsAtividade"] = "Sdt_Atv_Saida",
            ["WsConstatacao"] = "Sdt_ConstatacaoSaida", ["Relatorio_InfFisc_Riv"] = "Sdt_Relatorio_Saida_Riv", ["Diligencia_InfFisc"] = "Sdt_Diligencia_Saida",
            ["importaDlg"] = "Sdt_BuscaDlg_Sai", ["wsbuscaART"] = "Sdt_BuscaAr_Sai", ["importaart"] = "Sdt_BuscaAr_Sai", ["ArtCidade"] = "Sdt_ArtCidade_Sai",
        };

        static readonly string[] CamposFiscal = { "Fisc", "fisc", "Dlg_Fisca" },
            CamposSenha = { "Pwd", "Dlg_Senha", "Ent_Senha", "palavrachave_fiscal", "PalavraChave_Constatacao", "palavrachave" };

        public static (int, string) Atender(Pedido p)
        {
            try
            {
                var envelope = XElement.Parse(Encoding.UTF8.GetString(p.Corpo));
                var exec = envelope.Elements().First(e => e.Name.LocalName == "Body").Elements().First();
                string op = exec.Name.LocalName.Replace(".Execute", "");
                if (!Respostas.ContainsKey(op) || p.Cabecalho("SOAPAction").Trim('"') != Ns + "/" + op + ".Execute" || p.Caminho != "/servlet/" + op.ToLowerInvariant())
                    throw new Falha("Operação " + op + " não disponível em " + p.Caminho);
                var ent = exec.Elements().FirstOrDefault() is XElement x ? Json(x) as JObject ?? new JObject() : new JObject();
                var falha = Dados.Opcao("falha");
                if (falha != null && (falha == "*" || falha.Split(',').Contains(op))) throw new Falha("Serviço " + op + " indisponível (falha simulada)");
                Verificar(ent);
                var itens = Executar(op, ent);
                XNamespace s = "http://schemas.xmlsoap.org/soap/envelope/", n = Ns;
                string arr = Respostas[op], item = op == "importaDlg" ? "Sdt_BuscaDlg_SaiMov" : arr + "Item";
                return (200, Xml(new XElement(s + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", s),
                    new XElement(s + "Body", new XElement(n + (op + ".ExecuteResponse"), new XElement(n + arr, itens.Select(i => Elemento(n + item, i))))))));
            }
            catch (Exception e) when (e is Falha || e is XmlException || e is InvalidOperationException)
            {
                XNamespace s = "http://schemas.xmlsoap.org/soap/envelope/";
                string msg = e is Falha ? e.Message : "Pedido SOAP inválido: " + e.Message;
                return (500, Xml(new XElement(s + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", s), new XElement(s + "Body", new XElement(s + "Fault",
                    new XElement("faultcode", "soap:Server"), new XElement("faultstring", msg), new XElement("faultactor", msg), new XElement("detail"))))));
            }
        }

        static string Xml(XElement e) => "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + e.ToString(SaveOptions.DisableFormatting);

        /// <summary>Request element → JSON: elements whose children are all "…Item" become arrays, other parents objects, leaves text.</summary>
        static JToken Json(XElement e) => !e.HasElements ? (JToken)e.Value
            : e.Elements().All(c => c.Name.LocalName.EndsWith("Item")) ? new JArray(e.Elements().Select(Json))
            : (JToken)new JObject(e.Elements().Select(c => new JProperty(c.Name.LocalName, Json(c))));

        /// <summary>Reply row → element; "_" fields are the server's own, nulls are left out, arrays hold "&lt;name&gt;Item" (Sai_Item holds "Item").</summary>
        static XElement Elemento(XName nome, JObject o) => new XElement(nome, o.Properties().Where(q => !q.Name.StartsWith("_") && q.Value.Type != JTokenType.Null).Select(q =>
            q.Value is JArray a ? new XElement(nome.Namespace + q.Name, a.Select(i => Elemento(nome.Namespace + (q.Name == "Sai_Item" ? "Item" : q.Name + "Item"), (JObject)i)))
            : new XElement(nome.Namespace + q.Name, ((JValue)q.Value).ToString(System.Globalization.CultureInfo.InvariantCulture))));

        /// <summary>The inspector must exist; keywords and passwords are the service's own or the inspector's.</summary>
        static void Verificar(JObject ent)
        {
            var f = ent.Properties().FirstOrDefault(q => CamposFiscal.Contains(q.Name));
            var fiscal = f == null ? null : Dados.Fiscal(Dados.Int(f.Value));
            if (f != null && fiscal == null) throw new Falha("Fiscal " + f.Value + " não cadastrado");
            var senha = (string)ent.Properties().FirstOrDefault(q => CamposSenha.Contains(q.Name))?.Value;
            if (senha != null && !Dados.T("senhas").Any(x => (string)x == senha) && !string.Equals((string)fiscal?["Senha_fiscal"], senha, StringComparison.OrdinalIgnoreCase))
                throw new Falha("Senha inválida");
        }

        static List<JObject> Um(JObject o) => new List<JObject> { o };

        static JObject Resultado(string r1, string r2) => new JObject { ["V3Result_1"] = r1, ["V3Result_2"] = r2 };

        static List<JObject> Pagina(IEnumerable<JToken> linhas, int pagina)
        {
            int t = (int)Dados.Semente["tamanhoPagina"];
            return pagina < 1 ? new List<JObject>() : linhas.Skip((pagina - 1) * t).Take(t).Cast<JObject>().ToList();
        }

        /// <summary>First sync (flag null): page by page; later syncs (flag "N"): every row changed since the date sent.</summary>
        static List<JObject> Delta(IEnumerable<JToken> linhas, JToken flag, JToken desde, JToken pagina) => (string)flag == "N"
            ? linhas.Where(l => Dados.Data(l["_alterado"]) >= Dados.Data(desde)).Cast<JObject>().ToList() : Pagina(linhas, Dados.Int(pagina));

        static IEnumerable<JToken> ArtsDoPeriodo(JObject e) => Dados.T("wsbuscaART").Where(a => Dados.Int(a["_insp"]) == Dados.Int(e["Ent_Insp"])
            && Dados.Data(a["Sai_DataRegistro"]).Date >= Dados.Data(e["Ent_DataIni"]).Date && Dados.Data(a["Sai_DataRegistro"]).Date <= Dados.Data(e["Ent_DataFim"]).Date);

        static List<JObject> Executar(string op, JObject e)
        {
            switch (op)
            {
                case "NroRel_InfFisc":
                {
                    if (int.TryParse(Dados.Opcao("inicial"), out int recusa)) return Um(new JObject { ["inicial"] = recusa });
                    int qtde = Math.Max(Dados.Int(e["qtde"]), 0), primeiro = Dados.Proximo;
                    Dados.Proximo = primeiro + qtde;
                    if (qtde > 0) Dados.Anotar("numeros.txt", Dados.Texto(DateTime.Now) + " " + primeiro + ".." + (primeiro + qtde - 1));
                    return Um(new JObject { ["inicial"] = primeiro + qtde - 1 });
                }
                case "VerInfFisc_Versao":
                    return Um(new JObject { ["versaoatualapp"] = int.TryParse(Dados.Opcao("versao"), out int v) ? v : (int)Dados.Semente["versao"] });
                case "ListarCepsDoRS":
                    return Pagina(Dados.T(op).Where(c => (string)c["Uf"] == (string)e["UfSgl"]), Dados.Int(e["Pagina"]));
                case "ConsultaCep":
                    return Um(Dados.T(op).Concat(Dados.T("ListarCepsDoRS")).FirstOrDefault(c => (int)c["Id"] == Dados.Int(e["CodigoCep"])) as JObject
                        ?? new JObject { ["Valido"] = 0, ["Id"] = Dados.Int(e["CodigoCep"]) });
                case "ListaEmpresas":
                    return Delta(Dados.T(op).Where(c => (int)c["Tipo"] == Dados.Int(e["Tipo"])), e["PrimeraVezPopulaTable"], e["SincroniaDataAux"], e["Algarismo"]);
                case "ListaProfissionais":
                    return Delta(Dados.T(op), e["populaTablePrimeraVez"], e["DataUltimaSincroniaAux"], e["Pagina"]);
                case "wsbuscaART":
                {
                    var arts = Dados.T(op).Where(a => (string)a["Sai_NroArt"] == Dados.Int(e["Ent_Pagina"]).ToString()).Cast<JObject>().ToList();
                    return arts.Count > 0 ? arts : Um(new JObject { ["Sai_NroArt"] = "ARTYYYY", ["Sai_Item"] = new JArray() });
                }
                case "ArtCidade":
                    return ArtsDoPeriodo(e).GroupBy(a => (string)a["Sai_MunObra"]).Select(g => new JObject { ["Sai_Cidade"] = g.Key, ["Sai_Qtde"] = g.Count() }).ToList();
                case "importaart":
                    return Pagina(ArtsDoPeriodo(e), Dados.Int(e["Ent_Pagina"]));
                case "importaDlg":
                {
                    int insp = (int)Dados.Fiscal(Dados.Int(e["Dlg_Fisca"]))["LotacaoAtualInsp_fiscal"];
                    var dlgs = Dados.Diligencias().Where(d => (int)d["_insp"] == insp && (bool?)d["_concluida"] != true).ToList();
                    return dlgs.Count > 0 && Dados.Opcao("dlg") != "vazio" ? dlgs : Um(new JObject { ["Sai_DlgCod"] = "DLG-Empty", ["Sai_Mov"] = new JArray() });
                }
                case "Relatorio_InfFisc_Riv":
                {
                    int id = Dados.Int(e["idrf"]);
                    if (Dados.Opcao("rf") != null && Dados.Opcao("rf") != "OK") return Um(Resultado("Relatório " + id + " recusado pelo servidor", Dados.Opcao("rf")));
                    if (!Dados.Reservado(id)) return Um(Resultado("Número de relatório " + id + " não foi reservado", "ERRO"));
                    e["fotos"] = new JArray(Dados.Fotos("APP/" + id));
                    Dados.Guardar("rf", id + ".json", e);
                    return Um(Resultado("Relatório " + id + " recebido", "OK"));
                }
                case "Diligencia_InfFisc":
                {
                    string cod = (string)e["idDiligencia"];
                    var d = Dados.Diligencias().FirstOrDefault(x => (string)x["Sai_DlgCod"] == cod);
                    if (d == null) return Um(Resultado("DLG-INEXISTENTE", "Diligência " + cod + " não encontrada"));
                    if ((int)d["Sai_CodFunExe"] != 0 && (int)d["Sai_CodFunExe"] != Dados.Int(e["fisc"])) return Um(Resultado("DLG-OUTRO-FISCAL", "Diligência " + cod + " está com outro fiscal"));
                    string seq = Dados.Sequencia("movimentos");
                    Dados.Guardar("movimentos", seq + ".json", e);
                    return Um(Resultado("OK", "Movimento " + seq + " da " + cod + " recebido"));
                }
                default:
                    return Dados.T(op).Cast<JObject>().ToList();
            }
        }
    }
}
