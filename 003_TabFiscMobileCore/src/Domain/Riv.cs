/*
 * Stores a Riv row with an indexed riv_numero, and keeps most riv_ fields, riv_valor included, as
 * text. riv_dataVistoria is the only non-nullable DateTime.
 */
using SQLite;

namespace TabFisc.Mobile.Core.Domain
{
	public class Riv
	{
        /// <summary>
        /// The key is a string with no AutoIncrement, so the caller must set it before inserting.
        /// </summary>
        [PrimaryKey]
        public string Id { get; set; }    

		[MaxLength(20)]
		[Indexed]
		public int riv_numero { get; set; }
		public int riv_art { get; set; }
		public string riv_renavan { get; set; }
		public string riv_cpfcnpj { get; set; }
		public string riv_cep { get; set; }
		public string riv_carteira { get; set; }
		public string riv_placa { get; set; }
		public string riv_chassi { get; set; }
		public string riv_laudo { get; set; }
		public string riv_valor { get; set; }
		public System.DateTime riv_dataVistoria { get; set; }
		[MaxLength(200)]
		public string riv_contratante { get; set; }
		public string riv_enderecoContratante { get; set; }
		public string riv_bairroContratante { get; set; }
		[MaxLength(2000)]
		public string riv_caracteristicas { get; set; }
    }
}
