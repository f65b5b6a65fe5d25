namespace TELMETRO.Mobile.Core.DTO
{
    /// <summary>
    /// Dados de um erro, para o log e para a tela de erros.
    /// </summary>
    public class MobileException
    {
        public string Tipo { get; set; }
        public string Message { get; set; }
        public string StackTrace { get; set; }
        public MobileException InnerException { get; set; }

        public override string ToString()
        {
            return Message;
        }
    }
}
