// SOAP client proxy of the CarregaFiscal web service (active inspectors).
namespace TabFisc.Mobile.TabFiscSyncWSRS
{
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [WebServiceBinding(Name = "CarregaFiscalSoapBinding", Namespace = "http://fiscalizacao.example/webservice")]
    public partial class CarregaFiscal : SoapHttpClientProtocol
    {
        /// <summary>
        /// Only sets the default endpoint; a caller can reassign Url before calling Execute.
        /// </summary>
        public CarregaFiscal()
        {
            this.Url = "http://infofisc-servidor.example/servlet/carregafiscal";
        }

        [SoapDocumentMethod("http://fiscalizacao.example/webservice/CarregaFiscal.Execute", RequestElementName = "CarregaFiscal.Execute", RequestNamespace = "http://fiscalizacao.example/webservice", ResponseElementName = "CarregaFiscal.ExecuteResponse", ResponseNamespace = "http://fiscalizacao.example/webservice", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArray("Sdt_Fiscal_Saida")]
        [return: XmlArrayItem("Sdt_Fiscal_SaidaItem", IsNullable = false)]
        public Sdt_Fiscal_SaidaSdt_Fiscal_SaidaItem[] Execute(Sdt_Fiscal_Entrada Sdt_Fiscal_Entrada)
        {
            // Synchronous call: the argument is wrapped in a CarregaFiscal.Execute element, and
            // faults surface as SoapException.
            object[] results = this.Invoke("Execute", new object[] { Sdt_Fiscal_Entrada });
            // results[0] carries the Sdt_Fiscal_Saida array, one object per Sdt_Fiscal_SaidaItem.
            return (Sdt_Fiscal_SaidaSdt_Fiscal_SaidaItem[])results[0];
        }
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_Fiscal_Entrada
    {
        /// <summary>
        /// This is the single string input; a null value is left out of the request.
        /// </summary>
        public string palavrachave_fiscal;
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_Fiscal_SaidaSdt_Fiscal_SaidaItem
    {
        public int Id_fiscal;
        public string Nome_fiscal;
        public string Senha_fiscal;
        public string Usuario_fiscal;
        /// <summary>
        /// Funcao_fiscal and the two Lotacao fields are ints, while Nivel_fiscal below is a short
        /// with the narrower range.
        /// </summary>
        public int Funcao_fiscal;
        public int LotacaoAtualReg_fiscal;
        public int LotacaoAtualInsp_fiscal;
        public short Nivel_fiscal;
    }
}
