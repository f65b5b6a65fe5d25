// SOAP client proxy of the ArtCidade web service (ART counts per city, for the offline ART sync).
namespace TabFisc.Mobile.TabFiscSyncWSArtConta
{
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [WebServiceBinding(Name = "ArtCidadeSoapBinding", Namespace = "http://fiscalizacao.example/webservice")]
    public partial class ArtCidade : SoapHttpClientProtocol
    {
        public ArtCidade()
        {
            // Default endpoint; an instance can point elsewhere through Url.
            this.Url = "http://infofisc-servidor.example/servlet/artcidade";
        }

        /// <summary>
        /// Wrapped document/literal call; the reply array is read from Sdt_ArtCidade_Sai, one entry
        /// per Sdt_ArtCidade_SaiItem.
        /// </summary>
        [SoapDocumentMethod("http://fiscalizacao.example/webservice/ArtCidade.Execute", RequestElementName = "ArtCidade.Execute", RequestNamespace = "http://fiscalizacao.example/webservice", ResponseElementName = "ArtCidade.ExecuteResponse", ResponseNamespace = "http://fiscalizacao.example/webservice", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArray("Sdt_ArtCidade_Sai")]
        [return: XmlArrayItem("Sdt_ArtCidade_SaiItem", IsNullable = false)]
        public Sdt_ArtCidade_SaiSdt_ArtCidade_SaiItem[] Execute(Sdt_ArtCidade_Ent Sdt_ArtCidade_Ent)
        {
            // Synchronous call; the caller waits for the reply, and a fault surfaces as an
            // exception.
            object[] results = this.Invoke("Execute", new object[] { Sdt_ArtCidade_Ent });
            return (Sdt_ArtCidade_SaiSdt_ArtCidade_SaiItem[])results[0];
        }
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_ArtCidade_Ent
    {
        /// <summary>
        /// These four fields, with the same types, also make up the importaart request, which adds
        /// Ent_Pagina.
        /// </summary>
        public int Ent_Insp;
        public DateTime Ent_DataIni;
        public DateTime Ent_DataFim;
        public string Ent_Senha;
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_ArtCidade_SaiSdt_ArtCidade_SaiItem
    {
        public string Sai_Cidade;
        /// <summary>
        /// The reply has no total field, so a grand total is the sum of Sai_Qtde over the entries,
        /// for example 12 + 30 = 42 for two cities.
        /// </summary>
        public int Sai_Qtde;
    }
}
