// SOAP client proxy of the wsbuscaART web service (refreshes one ART).
namespace TabFisc.Mobile.InfoFiscSyncWSArtAtualiza
{
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [WebServiceBinding(Name = "wsbuscaARTSoapBinding", Namespace = "http://fiscalizacao.example/webservice")]
    public partial class wsbuscaART : SoapHttpClientProtocol
    {
        public wsbuscaART()
        {
            // Every new instance starts at this endpoint; Url can be changed on the instance
            // before Execute is called.
            this.Url = "http://infofisc-servidor.example/servlet/wsbuscaart";
        }

        /// <summary>
        /// Document/literal wrapped call: the argument goes inside a wsbuscaART.Execute element,
        /// and the returned array is read from Sdt_BuscaAr_Sai, with one entry for each
        /// Sdt_BuscaAr_SaiItem child.
        /// </summary>
        [SoapDocumentMethod("http://fiscalizacao.example/webservice/wsbuscaART.Execute", RequestElementName = "wsbuscaART.Execute", RequestNamespace = "http://fiscalizacao.example/webservice", ResponseElementName = "wsbuscaART.ExecuteResponse", ResponseNamespace = "http://fiscalizacao.example/webservice", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArray("Sdt_BuscaAr_Sai")]
        [return: XmlArrayItem("Sdt_BuscaAr_SaiItem", IsNullable = false)]
        public Sdt_BuscaAr_SaiSdt_BuscaAr_SaiItem[] Execute(Sdt_BuscaAr_Ent Sdt_BuscaAr_Ent)
        {
            // Invoke is synchronous and blocks the calling thread until the reply arrives; a SOAP
            // fault or a network failure surfaces as an exception from this call.
            object[] results = this.Invoke("Execute", new object[] { Sdt_BuscaAr_Ent });
            // The single return value, already deserialized, is cast to the item array.
            return (Sdt_BuscaAr_SaiSdt_BuscaAr_SaiItem[])results[0];
        }
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_BuscaAr_Ent
    {
        public int Ent_Pagina;
        public string Ent_Senha;
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_BuscaAr_SaiSdt_BuscaAr_SaiItem
    {
        public string Sai_NroArt;
        /// <summary>
        /// DateTime, int and decimal fields cannot be null, so an element missing from the reply
        /// leaves DateTime.MinValue or 0.
        /// </summary>
        public DateTime Sai_DataRegistro;
        public string Sai_NomeProf;
        public string Sai_NomeEmp;
        public string Sai_NomeCtr;
        /// <summary>
        /// Sai_DataInicio and Sai_DataFim exist only in this item; the importaart item with the
        /// same name has neither field.
        /// </summary>
        public DateTime Sai_DataInicio;
        public DateTime Sai_DataFim;
        public string Sai_NomeProp;
        public string Sai_EndObra;
        public int Sai_NroObra;
        public string Sai_CplObra;
        public string Sai_BairroObra;
        public string Sai_MunObra;
        /// <summary>
        /// Each Item child of the Sai_Item element becomes one entry; if the element is absent, the
        /// field stays null.
        /// </summary>
        [XmlArrayItem("Item", IsNullable = false)]
        public Sdt_BuscaAr_SaiSdt_BuscaAr_SaiItemItem[] Sai_Item;
        public string Sdt_CrtProf;
        public string Sai_Situacao;
        public decimal Sai_AreDim;
        public string Sai_CpjCtn;
        public int Sai_CepObr;
        public int Sdt_NroRegEmp;
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_BuscaAr_SaiSdt_BuscaAr_SaiItemItem
    {
        public string PrfSaiIte_AtvTec;
        public string PrfSaiIte_AtvEsp;
    }
}
