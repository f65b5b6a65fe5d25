// SOAP client proxy of the ListarTipoDeServico web service (infraction types).
namespace TabFisc.Mobile.TabFiscSyncWSTipoServico
{
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [WebServiceBinding(Name = "ListarTipoDeServicoSoapBinding", Namespace = "http://fiscalizacao.example/webservice")]
    public partial class ListarTipoDeServico : SoapHttpClientProtocol
    {
        /// <summary>
        /// Only sets the default endpoint used by Execute.
        /// </summary>
        public ListarTipoDeServico()
        {
            this.Url = "http://infofisc-servidor.example/servlet/listartipodeservico";
        }

        [SoapDocumentMethod("http://fiscalizacao.example/webservice/ListarTipoDeServico.Execute", RequestElementName = "ListarTipoDeServico.Execute", RequestNamespace = "http://fiscalizacao.example/webservice", ResponseElementName = "ListarTipoDeServico.ExecuteResponse", ResponseNamespace = "http://fiscalizacao.example/webservice", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArray("SDT_ListarTipoDeServico_Saida")]
        [return: XmlArrayItem("SDT_ListarTipoDeServico_SaidaItem", IsNullable = false)]
        public SDT_ListarTipoDeServico_SaidaSDT_ListarTipoDeServico_SaidaItem[] Execute(SDT_ListarTipoDeServico_Entrada SDT_ListarTipoDeServico_Entrada)
        {
            // Blocks while the ListarTipoDeServico.Execute request is posted; network errors raise
            // WebException and server faults raise SoapException.
            object[] results = this.Invoke("Execute", new object[] { SDT_ListarTipoDeServico_Entrada });
            // The cast takes the SDT_ListarTipoDeServico_Saida array produced by the serializer.
            return (SDT_ListarTipoDeServico_SaidaSDT_ListarTipoDeServico_SaidaItem[])results[0];
        }
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class SDT_ListarTipoDeServico_Entrada
    {
        /// <summary>
        /// If left unset, Fisc is sent as 0 and a null Pwd is omitted.
        /// </summary>
        public int Fisc;
        public string Pwd;
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class SDT_ListarTipoDeServico_SaidaSDT_ListarTipoDeServico_SaidaItem
    {
        public int Id;
        public string Descricao;
        /// <summary>
        /// TipoArrolado is an int here but a short in the ListarTiposDeInfracaoTablet proxy.
        /// </summary>
        public int TipoArrolado;
    }
}
