/*
 * Generic data access over a sqlite-net connection for entity type T, with filtered, ordered and
 * by-id reads and inserts. The default constructor opens its own Database, and the other reuses a
 * connection passed in. The repository never disposes the connection it holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SQLite;
using TabFisc.Mobile.Core.Infra;

namespace TabFisc.Mobile.Core.Repositories
{

    public class Repositorio<T> where T : new()
    {

        private readonly SQLiteConnection _db;

        public Repositorio()
        {
            _db = new Database();
        }

        public Repositorio(SQLiteConnection db)
        {
            _db = db;
        }

        /// <summary>
        /// Any exception raised by the lookup, including a missing row, is swallowed and returns
        /// default(U). A null result can therefore mean either "not found" or "failed".
        /// </summary>
        public U Get<U>(int id) where U : new()
        {
            try{
                return _db.Get<U>(id);
            }
            catch (Exception)
            {
                return default(U);
            }
        }

        public T Get(int id)
        {
            return Get<T>(id);
        }


        public T GetPorFiltro(Expression<Func<T, bool>> filtro)
        {
            return _db.Table<T>().Where(filtro).FirstOrDefault();
        }

        /// <summary>
        /// The query is deferred and runs only when the result is enumerated, so the connection
        /// must still be open at that point. U must be given even when ordem is null.
        /// </summary>
        public IEnumerable<T> ListarTodos<U>(Expression<Func<T, U>> ordem = null) 
        {
            if(ordem == null)
                return _db.Table<T>();

            return _db.Table<T>().OrderBy(ordem);
        }

        public IEnumerable<T> ListarPorFiltro(Expression<Func<T, bool>> filtro)
        {
            return _db.Table<T>().Where(filtro);
        }

        public IEnumerable<T> ListarPorFiltro<U>(Expression<Func<T, bool>> filtro, Expression<Func<T, U>> ordem = null)
        {
            if (ordem == null)
                return _db.Table<T>().Where(filtro);

            return _db.Table<T>().Where(filtro).OrderBy(ordem);
        }

        public IEnumerable<U> ListarEntityPorFiltro<U>(Expression<Func<U, bool>> filtro, Expression<Func<U, U>> ordem = null) where U : new()
        {
            if (ordem == null)
                return _db.Table<U>().Where(filtro);

            return _db.Table<U>().Where(filtro).OrderBy(ordem);
        }

        /// <summary>
        /// Returns sqlite-net's count of inserted rows, not the new key.
        /// </summary>
        public int Insert(object obj)
        {
            return _db.Insert(obj);
        }

    }
}
