// SOAP client proxy of the importaDlg web service (diligences of an inspector).
namespace TabFisc.Mobile.InfoFiscSyncWSDlgAtualiza
{
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [WebServiceBinding(Name = "importaDlgSoapBinding", Namespace = "http://fiscalizacao.example/webservice")]
    public partial class importaDlg : SoapHttpClientProtocol
    {
        public importaDlg()
        {
            // Default endpoint for each new instance; it can be overridden through Url.
            this.Url = "http://infofisc-servidor.example/servlet/importadlg";
        }

        /// <summary>
        /// Wrapped document/literal call whose reply array is read from Sdt_BuscaDlg_Sai, with one
        /// entry for each Sdt_BuscaDlg_SaiMov child.
        /// </summary>
        [SoapDocumentMethod("http://fiscalizacao.example/webservice/importaDlg.Execute", RequestElementName = "importaDlg.Execute", RequestNamespace = "http://fiscalizacao.example/webservice", ResponseElementName = "importaDlg.ExecuteResponse", ResponseNamespace = "http://fiscalizacao.example/webservice", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArray("Sdt_BuscaDlg_Sai")]
        [return: XmlArrayItem("Sdt_BuscaDlg_SaiMov", IsNullable = false)]
        public Sdt_BuscaDlg_SaiSdt_BuscaDlg_SaiMov[] Execute(Sdt_Busca_Dlg Sdt_Busca_Dlg)
        {
            // Blocks until the reply arrives; faults and transport errors are thrown from here.
            object[] results = this.Invoke("Execute", new object[] { Sdt_Busca_Dlg });
            return (Sdt_BuscaDlg_SaiSdt_BuscaDlg_SaiMov[])results[0];
        }
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_Busca_Dlg
    {
        public int Dlg_Fisca;
        public string Dlg_Senha;
        /// <summary>
        /// As a short, Dlg_CodDepFun only carries values from -32768 to 32767.
        /// </summary>
        public short Dlg_CodDepFun;
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_BuscaDlg_SaiSdt_BuscaDlg_SaiMov
    {
        public string Sai_DlgCod;
        /// <summary>
        /// If Sai_DtaSol is missing from the reply, it stays DateTime.MinValue rather than null.
        /// </summary>
        public DateTime Sai_DtaSol;
        public string Sai_Nme;
        public string Sai_End;
        public int Sai_EndNro;
        public string Sai_EndCpl;
        public string Sai_EndBairro;
        public string Sai_Cidade;
        public string Sai_MeiFis;
        public string Sai_Obs;
        public string Sai_CplOri;
        public string Sai_ModFscDsc;
        public int Sai_CepOri;
        public int Sai_CodFunExe;
        public int Sai_CodFunInc;
        /// <summary>
        /// Nested array: each Sai_MovItem child of Sai_Mov becomes one movement, and a reply
        /// without Sai_Mov leaves this field null, not empty.
        /// </summary>
        [XmlArrayItem("Sai_MovItem", IsNullable = false)]
        public Sdt_BuscaDlg_SaiSdt_BuscaDlg_SaiMovSai_MovItem[] Sai_Mov;
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_BuscaDlg_SaiSdt_BuscaDlg_SaiMovSai_MovItem
    {
        public DateTime DlgSai_MovDta;
        /// <summary>
        /// DlgSai_MovEve is a short, the same type as the Id of the WSEventoDiligencia items.
        /// </summary>
        public short DlgSai_MovEve;
        public string DlgSai_MovObs;
    }
}
