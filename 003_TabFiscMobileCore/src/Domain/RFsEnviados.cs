/*
 * Stores a row linking IdRF to an indexed Descricao, an indexed nullable DataEnvio and a nullable
 * DataEnvioLimpeza.
 */
using System;
using SQLite;
using TELMETRO.Mobile.Core.Domain;

namespace TabFisc.Mobile.Core.Domain
{
    public class RFsEnviados : IDominio
    {
        [PrimaryKey]
        public int Id { get; set; }
        public int IdRF { get; set; }
        [MaxLength(50), Indexed]
        public string Descricao { get; set; }
        [Indexed]
        public DateTime? DataEnvio { get; set; }
        public DateTime? DataEnvioLimpeza { get; set; }
    }
}
