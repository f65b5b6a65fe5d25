/*
 * Maps the city distribution table, which ties each city to an inspetoria, a regional and a
 * nucleo. It also offers two helpers: one reads the nucleo of an inspetoria from the open
 * Database, the other builds SQL that lists the departments of a nucleo.
 */
using TabFisc.Mobile.Core.Domain;
using TELMETRO.Mobile.Core.Domain;
using SQLite;
using TabFisc.Mobile.Core.Infra;

namespace TabFisc.Mobile.Core.Domain
{
    /// <summary>
    /// Representação da _TABELA_ <see>TabelaDomain.Distr</see>	
    /// </summary>
    public class Distr
    {
        [PrimaryKey]
        public int IdCidade { get; set; }

        [MaxLength(80), Indexed]
        public string Cidade { get; set; }

        [Indexed]
        public int Inspetoria { get; set; }

        [Indexed]
        public int Regional { get; set; }

        [Indexed]
        public int Nucleo { get; set; }

        public static int RecuperaNucleo(Database db, int inspetoria)
        {
            var query = string.Format(
"SELECT DISTINCT Nucleo FROM Distr\tWHERE Inspetoria = {0}", inspetoria);

            // Only the first row is read, so an inspetoria with rows under more than one nucleo
            // gets whichever value SQLite returns first.
            var nucleo = db.ExecuteScalar<int>(query);

            // A zero result is replaced by 8057 only for inspetoria 4260 or 4245; any other
            // inspetoria gets the 0 back.
            if (nucleo == 0)
            {
                if (inspetoria == 4260 || inspetoria == 4245)
                {
                    return 8057;
                }
            }

            return nucleo;
        }

        public static string RetornaSQLDeptosPorNucleo(int nucleo)
        {
            var sql = string.Format(
 @" 
                SELECT DISTINCT
                    Distr.Inspetoria    Id,
                    Organograma.Nome	Descricao
                FROM
                    Distr,
                    Organograma
                WHERE
                    Distr.Inspetoria = Organograma.Id AND
                    Distr.Nucleo = {0}", nucleo);

            // For nucleo 8057 the UNION adds every Organograma row with IdTipoOrganograma 7, the
            // value of Organograma.enTipo.PostoAvancado. Both arms alias Id and Descricao so their
            // shapes match, and UNION drops rows that appear in both.
            if (nucleo == 8057)
            {
                sql = sql + @" 
                UNION
                    SELECT 
                        Organograma.Id		Id,
                        Organograma.Nome	Descricao
                    FROM 
                        Organograma
                    WHERE
                        Organograma.IdTipoOrganograma = 7 ";
            }
            return sql;
        }
    }
}
