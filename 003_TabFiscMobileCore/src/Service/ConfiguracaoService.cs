/*
 * Keeps the device's single configuration row (Id 1) and a pool of report numbers in the local
 * SQLite database. It records the last sync time, stores or clears the matricula of the
 * authenticated fiscal, counts free numbers and saves new ones. Every write runs inside a
 * transaction. Numbers saved by GravarNumeracoesDeRF go in without an IdRfTablet, which is exactly
 * what NumeracoesDeRFsDisponiveis counts.
 */
using System;
using System.Linq;
using TabFisc.Mobile.Core.Infra;
using SQLite;
using TabFisc.Mobile.Core.Repositories;
using TabFisc.Mobile.Core.Domain;
using TabFisc.Mobile.Core.DTO;
using TELMETRO.Mobile.Core.Extensions;


namespace TabFisc.Mobile.Core.Service
{
   public class ConfiguracaoService
    {
        public readonly Database _db;

        public ConfiguracaoService(Database db)
        {
            _db = db;
        }

        public void AtualizaUltimaSincronizacao()
        {
            _db.RunInTransaction(() =>
            {
                // Depends on the configuration row with Id 1 already existing.
                var configuracao = _db.Get<Configuracao>(x => x.Id == 1);
                configuracao.UltimaSincronizacao = DateTime.Now;
                _db.Update(configuracao);
            });
        }

        public string AutenticarFiscal(int matricula, string senha)
        {
            // An empty string means success; any other value is a message for the user.
            string retorno = "";
            if (matricula == 0)
            {
                return "É obrigatório selecionar o fiscal";
            }

            if (senha.Trim() == "")
            {
                return "A senha é obrigatória";
            }

            // The lambda writes its result into retorno, which is captured from the outer method.
            // An early return inside it leaves the configuration unchanged.
            _db.RunInTransaction((() =>
            {
                Repositorio<Fiscal> repo = new Repositorio<Fiscal>(_db);

                var configuracao = repo.Get<Configuracao>(1);
                var fiscal = repo.Get(matricula);
                if (fiscal == null)
                {
                    retorno = "Matrícula não localizada";
                    return;

                }

                // Comparing the ToUpper forms makes the password check case-insensitive, so "abc"
                // matches "ABC".
                if (fiscal.Senha_fiscal.ToUpper() != senha.ToUpper())
                {
                    retorno = "Senha não confere";
                    return;
                }
                configuracao.Fiscal = matricula;

                _db.Update(configuracao);
            }));
            return retorno;
        }


        public void DesconectarFiscal()
        {
            _db.RunInTransaction(() =>
            {
                Repositorio<Fiscal> repo = new Repositorio<Fiscal>(_db);
                var configuracao = repo.Get<Configuracao>(1);

                configuracao.Fiscal = null;

                _db.Update(configuracao);
            
            });
        }

        public int NumeracoesDeRFsDisponiveis()
        {
            // Rows whose IdRfTablet is null have not been assigned yet, so they count as
            // available.
            return _db.Table<NumeracaoRfTablet>().Where(x=>x.IdRfTablet==null).Count();
        }

        /// <summary>
        /// A block of report numbers is valid when its first number begins with four digits; any other reply is the
        /// service's message.
        /// </summary>
        public static bool NumeracaoValida(string primeira)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(primeira, @"^\d{4}");
        }

        public void GravarNumeracoesDeRF(string[] numeracoes)
        {
            if (numeracoes.Length == 0)
                return;

            // Only the first entry is checked. "1234-5" passes, but a reply that does not start
            // with four digits stores nothing.
            if (!NumeracaoValida(numeracoes[0]))
                return;

            // Uses its own Database instance, which is disposed after the insert, rather than _db.
            using (var bd = new Database())
            {
                bd.RunInTransaction(() =>
                {
                    for (int i = 0; i <= numeracoes.Length - 1; i++)
                    {
                        // Only NumeroProcesso is set, so IdRfTablet stays null and each inserted
                        // row counts as available.
                        bd.Execute("INSERT INTO NumeracaoRfTablet (NumeroProcesso) values (?) ;", numeracoes[i]);
                    }
                });
            }


        }


    }
}
