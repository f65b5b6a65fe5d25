// SOAP client proxy of the ListaEmpresas web service (companies, by page).
namespace TabFisc.Mobile.TabFiscSyncWSEmpresas
{
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [WebServiceBinding(Name = "ListaEmpresasSoapBinding", Namespace = "http://fiscalizacao.example/webservice")]
    public partial class ListaEmpresas : SoapHttpClientProtocol
    {
        /// <summary>
        /// Only sets the default endpoint; callers may replace Url before calling Execute.
        /// </summary>
        public ListaEmpresas()
        {
            this.Url = "http://infofisc-servidor.example/servlet/listaempresas";
        }

        [SoapDocumentMethod("http://fiscalizacao.example/webservice/ListaEmpresas.Execute", RequestElementName = "ListaEmpresas.Execute", RequestNamespace = "http://fiscalizacao.example/webservice", ResponseElementName = "ListaEmpresas.ExecuteResponse", ResponseNamespace = "http://fiscalizacao.example/webservice", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArray("SDT_ListaEmpresas_Saida")]
        [return: XmlArrayItem("SDT_ListaEmpresas_SaidaItem", IsNullable = false)]
        public SDT_ListaEmpresas_SaidaSDT_ListaEmpresas_SaidaItem[] Execute(SDT_ListaEmpresas_Entrada SDT_ListaEmpresas_Entrada)
        {
            // Synchronous POST of the ListaEmpresas.Execute wrapper; the calling thread waits
            // until the whole reply has been read.
            object[] results = this.Invoke("Execute", new object[] { SDT_ListaEmpresas_Entrada });
            // results[0] is the SDT_ListaEmpresas_Saida array, one entry per
            // SDT_ListaEmpresas_SaidaItem.
            return (SDT_ListaEmpresas_SaidaSDT_ListaEmpresas_SaidaItem[])results[0];
        }
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class SDT_ListaEmpresas_Entrada
    {
        public int Fisc;
        public string Pwd;
        public short Algarismo;
        public short Tipo;
        /// <summary>
        /// A null value is omitted from the request instead of being sent empty.
        /// </summary>
        public string PrimeraVezPopulaTable;
        /// <summary>
        /// This field is non-nullable, so it is always sent; if it is left unset, it goes out as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime SincroniaDataAux;
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class SDT_ListaEmpresas_SaidaSDT_ListaEmpresas_SaidaItem
    {
        public int Id;
        public int NumRegistroVisto;
        public short Tipo;
        public string RazaoSocial;
        public string NomeFantasia;
        public short Situacao;
        /// <summary>
        /// With IsNullable set, a null value is written as an element marked xsi:nil, and such an
        /// element reads back as null instead of failing.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public DateTime? VencimentoVisto;
        /// <summary>
        /// Cep is int?, so a missing CEP stays null rather than becoming 0, unlike the int CEP
        /// fields of the other proxies.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public int? Cep;
        public string Endereco;
        public string Bairro;
        public string CNPJ;
        public string AlteracaoContratual;
        [XmlElement(IsNullable = true)]
        public DateTime? DataSituacao;
        [XmlElement(IsNullable = true)]
        public DateTime? DataRegistro;
    }
}
