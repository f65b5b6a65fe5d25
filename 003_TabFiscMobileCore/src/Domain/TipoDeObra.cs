/*
 * Stores a row with a caller-set Id and an indexed Descricao.
 */
using SQLite;
using TELMETRO.Mobile.Core.Domain;

namespace TabFisc.Mobile.Core.Domain
{
	public class TipoDeObra : IDominio
    {
        [PrimaryKey]
        public int Id { get; set; }

		[MaxLength(50),Indexed]
        public string Descricao { get; set; }

    }
}
