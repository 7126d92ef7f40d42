/*
 * Adapts a SQLite-net locked connection to the migration framework's IDbConnection interface by
 * forwarding each call to the wrapped connection. The wrapper keeps no state besides that
 * connection, which the constructor stores unchanged and Connection exposes for callers that need
 * the full SQLite API.
 */
using System;
using System.Linq.Expressions;
using SQLite;

namespace Pohoda.Core.Persistence.Migration
{
    public class DbConnectionWrapper : Velsara.Common.Migration.IDbConnection
    {
        private readonly SQLiteConnectionWithLock connection;

        public SQLiteConnectionWithLock Connection => connection;

        public DbConnectionWrapper(SQLiteConnectionWithLock connection)
        {
            this.connection = connection;
        }

        public void RunInTransaction(Action action)
        {
            connection.RunInTransaction(action);
        }

        public TResult ExecuteScalar<TResult>(string query, params object[] args)
        {
            return connection.ExecuteScalar<TResult>(query, args);
        }

        public int GetRecordCount<TEntity>() where TEntity : class, new()
        {
            return connection.Table<TEntity>().Count();
        }

        public void CreateTable<TEntity>()
        {
            // CreateFlags.None adds no implicit primary key or indexes beyond what the entity's
            // attributes declare.
            connection.CreateTable<TEntity>(CreateFlags.None);
        }

        public int Insert(object entity)
        {
            return connection.Insert(entity);
        }

        /// <summary>
        /// Returns the matching row with the highest orderExpr value, or null when no row matches;
        /// a null filterExpr means every row is considered.
        /// </summary>
        public TEntity GetLastOrDefault<TEntity>(Expression<Func<TEntity, bool>> filterExpr, Expression<Func<TEntity, object>> orderExpr) where TEntity : class, new()
        {
            TableQuery<TEntity> query = connection.Table<TEntity>();
            if (filterExpr != null)
            {
                query = query.Where(filterExpr);
            }

            return query.OrderByDescending(orderExpr).FirstOrDefault();
        }
    }
}
