/*
 * Maps the city list filled from Cep by Cep.INSERT_SQL_CIDADES_PR, where Id receives the Cep
 * IdCidade value and the other columns follow in declared order.
 */
using SQLite;
using TabFisc.Mobile.Core.Domain;
using TELMETRO.Mobile.Core.Domain;

namespace TabFisc.Mobile.Core.Domain
{
    /// <summary>
    /// Representação da _TABELA_ <see>TabelaDomain.CidadesPR</see>	
    /// </summary>
    public class CidadesPR
    {
        [PrimaryKey]
        public int Id { get; set; }

        [MaxLength(100), Indexed]
        public string Cidade { get; set; }

        [MaxLength(50)]
        public string Uf { get; set; }

        public int IdInsp { get; set; }
    }
}
