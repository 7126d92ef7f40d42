using System;
using System.Linq.Expressions;

namespace Velsara.Common.Migration
{
    /// <summary>
    /// Minimal connection surface a migration may use; it is separate from the framework
    /// IDbConnection type.
    /// </summary>
    public interface IDbConnection
    {
        void RunInTransaction(Action action);
        T ExecuteScalar<T>(string query, params object[] args);
        int GetRecordCount<TEntity>() where TEntity : class, new();
        void CreateTable<T>();
        int Insert(object entity);
        TEntity GetLastOrDefault<TEntity>(Expression<Func<TEntity, bool>> filterExpr, Expression<Func<TEntity, object>> orderExpr) where TEntity : class, new();
    }
    /// <summary>
    ///     Implement this interface to create database migrations.
    /// </summary>
    public interface IDatabaseMigration
    {
        /// <summary>
        /// Version of the schema this migration produces.
        /// </summary>
        int Version { get; }

        /// <summary>
        ///     Initialize migration.
        /// </summary>
        void Init(IDbConnection connection, int version);

        /// <summary>
        ///     One migration currently contains one DDL script which is called in this function.
        /// </summary>
        void Up();

        /// <summary>
        /// Runs after Up has completed, for work that depends on the migrated schema.
        /// </summary>
        void DoAfterMigration();
    }
}
