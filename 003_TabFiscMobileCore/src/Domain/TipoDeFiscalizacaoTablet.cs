/*
 * Stores a row with a caller-set Id, an indexed Descricao and a NivelFuncao integer.
 */
using SQLite;

namespace TabFisc.Mobile.Core.Domain
{
	public class TipoDeFiscalizacaoTablet
    {
        [PrimaryKey]
        public int Id { get; set; }

		[MaxLength(50), Indexed]
        public string Descricao { get; set; }

        public int NivelFuncao { get; set; }
    }
}
