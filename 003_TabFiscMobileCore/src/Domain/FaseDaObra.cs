/*
 * Maps the building-phase lookup table as an IDominio, with a fixed Id and an indexed description
 * of up to 100 characters.
 */
using SQLite;
using TELMETRO.Mobile.Core.Domain;

namespace TabFisc.Mobile.Core.Domain
{
    /// <summary>
    /// Representação da _TABELA_ <see>TabelaDomain.FaseDaObra</see>	
    /// </summary>
    public class FaseDaObra : IDominio
    {
        [PrimaryKey]
        public int Id { get; set; }

        [MaxLength(100), Indexed]
        public string Descricao { get; set; }
    }
}
