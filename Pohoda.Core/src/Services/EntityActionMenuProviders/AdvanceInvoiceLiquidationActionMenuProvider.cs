/*
 * Builds the action menu for a payment (liquidation) of an advance invoice. The loading override
 * fetches three things: the advance invoice's tax document, the advance invoice itself, and
 * whether the invoice has been deducted. It stores them on this instance, and the action getters
 * read them afterwards, so loading must finish before the actions are enumerated. The create
 * action needs several conditions to hold, while the show action depends only on a tax document
 * existing. Inherited cash-transaction, sync and delete actions follow, and any null action is
 * dropped when the base builds the holder.
 */
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Services.AdvanceInvoiceTaxDocumentCreationService;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;
using Pohoda.Core.Services.ViewModelServices.Transfer;
using Pohoda.Core.Util;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.EntityActionMenuProviders
{
    public class AdvanceInvoiceLiquidationActionMenuProvider : DocumentLiquidationActionMenuProvider<AdvanceInvoiceLiquidation>
    {
		private AdvanceInvoiceTaxDocument AdvanceInvoiceTaxDocument { get; set; }
		private AdvanceInvoice AdvanceInvoice { get; set; }

		protected override IEnumerable<EntityAction> GetEntitySpecificActions()
		{
			// The create action is considered only when the feature is available and the session
			// company is a VAT payer. The getter itself can still return null.
			if (AppFeatureDetection.IsAdvanceInvoiceTaxDocumentSupported && App.Session.Company.PayerType == PayerTypeEnum.VatPayer)
			{
				yield return GetCreateAdvanceInvoiceTaxDocumentAction();
			}
			yield return GetShowAdvanceInvoiceTaxDocumentDetailAction();
			foreach (EntityAction action in base.GetEntitySpecificActions())
				yield return action;
		}

		/// <summary>
		/// Replaces the base loading entirely, so the passed entity is used as is without the
		/// whole-entity check. All three lookups use the liquidation's InvoiceGuid.
		/// </summary>
		protected override async Task LoadEntityFromDatabase(AdvanceInvoiceLiquidation entity)
		{
			this.AdvanceInvoiceTaxDocument = await Mvx.IoCProvider.Resolve<AdvanceInvoiceTaxDocumentService>().GetAdvanceInvoiceTaxDocumentByAdvanceInvoiceGuidAsync(entity.InvoiceGuid);
			this.AdvanceInvoice = await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>().GetEntityAsync(entity.InvoiceGuid, default);
			Entity = entity;
			// The flag is written onto the passed entity instance, because Entity was just set to
			// it.
			Entity.IsAdvanceInvoiceDeducted = await Mvx.IoCProvider.Resolve<IssuedInvoiceService>().GetHasDeductionAsync(entity.InvoiceGuid);
		}

		private EntityAction GetCreateAdvanceInvoiceTaxDocumentAction()
		{
			// Returns null in any of three cases: a tax document already exists, the invoice is
			// already deducted, or the invoice is in a foreign currency.
			return (AdvanceInvoiceTaxDocument != null || Entity.IsAdvanceInvoiceDeducted || AdvanceInvoice.IsDocumentInForeignCurrency)  ?
				null :
				new EntityAction(
				text: SharedStrings.ListItemActionCreateAdvanceInvoiceTaxDocument,
				action: CreateAdvanceInvoiceTaxDocument,
				actionType: ActionTypeEnum.Neutral);
		}

		private async Task CreateAdvanceInvoiceTaxDocument()
		{
			await Mvx.IoCProvider.Resolve<IAdvanceInvoiceTaxDocumentCreationService>().CreateAdvanceInvoiceTaxDocument(Entity.InvoiceGuid);
		}

		/// <summary>
		/// Offered only when loading found a tax document for the invoice.
		/// </summary>
		private EntityAction GetShowAdvanceInvoiceTaxDocumentDetailAction()
		{
			return AdvanceInvoiceTaxDocument == null ?
				null :
				new EntityAction(
				text: SharedStrings.ListItemActionShowAdvanceInvoiceTaxDocument,
				action: ShowAdvanceInvoiceTaxDocumentDetail,
				actionType: ActionTypeEnum.Neutral);
		}

		private Task ShowAdvanceInvoiceTaxDocumentDetail()
		{
			return Mvx.IoCProvider.Resolve<AdvanceInvoiceIntoAdvanceInvoiceTaxDocumentTransferViewModelService>().ShowTargetDocumentHandlingSourceDocument(AdvanceInvoice);
		}
	}
}
