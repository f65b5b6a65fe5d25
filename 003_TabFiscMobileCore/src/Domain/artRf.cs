using SQLite;

namespace TabFisc.Mobile.Core.Domain
{
	public class artRf
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [Indexed]
        public int IdRF { get; set; }

        public string Art { get; set; }

        /// <summary>
        /// Ordem das artRf que são apresentadas na tela Gaveta
        /// </summary>
        public int Sequencia { get; set; }

        /// <summary>
        /// The next sequence is the report's highest plus one, or 1 when it has none.
        /// </summary>
        public static string SQL_NOVA_SEQ = "SELECT (ifnull(max(Sequencia), 0) + 1) NovaSeq FROM artRf WHERE IdRF = ?";
    }
}
