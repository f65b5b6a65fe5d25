/*
 * Holds one ART result row: contractor, owner, site address, professional, company, service and
 * dates. Identity is the ART number plus its two sequence numbers. Equals accepts any IArtResult,
 * not only this class, so objects of other implementations compare equal when those three values
 * match, and GetHashCode mixes the same three values.
 */
using System;
using TabFisc.Mobile.Core.Interfaces;

namespace TabFisc.Mobile.Core.DTO 
{ 
    public class ArtResultDTO : IArtResult
    {
        public string ART { get; set; }
        public short SEQUENCIA { get; set; }
        public short SEQUENCIA_CONTRATANTE { get; set; }
        public string CONTRATANTE { get; set; }
        public string PROPRIETARIO { get; set; }
        public string ENDERECOOBRA { get; set; }
        public string COMPLEMENTO_ENDERECO { get; set; }
        public string BAIRROOBRA { get; set; }
        public string NUMERO_ENDERECO { get; set; }
        public string CEP { get; set; }
        public string CIDADE { get; set; }
        public decimal CODIGO_PROFISSIONAL { get; set; }
        public string PROFISSIONAL { get; set; }
        public string CARTEIRA_PROFISSIONAL { get; set; }
        public int COD_INSPETORIA { get; set; }
        public decimal? CODIGO_EMPRESA { get; set; }
        public decimal? REGISTRO_EMPRESA { get; set; }
        public string EMPRESA { get; set; }
        public string CGC_CPF { get; set; }
        public string TIPO_OBRA { get; set; }
        public string SERVICOS { get; set; }
        public string PROCESSOS_ART { get; set; }
        public string DESCRICAO_COMPLEMENTAR { get; set; }
        public DateTime DATA_PAGAMENTO { get; set; }
        public string DATA_INICIO { get; set; }
        public string DATA_FIM { get; set; }
        public string AREA { get; set; }
        public string UNIDADE_MEDIDA { get; set; }
        public string QUADRA { get; set; }
        public string LOTE { get; set; }
        public string SITUACAO { get; set; }
        public string TIPO_ART { get; set; }
        public bool ART_SECUNDARIA { get; set; }
        public int REGISTRO { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (!(obj is IArtResult))
            {
                return false;
            }

            var objNoModelo = (IArtResult)obj;

            // String == compares by value, so two results with a null ART and the same sequences
            // count as equal.
            return (this.ART == objNoModelo.ART &&
                    this.SEQUENCIA == objNoModelo.SEQUENCIA &&
                    this.SEQUENCIA_CONTRATANTE == objNoModelo.SEQUENCIA_CONTRATANTE);
        }

        /// <summary>
        /// Hashes the same three values Equals compares, so equal objects hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            // Worked example: ART "X", SEQUENCIA 1, SEQUENCIA_CONTRATANTE 2 gives hash("X") ^
            // 65536 ^ 2, and 65536 ^ 2 is 65538; a null ART hashes as the empty string, so it
            // matches the way Equals treats two nulls.
            return (this.ART ?? "").GetHashCode() ^ (this.SEQUENCIA << 16) ^ this.SEQUENCIA_CONTRATANTE;
        }
    }
}
