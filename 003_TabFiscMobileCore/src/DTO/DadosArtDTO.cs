/*
 * Holds one ART record as plain auto-properties that satisfy IDadosArt, with no validation or
 * conversion, so each value is kept exactly as assigned.
 */
using System;
using TabFisc.Mobile.Core.Interfaces;

namespace TabFisc.Mobile.Core.DTO 
{ 
    /// <summary>
    /// Dados de uma ART usados para gerar um RF a partir dela; no behaviour.
    /// </summary>
    public class DadosArtDTO : IDadosArt
    {
        public string NUMERO_ART { get; set; }
        public short SEQUENCIA_ART { get; set; }
        public string PROCESSOS_ART { get; set; }
        public string PROFISSIONAL { get; set; }
        /// <summary>
        /// TIPO_OBRA is a decimal rather than an integer type, and it reads 0 when it is never set.
        /// </summary>
        public decimal TIPO_OBRA { get; set; }
        public string EMPRESA { get; set; }
        /// <summary>
        /// The nullable members keep an absent value distinct from zero or a default date.
        /// </summary>
        public DateTime? DATA_PAGTO { get; set; }
        public double? AREA_EXISTENTE { get; set; }
        public double? AREA_AMPLIADA { get; set; }
        public double? AREA_REFORMADA { get; set; }
        /// <summary>
        /// AREA_TOTAL is a string, while the other three areas are double?, and nothing here
        /// derives it from them.
        /// </summary>
        public string AREA_TOTAL { get; set; }
        public string PROPRIETARIO { get; set; }
        public string CGC_CPF { get; set; }
        public string CONTRATANTE { get; set; }
        /// <summary>
        /// Both CEP properties are non-nullable ints, so an unset CEP reads as 0 and any leading
        /// zeros are not kept.
        /// </summary>
        public int PROPRIETARIO_CEP { get; set; }
        public string PROPRIETARIO_ENDERECO { get; set; }
        public string PROPRIETARIO_ENDERECO_NUMERO { get; set; }
        public string PROPRIETARIO_BAIRRO { get; set; }
        public string PROPRIETARIO_FONE { get; set; }
        public int OBRA_CEP { get; set; }
        public string OBRA_ENDERECO { get; set; }
        public string OBRA_BAIRRO { get; set; }
        public string OBRA_ENDERECO_NUMERO { get; set; }
        public string OBRA_CIDADE { get; set; }
        public string OBRA_QUADRA { get; set; }
        public string OBRA_LOTE { get; set; }
        public string UNIDADE_MEDIDA { get; set; }
        public string INCRA { get; set; }
        public string DESCRICAO_COMPLEMENTAR { get; set; }
        public int? TITULO_ART { get; set; }
    }
}
