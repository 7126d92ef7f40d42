/*
 * Assembles the shared action list for documents: print, then either send by email or preview,
 * then share, copy and refund, followed by whatever the syncable-entity base yields. Subclasses
 * add entries by overriding GetEntitySpecificActions and yielding their own before these. They can
 * also replace single entries through the virtual print, copy and refund getters.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using Pohoda.Core.DataModels;
using Pohoda.Core.Services.PrintEntity;
using Pohoda.Core.Services.CopyEntity;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;
using Pohoda.Core.Util;
using MvvmCross;

namespace Pohoda.Core.Services.EntityActionMenuProviders.Documents
{
    public abstract class DocumentActionMenuProvider<TDocument> : SyncableEntityActionMenuProvider<TDocument> where TDocument : class, IDocument
    {
        protected override string MenuMessage => Entity.DocumentNumber;

        protected override IEnumerable<EntityAction> GetEntitySpecificActions()
        {
            yield return GetPrintAction();
            // The feature flag picks exactly one of the two PDF entries, so the list holds
            // send-by-email or preview but never both.
            if (AppFeatureDetection.IsSendByEmailActionSupported)
                yield return GetSendByEmailAction();
            else
                yield return GetViewAction();
            yield return GetShareAction();
            // The copy and refund getters may return null, and that null is yielded as it is.
            yield return GetCopyAction();
            yield return GetRefundAction();
            foreach (var entityAction in base.GetEntitySpecificActions())
                yield return entityAction;
        }

        protected virtual EntityAction GetPrintAction()
        {
            // The print service is resolved and bound to Entity through SetDocument when the
            // action is built, so the handler is a method group on that already configured
            // instance.
            return new(SharedStrings.ListItemActionPrintReceipt, Mvx.IoCProvider.Resolve<IDocumentPrintService<TDocument>>().SetDocument(Entity).ShowPrintReceiptPicker, ActionTypeEnum.Neutral);
        }

        protected EntityAction GetShareAction()
        {
            return new(SharedStrings.ListItemActionShare, Mvx.IoCProvider.Resolve<IDocumentPrintService<TDocument>>().SetDocument(Entity).ShowSharePdfReportTypePicker, ActionTypeEnum.Neutral);
        }

        protected EntityAction GetSendByEmailAction()
        {
            return new(SharedStrings.ListItemActionSendByEmail, Mvx.IoCProvider.Resolve<IDocumentPrintService<TDocument>>().SetDocument(Entity).ShowSendByEmailPdfReportTypePicker, ActionTypeEnum.Neutral);
        }

        protected EntityAction GetViewAction()
        {
            return new(SharedStrings.ListItemActionPreview, Mvx.IoCProvider.Resolve<IDocumentPrintService<TDocument>>().SetDocument(Entity).ShowViewPdfReportTypePicker, ActionTypeEnum.Neutral);
        }

        protected virtual EntityAction GetCopyAction()
        {
            // Returns null for documents whose IsCloneable is false. The local function resolves
            // the copy service only when the action runs.
            if (!Entity.IsCloneable)
                return null;

            return new(SharedStrings.ListItemActionCopy, CopyEntity, ActionTypeEnum.Neutral);

            async Task CopyEntity()
            {
                await Mvx.IoCProvider.Resolve<IEntityCopyService<TDocument>>().CopyEntity(Entity);
            }
        }

        protected virtual EntityAction GetRefundAction()
        {
            return null;
        }
    }
}
