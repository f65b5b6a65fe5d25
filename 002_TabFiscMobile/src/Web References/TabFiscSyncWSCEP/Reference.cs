// SOAP client proxy of the ListarCepsDoRS web service (CEPs of a state, by page).
namespace TabFisc.Mobile.TabFiscSyncWSCEP
{
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [WebServiceBinding(Name = "ListarCepsDoRSSoapBinding", Namespace = "http://fiscalizacao.example/webservice")]
    public partial class ListarCepsDoRS : SoapHttpClientProtocol
    {
        /// <summary>
        /// Sets the default endpoint. Execute always posts to the current Url, so it can be
        /// reassigned before the call.
        /// </summary>
        public ListarCepsDoRS()
        {
            this.Url = "http://infofisc-servidor.example/servlet/listarcepsdors";
        }

        [SoapDocumentMethod("http://fiscalizacao.example/webservice/ListarCepsDoRS.Execute", RequestElementName = "ListarCepsDoRS.Execute", RequestNamespace = "http://fiscalizacao.example/webservice", ResponseElementName = "ListarCepsDoRS.ExecuteResponse", ResponseNamespace = "http://fiscalizacao.example/webservice", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArray("SDT_ListarCepsDoRS_Saida")]
        [return: XmlArrayItem("SDT_ListarCepsDoRS_SaidaItem", IsNullable = false)]
        public SDT_ListarCepsDoRS_SaidaSDT_ListarCepsDoRS_SaidaItem[] Execute(SDT_ListarCepsDoRS_Entrada SDT_ListarCepsDoRS_Entrada)
        {
            // Synchronous call: the request goes out inside a ListarCepsDoRS.Execute wrapper, and
            // the thread waits for the reply or for a WebException or SoapException.
            object[] results = this.Invoke("Execute", new object[] { SDT_ListarCepsDoRS_Entrada });
            // The cast takes the deserialized SDT_ListarCepsDoRS_Saida array, one entry per
            // SDT_ListarCepsDoRS_SaidaItem.
            return (SDT_ListarCepsDoRS_SaidaSDT_ListarCepsDoRS_SaidaItem[])results[0];
        }
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class SDT_ListarCepsDoRS_Entrada
    {
        public int Fisc;
        /// <summary>
        /// XmlSerializer leaves a null string out of the request rather than sending it as an empty
        /// element.
        /// </summary>
        public string Pwd;
        /// <summary>
        /// Pagina is a short, so a value above 32767 cannot be sent here.
        /// </summary>
        public short Pagina;
        public string UfSgl;
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class SDT_ListarCepsDoRS_SaidaSDT_ListarCepsDoRS_SaidaItem
    {
        public int Id;
        public string Logradouro;
        public string Bairro;
        public string Cidade;
        public string Uf;
        /// <summary>
        /// IdCidade is an int here, while the ConsultaCep proxy declares a field of the same name
        /// as a short.
        /// </summary>
        public int IdCidade;
        public short Valido;
    }
}
