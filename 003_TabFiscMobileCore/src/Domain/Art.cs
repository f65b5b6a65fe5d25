/*
 * Maps two sqlite-net tables for ART records. Art holds one row per ART number with payment and
 * registration dates, parties, site address and activity text. ArtServicos holds service lines
 * tied to an ART by NUMERO_ART and SEQUENCIA. Art also supplies the SQL text for counting paid
 * ARTs per city, which a caller runs with its own parameter values.
 */
using System;
using SQLite;
using TabFisc.Mobile.Core.Domain;
using TELMETRO.Mobile.Core.Domain;

namespace TabFisc.Mobile.Core.Domain
{
    /// <summary>
    /// Representação da _TABELA_ <see>TabelaDomain.Art</see>	
    /// </summary>
	public class Art
	{
        /// <summary>
        /// The ART number string is the key, so inserting a second row with the same number
        /// conflicts instead of adding a duplicate.
        /// </summary>
        [PrimaryKey]
		public string NUMERO_ART { get; set; }
        /// <summary>
        /// Indexed because the count query filters on it with BETWEEN, which includes both boundary
        /// values.
        /// </summary>
        [Indexed]
		public DateTime? DATA_PAGTO { get; set; }
		public DateTime? DATA_REGISTRO { get; set; }
		/// <summary>
		/// Start and end are plain strings, unlike the nullable DateTime fields above, so the
		/// mapping gives them no date type.
		/// </summary>
		public string DATA_INICIO { get; set; }
		public string DATA_FIM { get; set; }
		[MaxLength(10)]
		public int COD_INSPETORIA { get; set; }
		[MaxLength(100)]
		public string PROPRIETARIO { get; set; }
		[MaxLength(100)]
		public string PROFISSIONAL { get; set; }
		[MaxLength(500)]
		public string PROFISSIONAL_TITULOS { get; set; }
		[MaxLength(10)]
		public string PROFISSIONAL_CARTEIRA { get; set; }
		[MaxLength(100)]
		public string CONTRATANTE { get; set; }
		[MaxLength(100)]
		public string EMPRESA { get; set; }
		[MaxLength(100)]
		public string OBRA_ENDERECO { get; set; }
		[MaxLength(100)]
        public string OBRA_ENDERECO_NUMERO { get; set; }
		[MaxLength(20)]
        public string OBRA_ENDERECO_COMPLEMENTO { get; set; }
		[MaxLength(100)]
		public string OBRA_BAIRRO { get; set; }
		[MaxLength(100)]
		public string OBRA_CIDADE { get; set; }
		[MaxLength(5000)]
		public string ATIVIDADE_TECNICA { get; set; }
		[MaxLength(100)]
		public string ATIVIDADE_TECNICA_DESC { get; set; }
		[MaxLength(100)]
		public string SITUACAO { get; set; }
		public string AREA_TOTAL { get; set; }
		public int SEQUENCIA { get; set; }
		public int SEQ_CONTRATANTE { get; set; }
		public int EMPRESA_REGISTRO { get; set; }
		public string PROCESSOS_ART { get; set; }
		public decimal? TIPO_OBRA { get; set; }
		[MaxLength(20)]
        public string CGC_CPF { get; set; }
		public string OBRA_CEP { get; set; }
		[MaxLength(20)]
        public string OBRA_LOTE { get; set; }
		[MaxLength(20)]
        public string OBRA_QUADRA { get; set; }
		[MaxLength(20)]
        public string UNIDADE_MEDIDA { get; set; }
		[MaxLength(100)]
        public string TIPO_ART { get; set; }
		[MaxLength(4000)]
        public string DESCRICAO_COMPLEMENTAR { get; set; }
        public string TITULO_ART { get; set; }

        /// <summary>
        /// Builds the SQL text only and runs nothing: the caller passes cidade, dataInicio and dataFim,
        /// in that order, as its parameters. The statement counts each distinct NUMERO_ART of the city
        /// paid in the period once, so repeated rows for the same number add nothing.
        /// </summary>
        public static string SQLQtdeArtPorCidade(string cidade, DateTime dataInicio, DateTime dataFim)
        {
            // Example: rows of the city paid in the period with numbers A, A and B give 2, since
            // DISTINCT folds the two A rows into one.
            return @" SELECT 
                COUNT(DISTINCT NUMERO_ART) 
            FROM 
                Art
            WHERE
                OBRA_CIDADE = ? AND
                DATA_PAGTO BETWEEN ? AND ?";
        }
    }

    /// <summary>
    /// Has its own auto-increment Id because one ART can carry several service rows. Nothing in
    /// this class checks that NUMERO_ART matches an existing Art row.
    /// </summary>
    public class ArtServicos
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [MaxLength(20)]
        public string NUMERO_ART { get; set; }
        [Indexed]
        public int SEQUENCIA { get; set; }
        [Indexed]
        public int CODIGO_SERVICO { get; set; }
        public short PROJETO_OU_EXECUCAO { get; set; }
    }
}
