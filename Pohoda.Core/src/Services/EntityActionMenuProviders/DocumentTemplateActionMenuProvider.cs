/*
 * Builds the action menu for a document template, titled with the template's name. The destination
 * document type decides which create actions appear: None yields both the issued-invoice and
 * advance-invoice actions, and a specific type yields only its own. Each create action asks the
 * template view-model service to build a document from the template. The generic arguments pick
 * the document, item and numerical-series types. Sync-details and delete actions follow.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;
using Pohoda.Core.Services.ViewModelServices;
using Velsara.CertValidator.Util;
using Velsara.Common.Constants.Enums;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.EntityActionMenuProviders
{
	public class DocumentTemplateActionMenuProvider : SyncableEntityActionMenuProvider<DocumentTemplate>
	{
		protected override string MenuMessage => Entity.DocumentTemplateName;

		protected override IEnumerable<EntityAction> GetEntitySpecificActions()
		{
			// For example, a destination of AdvanceInvoice skips this block and passes the next
			// check, so only the advance-invoice action is offered.
			if (Entity.DestinationDocumentType.In(DocumentTemplateDocumentTypeEnum.None, DocumentTemplateDocumentTypeEnum.IssuedInvoice))
			{
				yield return GetCreateInvoiceFromDocumentTemplateAction();
			}

			if (Entity.DestinationDocumentType.In(DocumentTemplateDocumentTypeEnum.None, DocumentTemplateDocumentTypeEnum.AdvanceInvoice))
			{
				yield return GetCreateAdvanceInvoiceFromDocumentTemplateAction();
			}

			foreach (EntityAction action in base.GetEntitySpecificActions())
			{
				yield return action;
			}
		}

		private EntityAction GetCreateInvoiceFromDocumentTemplateAction()
		{
			return new EntityAction(
				text: SharedStrings.CreatesIssuedInvoice,
				action: CreateIssuedInvoiceFromDocumentTemplate,
				actionType: ActionTypeEnum.Neutral);
		}

		private EntityAction GetCreateAdvanceInvoiceFromDocumentTemplateAction()
		{
			return new EntityAction(
				text: SharedStrings.CreatesAdvanceInvoice,
				action: CreateAdvanceInvoiceFromDocumentTemplate,
				actionType: ActionTypeEnum.Neutral);
		}

		private Task CreateIssuedInvoiceFromDocumentTemplate()
		{
			// The three type arguments must match: the document, its item type and its numerical
			// series.
			return Mvx.IoCProvider.Resolve<DocumentTemplateViewModelService>().
				CreateDocumentFromDocumentTemplateWithProgressIndicator<
				IssuedInvoice,
				IssuedInvoiceItem,
				IssuedInvoiceNumericalSerie>(Entity);
		}

		private Task CreateAdvanceInvoiceFromDocumentTemplate()
		{
			return Mvx.IoCProvider.Resolve<DocumentTemplateViewModelService>().
				CreateDocumentFromDocumentTemplateWithProgressIndicator<
				AdvanceInvoice,
				AdvanceInvoiceItem,
				AdvanceInvoiceNumericalSerie>(Entity);
		}
	}
}
