/*
 * Declares settable fields for one service entry tied to an ART through NUMERO_ART and
 * SEQUENCIA_ART.
 */
using System;
namespace TabFisc.Mobile.Core.Interfaces
{
    public interface IServicoArt
    {
        string NUMERO_ART { get; set; }
        short SEQUENCIA_ART { get; set; }
        DateTime? DATA_PAGTO { get; set; }
        string EMPRESA { get; set; }
        string PROFISSIONAL { get; set; }
        int CODIGO_SERVICO { get; set; }
        string SERVICO { get; set; }
        /// <summary>
        /// A short with no range enforced by this contract.
        /// </summary>
        short PROJETO_OU_EXECUCAO { get; set; }
        int? TITULO_ART { get; set; }


    }
}
