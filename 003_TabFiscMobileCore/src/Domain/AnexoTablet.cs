/*
 * sqlite-net table of attachments for an RF, holding file name, caption, import flag and origin.
 * SQL_NOVA_SEQ yields the next Sequencia within one IdRF.
 */
using SQLite;

namespace TabFisc.Mobile.Core.Domain
{
    public class AnexoTablet
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [Indexed]
        public int IdRF { get; set; }
        public int Sequencia { get; set; } 
        public string NomeDoArquivo { get; set; }
        public string Legenda { get; set; }
        public bool? Importado { get; set; }
        public string Origem { get; set; }

        /// <summary>
        /// Bound to an IdRF: with no attachments yet it returns 1, and with a highest Sequencia of
        /// 3 it returns 4.
        /// </summary>
        public static string SQL_NOVA_SEQ = "SELECT (ifnull(max(Sequencia), 0) + 1) NovaSeq FROM AnexoTablet WHERE IdRF = ?";
    }
}
