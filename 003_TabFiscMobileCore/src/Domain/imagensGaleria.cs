using SQLite;

namespace TabFisc.Mobile.Core.Domain
{
	public class imagensGaleria
    {
        [PrimaryKey]
        public int Id { get; set; }

        [MaxLength(100), Indexed]
        public string NomeDoArquivo { get; set; }

        [MaxLength(100)]
        public string Legenda { get; set; }

        /// <summary>
        /// Refers to the report Id; Sequencia sets photo order.
        /// </summary>
        public int IdRF { get; set; }

        /// <summary>
        /// Ordem das fotos que são apresentadas na tela Gaveta
        /// </summary>
        public long Sequencia { get; set; }
    }
}
