// SOAP client proxy of the tabfisc_mobile web service (constructed only, no operation called).
namespace TabFisc.Mobile.TabFiscSyncWS
{
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [WebServiceBinding(Name = "tabfisc_mobileSoapBinding", Namespace = "http://fiscalizacao.example/webservice")]
    public partial class tabfisc_mobile : SoapHttpClientProtocol
    {
        /// <summary>
        /// The class declares no operation, so an instance only holds this endpoint in Url.
        /// </summary>
        public tabfisc_mobile()
        {
            this.Url = "http://infofisc-servidor.example/servlet/tabfisc_mobile";
        }
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class DadosArtOfflineDTO
    {
        public string NUMERO_ART;
        /// <summary>
        /// SEQUENCIA_ART is a short paired with the string NUMERO_ART.
        /// </summary>
        public short SEQUENCIA_ART;
    }

    public partial class ListarFiscaisAtivosCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        /// <summary>
        /// The constructor is internal, so only this assembly can create it; it passes exception,
        /// cancelled flag and user state straight to AsyncCompletedEventArgs and adds no result
        /// property.
        /// </summary>
        internal ListarFiscaisAtivosCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
        }
    }
}
