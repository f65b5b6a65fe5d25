/*
 * Clears and reloads the local Art and ArtServicos tables from ART data returned by the sync web
 * service. Both Remove overloads delete ArtServicos rows before their Art rows inside one database
 * transaction. Persist turns each service item into an Art row, flattening its nested activity
 * items into one text field, and writes it with InsertOrReplace. The caller supplies the open
 * Database and owns its lifetime.
 */
using System;
using System.Linq;
using TELMETRO.Mobile.Core.Extensions;
using TabFisc.Mobile.Core.Domain;
using SQLite;
using TabFisc.Mobile.Core.Infra;
using TabFisc.Mobile.TabFiscSyncWS;


namespace TabFisc.Mobile.Services
{
    public class ArtOnlineToOfflineService
    {

        public void Remove(Database db, DadosArtOfflineDTO[] lstARTs)
        {
            // sqlite-net rolls back the whole transaction if any statement throws, so a failure
            // part way through the list leaves both tables unchanged.
            db.RunInTransaction(() =>
            {
                foreach (var item in lstARTs)
                {
                    // Rows are matched on NUMERO_ART plus SEQUENCIA, filled from the DTO's
                    // SEQUENCIA_ART.
                    string sqlCommandServ = @"
                        DELETE FROM ArtServicos
                        WHERE NUMERO_ART = ? AND SEQUENCIA = ?";
                    db.Execute(sqlCommandServ, item.NUMERO_ART, item.SEQUENCIA_ART);

                    string sqlCommandMI = @"
                        DELETE FROM Art 
                        WHERE NUMERO_ART = ? AND SEQUENCIA = ?";
                    db.Execute(sqlCommandMI, item.NUMERO_ART, item.SEQUENCIA_ART);
                }
            });
        }

        /// <summary>
        /// Both statements have no WHERE clause, so every row in both tables is removed.
        /// </summary>
        public int Remove(Database db, string cidade, DateTime dataInicio, DateTime dataFim)
        {
            int qtdeRegDelete = 0;
            var sqlDeleteART = @"DELETE FROM  Art ";
            var sqlDeleteServ = @"DELETE FROM ArtServicos";
            db.RunInTransaction(() =>
            {
                db.Execute(sqlDeleteServ);
                // The returned count comes only from the Art delete; the ArtServicos count is
                // discarded.
                qtdeRegDelete = db.Execute(sqlDeleteART);
            });
            return qtdeRegDelete;
        }
        public void Persist(Database db, TabFiscSyncWSArtImporta.Sdt_BuscaAr_SaiSdt_BuscaAr_SaiItem[] lstARTs, int Inspetoria)
        {
            for (int i = 0; i <= lstARTs.Count()-1; i++)
            {
                DateTime dtData2 = DateTime.MinValue;
                DateTime dtData = lstARTs[i].Sai_DataRegistro;
                dtData = dtData.ToUniversalTime();
                if (DateTime.TryParse(String.Format("{0:yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'}", dtData), out dtData2))
                {
                    string atividadeTecnica = "";

                    // Concatenates every item's technical activity and its specific activity,
                    // separated by one newline, with items separated by a blank line. For example,
                    // items (A, a) and (B, b) give "A\na\n\nB\nb". With no items the field stays
                    // empty.
                    for (int j = 0; j <= lstARTs[i].Sai_Item.Count()-1; j++)
                    {
                        if (j == 0)
                        {
                            atividadeTecnica = lstARTs[i].Sai_Item[j].PrfSaiIte_AtvTec + "\n" + lstARTs[i].Sai_Item[j].PrfSaiIte_AtvEsp;
                        }
                        else
                        {
                            atividadeTecnica = atividadeTecnica + "\n\n" + lstARTs[i].Sai_Item[j].PrfSaiIte_AtvTec + "\n" + lstARTs[i].Sai_Item[j].PrfSaiIte_AtvEsp;
                        }
                    }
                    // Stays empty unless UtilText.EhNuloOuVazio reports the service value as not
                    // null or empty.
                    string CrtProf = "";
                    if (!UtilText.EhNuloOuVazio(lstARTs[i].Sdt_CrtProf))
                        CrtProf = lstARTs[i].Sdt_CrtProf;

                    var art = new Art
                    {
                        NUMERO_ART = lstARTs[i].Sai_NroArt,
                        PROFISSIONAL = lstARTs[i].Sai_NomeProf,
                        EMPRESA = lstARTs[i].Sai_NomeEmp,
                        CONTRATANTE = lstARTs[i].Sai_NomeCtr,
                        DATA_PAGTO = lstARTs[i].Sai_DataRegistro,
                        PROPRIETARIO = (lstARTs[i].Sai_NomeProp ?? "").RemoveAcentuação(),
                        OBRA_ENDERECO = (lstARTs[i].Sai_EndObra ?? "").RemoveAcentuação(),
                        OBRA_ENDERECO_NUMERO = Convert.ToString(lstARTs[i].Sai_NroObra),
                        OBRA_ENDERECO_COMPLEMENTO = (lstARTs[i].Sai_CplObra ?? "").RemoveAcentuação(),
                        OBRA_BAIRRO = (lstARTs[i].Sai_BairroObra ?? "").RemoveAcentuação(),
                        OBRA_CIDADE = (lstARTs[i].Sai_MunObra ?? "").RemoveAcentuação(),
                        ATIVIDADE_TECNICA = atividadeTecnica,
                        SITUACAO = lstARTs[i].Sai_Situacao,
                        AREA_TOTAL = Convert.ToString(lstARTs[i].Sai_AreDim),
                        CGC_CPF = lstARTs[i].Sai_CpjCtn,
                        OBRA_CEP = Convert.ToString(lstARTs[i].Sai_CepObr),
                        COD_INSPETORIA = Inspetoria,
                        PROFISSIONAL_CARTEIRA = CrtProf,
                        EMPRESA_REGISTRO = lstARTs[i].Sdt_NroRegEmp
                      
                    };
                    // sqlite-net InsertOrReplace overwrites an existing row with the same primary
                    // key, so importing the same ART again updates it rather than adding a
                    // duplicate.
                    db.InsertOrReplace(art);
                }
            }
            db.RunInTransaction(() =>
                {
                });
        }
    }

}
