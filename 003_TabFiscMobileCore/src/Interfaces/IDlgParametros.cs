/*
 * Holds four settable parameters: three strings, including DataSol, and a nullable int, NumeroSol.
 */
namespace TabFisc.Mobile.Core.Interfaces
{
    public interface IDlgParametros
    {
        string DiligenciaSol { get; set; }
        string CidadeSol { get; set; }
        string DataSol { get; set; }
        int? NumeroSol { get; set; }
    }
}
