/*
 * Declares settable fields for the detailed data of one ART, grouped into professional, payment,
 * area, client and work-site sections. There is no behaviour, and several names overlap IArtResult
 * with different types.
 */
using System;
namespace TabFisc.Mobile.Core.Interfaces
{
    public interface IDadosArt
    {
        string NUMERO_ART { get; set; }
        short SEQUENCIA_ART { get; set; }
        string PROCESSOS_ART { get; set; }

        //Profissional
        string PROFISSIONAL { get; set; }
        /// <summary>
        /// TIPO_OBRA is a decimal here, whereas IArtResult types the same name as a string, so
        /// values need converting when copied between them.
        /// </summary>
        decimal TIPO_OBRA { get; set; }
        string EMPRESA { get; set; }

        //Info
        DateTime? DATA_PAGTO { get; set; }

        //Info
        double? AREA_EXISTENTE { get; set; }
        double? AREA_AMPLIADA { get; set; }
        double? AREA_REFORMADA { get; set; }
        /// <summary>
        /// AREA_TOTAL is a string, unlike the nullable double areas above, so this contract does
        /// not tie it to their sum.
        /// </summary>
        string AREA_TOTAL { get; set; }


        //Cliente
        string PROPRIETARIO { get; set; }
        string CGC_CPF { get; set; }
        string CONTRATANTE { get; set; }

        /// <summary>
        /// The CEP fields here are ints, while IArtResult keeps CEP as a string, so converting
        /// between them needs parsing.
        /// </summary>
        int PROPRIETARIO_CEP { get; set; }
        string PROPRIETARIO_ENDERECO { get; set; }
        string PROPRIETARIO_ENDERECO_NUMERO { get; set; }
        string PROPRIETARIO_BAIRRO { get; set; }
        string PROPRIETARIO_FONE { get; set; }


        //Obra
        int OBRA_CEP { get; set; }
        string OBRA_ENDERECO { get; set; }
        string OBRA_BAIRRO { get; set; }
        string OBRA_ENDERECO_NUMERO { get; set; }
        string OBRA_CIDADE { get; set; }
        string OBRA_QUADRA { get; set; }
        string OBRA_LOTE { get; set; }

        string UNIDADE_MEDIDA { get; set; }
        string INCRA { get; set; }
        string DESCRICAO_COMPLEMENTAR { get;   set; }
        /// <summary>
        /// A nullable int, as in IServicoArt, so an absent value stays distinct from zero.
        /// </summary>
        int? TITULO_ART { get; set; }
    }
}
