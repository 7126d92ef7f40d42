/*
 * Extends the document menu for documents that can be paid through liquidations. While the
 * document is unpaid, a pay entry is put in front of the inherited actions. Choosing it either
 * goes straight to a standalone liquidation or asks the user to pick standalone or
 * cash-transaction liquidation, as decided by the overridable
 * ShouldLiquidateWithStandaloneLiquidation. Deletion is also limited by the document's liquidation
 * status.
 */
using ChoiceEnums = Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using IDocumentWithLiquidations = Pohoda.Core.DataModels.Interfaces.IDocumentWithLiquidations;
using System.Threading.Tasks;
using System.Collections.Generic;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.Services.DocumentLiquidationHandler;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;
using Velsara.Common.Util;
using MvvmCross;

namespace Pohoda.Core.Services.EntityActionMenuProviders.Documents
{
    public abstract class DocumentWithLiquidationsActionMenuProvider<TDocument, TLiquidation>
        : DocumentActionMenuProvider<TDocument>
            where TDocument : class, IDocumentWithLiquidations, new()
            where TLiquidation : class, ILiquidation, ISyncableEntity, new()
    {
        protected override IEnumerable<EntityAction> GetEntitySpecificActions()
        {
            yield return GetLiquidateDocumentAction();
            foreach (var entityAction in base.GetEntitySpecificActions())
                yield return entityAction;
        }

        /// <summary>
        /// Deletion is offered only when the entity is deletable and the liquidation service
        /// reports no cash-transaction liquidation for it. The service is queried by the entity's
        /// Guid each time the menu is built.
        /// </summary>
        protected override EntityAction GetDeleteAction()
        {
            if(!Entity.IsDeletable)
                return null;

            var documentLiquidationStatus = Mvx.IoCProvider.Resolve<IDocumentLiquidationService<TLiquidation>>().GetDocumentLiquidationStatusInfo(Entity.Guid);
            return !documentLiquidationStatus.HasCashTransactionLiquidation
                ? new(SharedStrings.ListItemActionDelete, Delete, ActionTypeEnum.Destructive) 
                : null;
        }

        private EntityAction GetLiquidateDocumentAction()
        {
            // A document whose Zaplacena flag is set gets no pay entry.
            if (Entity.Zaplacena)
                return null;

            return new(SharedStrings.ListItemActionPay, ShowLiquidateDocumentDialog, ActionTypeEnum.Neutral);
        }

        private Task ShowLiquidateDocumentDialog()
        {
            // By default, documents in a foreign currency skip the choice dialog and are
            // liquidated standalone.
            if (ShouldLiquidateWithStandaloneLiquidation())
                return Mvx.IoCProvider.Resolve<IDocumentLiquidationHandlerService<TDocument>>().LiquidateDocumentWithStandaloneLiquidation(Entity);

            return ShowChooseLiquidationTypeActionSheet();
        }

        /// <summary>
        /// Subclasses override this to force standalone liquidation in more cases; returning true
        /// removes the cash-transaction choice.
        /// </summary>
        protected virtual bool ShouldLiquidateWithStandaloneLiquidation()
        {
            return Entity.IsDocumentInForeignCurrency;
        }

        private Task ShowChooseLiquidationTypeActionSheet()
        {
            // There are two choices. Each pairs a label and an enum value with a handler that
            // resolves the liquidation handler service only when invoked.
            var dialogItems = Enumerables.Create(
                ChoiceDialogItem.Create(SharedStrings.LiquidationTypeStandalone, ChoiceEnums.OpenLiquidationChoiceEnum.OpenLiquidationDetail,
                    async () =>
                    {
                        await Mvx.IoCProvider.Resolve<IDocumentLiquidationHandlerService<TDocument>>().LiquidateDocumentWithStandaloneLiquidation(Entity);
                    }),
                ChoiceDialogItem.Create(SharedStrings.LiquidationTypeWithCashTransaction, ChoiceEnums.OpenLiquidationChoiceEnum.OpenCashTransactionDetail,
                    async () =>
                    {
                        await Mvx.IoCProvider.Resolve<IDocumentLiquidationHandlerService<TDocument>>().LiquidateDocumentWithCashTransaction(Entity);
                    }));

            var dialogArgs = ChoiceDialogArgs.CreateWithTitle(SharedStrings.ChooseLiquidationType, dialogItems, true);

            return Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(dialogArgs);
        }
    }
}
