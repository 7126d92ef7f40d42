/*
 * Loads and saves a user together with that user's rights in one company. Reading fetches the user
 * first. It then loads the rights row for that user and company, and then the warehouse rights
 * keyed by that row's Guid. Saving runs in a transaction and upserts the user. It then inserts the
 * rights row or updates it while keeping the stored identity. Finally it compares warehouse rights
 * by Guid with the stored set to decide which rows to delete, insert and update.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Rights;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Repository.Repositories.UserInformation;
using Velsara.Common.Extensions;

namespace Pohoda.Core.EntityService.Services
{
    public class UserInfoService : EntityServiceBase<UserInfo, UserInfoRepository>
    {
        /// <summary>
        /// Resolved once in the constructor and used for reads and for writes of the company rights
        /// row. The save path resolves a local warehouse rights repository of its own instead of
        /// using the field.
        /// </summary>
        private readonly UserCompanyRightsRepository userCompanyRightsRepository;
        private readonly WarehouseRightRepository warehouseRightsRepository;

        public UserInfoService()
        {
            userCompanyRightsRepository = Mvx.IoCProvider.Resolve<UserCompanyRightsRepository>();
            warehouseRightsRepository = Mvx.IoCProvider.Resolve<WarehouseRightRepository>();
        }

        public Task<UserInfo> GetUserInfoWithRightsAsync(Guid usedId, Guid companyId, CancellationToken token = default)
            => ExecuteAsync(() =>
            {
                return GetUserInfoWithRights(usedId, companyId);
            }, token);

        /// <summary>
        /// Returns null when the user does not exist. Otherwise it returns the user with
        /// UserCompanyRights set, and that may itself be null when no rights row exists for this
        /// company.
        /// </summary>
        public UserInfo GetUserInfoWithRights(Guid userId, Guid companyId)
        {
            var user = GetEntity(userId);
            if (user == null)
            {
                return null;
            }

            user.UserCompanyRights = LoadUserCompanyRights(userId, companyId);
            return user;
        }

        private UserCompanyRights LoadUserCompanyRights(Guid userGuid, Guid companyGuid)
        {
            var userCompanyRights = userCompanyRightsRepository.GetUserCompanyRights(userGuid, companyGuid);

            if (userCompanyRights != null)
            {
                userCompanyRights.WarehouseRights = warehouseRightsRepository.GetWarehouseRights(userCompanyRights.Guid);
            }

            return userCompanyRights;
        }

        public Task InsertOrUpdateUserInfoWithRightsAsync(UserInfo userInfo, Guid companyId,CancellationToken token = default)
            => ExecuteAsyncInTransaction(() =>
                {
                    InsertOrUpdateUserInfoWithRights(userInfo, companyId);
                }, token);

        /// <summary>
        /// Throws when the rights are null or the company id is empty, before anything is written.
        /// </summary>
        public void InsertOrUpdateUserInfoWithRights(UserInfo userInfo, Guid companyId)
        {
            var newRights = userInfo.UserCompanyRights;
            if (newRights == null)
            {
                throw new Exception("User rights cannot be null");
            }

            if (companyId.IsEmpty())
            {
                throw new Exception("Company id cannot be empty.");
            }

            InsertOrUpdateEntity(userInfo);
            var userId = userInfo.Guid;

            // Read after the user upsert but before the new rights are saved, so it holds the
            // stored state. That state decides between insert and update and is the baseline for
            // the warehouse comparison.
            var currentRights = LoadUserCompanyRights(userId, companyId);
            var isNewCurrentRights = currentRights == null;
            if (isNewCurrentRights)
            {
                newRights.Guid = Guid.NewGuid();
                newRights.UserGuid = userId;
                newRights.CompanyGuid = companyId;
                userCompanyRightsRepository.InsertEntity(newRights);
            }
            else
            {
                // Copies the stored identity onto the incoming object so the update hits the
                // existing row, whatever Guid, user or company the caller set.
                newRights.Guid = currentRights.Guid;
                newRights.UserGuid = currentRights.UserGuid;
                newRights.CompanyGuid = currentRights.CompanyGuid;
                userCompanyRightsRepository.UpdateEntity(newRights);
            }

            // Warehouse rights are matched by Guid against the stored set. RemovedItems are
            // deleted, NewItems are inserted, and the Current side of each UpdatedItems entry is
            // updated.
            var changes = newRights.WarehouseRights.DetermineChangesFrom(currentRights?.WarehouseRights, x => x.Guid);

            var warehouseRightsRepository = Mvx.IoCProvider.Resolve<WarehouseRightRepository>();
            warehouseRightsRepository.DeleteEntities(changes.RemovedItems);

            var addedItems = changes.NewItems;
            var updatedItems = changes.UpdatedItems.Select(i => i.Current).ToList();
            // Both added and updated rows are pointed at the rights Guid settled above, which for
            // a new rights row is the freshly generated one.
            foreach (var warehouseRights in addedItems.Concat(updatedItems))
            {
                warehouseRights.UserCompanyRightsGuid = newRights.Guid;
            }
            warehouseRightsRepository.InsertEntities(addedItems);
            warehouseRightsRepository.UpdateEntities(updatedItems);
        }

        /// <summary>
        /// Builds an unsaved rights object with a fresh Guid, both access flags on and
        /// ModifiedDateOfRights at DateTimeOffset.MinValue. Nothing is written to a repository
        /// here.
        /// </summary>
        public UserCompanyRights CreateDefaultUserCompanyRights(Guid userId, Guid companyId)
        {
            return new()
            {
                Guid = Guid.NewGuid(),
                UserGuid = userId,
                CompanyGuid = companyId,
                HasAccessToDocumentsOfOtherUsers = true,
                HasAccessToDashboard = true,
                ModifiedDateOfRights = DateTimeOffset.MinValue
            };
        }
    }
}
