/*
 * Keeps only NUMERO_ART, SEQUENCIA_ART and CODIGO_SERVICO, a subset of IServicoArt's fields.
 */
namespace TabFisc.Mobile.Core.Interfaces
{
    public interface IServicoArtOffline
    {
        string NUMERO_ART { get; set; }
        short SEQUENCIA_ART { get; set; }
        int CODIGO_SERVICO { get; set; }
    }
}
