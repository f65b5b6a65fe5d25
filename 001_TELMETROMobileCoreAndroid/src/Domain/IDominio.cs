namespace TELMETRO.Mobile.Core.Domain
{
    /// <summary>
    /// Tabela de domínio: um código e a sua descrição.
    /// </summary>
    public interface IDominio
    {
        int Id { get; set; }
        string Descricao { get; set; }
    }
}
