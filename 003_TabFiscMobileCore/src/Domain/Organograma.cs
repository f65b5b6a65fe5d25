/*
 * Maps the organization-chart table. enTipo lists values of IdTipoOrganograma, and the constants
 * give six fixed Id values named after chambers.
 */
using SQLite;
using TabFisc.Mobile.Core.Domain;
using TELMETRO.Mobile.Core.Domain;

namespace TabFisc.Mobile.Core.Domain
{
    /// <summary>
    /// Representação da _TABELA_ <see>TabelaDomain.Organograma</see>	
    /// </summary>
    public class Organograma
    {
        /// <summary>
        /// The values are not contiguous, so test IdTipoOrganograma against the members rather than
        /// assuming a range. Distr.RetornaSQLDeptosPorNucleo filters on 7.
        /// </summary>
        public enum enTipo
        {
            Regional = 5,
            Inspetoria = 6,
            PostoAvancado = 7,
            Camara = 11,
            Núcleo = 28
        }

        public const int IdOrganoCamaraCivilAgrimensura = 2010;

        public const int IdOrganoCamaraQuimicaGeologiaMinas = 2100;

        public const int IdOrganoCamaraEletrica = 2020;

        public const int IdOrganoCamaraMecanica = 2060;

        public const int IdOrganoCamaraAgronomia = 2040;

        public const int IdOrganoCamaraSegurancaTrabalho = 2080;

        [PrimaryKey]
        public int Id { get; set; }

        [MaxLength(100), Indexed]
        public string Nome { get; set; }

        public int? IdTipoOrganograma { get; set; }
    }
}
