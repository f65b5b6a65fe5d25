/*
 * Stores an Id, an indexed Descricao and nullable DataInicial and DataFinal, which
 * RfTablet.ValidaRF reads by raw SQL.
 */
using System;
using SQLite;

namespace TabFisc.Mobile.Core.Domain
{
    public class acoesEspeciais
    {
        [PrimaryKey]
        public int Id { get; set; }
      
        [MaxLength(100), Indexed]
        public string Descricao { get; set; }

        public DateTime? DataInicial { get; set; }

        public DateTime? DataFinal { get; set; }

        public override string ToString()
        { 
	        return Descricao;
        }
    }
}
