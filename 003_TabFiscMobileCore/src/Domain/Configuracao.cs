/*
 * Maps a settings table keyed by Id, holding a nullable Fiscal number, a database version string
 * and a nullable last-synchronization time.
 */
using System;
using SQLite;

namespace TabFisc.Mobile.Core.Domain
{
    /// <summary>
    /// Representação da _TABELA_ <see>TabelaDomain.Configuracao</see>	
    /// </summary>
    public class Configuracao
    {
        [PrimaryKey]
        public int Id { get; set; }

        [MaxLength(8)]
        public int? Fiscal { get; set; }

        public string VersaoDatabase { get; set; }

        public DateTime? UltimaSincronizacao { get; set; }
    }
}
