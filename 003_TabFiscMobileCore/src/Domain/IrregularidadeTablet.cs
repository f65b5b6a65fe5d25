/*
 * Maps an irregularity recorded in a field report (IdRF), numbered per report through
 * SQL_NOVA_SEQ. It holds the party type, person type, identifiers, address and notes.
 */
using SQLite;
using TabFisc.Mobile.Core.Infra;

namespace TabFisc.Mobile.Core.Domain
{
    /// <summary>
    /// Representação da _TABELA_ <see>TabelaDomain.IrregularidadeTablet</see>	
    /// </summary>
    public class IrregularidadeTablet
    {

        public enum enTipoPessoa
        {
            Fisica = 1,
            Juridica = 2
        }

        /// <summary>
        /// Uses the same max-plus-one rule as DocumentoTablet but over this table, so a report's
        /// irregularities and documents are numbered independently. A report with no irregularities
        /// starts at 1.
        /// </summary>
        public static string SQL_NOVA_SEQ = "SELECT (ifnull(max(Sequencia), 0) + 1) NovaSeq FROM IrregularidadeTablet WHERE IdRF = ?";

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [Indexed]
        public int IdRF { get; set; }

        public int Sequencia { get; set; }

        public int? TipoInfracao { get; set; }

        public int TipoDeServicoART { get; set; }

        public int? Complemento { get; set; }

        public Rf.enTipoArrolado TipoArrolado { get; set; }

        public enTipoPessoa TipoPessoa { get; set; }

        /// <summary>
        /// Empresa and Profissional are text here, whereas DocumentoTablet keeps them as nullable
        /// integers.
        /// </summary>
        [MaxLength(100)]
        public string Empresa { get; set; }

        public string Profissional { get; set; }

        public string NomeProfissional { get; set; }

        public int? Camara { get; set; }
        
        public int? Cep { get; set; }

        [MaxLength(100)]
        public string Endereco { get; set; }

        [MaxLength(40)]
        public string Bairro { get; set; }

        [MaxLength(18)]
        public string CnpjCpf { get; set; }

        [MaxLength(2000)]
        public string Observacoes { get; set; }

        [MaxLength(15)]
        public string NumeroProcessoNotificacao { get; set; }

    }
}
