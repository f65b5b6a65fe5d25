// SOAP client proxy of the ListarInspetorias web service (inspection offices).
namespace TabFisc.Mobile.TabFiscSyncWSInspetoria
{
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [WebServiceBinding(Name = "ListarInspetoriasSoapBinding", Namespace = "http://fiscalizacao.example/webservice")]
    public partial class ListarInspetorias : SoapHttpClientProtocol
    {
        /// <summary>
        /// Sets the default endpoint; reassign Url before Execute to use another server.
        /// </summary>
        public ListarInspetorias()
        {
            this.Url = "http://infofisc-servidor.example/servlet/listarinspetorias";
        }

        [SoapDocumentMethod("http://fiscalizacao.example/webservice/ListarInspetorias.Execute", RequestElementName = "ListarInspetorias.Execute", RequestNamespace = "http://fiscalizacao.example/webservice", ResponseElementName = "ListarInspetorias.ExecuteResponse", ResponseNamespace = "http://fiscalizacao.example/webservice", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArray("SDT_ListarInspetorias_Saida")]
        [return: XmlArrayItem("SDT_ListarInspetorias_SaidaItem", IsNullable = false)]
        public SDT_ListarInspetorias_SaidaSDT_ListarInspetorias_SaidaItem[] Execute(SDT_ListarInspetorias_Entrada SDT_ListarInspetorias_Entrada)
        {
            // Synchronous call wrapped in a ListarInspetorias.Execute element; a WebException or
            // SoapException propagates to the caller.
            object[] results = this.Invoke("Execute", new object[] { SDT_ListarInspetorias_Entrada });
            // results[0] holds the SDT_ListarInspetorias_Saida array, one object per item element.
            return (SDT_ListarInspetorias_SaidaSDT_ListarInspetorias_SaidaItem[])results[0];
        }
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class SDT_ListarInspetorias_Entrada
    {
        public int Fisc;
        public string Pwd;
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class SDT_ListarInspetorias_SaidaSDT_ListarInspetorias_SaidaItem
    {
        /// <summary>
        /// Id is a short here, unlike the int ids of several other proxies, so a reply value above
        /// 32767 fails deserialization.
        /// </summary>
        public short Id;
        public string Nome_Inspetoria;
        /// <summary>
        /// Codigo_Zonal is also a short, with the same range limit.
        /// </summary>
        public short Codigo_Zonal;
    }
}
