using SQLite;

namespace TabFisc.Mobile.Core.Domain
{
    /// <summary>
    /// Representação da _TABELA_ <see>TabelaDomain.NumeracaoRfTablet</see>	
    /// Tabela para manter a atual numeração do RF.
    /// </summary>
    public class NumeracaoRfTablet
    {
        /// <summary>
        /// The process number is the key, so each number maps to at most one report.
        /// </summary>
        [PrimaryKey]
        public string NumeroProcesso { get; set; }

        /// <summary>
        /// Nullable. A number can exist before it is linked to a report.
        /// </summary>
        [Indexed]
        public int? IdRfTablet { get; set; }

    }
}
