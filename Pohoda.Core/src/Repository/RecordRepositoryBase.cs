/*
 * Supplies the generic sqlite-net create, read, update and delete operations that the entity
 * repositories build on. Every method fetches the shared connection through GetConnection, which
 * resolves the database provider from the IoC container on each call. Most members are virtual so
 * derived repositories can add hooks or switch to key-based behaviour. Bulk inserts and updates
 * return early on empty input and otherwise do not open a transaction of their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Providers;
using Pohoda.Core.Util;
using SQLite;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Repository
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public abstract class RecordRepositoryBase<TEntity> : IRecordRepository<TEntity>
        where TEntity : class, new()
    {
        /// <summary>
        /// Resolving per call means each operation uses whatever connection the provider currently
        /// holds.
        /// </summary>
        protected SQLiteConnectionWithLock GetConnection()
        {
            var databaseProvider = Mvx.IoCProvider.Resolve<IDatabaseProvider>();

            return databaseProvider.Connection;
        }

        public TEntity GetEntity(System.Linq.Expressions.Expression<Func<TEntity, bool>> expression)
        {
            // Returns null when no row matches the expression.
            return GetQuery().Where(expression).FirstOrDefault();
        }

        public List<TEntity> Query(string sql, object[] args = null)
        {
            if (args == null)
            {
                // A null argument list is swapped for an empty one so the SQL can run with no
                // parameters.
                args = new object[] {};
            }
            
            return GetConnection().Query<TEntity>(sql, args);
        }
        
        public virtual TableQuery<TEntity> GetQuery()
        {
            return GetConnection().Table<TEntity>();
        }
        


        public virtual bool ExistsAnyEntity()
        {
            // Counts straight from the table rather than through GetQuery, so a subclass's
            // narrowed query does not affect this answer.
            var allEntityCount = GetConnection().Table<TEntity>()
                .Count();
            
            return allEntityCount > 0;
        }

        public virtual TEntity InsertEntity(TEntity entity)
        {
            GetConnection().Insert(entity);
            return entity;
        }

        public virtual void InsertEntities(IEnumerable<TEntity> entities)
        {
            var entityList = entities.AsList();
            //nothing to insert
            if (!entityList.Any())
            {
                return;
            }

            // False means sqlite-net opens no transaction of its own for the batch.
            GetConnection().InsertAll(entityList, false);
        }
        

        public virtual TEntity UpdateEntity(TEntity entity)
        {
            GetConnection().Update(entity);
            return entity;
        }

        public virtual void UpdateEntities(IEnumerable<TEntity> entities)
        {
            var entityList = entities.AsList();
            //nothing to update
            if (!entityList.Any())
            {
                return;
            }

            GetConnection().UpdateAll(entityList, false);
        }



        public virtual TEntity InsertOrUpdateEntity(TEntity entity)
        {
            // Uses SQLite INSERT OR REPLACE, so an existing row with the same primary key is
            // replaced rather than updated field by field.
            GetConnection().InsertOrReplace(entity);
            return entity;
        }

        public virtual void DeleteEntities(IEnumerable<TEntity> entities)
        {
            foreach (var entity in entities)
            {
                DeleteEntity(entity);
            }
        }

        public virtual DeleteEntityResult DeleteEntity(TEntity entity)
        {
            // sqlite-net deletes by the entity's primary key; zero rows means nothing with that
            // key was stored.
            var rowsAffected = GetConnection().Delete(entity);
            if (rowsAffected <= 0)
            {
                return DeleteEntityResult.WasNotDeleted();
            }
            return DeleteEntityResult.WasDeleted();
        }

        public virtual void DeleteAllEntities()
        {
            GetConnection().DeleteAll<TEntity>();
        }
        
        public void DeleteAllByRelationIds(string whereClauseEntityIdSelector, IList<Guid> whereClauseIds)
        {
            var mapping = GetConnection().GetMapping<TEntity>();
            // The column name is inserted as given, and each id is written in "D" form and quoted,
            // so two ids become IN ('id1','id2').
            var sql = "DELETE " +
                      $" FROM {mapping.TableName} " +
                      $" WHERE {whereClauseEntityIdSelector} IN ('{whereClauseIds.Select(x => x.ToString("D")).JoinStringsWith("','")}')";

            GetConnection().Execute(sql);
        }
    }
}
