/*
 * Declares a settable property contract for one ART record, covering its sequences, contratante,
 * professional, company, work-site, dates and status. It holds no logic, so implementers decide
 * storage and validation.
 */
using System;
namespace TabFisc.Mobile.Core.Interfaces
{
    public interface IArtResult
    {
        //ART
        string ART { get; set; }
        short SEQUENCIA { get; set; }
        short SEQUENCIA_CONTRATANTE { get; set; }

        //Contratante
        string CONTRATANTE { get; set; }
        string PROPRIETARIO { get; set; }
        string ENDERECOOBRA { get; set; }
        string BAIRROOBRA { get; set; }
        string NUMERO_ENDERECO { get; set; }
        string COMPLEMENTO_ENDERECO { get; set; }
        string CEP { get; set; }
        string CIDADE { get; set; }
        decimal CODIGO_PROFISSIONAL { get; set; }  
        string PROFISSIONAL { get; set; }
        string CARTEIRA_PROFISSIONAL { get; set; }
        int COD_INSPETORIA { get; set; }
        /// <summary>
        /// The company code and registration are nullable, so a record can have no company.
        /// CODIGO_PROFISSIONAL is not nullable and defaults to zero.
        /// </summary>
        decimal? CODIGO_EMPRESA { get; set; }
        decimal? REGISTRO_EMPRESA { get; set; }
        string EMPRESA { get; set; }
        string CGC_CPF { get; set; }

        string TIPO_OBRA { get; set; }
        string SERVICOS { get; set; }
        string PROCESSOS_ART { get; set; }
        string DESCRICAO_COMPLEMENTAR { get; set; }
        /// <summary>
        /// DATA_PAGAMENTO is a non-nullable DateTime, while DATA_INICIO and DATA_FIM below are
        /// plain strings with no format enforced here.
        /// </summary>
        DateTime DATA_PAGAMENTO { get; set; }
        string DATA_INICIO { get; set; }
        string DATA_FIM { get; set; }

        /// <summary>
        /// AREA is a string, so any numeric use of it needs parsing by the caller.
        /// </summary>
        string AREA { get; set; }
        string UNIDADE_MEDIDA { get; set; }
        string QUADRA { get; set; }
        string LOTE { get; set; }

        string SITUACAO { get; set; }
        string TIPO_ART { get; set; }
        bool ART_SECUNDARIA { get; set; }


    }
}
