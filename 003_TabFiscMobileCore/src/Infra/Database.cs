/*
 * Opens the app's SQLite file at one fixed path, either as a long-lived Database connection or
 * through static helpers that each open and dispose their own short connection. DbCriado checks
 * that the file exists, and the other readers use it as a guard before opening. They read the
 * single Configuracao row with Id 1 or count Fiscal rows. CriarTabelas creates whichever tables
 * are missing and seeds Configuracao and CidadesPR on their first creation. AtualizaDB creates the
 * tables when the file is absent and then adds missing columns through CriaCampo. The helpers open
 * plain SQLiteConnection instances, so the instr redefinition made in the Database constructor
 * does not apply to them.
 */
using System;
using System.IO;
using SQLite;
using TabFisc.Mobile.Core.Domain;

namespace TabFisc.Mobile.Core.Infra
{   
    public class Database : SQLiteConnection
    {
        /// <summary>
        /// Written to VersaoDatabase only when the Configuracao table is first created; each
        /// CriaCampo call later overwrites that column with the version it is given.
        /// </summary>
        private const string VERSAO_DB = "5.1";
        /// <summary>
        /// Every connection in this class, both the instance and the static helpers, opens this
        /// same file.
        /// </summary>
        private static readonly string DATA_FILE = Path.Combine("/sdcard/.hidden Telmetro/", "telmetro_data.db");
       
        /// <summary>
        /// The false argument makes sqlite-net store DateTime values as text rather than ticks;
        /// every connection here passes the same flag, so dates such as UltimaSincronizacao are
        /// read back in the format they were written.
        /// </summary>
        public Database() : base(DATA_FILE, false)
        {
            // The searches rely on string.Contains becoming LIKE '%x%' (case-insensitive, '%' in x a wildcard);
            // sqlite-net 1.11 emits instr() instead, so instr gets that meaning on this connection.
            SQLitePCL.raw.sqlite3_create_function(Handle, "instr", 2, null, ContemComoLike);
        }

        /// <summary>
        /// Gives instr(text, pattern) the meaning of LIKE '%pattern%'. A NULL argument yields NULL,
        /// as LIKE would. The pattern is regex-escaped, which leaves '%' and '_' untouched, and
        /// then '%' becomes '.*' and '_' becomes '.'. IsMatch is unanchored, so a match anywhere
        /// counts, case is ignored, and Singleline lets '.' cross line breaks. Example: text "Rua
        /// Alfa" with pattern "al%a" gives regex "al.*a", which matches "Alfa", so the result is 1.
        /// The result is always 1 or 0, never a position.
        /// </summary>
        private static void ContemComoLike(SQLitePCL.sqlite3_context contexto, object dados, SQLitePCL.sqlite3_value[] args)
        {
            if (SQLitePCL.raw.sqlite3_value_type(args[0]) == SQLitePCL.raw.SQLITE_NULL || SQLitePCL.raw.sqlite3_value_type(args[1]) == SQLitePCL.raw.SQLITE_NULL)
            {
                SQLitePCL.raw.sqlite3_result_null(contexto);
                return;
            }
            var padrao = System.Text.RegularExpressions.Regex.Escape(SQLitePCL.raw.sqlite3_value_text(args[1]).utf8_to_string()).Replace("%", ".*").Replace("_", ".");
            var texto = SQLitePCL.raw.sqlite3_value_text(args[0]).utf8_to_string();
            SQLitePCL.raw.sqlite3_result_int(contexto, System.Text.RegularExpressions.Regex.IsMatch(texto, padrao, System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline) ? 1 : 0);
        }
        
        /// <summary>
        /// Looks only at whether the file exists, not at its tables or contents.
        /// </summary>
        public static bool DbCriado()
        {
            return File.Exists(DATA_FILE);
        }

