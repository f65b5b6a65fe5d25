/*
 * Stores a unit row with a caller-set Id, an indexed Descricao and a short Abreviatura.
 */
using SQLite;

namespace TabFisc.Mobile.Core.Domain
{
	public class UnidadeDeMedida
    {
        [PrimaryKey]
        public int Id { get; set; }

		[MaxLength(50), Indexed]
        public string Descricao { get; set; }

        [MaxLength(6)]
        public string Abreviatura { get; set; }
    }
}
