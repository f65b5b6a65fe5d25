// SOAP client proxy of the ListarTiposDeInfracaoTablet web service (service types).
namespace TabFisc.Mobile.TabFiscSyncWSTiposInfracao
{
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [WebServiceBinding(Name = "ListarTiposDeInfracaoTabletSoapBinding", Namespace = "http://fiscalizacao.example/webservice")]
    public partial class ListarTiposDeInfracaoTablet : SoapHttpClientProtocol
    {
        /// <summary>
        /// Only sets the default endpoint; reassigning Url redirects every later Execute.
        /// </summary>
        public ListarTiposDeInfracaoTablet()
        {
            this.Url = "http://infofisc-servidor.example/servlet/listartiposdeinfracaotablet";
        }

        [SoapDocumentMethod("http://fiscalizacao.example/webservice/ListarTiposDeInfracaoTablet.Execute", RequestElementName = "ListarTiposDeInfracaoTablet.Execute", RequestNamespace = "http://fiscalizacao.example/webservice", ResponseElementName = "ListarTiposDeInfracaoTablet.ExecuteResponse", ResponseNamespace = "http://fiscalizacao.example/webservice", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArray("SDT_ListarTiposDeInfracaoTablet_Saida")]
        [return: XmlArrayItem("SDT_ListarTiposDeInfracaoTablet_SaidaItem", IsNullable = false)]
        public SDT_ListarTiposDeInfracaoTablet_SaidaSDT_ListarTiposDeInfracaoTablet_SaidaItem[] Execute(SDT_ListarTiposDeInfracaoTablet_Entrada SDT_ListarTiposDeInfracaoTablet_Entrada)
        {
            // Synchronous: the request is wrapped in ListarTiposDeInfracaoTablet.Execute, and the
            // thread waits for the reply.
            object[] results = this.Invoke("Execute", new object[] { SDT_ListarTiposDeInfracaoTablet_Entrada });
            // results[0] is the SDT_ListarTiposDeInfracaoTablet_Saida array, one entry per item
            // element.
            return (SDT_ListarTiposDeInfracaoTablet_SaidaSDT_ListarTiposDeInfracaoTablet_SaidaItem[])results[0];
        }
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class SDT_ListarTiposDeInfracaoTablet_Entrada
    {
        /// <summary>
        /// This request carries only Fisc and Pwd. An unset Fisc is sent as 0, and a null Pwd is
        /// left out.
        /// </summary>
        public int Fisc;
        public string Pwd;
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class SDT_ListarTiposDeInfracaoTablet_SaidaSDT_ListarTiposDeInfracaoTablet_SaidaItem
    {
        /// <summary>
        /// Id and TipoArrolado are shorts, so a reply value past 32767 makes deserialization fail,
        /// whereas the ListarTipoDeServico proxy uses ints.
        /// </summary>
        public short Id;
        public string Descricao;
        public short TipoArrolado;
    }
}
