// SOAP client proxy of the ListarTiposDeObra web service (types of work).
namespace TabFisc.Mobile.TabFiscSyncWSTiposObra
{
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [WebServiceBinding(Name = "ListarTiposDeObraSoapBinding", Namespace = "http://fiscalizacao.example/webservice")]
    public partial class ListarTiposDeObra : SoapHttpClientProtocol
    {
        /// <summary>
        /// Only sets the default endpoint.
        /// </summary>
        public ListarTiposDeObra()
        {
            this.Url = "http://infofisc-servidor.example/servlet/listartiposdeobra";
        }

        [SoapDocumentMethod("http://fiscalizacao.example/webservice/ListarTiposDeObra.Execute", RequestElementName = "ListarTiposDeObra.Execute", RequestNamespace = "http://fiscalizacao.example/webservice", ResponseElementName = "ListarTiposDeObra.ExecuteResponse", ResponseNamespace = "http://fiscalizacao.example/webservice", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArray("SDT_ListarTiposDeObra_Saida")]
        [return: XmlArrayItem("SDT_ListarTiposDeObra_SaidaItem", IsNullable = false)]
        public SDT_ListarTiposDeObra_SaidaSDT_ListarTiposDeObra_SaidaItem[] Execute(SDT_ListarTiposDeObra_Entrada SDT_ListarTiposDeObra_Entrada)
        {
            // Blocks while the ListarTiposDeObra.Execute request is posted; a SOAP fault is raised
            // as SoapException.
            object[] results = this.Invoke("Execute", new object[] { SDT_ListarTiposDeObra_Entrada });
            // The cast reads the SDT_ListarTiposDeObra_Saida array deserialized from the reply.
            return (SDT_ListarTiposDeObra_SaidaSDT_ListarTiposDeObra_SaidaItem[])results[0];
        }
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class SDT_ListarTiposDeObra_Entrada
    {
        /// <summary>
        /// Fisc and Pwd are the whole request; a null Pwd is omitted rather than sent empty.
        /// </summary>
        public int Fisc;
        public string Pwd;
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class SDT_ListarTiposDeObra_SaidaSDT_ListarTiposDeObra_SaidaItem
    {
        /// <summary>
        /// Each item maps only the Id and Descricao child elements.
        /// </summary>
        public int Id;
        public string Descricao;
    }
}
