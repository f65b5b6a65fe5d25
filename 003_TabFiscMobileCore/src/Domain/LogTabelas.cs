/*
 * Keeps a sqlite-net row per nomeTabela, indexed, with complemento, a sync status, a record count
 * and a nullable last sync time.
 */
using System;
using SQLite;

namespace TabFisc.Mobile.Core.Domain
{
	public class LogTabelas
    {
        [PrimaryKey]
        public int Id { get; set; }
        [MaxLength(100), Indexed]
        public string nomeTabela { get; set; }
        public string complemento { get; set; }
        public int statusSincronia { get; set; }
        public int qtdRegsitros { get; set; }
        public DateTime? DataUltimaSincronia { get; set; }
    }
}
