// SOAP client proxy of the ListaProfissionais web service (professionals, by page).
namespace TabFisc.Mobile.TabFiscSyncWSProfissionais
{
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [WebServiceBinding(Name = "ListaProfissionaisSoapBinding", Namespace = "http://fiscalizacao.example/webservice")]
    public partial class ListaProfissionais : SoapHttpClientProtocol
    {
        /// <summary>
        /// Only sets the default endpoint; Execute posts to whatever Url holds when called.
        /// </summary>
        public ListaProfissionais()
        {
            this.Url = "http://infofisc-servidor.example/servlet/listaprofissionais";
        }

        [SoapDocumentMethod("http://fiscalizacao.example/webservice/ListaProfissionais.Execute", RequestElementName = "ListaProfissionais.Execute", RequestNamespace = "http://fiscalizacao.example/webservice", ResponseElementName = "ListaProfissionais.ExecuteResponse", ResponseNamespace = "http://fiscalizacao.example/webservice", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArray("SDT_ListaProfissionais_Saida")]
        [return: XmlArrayItem("SDT_ListaProfissionais_SaidaItem", IsNullable = false)]
        public SDT_ListaProfissionais_SaidaSDT_ListaProfissionais_SaidaItem[] Execute(SDT_ListaProfissionais_Entrada SDT_ListaProfissionais_Entrada)
        {
            // Blocks while the ListaProfissionais.Execute wrapper is posted and the reply is
            // parsed into the declared return type.
            object[] results = this.Invoke("Execute", new object[] { SDT_ListaProfissionais_Entrada });
            // results[0] is the SDT_ListaProfissionais_Saida array, one entry per item element.
            return (SDT_ListaProfissionais_SaidaSDT_ListaProfissionais_SaidaItem[])results[0];
        }
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class SDT_ListaProfissionais_Entrada
    {
        public int Fisc;
        public string Pwd;
        /// <summary>
        /// Pagina is a short, so a value above 32767 cannot be sent.
        /// </summary>
        public short Pagina;
        /// <summary>
        /// A null value is omitted. The field name itself becomes the element name, and it differs
        /// from the PrimeraVezPopulaTable field of the ListaEmpresas proxy.
        /// </summary>
        public string populaTablePrimeraVez;
        /// <summary>
        /// This DateTime is non-nullable, so it is always sent, as DateTime.MinValue when it has
        /// not been assigned.
        /// </summary>
        public DateTime DataUltimaSincroniaAux;
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class SDT_ListaProfissionais_SaidaSDT_ListaProfissionais_SaidaItem
    {
        public int Id;
        public string Nome;
        public string Carteira;
        public string Cpf;
        public short Situacao;
        /// <summary>
        /// Each DDD is a separate short, while the matching phone numbers are strings.
        /// </summary>
        public short DDDCelular;
        public string FoneCelular;
        public short DDDComercial;
        public string FoneComercial;
        public string Titulos;
        public string Cidade;
        public string Uf;
    }
}
