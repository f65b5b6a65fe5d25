// SOAP client proxy of the Relatorio_InfFisc_Riv web service (sends an inspection report).
namespace TabFisc.Mobile.InfoFiscSyncWSRF
{
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [WebServiceBinding(Name = "Relatorio_InfFisc_RivSoapBinding", Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Relatorio_InfFisc_Riv : SoapHttpClientProtocol
    {
        public Relatorio_InfFisc_Riv()
        {
            // Default endpoint; Url can be changed on the instance.
            this.Url = "http://infofisc-servidor.example/servlet/relatorio_inffisc_riv";
        }

        /// <summary>
        /// Wrapped document/literal call; the reply array is read from Sdt_Relatorio_Saida_Riv, one
        /// entry per Sdt_Relatorio_Saida_RivItem.
        /// </summary>
        [SoapDocumentMethod("http://fiscalizacao.example/webservice/Relatorio_InfFisc_Riv.Execute", RequestElementName = "Relatorio_InfFisc_Riv.Execute", RequestNamespace = "http://fiscalizacao.example/webservice", ResponseElementName = "Relatorio_InfFisc_Riv.ExecuteResponse", ResponseNamespace = "http://fiscalizacao.example/webservice", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlArray("Sdt_Relatorio_Saida_Riv")]
        [return: XmlArrayItem("Sdt_Relatorio_Saida_RivItem", IsNullable = false)]
        public Sdt_Relatorio_Saida_RivSdt_Relatorio_Saida_RivItem[] Execute(Sdt_Relatorio_Entrada_Riv Sdt_Relatorio_Entrada_Riv)
        {
            // The whole report, including its nested arrays, goes in one blocking call; a fault or
            // a transport error is thrown from here.
            object[] results = this.Invoke("Execute", new object[] { Sdt_Relatorio_Entrada_Riv });
            return (Sdt_Relatorio_Saida_RivSdt_Relatorio_Saida_RivItem[])results[0];
        }
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_Relatorio_Entrada_Riv
    {
        /// <summary>
        /// Each Documentos entry carries its own IDRF besides this report-level idrf.
        /// </summary>
        public int idrf;
        public DateTime datarf;
        public short TpoAcaoEsp;
        public short statusrf;
        public int NumeroProcesso;
        public string numeroart;
        /// <summary>
        /// latitude and longitude are doubles and precisao an int here, unlike the decimal
        /// coordinates and double AccuracyGPS of the diligence movement request.
        /// </summary>
        public double latitude;
        public double longitude;
        public int precisao;
        public string informante;
        public string qualificacaoInformante;
        public string Proprietario;
        public string tipoprop;
        public string cpfcnpjprop;
        public string ruaprop;
        public int numeroprop;
        public string complementoprop;
        public string bairroprop;
        public int cidadeprop;
        public int cepprop;
        public string telefone;
        /// <summary>
        /// The first executor uses executanteobra, tipoexecutanteobra, cpfcnpjobra and creaobra;
        /// executors 2 to 5 follow as flat groups with suffixes _2 to _5.
        /// </summary>
        public string executanteobra;
        public string tipoexecutanteobra;
        public string cpfcnpjobra;
        public string creaobra;
        /// <summary>
        /// Each numbered group has the same five fields, NmeExe, TpoFisExe, CpfExe, CpjExe and
        /// CrtReg, so adding an executor means adding a full group.
        /// </summary>
        public string NmeExe_2;
        public string TpoFisExe_2;
        public string CpfExe_2;
        public string CpjExe_2;
        public string CrtReg_2;
        public string NmeExe_3;
        public string TpoFisExe_3;
        public string CpfExe_3;
        public string CpjExe_3;
        public string CrtReg_3;
        public string NmeExe_4;
        public string TpoFisExe_4;
        public string CpfExe_4;
        public string CpjExe_4;
        public string CrtReg_4;
        public string NmeExe_5;
        public string TpoFisExe_5;
        public string CpfExe_5;
        public string CpjExe_5;
        public string CrtReg_5;
        public string ruaobra;
        public int numeroobra;
        public string complementoobra;
        public int cepobra;
        public string bairroobra;
        public int cidadeobra;
        /// <summary>
        /// Each kind of work pairs an area as a double with a pav count as a long: edificacao,
        /// ampliacao, restauro, demolicao and reforma.
        /// </summary>
        public double edificacaoarea;
        public long edificacaopav;
        public double ampliacaoarea;
        public long ampliacaopav;
        public double restauroarea;
        public long restauropav;
        public double demolicaoarea;
        public long demolicaopav;
        public double reformaarea;
        public long reformapav;
        public string etapafundacao;
        public string etapaarquitetonico;
        public string etapaestrutural;
        public string etapainstele;
        public string etapainsthid;
        public string etapaoutro;
        public string aprovacaomun;
        public int numerodocSV;
        /// <summary>
        /// Both aprovacaodata and datadoalvara are always serialized, so an unset one is sent as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime aprovacaodata;
        public string placanaObra;
        public short tipoempreendimento;
        public string atuacaocivil;
        public string atuacaoagronomia;
        public string atuacaoeletrica;
        public string atuacaogeologia;
        public string atuacaoseguranca;
        public string atuacaoindustrial;
        public string atuacaoquimica;
        public string atuacaoflorestal;
        public short resultadorelatorio;
        public string obsrF;
        /// <summary>
        /// Every RelAtv_ field is a string except RelAtv_Nro, which is an int.
        /// </summary>
        public int RelAtv_Nro;
        public string RelAtv_Nta;
        public string RelAtv_Org_Art;
        public string RelAtv_Aviacao;
        public string RelAtv_Cla_Art;
        public string RelAtv_Balanca;
        public string RelAtv_Ben_Art;
        public string RelAtv_Sec_Art;
        public string RelAtv_Secagem;
        public string RelAtv_CpcSilo;
        public string RelAtv_Spda_Art;
        public string RelAtv_Produtos;
        public string RelAtv_Ppra_Art;
        public string RelAtv_Organico;
        public string RelAtv_Ppci_Art;
        public string RelAtv_Caldeira;
        public string RelAtv_Transform;
        public string RelAtv_Licenciam;
        public string RelAtv_Agrotoxico;
        public string RelAtv_Org_CodCrt;
        public string RelAtv_Org_NmePrf;
        public string RelAtv_Ben_CodCrt;
        /// <summary>
        /// Relatv_ben_nmeprf keeps different casing from its neighbours; element names match
        /// case-sensitively, so renaming the field changes the wire name.
        /// </summary>
        public string Relatv_ben_nmeprf;
        public string RelAtv_Cla_CodCrt;
        public string RelAtv_Cla_NmePrf;
        public string RelAtv_CpcArmazem;
        public string RelAtv_Sec_CodCrt;
        public string RelAtv_Sec_NmePrf;
        public string RelAtv_Ppci_Codcrt;
        public string RelAtv_Ppci_NmePrf;
        public string RelAtv_Ppra_Codcrt;
        public string RelAtv_Ppra_NmePrf;
        public string RelAtv_Spda_CodCrt;
        public string RelAtv_Spda_NmePrf;
        public string RelAtv_Desratizacao;
        public string RelAtv_Classificacao;
        public string RelAtv_Beneficiamento;
        /// <summary>
        /// Each activity code is sent as one Sdt_Relatorio_Ent_AtvItem child of Sdt_Atv; a null
        /// array writes no Sdt_Atv element at all.
        /// </summary>
        [XmlArrayItem("Sdt_Relatorio_Ent_AtvItem", IsNullable = false)]
        public Sdt_Relatorio_Ent_AtvSdt_Relatorio_Ent_AtvItem[] Sdt_Atv;
        /// <summary>
        /// Each document becomes one DocumentosItem child; null entries are never written as nil
        /// elements.
        /// </summary>
        [XmlArrayItem("DocumentosItem", IsNullable = false)]
        public Sdt_Relatorio_Entrada_RivDocumentosItem[] Documentos;
        /// <summary>
        /// ART numbers travel as strings, one Sdt_Relatorio_Ent_ArtItem per entry.
        /// </summary>
        [XmlArrayItem("Sdt_Relatorio_Ent_ArtItem", IsNullable = false)]
        public Sdt_Relatorio_Ent_ArtSdt_Relatorio_Ent_ArtItem[] Sdt_Art;
        public DateTime datatransmicao;
        /// <summary>
        /// fisc is a short here, while the diligence requests carry the inspector number as an int
        /// (fisc, Dlg_Fisca, Fisc).
        /// </summary>
        public short fisc;
        public string Pwd;
        public string Versao;
        public short aprovacaonum;
        /// <summary>
        /// regular, aprovacaonum and diariodeObraPresente are shorts, not bools; this type does not
        /// limit them to any set of values.
        /// </summary>
        public short regular;
        public short deptoDestino;
        public string documentosfisicos;
        public DateTime datadoalvara;
        public short diariodeObraPresente;
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_Relatorio_Ent_AtvSdt_Relatorio_Ent_AtvItem
    {
        public int CodAtividade;
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_Relatorio_Entrada_RivDocumentosItem
    {
        public int IDRF;
        /// <summary>
        /// infringencia_id and numeracao are shorts, so each ranges from -32768 to 32767.
        /// </summary>
        public short infringencia_id;
        public short numeracao;
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_Relatorio_Ent_ArtSdt_Relatorio_Ent_ArtItem
    {
        public string Art_Nro;
    }

    [XmlType(Namespace = "http://fiscalizacao.example/webservice")]
    public partial class Sdt_Relatorio_Saida_RivSdt_Relatorio_Saida_RivItem
    {
        /// <summary>
        /// Reply items carry just two strings, the same shape as the diligence movement reply.
        /// </summary>
        public string V3Result_1;
        public string V3Result_2;
    }
}
