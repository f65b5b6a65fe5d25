/*
 * Maps a row holding a caller-set Id, an indexed Descricao of up to 50 characters and
 * Codigo_Zonal.
 */
using SQLite;
using TELMETRO.Mobile.Core.Domain;

namespace TabFisc.Mobile.Core.Domain
{
	public class Inspetorias : IDominio
	{
        [PrimaryKey]
        public int Id { get; set; }

        [MaxLength(50), Indexed]
        public string Descricao { get; set; }

        public int Codigo_Zonal { get; set; }
    }
}
