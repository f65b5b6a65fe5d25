// SOAP client proxy of the WsAtividade web service (activities).
namespace TabFisc.Mobile.TabFiscSyncWSAtividade
{
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [WebServiceBinding(Name = "WsAtividadeSoapBinding", Namespace = "http://fiscalizacao.example/webservice")]
    public partial class WsAtividade : SoapHttpClientProtocol
    {
        /// <summary>
        /// Only sets the endpoint. A caller may assign another Url afterwards, because each Execute
        /// posts to whatever Url holds at call time.
        /// </summary>
        public WsAtividade()
        {
            this.Url = "http://infofisc-servidor.example/servlet/wsatividade";
        }

        [SoapDocumentMethod("http://fiscalizacao.example/webservice/WsAtividade.Execute", RequestElementName = "WsAtividade.Execute", RequestNamespace = "http://fiscalizacao.example/webservice", ResponseElementName = "WsAtividade.ExecuteResponse", ResponseNamespace = "http://fiscalizacao.example/webservice", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArray("Sdt_Atv_Saida")]
        [return: XmlArrayItem("Sdt_Atv_SaidaItem", IsNullable = false)]
        public Sdt_Atv_SaidaSdt_Atv_SaidaItem[] Execute(Sdt_Atv_Entrada Sdt_Atv_Entrada)
        {
            // Invoke blocks until the reply arrives. It wraps the argument in a
            // WsAtividade.Execute element and posts it with the SOAPAction from the attribute
            // above. A SOAP fault comes back as a SoapException instead of a result.
            object[] results = this.Invoke("Execute", new object[] { Sdt_Atv_Entrada });
            // results[0] is the array read from the Sdt_Atv_Saida element, one entry per
            // Sdt_Atv_SaidaItem child.
            return (Sdt_Atv_SaidaSdt_Atv_SaidaItem[])results[0];
        }
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_Atv_Entrada
    {
        /// <summary>
        /// XmlSerializer uses the field name as the element name, so renaming this field changes
        /// what the server receives.
        /// </summary>
        public string palavrachave;
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_Atv_SaidaSdt_Atv_SaidaItem
    {
        public int Id_Atividade;
        public string Descricao_Atividade;
        public short Ativo_Atividade;
        /// <summary>
        /// Read from a wrapper element named AtvEmp_Relacao; each AtvEmp_RelacaoItem child becomes
        /// one array entry.
        /// </summary>
        [XmlArrayItem("AtvEmp_RelacaoItem", IsNullable = false)]
        public Sdt_Atv_SaidaSdt_Atv_SaidaItemAtvEmp_RelacaoItem[] AtvEmp_Relacao;
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_Atv_SaidaSdt_Atv_SaidaItemAtvEmp_RelacaoItem
    {
        public short Id_AtvEmp;
    }
}
