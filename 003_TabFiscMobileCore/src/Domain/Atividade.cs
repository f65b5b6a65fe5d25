/*
 * Maps the activity lookup table: a fixed integer Id, a description of up to 150 characters and a
 * nullable Ativo flag.
 */
using TELMETRO.Mobile.Core.Domain;
using SQLite;
using TabFisc.Mobile.Core.Domain;

namespace TabFisc.Mobile.Core.Domain
{
    /// <summary>
    /// Representação da _TABELA_ <see>TabelaDomain.Atividade</see>	
    /// </summary>
    public class Atividade
    {
        [PrimaryKey]
        public int Id { get; set; }
        [MaxLength(150)]
        public string Descricao { get; set; }
        public int? Ativo { get; set; }

    }
}
