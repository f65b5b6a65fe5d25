// SOAP client proxy of the WSEventoDiligencia web service (diligence event types).
namespace TabFisc.Mobile.InfoFiscSyncWSEventoDiligencia
{
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [WebServiceBinding(Name = "WSEventoDiligenciaSoapBinding", Namespace = "http://fiscalizacao.example/webservice")]
    public partial class WSEventoDiligencia : SoapHttpClientProtocol
    {
        public WSEventoDiligencia()
        {
            // Default endpoint; Url on the instance can replace it before the call.
            this.Url = "http://infofisc-servidor.example/servlet/wseventodiligencia";
        }

        /// <summary>
        /// Wrapped document/literal call; the result array comes from SDT_EventoDiligencia_Saida,
        /// one entry per SDT_EventoDiligencia_SaidaItem.
        /// </summary>
        [SoapDocumentMethod("http://fiscalizacao.example/webservice/WSEventoDiligencia.Execute", RequestElementName = "WSEventoDiligencia.Execute", RequestNamespace = "http://fiscalizacao.example/webservice", ResponseElementName = "WSEventoDiligencia.ExecuteResponse", ResponseNamespace = "http://fiscalizacao.example/webservice", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArray("SDT_EventoDiligencia_Saida")]
        [return: XmlArrayItem("SDT_EventoDiligencia_SaidaItem", IsNullable = false)]
        public SDT_EventoDiligencia_SaidaSDT_EventoDiligencia_SaidaItem[] Execute(SDT_EventoDiligencia_Entrada SDT_EventoDiligencia_Entrada)
        {
            // Synchronous: the caller waits for the reply, and any fault is raised as an
            // exception.
            object[] results = this.Invoke("Execute", new object[] { SDT_EventoDiligencia_Entrada });
            return (SDT_EventoDiligencia_SaidaSDT_EventoDiligencia_SaidaItem[])results[0];
        }
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class SDT_EventoDiligencia_Entrada
    {
        /// <summary>
        /// Fisc, Pwd, Algarismo and Tipo match, field for field and type for type, the
        /// SDT_ListaEmpresas_Entrada request of ListaAcoesEspeciais.
        /// </summary>
        public int Fisc;
        public string Pwd;
        public short Algarismo;
        public short Tipo;
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class SDT_EventoDiligencia_SaidaSDT_EventoDiligencia_SaidaItem
    {
        /// <summary>
        /// Id is a short here, while the ListaAcoesEspeciais items use an int Id.
        /// </summary>
        public short Id;
        public string Descricao;
        /// <summary>
        /// XmlSerializer matches element names case-sensitively, so the lower-case start of
        /// eventoDataValidade is part of the wire name; an absent element leaves DateTime.MinValue.
        /// </summary>
        public DateTime eventoDataValidade;
    }
}
