/*
 * Stores rows with an Id, an indexed Descricao and TipoArrolado. RetornaFiltroPorTipoArrolado
 * turns an Rf.enTipoArrolado into the id list written in a private enum's EnumDescription, which
 * is meant to fill the {0} slot of Sql.
 */
using SQLite;
using TELMETRO.Mobile.Core.Android.Extensions;
using TELMETRO.Mobile.Core.Extensions;

namespace TabFisc.Mobile.Core.Domain
{
	public class TipoDeInfracao
    {
        private enum TipoInfracao        
        {
            [EnumDescription("(1, 4, 5)")]
            Profissional = 1,
            [EnumDescription("(2, 4, 5)")]
            Empresa = 2,
            [EnumDescription("(3, 5)")]
            Leigo = 3
        }

        [PrimaryKey]
        public int Id { get; set; }

	    [Indexed]
	    [MaxLength(50)]
        public string Descricao { get; set; }

	    public int TipoArrolado { get; set; }

	    /// <summary>
	    /// Once {0} holds a list, Profissional yields TipoArrolado IN (1, 4, 5). Rows with a null
	    /// TipoArrolado are left out, and results are sorted by Descricao.
	    /// </summary>
	    public static string Sql = @"SELECT
                    Id,
                    Descricao,
                    TipoArrolado
                FROM
                    TipoDeInfracao
                WHERE
                    TipoArrolado IS NOT NULL AND
                    TipoArrolado IN {0}
                ORDER BY
                    Descricao";

        public static string RetornaFiltroPorTipoArrolado(Rf.enTipoArrolado tipo) 
        {
            // Empresa and EmpresaComVisto share the same Empresa list.
            if (tipo == Rf.enTipoArrolado.Profissional)
                return TipoDeInfracao.TipoInfracao.Profissional.GetDescription();
            else if (tipo == Rf.enTipoArrolado.Empresa || tipo == Rf.enTipoArrolado.EmpresaComVisto)
                return TipoDeInfracao.TipoInfracao.Empresa.GetDescription();
            else if (tipo == Rf.enTipoArrolado.Leigo)
                return TipoDeInfracao.TipoInfracao.Leigo.GetDescription();

            // Any value not handled above returns an empty string.
            return "";
        }
    }
}
