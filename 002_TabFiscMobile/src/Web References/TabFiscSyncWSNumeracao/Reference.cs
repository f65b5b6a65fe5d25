// SOAP client proxy of the NroRel_InfFisc web service (block of report numbers).
namespace TabFisc.Mobile.TabFiscSyncWSNumeracao
{
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [WebServiceBinding(Name = "NroRel_InfFiscSoapBinding", Namespace = "http://fiscalizacao.example/webservice")]
    public partial class NroRel_InfFisc : SoapHttpClientProtocol
    {
        /// <summary>
        /// Only sets the default endpoint.
        /// </summary>
        public NroRel_InfFisc()
        {
            this.Url = "http://infofisc-servidor.example/servlet/nrorel_inffisc";
        }

        [SoapDocumentMethod("http://fiscalizacao.example/webservice/NroRel_InfFisc.Execute", RequestElementName = "NroRel_InfFisc.Execute", RequestNamespace = "http://fiscalizacao.example/webservice", ResponseElementName = "NroRel_InfFisc.ExecuteResponse", ResponseNamespace = "http://fiscalizacao.example/webservice", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArray("Sdt_NroRel_InfFisc_Saida")]
        [return: XmlArrayItem("Sdt_NroRel_InfFisc_SaidaItem", IsNullable = false)]
        public Sdt_NroRel_InfFisc_SaidaSdt_NroRel_InfFisc_SaidaItem[] Execute(Sdt_NroRel_InfFisc_Entrada Sdt_NroRel_InfFisc_Entrada)
        {
            // Posts the NroRel_InfFisc.Execute request and waits for the reply. Unlike most
            // proxies here, this request carries no Fisc or Pwd fields.
            object[] results = this.Invoke("Execute", new object[] { Sdt_NroRel_InfFisc_Entrada });
            // Read from the Sdt_NroRel_InfFisc_Saida array; each item has a single int field.
            return (Sdt_NroRel_InfFisc_SaidaSdt_NroRel_InfFisc_SaidaItem[])results[0];
        }
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_NroRel_InfFisc_Entrada
    {
        /// <summary>
        /// qtde is a short; if it is never assigned, it is sent as 0.
        /// </summary>
        public short qtde;
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_NroRel_InfFisc_SaidaSdt_NroRel_InfFisc_SaidaItem
    {
        /// <summary>
        /// This is the only field of each returned item. If its element is absent, the value stays
        /// at its default of 0.
        /// </summary>
        public int inicial;
    }
}
