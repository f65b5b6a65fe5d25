using TELMETRO.Mobile.Core.Domain;
using SQLite;

namespace TabFisc.Mobile.Core.Domain
{
    /// <summary>
    /// Representa a tabela que faz relacionamento das atividades
    /// em que a irregularidade é válida
    /// </summary>
	public class InfracaoAtividade
	{
        /// <summary>
        /// Link row between an infraction type and an activity. Nothing here stops the same pair
        /// from being added twice.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
	    
        public int IdTipoInfracao { get; set; }
        public int IdAtividade { get; set; }

        /// <summary>
        /// Unlike DlgRfTablet.Marcado, this flag has no Ignore attribute, so it is stored.
        /// </summary>
        public bool Marcado { get; set; }
	}
}
