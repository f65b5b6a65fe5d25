/*
 * Stores a row tying NumeroProcesso to NumeroRiv and a Placa string, keyed by Id.
 */
using SQLite;

namespace TabFisc.Mobile.Core.Domain
{
	public class RfTabletRiv
	{
        [PrimaryKey, MaxLength(20)]
		public int Id { get; set; }
		public int NumeroProcesso { get; set; }
		public int NumeroRiv { get; set; }
		public string Placa { get; set; }
    }
}