        /// <summary>
        /// True only when the file exists, the Configuracao row with Id 1 is found, and its Fiscal
        /// is set; CriarTabelas inserts that row with Fiscal null, so a freshly created database
        /// reports false.
        /// </summary>
        public static bool DbConfigurado()
        {
            if (!Database.DbCriado())
            {
                return false;
            }

            using (var db = new SQLiteConnection(DATA_FILE, false))
            {
                var config = db.Get<Configuracao>(x => x.Id == 1);

                if (config == null)
                {
                    return false;
                }

                return (config.Fiscal != null);
            }
        }

        /// <summary>
        /// Returns "" when the file is absent; otherwise it reads VersaoDatabase from row Id 1, and
        /// First() throws if that row is missing.
        /// </summary>
        public static string Versao()
        {
            if (!Database.DbCriado())
            {
                return "";
            }

            using (var db = new SQLiteConnection(DATA_FILE, false))
            {
                return db.Table<Configuracao>().Where(x => x.Id == 1).First().VersaoDatabase;
            }
        }

        /// <summary>
        /// Returns null when the file is absent; like Versao, it needs the Configuracao row with Id
        /// 1 to exist.
        /// </summary>
        public static DateTime? DataUltimaSincronizacao()
        {
            if (!Database.DbCriado())
            {
                return null;
            }

            using (var db = new SQLiteConnection(DATA_FILE, false))
            {
                return db.Table<Configuracao>().Where(x => x.Id == 1).First().UltimaSincronizacao;
            }
        }

        /// <summary>
        /// Like its siblings this checks DbCriado first, so that opening the connection never
        /// creates an empty file before the database has been set up.
        /// </summary>
        public static bool FiscaisImportados()
        {
            if (!Database.DbCriado())
            {
                return false;
            }

            using (var db = new SQLiteConnection(DATA_FILE, false))
            {
                // True as soon as the Fiscal table holds at least one row.
                return db.Table<Fiscal>().Count() > 0;
            }
        }

