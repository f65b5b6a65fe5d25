// SOAP client proxy of the WsConstatacao web service (findings texts).
namespace TabFisc.Mobile.TabFiscSyncWSConstatacao
{
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [WebServiceBinding(Name = "WsConstatacaoSoapBinding", Namespace = "http://fiscalizacao.example/webservice")]
    public partial class WsConstatacao : SoapHttpClientProtocol
    {
        /// <summary>
        /// Sets the default Url; reassign it before Execute to target another host.
        /// </summary>
        public WsConstatacao()
        {
            this.Url = "http://infofisc-servidor.example/servlet/wsconstatacao";
        }

        [SoapDocumentMethod("http://fiscalizacao.example/webservice/WsConstatacao.Execute", RequestElementName = "WsConstatacao.Execute", RequestNamespace = "http://fiscalizacao.example/webservice", ResponseElementName = "WsConstatacao.ExecuteResponse", ResponseNamespace = "http://fiscalizacao.example/webservice", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArray("Sdt_ConstatacaoSaida")]
        [return: XmlArrayItem("Sdt_ConstatacaoSaidaItem", IsNullable = false)]
        public Sdt_ConstatacaoSaidaSdt_ConstatacaoSaidaItem[] Execute(Sdt_ConstatacaoEntrada Sdt_ConstatacaoEntrada)
        {
            // Blocks the calling thread while the WsConstatacao.Execute request is posted and the
            // reply parsed; a server fault surfaces as SoapException.
            object[] results = this.Invoke("Execute", new object[] { Sdt_ConstatacaoEntrada });
            // results[0] carries the Sdt_ConstatacaoSaida array, with each
            // Sdt_ConstatacaoSaidaItem mapped to one object.
            return (Sdt_ConstatacaoSaidaSdt_ConstatacaoSaidaItem[])results[0];
        }
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_ConstatacaoEntrada
    {
        /// <summary>
        /// This is the only input field. When it is null, XmlSerializer omits its element from the
        /// request.
        /// </summary>
        public string PalavraChave_Constatacao;
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_ConstatacaoSaidaSdt_ConstatacaoSaidaItem
    {
        public int Id_Constatacao;
        public string Descricao_Constatacao;
        /// <summary>
        /// Ativo_Constatacao and TpoInf_Constatacao are shorts, so a reply value outside
        /// -32768..32767 makes deserialization fail.
        /// </summary>
        public short Ativo_Constatacao;
        public short TpoInf_Constatacao;
        public string Titulo_Constatacao;
    }
}
