// SOAP client proxy of the ListarFasesDaObra web service (phases of a work).
namespace TabFisc.Mobile.TabFiscSyncWSFasesObra
{
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [WebServiceBinding(Name = "ListarFasesDaObraSoapBinding", Namespace = "http://fiscalizacao.example/webservice")]
    public partial class ListarFasesDaObra : SoapHttpClientProtocol
    {
        /// <summary>
        /// Only sets the default endpoint, which Execute reads at call time.
        /// </summary>
        public ListarFasesDaObra()
        {
            this.Url = "http://infofisc-servidor.example/servlet/listarfasesdaobra";
        }

        [SoapDocumentMethod("http://fiscalizacao.example/webservice/ListarFasesDaObra.Execute", RequestElementName = "ListarFasesDaObra.Execute", RequestNamespace = "http://fiscalizacao.example/webservice", ResponseElementName = "ListarFasesDaObra.ExecuteResponse", ResponseNamespace = "http://fiscalizacao.example/webservice", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArray("Sdt_ListarFasesDaObra_Saida")]
        [return: XmlArrayItem("Sdt_ListarFasesDaObra_SaidaItem", IsNullable = false)]
        public Sdt_ListarFasesDaObra_SaidaSdt_ListarFasesDaObra_SaidaItem[] Execute(Sdt_ListarFasesDaObra_Entrda Sdt_ListarFasesDaObra_Entrda)
        {
            // Blocks while the ListarFasesDaObra.Execute request is posted; a server fault arrives
            // as SoapException.
            object[] results = this.Invoke("Execute", new object[] { Sdt_ListarFasesDaObra_Entrda });
            // The cast reads the Sdt_ListarFasesDaObra_Saida array built by the serializer from
            // the reply.
            return (Sdt_ListarFasesDaObra_SaidaSdt_ListarFasesDaObra_SaidaItem[])results[0];
        }
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_ListarFasesDaObra_Entrda
    {
        /// <summary>
        /// Fisc and Pwd make up the whole request. If left unset, Fisc goes out as 0, and a null
        /// Pwd is omitted.
        /// </summary>
        public int Fisc;
        public string Pwd;
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_ListarFasesDaObra_SaidaSdt_ListarFasesDaObra_SaidaItem
    {
        /// <summary>
        /// Id and Descricao map to child elements of the same names in each returned item.
        /// </summary>
        public int Id;
        public string Descricao;
    }
}
