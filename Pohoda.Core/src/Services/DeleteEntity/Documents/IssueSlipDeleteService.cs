/*
 * Deletes an issue slip. It routes the slip to IssueSlipViewModelService, after closing the detail
 * screen, when any item is linked to a received order, and to the generic document deletion
 * otherwise.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using MvvmCross;
using Pohoda.Core.Services.ViewModelServices;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.DeleteEntity.Documents
{
    public class IssueSlipDeleteService : DocumentDeleteService<IssueSlip, IssueSlipItem>
    {
        /// <summary>
        /// Title string given to the shared delete flow for this document type.
        /// </summary>
        protected override string DeletedEntityTitle => SharedStrings.IssueSlipDeleteText;

        protected override async Task DeleteEntity()
        {
            // A single item with a received order is enough to choose the linked path.
            if (Entity.Items.Where(x => x.HasReceivedOrder).Any())
            {
                CloseDetailViewModelIfAvailable();
                await Mvx.IoCProvider.Resolve<IssueSlipViewModelService>().DeleteIssueSlipWithRelationToDocumentsAsync(Entity);
            }
            else
            {
                await base.DeleteEntity();
            }
        }
    }
}
