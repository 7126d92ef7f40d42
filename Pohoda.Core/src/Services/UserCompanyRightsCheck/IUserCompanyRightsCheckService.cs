using System;
using System.Threading.Tasks;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.Services.UserCompanyRightsCheck
{
    /// <summary>
    /// Service manage information that user has right for operation or not
    /// </summary>
    public interface IUserCompanyRightsCheckService
    {
        /// <summary>
        /// Return true, if user has enough right for insert or not
        /// </summary>
        Task<bool> CanAddNewEntity<TEntity>(int countOfRecordsBeingCreated = 1);

        /// <summary>
        /// Return true, if user has enough right for edit or not
        /// </summary>
        Task<bool> CanEditEntity();

        /// <summary>
        /// Return true, if user has enough right for delete or not
        /// </summary>
        Task<bool> CanDeleteEntity();

        /// <summary>
        /// Return true, if user has enough right for print or not
        /// </summary>
        Task<bool> CanExecutePrint();
        
        /// <summary>
        /// Returns true if the user has sufficient rights to add a standalone payment
        /// </summary>
        Task<bool> CanExecuteAddStandalonePayment();

        /// <summary>
        /// Returns true if the user can upload the entire database or if the user can perform an overall synchronization
        /// </summary>
        bool CanSendDatabaseOrExecuteOverallSync();

        /// <summary>
        /// Check if the user has rights for the action and when the user doesn't have rights, the action is stopped without result
        /// </summary>
        Task DoWithRightsCheck(Func<Task> action, Func<Task<bool>> rightsCheckFunc);

        /// <summary>
        /// Check if the user has rights for the action and when the user doesn't have rights, the action is stopped without result
        /// </summary>
        Task DoWithRightsCheck(Action action, Func<Task<bool>> rightsCheckFunc);

        /// <summary>
        /// Clears the rights.
        /// </summary>
        void ClearRights();
    }
}
