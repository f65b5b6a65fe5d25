/*
 * Maps a document attached to a field report (IdRF). It records who is listed and in what role,
 * the ART data checked, site findings, and invoice, contract or other document numbers with their
 * dates. Rows are numbered per report with SQL_NOVA_SEQ.
 */
using System;
using SQLite;

namespace TabFisc.Mobile.Core.Domain
{
    /// <summary>
    /// Representação da _TABELA_ <see>TabelaDomain.Documento</see>	
    /// </summary>
    public class DocumentoTablet
    {
        public enum enTipoResponsabilidade
        {
            Autor = 1,
            Executor = 2
        }

        /// <summary>
        /// Bind IdRF. The query returns that report's highest Sequencia plus 1, or 1 when the
        /// report has no rows, because ifnull turns the empty max into 0. Sequences 1, 2 and 5 give
        /// 6.
        /// </summary>
        public static string SQL_NOVA_SEQ = "SELECT (ifnull(max(Sequencia), 0) + 1) NovaSeq FROM DocumentoTablet WHERE IdRF = ?";

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [Indexed]
        public int IdRF { get; set; }

        public int Sequencia { get; set; }

        public int TipoDeServicoART { get; set; }

        public int? Empresa { get; set; }

        public int? Profissional { get; set; }

        [MaxLength(100)]
        public string NomeLeigo { get; set; }

        /// <summary>
        /// Holds the kind of party listed, using the shared Rf.enTipoArrolado values.
        /// </summary>
        public Rf.enTipoArrolado TipoArrolado { get; set; }

        [MaxLength(13)]
        public string NumeroART { get; set; }
        
        public int? SequenciaART { get; set; }

        /// <summary>
        /// AreaART is a double while AreaConstatada is a decimal, so comparing the two needs a
        /// conversion.
        /// </summary>
        public double? AreaART { get; set; }

        public DateTime? DataPagtoART { get; set; }

        public decimal? AreaConstatada { get; set; }

        public bool? ProjetoNaObra { get; set; }

        public bool? PlacaNaObra { get; set; }

        [MaxLength(150)]
        public string Observacoes { get; set; }

        public enTipoResponsabilidade TipoResponsabilidade { get; set; }

        [MaxLength(20)]
        public string NumeroNotaFiscal { get; set; }

        public DateTime? DataNotaFiscal { get; set; }

        [MaxLength(30)]
        public string NumeroContrato { get; set; }

        public DateTime? DataInicioContrato { get; set; }

        public DateTime? DataFimContrato { get; set; }

        [MaxLength(30)]
        public string OutrosDocumentos { get; set; }

        public DateTime? DataInicioOutrosDocumentos { get; set; }

        public DateTime? DataFimOutrosDocumentos { get; set; }

        public int? Camara { get; set; }
    }
}
