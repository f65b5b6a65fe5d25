/*
 * Maps the postal-code table and carries two SQL texts over it: a free-text address search, and an
 * insert that fills CidadesPR from the distinct cities found here.
 */
using SQLite;
using TabFisc.Mobile.Core.Domain;
using TELMETRO.Mobile.Core.Domain;

namespace TabFisc.Mobile.Core.Domain
{
    /// <summary>
    /// Representação da _TABELA_ <see>TabelaDomain.Cep</see>	
    /// </summary>
    public class Cep
    {
        /// <summary>
        /// Null columns become empty strings before concatenation, because in SQLite a NULL operand
        /// makes || return NULL and the row could never match. The caller binds a LIKE pattern such
        /// as '%CENTRO%' and gets at most 100 rows.
        /// </summary>
        public const string SQL =
    @"
            SELECT 
                Cep.Id,
                Cep.NomeLogradouro,
                Cep.Cidade,
                Cep.Bairro,
                Cep.Uf
            FROM 
                Cep
            WHERE
                 ((IFNULL(NomeLogradouro, '') || IFNULL(Cidade, '') || IFNULL(Bairro, ''))) like ?
            ORDER BY
                Cep.NomeLogradouro,
                Cep.Cidade
            LIMIT 100";

        /// <summary>
        /// The insert gives no column list, so the values land in CidadesPR by position: IdCidade,
        /// Cidade, Uf, IdInsp. Rows without IdCidade are left out.
        /// </summary>
        public const string INSERT_SQL_CIDADES_PR = "INSERT INTO CidadesPR SELECT DISTINCT IdCidade, Cidade, Uf, IdInsp FROM CEP WHERE IdCidade IS NOT NULL ORDER BY Cidade";

        [PrimaryKey]
        public int Id { get; set; }

        [MaxLength(100), Indexed]
        public string NomeLogradouro { get; set; }

        [MaxLength(80), Indexed]
        public string Cidade { get; set; }

        [MaxLength(60), Indexed]
        public string Bairro { get; set; }

        [MaxLength(2), Indexed]
        public string Uf { get; set; }

        [Indexed]
        public int? IdCidade { get; set; }

        public int IdInsp { get; set; }
    }
}
