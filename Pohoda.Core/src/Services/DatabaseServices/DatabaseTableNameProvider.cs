/*
 * Looks up the table name that the sqlite-net mapping gives an entity type, by generic argument or
 * by Type.
 */
using System;
using Pohoda.Core.Providers;
using Pohoda.Core.Util;
using SQLite;

namespace Pohoda.Core.Services.DatabaseServices
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class DatabaseTableNameProvider : IDatabaseTableNameProvider
    {
        private readonly IDatabaseProvider databaseProvider;

        public DatabaseTableNameProvider(IDatabaseProvider databaseProvider)
        {
            this.databaseProvider = databaseProvider;
        }

        public string GetTableName<TEntity>()
        {
            // The provider's connection must be a SQLiteConnection; any other type makes this cast
            // throw InvalidCastException.
            var databaseConnection = (SQLiteConnection)this.databaseProvider.Connection;

            // GetMapping reads the type's mapping attributes when the connection has not cached a
            // mapping for it yet.
            return databaseConnection.GetMapping<TEntity>().TableName;
        }

        public string GetTableName(Type entityType)
        {
            var databaseConnection = (SQLiteConnection)this.databaseProvider.Connection;

            return databaseConnection.GetMapping(entityType).TableName;
        }
    }
}
