/*
 * Maps the findings lookup table: a fixed Id, a description of up to 1000 characters, a title of
 * up to 100, and nullable Ativo and TipoDeServico values.
 */
using TELMETRO.Mobile.Core.Domain;
using SQLite;

namespace TabFisc.Mobile.Core.Domain
{
    /// <summary>
    /// Representação da _TABELA_ <see>TabelaDomain.Constatacao</see>	
    /// </summary>
    public class Constatacao
    {
        [PrimaryKey]
        public int Id { get; set; }
        [MaxLength(1000)]
        public string Descricao { get; set; }
        public int? Ativo { get; set; }
        public int? TipoDeServico { get; set; }
        [MaxLength(100)]
        public string Titulo { get; set; }
    }
}
