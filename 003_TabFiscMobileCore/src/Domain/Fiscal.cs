/*
 * Maps an inspector record with name, login, function, level, and the regional and inspetoria of
 * the current posting. ToString returns the name.
 */
using SQLite;

namespace TabFisc.Mobile.Core.Domain
{
    /// <summary>
    /// Representação da _TABELA_ <see>TabelaDomain.Fiscal</see>	
    /// </summary>
    public class Fiscal
    {
        /// <summary>
        /// A fixed key supplied with the data, not generated on insert.
        /// </summary>
        [PrimaryKey]
        public int Id_fiscal { get; set; }

        [MaxLength(100), Indexed]
        public string Nome_fiscal { get; set; }

        [MaxLength(18)]
        public string Usuario_fiscal { get; set; }

        [MaxLength(12)]
        public string Senha_fiscal { get; set; }

        public int Funcao_fiscal { get; set; }

        public int IdOrganoLotacaoAtualReg_fiscal { get; set; }
        public int IdOrganoLotacaoAtualInsp_fiscal { get; set; }

        public int Nivel_fiscal { get; set; }

        public override string ToString() 
        {
            return this.Nome_fiscal;
        }
    }
}
