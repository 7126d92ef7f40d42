/*
 * Base class for record services. It lazily resolves its repository and the MvvmCross messenger,
 * exposes synchronous CRUD methods that forward to the repository, and wraps each one in an Async
 * method. Reads go through ExecuteAsync, which moves the work to the thread pool and holds the
 * SQLite connection lock for the whole call. Writes go through ExecuteAsyncInTransaction, which
 * also opens a transaction, commits on success, and rolls back and rethrows on any exception. The
 * virtual methods are what derived services override to add notifications or child handling.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.DataModels;
using Pohoda.Core.Providers;
using Pohoda.Core.Repository;
using Pohoda.Core.Util;
using SQLite;

namespace Pohoda.Core.EntityService
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public abstract class RecordServiceBase<TRecord, TRepository> : IRecordService<TRecord> where TRecord : class, new()
                                                                                            where TRepository : RecordRepositoryBase<TRecord>
    {
        private TRepository repository;
        /// <summary>
        /// Resolved on first use, not in a constructor, and then kept for later calls.
        /// </summary>
        protected TRepository Repository => repository ??= Mvx.IoCProvider.Resolve<TRepository>();

        private IMvxMessenger messenger;
        protected IMvxMessenger Messenger => messenger ?? (messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>());

        public Task<TRecord> GetEntityAsync(Expression<Func<TRecord, bool>> expression, CancellationToken token = default)
        {
            return this.ExecuteAsync(() => this.Repository.GetEntity(expression), token);
        }

        public Task<List<TRecord>> GetAllEntitiesAsync(CancellationToken token = default)
        {
            return this.ExecuteAsync(this.GetAllEntities, token);
        }

        public List<TRecord> GetAllEntities()
        {
            // ToList runs the query and loads every row into memory.
            return this.Repository.GetQuery().ToList();
        }

        public Task<List<TRecord>> QueryAsync(string sql, object[] args = null, CancellationToken token = default)
        {
            return this.ExecuteAsync(() => this.Repository.Query(sql, args), token);
        }

        public Task<bool> ExistAsync(Expression<Func<TRecord, bool>> expression, CancellationToken token = default)
        {
            // Returns true when GetEntity finds a match; the match itself is discarded.
            return this.ExecuteAsync(() => this.Repository.GetEntity(expression) != null, token);
        }

        public Task<bool> ExistAnyEntityAsync(CancellationToken token = default)
        {
            return this.ExecuteAsync(() => this.Repository.ExistsAnyEntity(), token);
        }

        public Task InsertEntityAsync(TRecord entity, CancellationToken token = default)
        {
            return this.ExecuteAsyncInTransaction(() => this.InsertEntity(entity), token);
        }

        public virtual void InsertEntity(TRecord entity)
        {
            this.Repository.InsertEntity(entity);
        }

        public Task InsertEntitiesAsync(IEnumerable<TRecord> entities, CancellationToken token = default)
        {
            return this.ExecuteAsyncInTransaction(() => this.InsertEntities(entities), token);
        }

        /// <summary>
        /// The batch methods are not virtual and call the repository directly, so overrides of
        /// InsertEntity or UpdateEntity in derived services do not run for batches.
        /// </summary>
        public void InsertEntities(IEnumerable<TRecord> entities)
        {
            this.Repository.InsertEntities(entities);
        }

        public Task UpdateEntityAsync(TRecord entity, CancellationToken token = default)
        {
            return this.ExecuteAsyncInTransaction(() => this.UpdateEntity(entity), token);
        }

        public virtual TRecord UpdateEntity(TRecord entity)
        {
            return this.Repository.UpdateEntity(entity);
        }

        public Task UpdateEntitiesAsync(IEnumerable<TRecord> entities, CancellationToken token = default)
        {
            return this.ExecuteAsyncInTransaction(() => this.UpdateEntities(entities), token);
        }

        public void UpdateEntities(IEnumerable<TRecord> entities)
        {
            this.Repository.UpdateEntities(entities);
        }

        public Task InsertOrUpdateEntityAsync(TRecord entity, CancellationToken token = default)
        {
            return this.ExecuteAsyncInTransaction(() => this.InsertOrUpdateEntity(entity), token);
        }

        public virtual TRecord InsertOrUpdateEntity(TRecord entity)
        {
            return this.Repository.InsertOrUpdateEntity(entity);
        }

        public Task DeleteEntityAsync(TRecord entity, CancellationToken token = default)
        {
            return this.ExecuteAsyncInTransaction(() => this.DeleteEntity(entity), token);
        }

        public virtual void DeleteEntity(TRecord entity)
        {
            this.Repository.DeleteEntity(entity);
        }

        public Task DeleteEntitiesAsync(IEnumerable<TRecord> entities, CancellationToken token = default)
        {
            return this.ExecuteAsyncInTransaction(() => this.DeleteEntities(entities), token);
        }

        public virtual void DeleteEntities(IEnumerable<TRecord> entities)
        {
            this.Repository.DeleteEntities(entities);
        }

        protected SQLiteConnectionWithLock GetConnection()
        {
            return Mvx.IoCProvider.Resolve<IDatabaseProvider>().Connection;
        }

        public Task ExecuteAsyncInTransaction(Action action, CancellationToken token = default)
        {
            return Task.Run(() =>
                {
                    // Cancellation is observed only up to this point; after it, the action runs to
                    // completion even if the token is cancelled.
                    token.ThrowIfCancellationRequested();

                    var connection = this.GetConnection();
                    // The lock is held for the whole transaction, so no other locked call on this
                    // connection can interleave statements with it.
                    using (connection.Lock())
                    {
                        connection.BeginTransaction();

                        try
                        {
                            action.Invoke();
                            connection.Commit();
                        } catch (Exception)
                        {
                            // Rollback runs for any exception, and throw; rethrows the original
                            // exception so the returned task faults with it.
                            connection.Rollback();
                            throw;
                        }
                    }
                }, token
                );
        }

        public Task ExecuteAsync(Action action, CancellationToken token)
        {
            return Task.Run(() =>
            {
                token.ThrowIfCancellationRequested();

                // No transaction is opened here; the lock only keeps other locked calls on this
                // connection out while the action runs.
                using (this.GetConnection().Lock())
                {
                    action.Invoke();
                }
            }, token);
        }

        public Task<TResult> ExecuteAsyncInTransaction<TResult>(Func<TResult> action, CancellationToken token = default)
        {
            return Task.Run(() =>
            {
                token.ThrowIfCancellationRequested();

                var connection = this.GetConnection();
                using (connection.Lock())
                {
                    connection.BeginTransaction();

                    try
                    {
                        // The result is returned only after Commit succeeds. If Commit throws, the
                        // catch rolls back and the caller gets the exception instead of the
                        // result.
                        var result = action.Invoke();
                        connection.Commit();
                        return result;
                    } catch (Exception)
                    {
                        connection.Rollback();
                        throw;
                    }
                }
            }, token
            );
        }

        public Task<TResult> ExecuteAsync<TResult>(Func<TResult> action, CancellationToken token)
        {
            return Task.Run(() =>
            {
                token.ThrowIfCancellationRequested();

                using (this.GetConnection().Lock())
                {
                    return action.Invoke();
                }
            }, token);
        }
    }
}
