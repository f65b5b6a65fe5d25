// SOAP client proxy of the ListaAcoesEspeciais web service (special actions).
namespace TabFisc.Mobile.TabFiscSyncWSAcoesEspeciais
{
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [WebServiceBinding(Name = "ListaAcoesEspeciaisSoapBinding", Namespace = "http://fiscalizacao.example/webservice")]
    public partial class ListaAcoesEspeciais : SoapHttpClientProtocol
    {
        public ListaAcoesEspeciais()
        {
            // Default endpoint; Url can be reassigned before Execute.
            this.Url = "http://infofisc-servidor.example/servlet/listaacoesespeciais";
        }

        /// <summary>
        /// The request and reply use SDT_ListaEmpresas element names, and the reply array is read
        /// from SDT_ListaEmpresas_Saida.
        /// </summary>
        [SoapDocumentMethod("http://fiscalizacao.example/webservice/ListaAcoesEspeciais.Execute", RequestElementName = "ListaAcoesEspeciais.Execute", RequestNamespace = "http://fiscalizacao.example/webservice", ResponseElementName = "ListaAcoesEspeciais.ExecuteResponse", ResponseNamespace = "http://fiscalizacao.example/webservice", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArray("SDT_ListaEmpresas_Saida")]
        [return: XmlArrayItem("SDT_ListaEmpresas_SaidaItem", IsNullable = false)]
        public SDT_ListaEmpresas_SaidaSDT_ListaEmpresas_SaidaItem[] Execute(SDT_ListaEmpresas_Entrada SDT_ListaEmpresas_Entrada)
        {
            // Blocks until the reply arrives; faults and transport errors come back as exceptions.
            object[] results = this.Invoke("Execute", new object[] { SDT_ListaEmpresas_Entrada });
            return (SDT_ListaEmpresas_SaidaSDT_ListaEmpresas_SaidaItem[])results[0];
        }
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class SDT_ListaEmpresas_Entrada
    {
        public int Fisc;
        public string Pwd;
        /// <summary>
        /// Algarismo and Tipo are shorts, the same types as in the WSEventoDiligencia request.
        /// </summary>
        public short Algarismo;
        public short Tipo;
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class SDT_ListaEmpresas_SaidaSDT_ListaEmpresas_SaidaItem
    {
        /// <summary>
        /// Id is an int here, wider than the short Id of the diligence event items.
        /// </summary>
        public int Id;
        public string RazaoSocial;
        /// <summary>
        /// DataSituacao and DataRegistro cannot be null, so a missing element leaves
        /// DateTime.MinValue.
        /// </summary>
        public DateTime DataSituacao;
        public DateTime DataRegistro;
    }
}
