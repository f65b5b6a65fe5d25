/*
 * Stores rows with an Id, an indexed Descricao, and nullable ProjetoOuExecucao and Ordenacao.
 */
using SQLite;
using TELMETRO.Mobile.Core.Domain;

namespace TabFisc.Mobile.Core.Domain
{
	public class TipoDeServico : IDominio
    {
        [PrimaryKey]
        public int Id { get; set; }
	    [Indexed]
	    [MaxLength(50)]
        public string Descricao { get; set; }
        public int? ProjetoOuExecucao { get; set; }
        public int? Ordenacao { get; set; }
        
        /// <summary>
        /// Selects a fixed set of ids; rows whose Ordenacao is null sort first, because SQLite
        /// orders NULL lowest.
        /// </summary>
        public static string ServicosDeEdificacao_SQL = "SELECT * FROM TipoDeServico WHERE Id in (1,2,3,4,5,6,7,8,10,11,36,50,53,54,63,64,74,79,82,83,104,105,140,313) ORDER BY Ordenacao";
    }
}
