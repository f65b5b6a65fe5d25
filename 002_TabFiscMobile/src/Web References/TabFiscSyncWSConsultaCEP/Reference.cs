// SOAP client proxy of the ConsultaCep web service (one CEP).
namespace TabFisc.Mobile.TabFiscSyncWSConsultaCEP
{
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [WebServiceBinding(Name = "ConsultaCepSoapBinding", Namespace = "http://fiscalizacao.example/webservice")]
    public partial class ConsultaCep : SoapHttpClientProtocol
    {
        /// <summary>
        /// Only the endpoint is configured here; the timeout and credentials keep the
        /// SoapHttpClientProtocol defaults unless a caller sets them.
        /// </summary>
        public ConsultaCep()
        {
            this.Url = "http://infofisc-servidor.example/servlet/consultacep";
        }

        [SoapDocumentMethod("http://fiscalizacao.example/webservice/ConsultaCep.Execute", RequestElementName = "ConsultaCep.Execute", RequestNamespace = "http://fiscalizacao.example/webservice", ResponseElementName = "ConsultaCep.ExecuteResponse", ResponseNamespace = "http://fiscalizacao.example/webservice", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArray("Sdt_ConsultaCep_Saida")]
        [return: XmlArrayItem("Sdt_ConsultaCep_SaidaItem", IsNullable = false)]
        public Sdt_ConsultaCep_SaidaSdt_ConsultaCep_SaidaItem[] Execute(Sdt_ConsultaCep_Entrada Sdt_ConsultaCep_Entrada)
        {
            // Posts the ConsultaCep.Execute wrapper synchronously. Network failures raise
            // WebException, and server faults raise SoapException.
            object[] results = this.Invoke("Execute", new object[] { Sdt_ConsultaCep_Entrada });
            // The request names a single CodigoCep, yet the reply is still typed as an array under
            // Sdt_ConsultaCep_Saida, so callers read its entries from that array.
            return (Sdt_ConsultaCep_SaidaSdt_ConsultaCep_SaidaItem[])results[0];
        }
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_ConsultaCep_Entrada
    {
        public int Fisc;
        public string Pwd;
        /// <summary>
        /// CodigoCep is an int, so any leading zeros of a CEP are not carried in the request.
        /// </summary>
        public int CodigoCep;
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_ConsultaCep_SaidaSdt_ConsultaCep_SaidaItem
    {
        public short Valido;
        public int Id;
        public string Logradouro;
        public string Bairro;
        public string Cidade;
        public string Uf;
        /// <summary>
        /// IdCidade is a short here but an int in the ListarCepsDoRS proxy, so a reply value above
        /// 32767 fails to deserialize in this proxy.
        /// </summary>
        public short IdCidade;
    }
}
