/*
 * Maps an entity type, given generically or as a Type, to its database table name.
 */
using System;

namespace Pohoda.Core.Services.DatabaseServices
{
    public interface IDatabaseTableNameProvider
    {
        string GetTableName<TEntity>();

        string GetTableName(Type entityType);
    }
}
