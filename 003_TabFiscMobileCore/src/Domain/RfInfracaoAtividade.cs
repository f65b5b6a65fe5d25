/*
 * Stores one auto-numbered row linking the ids IdRf, IdInf and IdAtv.
 */
using SQLite;

namespace TabFisc.Mobile.Core.Domain
{
	public class RfInfracaoAtividade
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int IdRf { get; set; }
        public int IdInf { get; set; }
        public int IdAtv { get; set; }
    }
}
