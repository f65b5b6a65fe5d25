/*
 * Maps the diligence event lookup: an Id, a description of up to 50 characters that ToString
 * returns, and a non-nullable validity date that stays DateTime.MinValue when unset.
 */
using System;
using TELMETRO.Mobile.Core.Domain;
using SQLite;

namespace TabFisc.Mobile.Core.Domain
{
    /// <summary>
    /// Representação da _TABELA_ <see>TabelaDomain.eventoDiligencia</see>	
    /// </summary>
    public class eventoDiligencia
    {
        [PrimaryKey]
        public int Id { get; set; }

        [MaxLength(50)]
        public string Descricao { get; set; }

        public DateTime eventoDataValidade { get; set; }

        public override string ToString()
        {
            return this.Descricao;
        }
    }
}
