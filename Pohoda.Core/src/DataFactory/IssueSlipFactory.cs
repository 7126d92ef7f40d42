using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Velsara.Common.Util;

namespace Pohoda.Core.DataFactory
{
    /// <summary>
    /// Trida <c>IssueSlipFactory</c> reprezentuje tovarni tridu vytvarejici instance vydejky
    ///</summary>        
    public class IssueSlipFactory : DocumentFactory<IssueSlip, IssueSlipItem>
    {
        protected override async Task<IssueSlip> CloneDocumentInstance(IssueSlip document)
        {
            var clone = await base.CloneDocumentInstance(document);
            // A copied issue slip always starts unfinished, whatever the original status was.
            clone.IssueSlipStatus = IssueSlipStatusEnum.Unfinished;
            clone.DateOrder = document.DateOrder; // This field is used for monthly issue slips, so its value need to be used
            clone.NumberOrder = document.NumberOrder; // This field is used for monthly issue slips, so its value need to be used

            clone.Items = new List<IssueSlipItem>();
            await CloneDocumentItemsInstance(document, clone);

            return clone;
        }

        /// <summary>
        /// Text comes from the company default; requires a session company.
        /// </summary>
        protected override IssueSlip LoadText(IssueSlip item)
        {
            item.Text = App.Session.Company.IssueSlipText;
            return item;
        }

        /// <summary>
        /// Issue slips carry no variable symbol.
        /// </summary>
        protected override void LoadSymVar(ref IssueSlip document) { }

        protected override async Task<CommonOperationResult> SpecificClone(IssueSlip clone, IssueSlip originalDocument)
        {
            await CloneForeignCurrencyProperties(clone, originalDocument);
            // Order links are cleared only when needed, after items are cloned.
            RemoveRelationToReceivedOrderIfNeeded(clone.Items);

            return CommonOperationResult.Ok();
        }

        public override DocumentItemFactory<IssueSlip, IssueSlipItem>
            GetItemFactory()
        {
            return new IssueSlipItemFactory();
        }
    }
}
