/*
 * Carries a process number with its owner, address and city; it has no behaviour of its own.
 */
namespace TabFisc.Mobile.Core.DTO 
{ 
    public class ProcessosArtDTO
    {
        public string NUMERO_PROCESSO { get; set; }
        public string Proprietario { get; set; }
        public string Endereco { get; set; }
        public string Cidade { get; set; }
    }
}
