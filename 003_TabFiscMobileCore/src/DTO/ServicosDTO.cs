/*
 * Maps the rows of SQL, which lists for one RF both its documents and its irregularities, each
 * with its service description, arrolado letter and the ART or notification process it points to.
 * One class serves both kinds of row, and Tipo tells them apart.
 */
namespace TabFisc.Mobile.Core.DTO 
{ 
    public class ServicosDTO
    {
        /// <summary>
        /// Takes two positional parameters, and both are the same RF id: the first filters
        /// DocumentoTablet and the second IrregularidadeTablet. Rows whose TipoDeServicoART has no
        /// TipoDeServico match are dropped by the inner joins. TipoArrolado 1, 2 and 3 become 'P',
        /// 'E' and 'L', and any other value becomes NULL. Because the two branches carry different
        /// Tipo letters, UNION can only merge identical rows within one branch. Documents ('D')
        /// come before irregularities ('I'), and each group is ordered by Id.
        /// </summary>
        public const string SQL = @"
        SELECT DADOS.* FROM
        (        
            SELECT 
                doc.Id                  as Id,
                doc.Sequencia           as Sequencia,
                'D'                     as Tipo,
                tpserv.Descricao        as Servico,
                case doc.TipoArrolado 
                    when 1 then 'P' 
                    when 2 then 'E' 
                    when 3 then 'L'
                end                     as TipoArrolado,
                doc.NumeroART           as ArtOuProcessoDestino
            FROM 
                DocumentoTablet doc
            INNER JOIN 
                TipoDeServico tpserv on tpserv.Id = doc.TipoDeServicoART
            WHERE
                doc.idRf = ?
            UNION 
            SELECT 
                irr.Id                          as Id,
                irr.Sequencia                   as Sequencia,
                'I'                             as Tipo,
                tpserv.Descricao                as Servico,
                case irr.TipoArrolado 
                    when 1 then 'P' 
                    when 2 then 'E' 
                    when 3 then 'L'
                end                             as TipoArrolado,
                irr.NumeroProcessoNotificacao   as ArtOuProcessoDestino
            FROM 
                IrregularidadeTablet irr
            INNER JOIN 
                TipoDeServico tpserv on tpserv.Id = irr.TipoDeServicoART
            WHERE
                irr.idRf = ?
        ) DADOS
        ORDER BY
            DADOS.Tipo,
            DADOS.Id";
        
        public int Id { get; set; }

        public int Sequencia { get; set; }

        /// <summary>
        /// 'D' for a DocumentoTablet row, 'I' for an IrregularidadeTablet row.
        /// </summary>
        public string Tipo { get; set; }

        public string Servico { get; set; }
        
        /// <summary>
        /// 'P', 'E', 'L', or null when the stored code is outside 1 to 3.
        /// </summary>
        public string TipoArrolado { get; set; }

        /// <summary>
        /// The document's NumeroART or the irregularity's NumeroProcessoNotificacao, depending on
        /// Tipo.
        /// </summary>
        public string ArtOuProcessoDestino { get; set; }
    }
}
