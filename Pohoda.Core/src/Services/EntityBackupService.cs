/*
 * Stores a snapshot of any Guid-bearing entity as an EntityBackup record. The record holds a new
 * guid, the entity's type name and guid, its JSON form, the action and description given, and a
 * UTC timestamp. There are two entry points: a fire-and-forget one and an awaitable one. Both log
 * a failed insert instead of reporting it to the caller or the user.
 */
using System;
using System.Threading.Tasks;
using ServiceStack.Text;
using Pohoda.Core.DataModels;
using Pohoda.Core.EntityService;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Repository.Repositories;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services
{
    public class EntityBackupService : EntityServiceBase<EntityBackup, EntityBackupRepository>
    {
        /// <summary>
        /// Returns as soon as the insert starts, so the caller cannot tell whether the backup was
        /// saved. Building the record runs here, outside any try block, so an exception from it,
        /// such as a null entity, reaches the caller.
        /// </summary>
        public void BackupEntityOnBackground(IGuidSupport entity, string action, string description)
        {
            var entityBackup = CreateEntityBackupEntity(entity, action, description);
            InsertEntityBackupOnBackground(entityBackup);
        }

        /// <summary>
        /// async void lets the caller run on without awaiting. Because no caller can observe its
        /// exceptions, every insert error is caught and logged here.
        /// </summary>
        private async void InsertEntityBackupOnBackground(EntityBackup entityBackup)
        {
            try
            {
                await InsertEntityAsync(entityBackup);
            }
            catch (Exception exception)
            {
                //Not important enough to inform users that backup did not succeed
                LogProvider.ErrorLog.LogError(LoggedError.Create(exception, nameof(EntityBackupService) + "." + nameof(InsertEntityBackupOnBackground)));
            }
        }

        /// <summary>
        /// Both building and inserting run inside the try block, so awaiting this never throws;
        /// failures are only logged.
        /// </summary>
        public async Task BackupEntityAsync(IGuidSupport entity, string action, string description)
        {
            try
            {
                var entityBackup = CreateEntityBackupEntity(entity, action, description);
                await InsertEntityAsync(entityBackup);
            }
            catch (Exception exception)
            {
                //Not important enough to inform users that backup did not succeed
                LogProvider.ErrorLog.LogError(LoggedError.Create(exception, nameof(EntityBackupService) + "." + nameof(BackupEntityAsync)));
            }
        }

        private static EntityBackup CreateEntityBackupEntity(IGuidSupport entity, string action, string description)
        {
            return new EntityBackup
            {
                Guid = Guid.NewGuid(),
                EntityType = entity.GetType().FullName,
                EntityGuid = entity.Guid,
                EntityJsonData = JsonSerializer.SerializeToString(entity, entity.GetType()),
                Action = action,
                Description = description,
                DateCreated = DateTimeOffset.UtcNow
            };
        }
    }
}
