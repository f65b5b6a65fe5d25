/*
 * Builds and runs a parameterised SQL query over the local Art table and returns each row as an
 * ArtResultDTO, seen through IArtResult. The WHERE clause starts as a chain of always-true "N = N"
 * placeholders. Each filter that is set in the IArtParametros replaces its own placeholder with a
 * real condition and, for "?" conditions, adds a value to args. When an ART number is given, that
 * is the only filter used. Otherwise a payment-date interval is always applied, and the other
 * filters are added on top of it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TabFisc.Mobile.Core.DTO;
using TabFisc.Mobile.Core.Infra;
using TabFisc.Mobile.Core.Interfaces;
using TELMETRO.Mobile.Core.Extensions;
using TabFisc.Mobile.Core.Domain;

namespace TabFisc.Mobile.Core.QueryObjects
{
    public class ArtQuery
    {
        /// <summary>
        /// Parameters are read only inside ExecuteSqlQuery, so changes made to them between calls
        /// show up in the next query.
        /// </summary>
        IArtParametros _parametros;

        public ArtQuery(IArtParametros parametros)
        {
            _parametros = parametros;

        }

        /// <summary>
        /// Opens a Database for this call only and disposes it once the rows are in a list. The
        /// result is therefore fully read before the connection closes.
        /// </summary>
        public IList<IArtResult> ExecuteSqlQuery()
        {
            using (Database db = new Database())
            {

                // Each "N = N" placeholder is found later by exact text, so its spacing must not
                // change. Its place in this clause fixes where its "?" lands, and args are added
                // in that same order: 11 or 2, then 3 to 8, then 12. Placeholders 9 and 10 take no
                // argument.
                string SQL_QUERY = @"SELECT 
                    Art.NUMERO_ART                ART,             
                    Art.SEQUENCIA                 SEQUENCIA,
                    Art.SEQ_CONTRATANTE           SEQUENCIA_CONTRATANTE,
                    Art.PROPRIETARIO              PROPRIETARIO,
                    Art.CONTRATANTE               CONTRATANTE,
                    Art.CGC_CPF                   CGC_CPF,
					Art.OBRA_CEP                  CEP,
                    Art.OBRA_ENDERECO 			  ENDERECOOBRA,
                    Art.OBRA_BAIRRO 			  BAIRROOBRA,
                    Art.OBRA_ENDERECO_NUMERO      NUMERO_ENDERECO,
					Art.OBRA_ENDERECO_COMPLEMENTO COMPLEMENTO_ENDERECO,
                    Art.OBRA_CIDADE               CIDADE,
                    Art.PROFISSIONAL              PROFISSIONAL, 
                    Art.PROFISSIONAL_CARTEIRA     CARTEIRA_PROFISSIONAL,
                    Art.EMPRESA                   EMPRESA,
                    Art.DESCRICAO_COMPLEMENTAR    DESCRICAO_COMPLEMENTAR,
                    Art.DATA_PAGTO				  DATA_PAGAMENTO,
					Art.DATA_INICIO				  DATA_INICIO,
					Art.DATA_FIM				  DATA_FIM,
                    Art.AREA_TOTAL                AREA,
                    Art.UNIDADE_MEDIDA            UNIDADE_MEDIDA,
                    Art.OBRA_QUADRA               QUADRA,
                    Art.OBRA_LOTE                 LOTE,
                    Art.SITUACAO                  SITUACAO,
                    Art.TIPO_ART                  TIPO_ART,
					Art.ATIVIDADE_TECNICA		  SERVICOS,
                    Art.EMPRESA_REGISTRO          REGISTRO,
                    Art.COD_INSPETORIA            COD_INSPETORIA
                FROM
                    Art
				WHERE                    
                    11 = 11 AND
                    2 = 2 AND
                    3 = 3 AND
                    4 = 4 AND
                    5 = 5 AND
                    6 = 6 AND
                    7 = 7 AND
                    8 = 8 AND
                    9 = 9 AND
                    10 = 10 AND
					12 = 12 
                order by ART";
                // Newlines are removed and tabs and double spaces are reduced. The indentation
                // spaces that remain keep the tokens apart, and the single-spaced "N = N"
                // placeholders are not changed.
                SQL_QUERY = SQL_QUERY.Replace("  ", " ");
                SQL_QUERY = SQL_QUERY.Replace("\r\n", "");
                SQL_QUERY = SQL_QUERY.Replace("\t", " ");

                // The values must be added in the same order as the "?" marks in the final SQL,
                // because CreateCommand binds them by position.
                var args = new List<object>();

                // Set to 1 when any filter other than the payment interval is applied, and checked
                // after the last filter.
                int criterio = 0;
                // Every optional text filter here counts as set for any value other than the empty
                // string, null included. An ART number skips the date interval and every other
                // filter.
                if (_parametros.NumeroART != "")
                {
                    var sql = "Art.NUMERO_ART = ? ";
                    args.Add(_parametros.NumeroART);
                    SQL_QUERY = SQL_QUERY.Replace("11 = 11", sql);
                    criterio = 1;
                }
                else
                {
                    DateTime dataInicio = _parametros.DataInicio.ToDateTime();
                    // Turns the incoming text "dd/MM/yyyy hh:mm" into "yyyy-MM-dd". Splitting on
                    // '/' gives day, month and "yyyy hh:mm", and the year is the part before the
                    // space.
                    string[] datas = _parametros.DataInicio.Split('/');
                    string[] ultimo = datas[2].Split(' ');
                    string DATAINICIO = ultimo[0] + "-" + datas[1] + "-" + datas[0];


                    DateTime dataFim = _parametros.DataFim.ToDateTime();
                    // The end date is moved one day forward so payments on the last chosen day
                    // fall inside the BETWEEN range; the caller's DataFim is left as it was.
                    dataFim = dataFim.AddDays(+1);
                    // Written day first with '/' whatever the current culture, as the split below
                    // expects.
                    string dataFimTexto = dataFim.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                    string[] datas2 = dataFimTexto.Split('/');
                    string[] ultimo2 = datas2[2].Split(' ');
                    string DATAFIM = ultimo2[0] + "-" + datas2[1] + "-" + datas2[0];

                    // DATAINICIO must be added before DATAFIM to match the two "?" marks in
                    // BETWEEN.
                    string SQL_INTERVAL = "Art.DATA_PAGTO BETWEEN ? AND ? ";
                    args.Add(DATAINICIO);
                    args.Add(DATAFIM);
                    SQL_QUERY = SQL_QUERY.Replace("2 = 2", SQL_INTERVAL);

                    if (_parametros.Proprietario != "")
                    {
                        var newProprietario = _parametros.Proprietario;
                        // Spaces become wildcards, so the words only need to appear in order, with
                        // anything between them. For example, "A B" is searched as "%A%B%".
                        // Contratante below uses the same rule.
                        newProprietario = newProprietario.Replace(" ", "%");
                        var sql = "Art.PROPRIETARIO like ?";
                        args.Add("%" + newProprietario.ReplaceAccentUnderscore() + "%");
                        SQL_QUERY = SQL_QUERY.Replace("3 = 3", sql);
                        criterio = 1;
                    }
                    if (_parametros.EnderecoObra != "")
                    {
                        var newEndereco = _parametros.EnderecoObra;
                        var sql = "Art.OBRA_ENDERECO like ?";
                        // Only a trailing "%" is added, so the address must start with the given
                        // text. Bairro uses the same prefix match.
                        args.Add(newEndereco.ReplaceAccentUnderscore() + "%");
                        SQL_QUERY = SQL_QUERY.Replace("4 = 4", sql);
                        criterio = 1;
                    }
                    if (_parametros.Bairro != "")
                    {
                        var newBairro = _parametros.Bairro;
                        var sql = "Art.OBRA_BAIRRO like ?";
                        args.Add(newBairro.ReplaceAccentUnderscore() + "%");
                        SQL_QUERY = SQL_QUERY.Replace("5 = 5", sql);
                        criterio = 1;
                    }
                    if (_parametros.Cidade != "")
                    {
                        // Only the text before the first '-' is used, trimmed. For example, "X -
                        // Y" gives "X". No "%" is added around it, unlike the other LIKE filters.
                        var cidades = _parametros.Cidade.Split('-');
                        cidades[0] = cidades[0].Trim();
                        var newCidade = cidades[0];
                        var sql = "Art.OBRA_CIDADE like ?";
                        args.Add(newCidade.ReplaceAccentUnderscore());
                        SQL_QUERY = SQL_QUERY.Replace("6 = 6", sql);
                        criterio = 1;
                    }
                    if (_parametros.Contratante != "")
                    {
                        var newContratante = _parametros.Contratante;
                        newContratante = newContratante.Replace(" ", "%");
                        var sql = "Art.CONTRATANTE like ?";
                        args.Add("%" + newContratante.ReplaceAccentUnderscore() + "%");
                        SQL_QUERY = SQL_QUERY.Replace("7 = 7", sql);
                        criterio = 1;
                    }
                    if (_parametros.Carteira != "")
                    {

                        // The filter is applied only when the local Profissional table holds this
                        // carteira. Otherwise it is silently dropped and criterio stays unchanged.
                        var profissional =
                            db.Table<Profissional>().Where(x => x.Carteira == _parametros.Carteira).FirstOrDefault();
                        if (profissional != null)
                        {
                            var sql = "Art.PROFISSIONAL_CARTEIRA = ?";
                            args.Add(profissional.Carteira);
                            SQL_QUERY = SQL_QUERY.Replace("8 = 8", sql);
                            criterio = 1;
                        }
                    }
                    if (_parametros.RegistroVisto != null)
                    {
                        // The value is checked against the local Empresa table and then written
                        // straight into the SQL, so no entry is added to args.
                        var empresa = db.Table<Empresa>().Where(x => x.Id == _parametros.RegistroVisto.Value).FirstOrDefault();
                        if (empresa != null)
                        {
                            var registro = String.Format("Art.EMPRESA_REGISTRO = {0}", _parametros.RegistroVisto.Value);
                            SQL_QUERY = SQL_QUERY.Replace("9 = 9", registro);
                            criterio = 1;
                        }
                    }
                    if (_parametros.TipoObra != null)
                    {
                        // Written straight into the SQL like RegistroVisto, so no argument is
                        // added and the "?" order stays the same.
                        var tipoObra = String.Format("Art.TIPO_OBRA = {0}", _parametros.TipoObra);
                        SQL_QUERY = SQL_QUERY.Replace("10 = 10", tipoObra);
                        criterio = 1;
                    }
                    if (_parametros.NumeroObra != "")
                    {
                        var newNumeroObra = _parametros.NumeroObra;
                        var sql = "Art.OBRA_ENDERECO_NUMERO = ?";
                        args.Add(newNumeroObra.ReplaceAccentUnderscore());
                        SQL_QUERY = SQL_QUERY.Replace("12 = 12", sql);
                        criterio = 1;
                    }
                    // When only the payment interval was applied, placeholder 12 is replaced by an
                    // equality between OBRA_ENDERECO_NUMERO and a fixed text. Only rows holding
                    // that exact text can match.
                    if (criterio == 0)
                    {
                        var erro = "erro total tipo merda mesmo..";
                        var sql = String.Format("Art.OBRA_ENDERECO_NUMERO = '{0}'", erro.ReplaceAccentUnderscore());
                        SQL_QUERY = SQL_QUERY.Replace("12 = 12", sql);
                    }
                }

                // The result columns are mapped to ArtResultDTO by their aliases in the SELECT, so
                // renaming an alias breaks that mapping.
                var cmd = db.CreateCommand(SQL_QUERY, args.ToArray());
                return cmd.ExecuteQuery<ArtResultDTO>().ToList<IArtResult>();

            }
        }
    }
}
