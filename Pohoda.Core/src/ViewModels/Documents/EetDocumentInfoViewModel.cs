/*
 * Read-only view model for a document's EET information: child notifications are ignored, creating
 * a new entity does nothing, and the main floating action is reported as unavailable and does
 * nothing if invoked.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Core.ViewModels.Documents
{
    public class EetDocumentInfoViewModel : EntityViewModelBase<EetDocumentInfo, NavigationParentItemDetail>

    {
        protected override void NotifyChildren(ParentDataObjectChanged message)
        {
            // nothing to do here
        }

        protected override void NotifyChildrenDataProperty(ParentDataChanged message)
        {
            // nothing to do here
        }

        protected override Task CreateNewEntityAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returning false reports the main floating action as unavailable on this view.
        /// </summary>
        protected override Task<bool> CheckCanExecuteMainFabAction()
        {
            return Task.FromResult(false);
        }

        public override Task MainFabActionAsync()
        {
            return Task.CompletedTask;
        }

    }
}
