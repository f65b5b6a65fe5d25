// SOAP client proxy of the Diligencia_InfFisc web service (sends a diligence movement).
namespace TabFisc.Mobile.InfoFiscSyncWSMovimentoDiligencia
{
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [WebServiceBinding(Name = "Diligencia_InfFiscSoapBinding", Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Diligencia_InfFisc : SoapHttpClientProtocol
    {
        public Diligencia_InfFisc()
        {
            // Default endpoint; Url can be reassigned per instance.
            this.Url = "http://infofisc-servidor.example/servlet/diligencia_inffisc";
        }

        /// <summary>
        /// Wrapped document/literal call; the reply array is read from Sdt_Diligencia_Saida.
        /// </summary>
        [SoapDocumentMethod("http://fiscalizacao.example/webservice/Diligencia_InfFisc.Execute", RequestElementName = "Diligencia_InfFisc.Execute", RequestNamespace = "http://fiscalizacao.example/webservice", ResponseElementName = "Diligencia_InfFisc.ExecuteResponse", ResponseNamespace = "http://fiscalizacao.example/webservice", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArray("Sdt_Diligencia_Saida")]
        [return: XmlArrayItem("Sdt_Diligencia_SaidaItem", IsNullable = false)]
        public Sdt_Diligencia_SaidaSdt_Diligencia_SaidaItem[] Execute(Sdt_Diligencia_Entrada Sdt_Diligencia_Entrada)
        {
            // One blocking round trip per movement sent; faults surface as exceptions.
            object[] results = this.Invoke("Execute", new object[] { Sdt_Diligencia_Entrada });
            return (Sdt_Diligencia_SaidaSdt_Diligencia_SaidaItem[])results[0];
        }
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_Diligencia_Entrada
    {
        public string idDiligencia;
        public short NroMov;
        public short Evento;
        public int Relatorio;
        public int Protocolo;
        public int Trdp;
        public int Notificacao;
        public int supervisor;
        public int fisc;
        public string Pwd;
        public string Versao;
        /// <summary>
        /// Value-type fields such as dataMovimento and dataPrazo are always written, so one left
        /// unset goes out as DateTime.MinValue.
        /// </summary>
        public DateTime dataMovimento;
        public DateTime dataPrazo;
        public string MarcaModelo;
        /// <summary>
        /// latitude and longitude are decimal here, while the report request of
        /// Relatorio_InfFisc_Riv sends them as double, and AccuracyGPS is a double where the
        /// report's precisao is an int.
        /// </summary>
        public decimal latitude;
        public decimal longitude;
        public double AccuracyGPS;
        public DateTime datatransmicao;
        public string ObsMovimento;
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_Diligencia_SaidaSdt_Diligencia_SaidaItem
    {
        /// <summary>
        /// Same two-string shape as the report service's reply item.
        /// </summary>
        public string V3Result_1;
        public string V3Result_2;
    }
}
