using SQLite;
using TabFisc.Mobile.Core.Domain;
using TELMETRO.Mobile.Core.Domain;

namespace TabFisc.Mobile.Core.Domain
{
    /// <summary>
    /// Representação da _TABELA_ <see>TabelaDomain.Pessoa</see>	
    /// </summary>
    public class Pessoa
    {
        /// <summary>
        /// Tipo de Fisica de Exercicio Profissional
        /// </summary>
        public int TpoFisExe { get; set; }

        /// <summary>
        /// Descrição de Tipo de Fisica de Exercicio Profissional
        /// </summary>
        public string TpoFisExeDsc { get; set; }
    }
}
