/*
 * Decides whether a requested list action must be blocked because a synchronization is running,
 * and alerts the user when it is blocked.
 */
using System.Collections.Generic;
using MvvmCross;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services.SynchronizationChecker
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class SynchronizationCheckerService : ISynchronizationCheckerService
    {
        /// <summary>
        /// Actions named here stay available during a sync. They are matched by exact string
        /// against the action text.
        /// </summary>
        private static readonly HashSet<string> ActionsAllowedDuringSync = new HashSet<string>
        {
            SharedStrings.ListItemActionPreview,
            SharedStrings.ListItemActionShare,
            SharedStrings.ListItemActionPrintReceipt,
            SharedStrings.ListItemActionSyncDetails,
        };

        /// <summary>Checks whether a synchronization is in progress and shows an alert to a user.</summary>
        /// <returns>Whether a synchronization is in progress.</returns>
        public bool CheckIfSynchronizationInProgress(string actionText)
        {
            // Not blocked when no sync is busy, when the action text is null, or when the action
            // is allowed.
            if (!SyncManager.Instance.IsBusy || actionText == null || ActionsAllowedDuringSync.Contains(actionText))
                return false;

            // The alert task is not awaited, so true is returned without waiting for the user to
            // dismiss the alert.
            Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertAsync(SharedStrings.CanNotPerformRequestedOperationBecauseSynchronizationIsInProgress);

            return true;
        }
    }
}