        /// <summary>
        /// For each table it looks up sqlite_master by exact name and creates the table only when
        /// it is absent. Existing tables are never altered here, so new columns on an existing
        /// database come from AtualizaDB. Opening the connection creates the file if it does not
        /// exist.
        /// </summary>
        public static void CriarTabelas()
        {
            using (var db = new SQLiteConnection(DATA_FILE, false))
            {
                #region Configuração

                // Configuracao is created together with its single row Id 1, which every reader in
                // this class looks up; if the table already exists, the row is not inserted again.
                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='Configuracao';") == 0)
                {
                    db.CreateTable<Configuracao>();
                    db.Insert(new Configuracao { Id = 1, Fiscal = null, VersaoDatabase = VERSAO_DB });
                }

                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='Riv';") == 0)
                {
                    db.CreateTable<Riv>();
                }

                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='RfTabletRiv';") == 0)
                {
                    db.CreateTable<RfTabletRiv>();
                }

                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='LogTabelas';") == 0)
                {
                    db.CreateTable<LogTabelas>();
                }

                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='RFsEnviados';") == 0)
                {
                    db.CreateTable<RFsEnviados>();
                }
    
                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='acoesEspeciais';") == 0)
                {
                    db.CreateTable<acoesEspeciais>();
                }
                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='imagensGaleria';") == 0)
                {
                    db.CreateTable<imagensGaleria>();
                }

                #endregion


                #region Tabelas estaticas
                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='NumeracaoRfTablet';") == 0)
                {
                    db.CreateTable<NumeracaoRfTablet>();
                }

                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='Fiscal';") == 0)
                {
                    db.CreateTable<Fiscal>();
                }

                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='TipoDeObra';") == 0)
                {
                    db.CreateTable<TipoDeObra>();
                }

                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='TipoDeServico';") == 0)
                {
                    db.CreateTable<TipoDeServico>();
                }

                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='Profissional';") == 0)
                {
                    db.CreateTable<Profissional>();
                }

                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='Empresa';") == 0)
                {
                    db.CreateTable<Empresa>();
                }

                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='TipoDeFiscalizacaoTablet';") == 0)
                {
                    db.CreateTable<TipoDeFiscalizacaoTablet>();
                }

                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='TipoDeInfracao';") == 0)
                {
                    db.CreateTable<TipoDeInfracao>();
                }

                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='TipoOrganograma';") == 0)
                {
                    db.CreateTable<TipoOrganograma>();
                }

                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='FaseDaObra';") == 0)
                {
                    db.CreateTable<FaseDaObra>();
                }

                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='Organograma';") == 0)
                {
                    db.CreateTable<Organograma>();
                }

                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='Distr';") == 0)
                {
                    db.CreateTable<Distr>();
                }
                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='UnidadeDeMedida';") == 0)
                {
                    db.CreateTable<UnidadeDeMedida>();
                }

                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='Cep';") == 0)
                {
                    db.CreateTable<Cep>();
                }

                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='RfTablet';") == 0)
                {
                    db.CreateTable<RfTablet>();
                }

                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='DlgRfTablet';") == 0)
                {
                    db.CreateTable<DlgRfTablet>();
                }

                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='DlgTabletMov';") == 0)
                {
                    db.CreateTable<DlgTabletMov>();
                }

                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='DocumentoTablet';") == 0)
                {
                    db.CreateTable<DocumentoTablet>();
                }

                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='IrregularidadeTablet';") == 0)
                {
                    db.CreateTable<IrregularidadeTablet>();
                }

                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='AnexoTablet';") == 0)
                {
                    db.CreateTable<AnexoTablet>();
                }

                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='Titulo';") == 0)
                {
                    db.CreateTable<Titulo>();
                }

                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='Inspetorias';") == 0)
                {
                    db.CreateTable<Inspetorias>();
                }
                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='eventoDiligencia';") == 0)
                {
                    db.CreateTable<eventoDiligencia>();
                }
                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='Constatacao';") == 0)
                {
                    db.CreateTable<Constatacao>();
                }

                // CidadesPR is seeded from Cep.INSERT_SQL_CIDADES_PR only in the run that creates
                // the table, so changes to that SQL do not reach a database where the table
                // already exists; the DELETE makes the insert start from an empty table.
                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='CidadesPR';") == 0)
                {
                    db.CreateTable<CidadesPR>();

                    db.Execute("DELETE FROM CidadesPR");
                    db.Execute(Cep.INSERT_SQL_CIDADES_PR);
                }

                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='Art';") == 0)
                {
                    db.CreateTable<Art>();
                }
                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='ArtServicos';") == 0)
                {
                    db.CreateTable<ArtServicos>();
                }
                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='Atividade';") == 0)
                {
                    db.CreateTable<Atividade>();
                }
                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='InfracaoAtividade';") == 0)
                {
                    db.CreateTable<InfracaoAtividade>();
                }
                if (db.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type='table' AND name='RfInfracaoAtividade';") == 0)
                {
                    db.CreateTable<RfInfracaoAtividade>();
                }
                #endregion
            }
        }

        /// <summary>
        /// When the file is absent it first builds every table through CriarTabelas; when the file
        /// exists, tables are not created here, so the column probes below assume their tables are
        /// already present. The probes then add any column the file still lacks.
        /// </summary>
        public static void AtualizaDB()
        {
            if (!Database.DbCriado())
            {
                Database.CriarTabelas();                
            }
            
            // Each CriaCampo call rewrites VersaoDatabase to its last argument, so after this
            // block Versao returns "9,0" whether or not any column was added.
            using (var db = new SQLiteConnection(DATA_FILE, false))
            {
                // The type strings go to SQLite as declared column types; by SQLite's affinity
                // rules "varchar" gets TEXT affinity, "int" INTEGER, and "bool" NUMERIC.
                CriaCampo<Empresa>(db, "UltimaAtualizacao", "varchar"                   , "Empresa"     , "9,0");
                CriaCampo<Profissional>(db, "UltimaAtualizacao", "varchar"              , "Profissional", "9,0");

                CriaCampo<Art>(db, "PROFISSIONAL_CARTEIRA", "varchar"                   , "Art"         , "9,0");
                CriaCampo<Art>(db, "COD_INSPETORIA", "int"                              , "Art"         , "9,0");

                CriaCampo<CidadesPR>(db, "IdInsp", "int"                                , "CidadesPR"   , "9,0");
                CriaCampo<Cep>(db, "IdInsp", "int"                                      , "Cep"         , "9,0");


                CriaCampo<RfTablet>(db, "GraosProdutosArmazenados", "varchar"           , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosCapacidadeSilo", "varchar"                , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosCapacidadeArmazem", "varchar"             , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraostemSecagem", "bool"                       , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraostemBeneficiamento", "bool"                , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraostemClassificacao", "bool"                 , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraostemOrganico", "bool"                      , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosARTSecagem", "varchar"                    , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosResponsavelSecagem", "varchar"            , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosResponsavelNomeSecagem", "varchar"        , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosARTBeneficiamento", "varchar"             , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosResponsavelBeneficiamento", "varchar"     , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosResponsavelNomeBeneficiamento", "varchar" , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosARTClassificacao", "varchar"              , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosResponsavelClassificacao", "varchar"      , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosResponsavelNomeClassificacao", "varchar"  , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosARTOrganico", "varchar"                   , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosResponsavelOrganico", "varchar"           , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosResponsavelNomeOrganico", "varchar"       , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosARTPPCI", "varchar"                       , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosResponsavelPPCI", "varchar"               , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosResponsavelNomePPCI", "varchar"           , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosARTPPRA", "varchar"                       , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosResponsavelPPRA", "varchar"               , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosResponsavelNomePPRA", "varchar"           , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosARTSPDA", "varchar"                       , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosResponsavelSPDA", "varchar"               , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosResponsavelNomeSPDA", "varchar"           , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosCaldeira", "varchar"                      , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosBalanca", "varchar"                       , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosTransformador", "varchar"                 , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosDesratizacao", "varchar"                  , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosAmbiental", "varchar"                     , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosAgrotoxicos", "varchar"                   , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosNotaFiscal", "varchar"                    , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "GraosAviacao", "varchar"                       , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "retornaTipoART", "varchar"                     , "RfTablet"    , "9,0");
                CriaCampo<RfTablet>(db, "RivTemp", "varchar"                            , "RfTablet"    , "9,0");
            }
        }

        /// <summary>
        /// Probes for a column by selecting it from the table. SQLite resolves column names when it
        /// prepares the statement, so the probe fails with "no such column" even on an empty table,
        /// and only then is the column added with ALTER TABLE. The rows and the type T only serve
        /// the query mapping and are discarded. nomeCampo, nomeTabela and tipoCampo go into the SQL
        /// text exactly as passed.
        /// </summary>
        private static void CriaCampo<T>(SQLiteConnection db, string nomeCampo, string tipoCampo, string nomeTabela, string novaVersao) where T : new()
        {
            try
            {
                db.Query<T>(string.Format("SELECT {0} FROM {1} WHERE 1=1 LIMIT 1;", nomeCampo, nomeTabela));                
            }
            catch (SQLiteException ex)
            {
                // Only this message triggers the ALTER; any other SQLiteException, such as a
                // missing table, is caught and the call ends without adding anything.
                if (ex.Message.Contains("no such column"))
                    db.Execute(string.Format("ALTER TABLE {0} ADD COLUMN {1} {2}", nomeTabela, nomeCampo, tipoCampo));
            }
            finally
            {
                // Runs in finally, so the version update happens after every probe, whether the
                // column existed, was added, or the probe failed for another reason.
                db.Execute("UPDATE Configuracao SET VersaoDatabase = ?;", novaVersao);                
            }
        }
         
      
    }

    
}
