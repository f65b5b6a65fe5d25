/*
 * Declares twelve read-write properties: ten strings, with the dates DataInicio and DataFim kept
 * as text, plus the nullable integers RegistroVisto and TipoObra.
 */
namespace TabFisc.Mobile.Core.Interfaces
{
    public interface IArtParametros
    {
        string Bairro           { get; set; }
        string Carteira         { get; set; }
        string Cidade           { get; set; }
        string Contratante      { get; set; }
        string DataFim          { get; set; }
        string DataInicio       { get; set; }
        string EnderecoObra     { get; set; }
        string NumeroObra       { get; set; }
        string NumeroART        { get; set; }
        string Proprietario     { get; set; }
        int?   RegistroVisto    { get; set; }
        int?   TipoObra         { get; set; }
    }
}
