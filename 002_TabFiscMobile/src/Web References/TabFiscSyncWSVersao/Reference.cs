// SOAP client proxy of the VerInfFisc_Versao web service (newest app version).
namespace TabFisc.Mobile.TabFiscSyncWSVersao
{
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [WebServiceBinding(Name = "VerInfFisc_VersaoSoapBinding", Namespace = "http://fiscalizacao.example/webservice")]
    public partial class VerInfFisc_Versao : SoapHttpClientProtocol
    {
        /// <summary>
        /// Only sets the default endpoint; a caller may change Url before Execute.
        /// </summary>
        public VerInfFisc_Versao()
        {
            this.Url = "http://infofisc-servidor.example/servlet/verinffisc_versao";
        }

        [SoapDocumentMethod("http://fiscalizacao.example/webservice/VerInfFisc_Versao.Execute", RequestElementName = "VerInfFisc_Versao.Execute", RequestNamespace = "http://fiscalizacao.example/webservice", ResponseElementName = "VerInfFisc_Versao.ExecuteResponse", ResponseNamespace = "http://fiscalizacao.example/webservice", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArray("Sdt_Versao_InfFisc_Saida")]
        [return: XmlArrayItem("Sdt_Versao_InfFisc_SaidaItem", IsNullable = false)]
        public Sdt_Versao_InfFisc_SaidaSdt_Versao_InfFisc_SaidaItem[] Execute(Sdt_Versao_InfFisc_Entrada Sdt_Versao_InfFisc_Entrada)
        {
            // Posts the VerInfFisc_Versao.Execute wrapper synchronously; failures propagate as
            // WebException or SoapException.
            object[] results = this.Invoke("Execute", new object[] { Sdt_Versao_InfFisc_Entrada });
            // results[0] holds the Sdt_Versao_InfFisc_Saida array, one object per item.
            return (Sdt_Versao_InfFisc_SaidaSdt_Versao_InfFisc_SaidaItem[])results[0];
        }
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_Versao_InfFisc_Entrada
    {
        /// <summary>
        /// versao is sent as a string, while the reply field versaoatualapp is an int, so any
        /// comparison between them is left to the caller.
        /// </summary>
        public string versao;
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_Versao_InfFisc_SaidaSdt_Versao_InfFisc_SaidaItem
    {
        /// <summary>
        /// If the element is absent from an item, this field stays at its default of 0.
        /// </summary>
        public int versaoatualapp;
    }
}
