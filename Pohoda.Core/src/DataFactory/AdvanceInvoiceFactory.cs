/*
 * Creates and clones advance invoices, always typed as issued advance invoices. A new invoice gets
 * its due date from DocumentHelper.GetDueDate, and its SymConst and IsAdvanceAccountedInPH from
 * the session company. A clone copies the header fields, starts with no deducted amount and an
 * empty item list that the item factory then fills. SpecificClone recomputes the due date for the
 * clone's date, but only after the shared cash register and bank account resolution has succeeded.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Helpers;
using Velsara.Common.Util;

namespace Pohoda.Core.DataFactory
{
	public class AdvanceInvoiceFactory : AccountableDocumentFactory<AdvanceInvoice, AdvanceInvoiceItem>
	{
		public override async Task<AdvanceInvoice> Instantiate()
		{
			AdvanceInvoice item = await base.Instantiate();

			item.DateDue = await DocumentHelper.GetDueDate(item.Date, item.Guid, Velsara.Common.Constants.Enums.DocumentTypeEnum.AdvanceInvoice, item.BusinessPartnerGuid, item.PaymentTypeGuid);
			item.SymConst = App.Session.Company.InvSymConst;
			item.IsAdvanceAccountedInPH = App.Session.Company.InvIsAdvanceAccountedInPH;
			item.AdvanceInvoiceType = AdvanceInvoiceTypeEnum.IssuedAdvanceInvoice;

			return item;
		}

		/// <summary>
		/// The variable symbol is parsed from the document number rather than copied.
		/// </summary>
		protected override void LoadSymVar(ref AdvanceInvoice document) => document.SymVar = DocumentHelper.ParseSymVar(document.DocumentNumber);

		protected override async Task<AdvanceInvoice> CloneDocumentInstance(AdvanceInvoice document)
		{
			AdvanceInvoice clone = await base.CloneDocumentInstance(document);

			clone.DateAccounting = document.DateAccounting;
			clone.DateDue = document.DateDue;
			// A copy starts with nothing deducted from the advance.
			clone.DeductedAmount = 0;
			clone.SymConst = document.SymConst;
			clone.SymSpec = document.SymSpec;
			clone.IsAdvanceAccountedInPH = document.IsAdvanceAccountedInPH;
			clone.PaymentTypeGuid = document.PaymentTypeGuid;
			// A fresh list lets CloneDocumentItemsInstance fill the clone without touching the
			// original's items.
			clone.Items = new List<AdvanceInvoiceItem>();
			clone.AdvanceInvoiceType = AdvanceInvoiceTypeEnum.IssuedAdvanceInvoice;

			await CloneDocumentItemsInstance(document, clone);

			return clone;
		}

		protected override async Task<CommonOperationResult> SpecificClone(AdvanceInvoice clone, AdvanceInvoice originalDocument)
		{
			CommonOperationResult result = await base.SpecificClone(clone, originalDocument);
			// If the base could not resolve a cash register, the due date and foreign currency
			// data are left unchanged.
			if (result.IsOk == false)
			{
				return result;
			}

			// This uses the clone's date, partner and payment type together with the original
			// document's guid.
			clone.DateDue = await DocumentHelper.GetDueDate(clone.Date, originalDocument.Guid, Velsara.Common.Constants.Enums.DocumentTypeEnum.AdvanceInvoice, clone.BusinessPartnerGuid, clone.PaymentTypeGuid);

			await CloneForeignCurrencyProperties(clone, originalDocument);

			return result;
		}

		public override DocumentItemFactory<AdvanceInvoice, AdvanceInvoiceItem> GetItemFactory() => new AdvanceInvoiceItemFactory();
	}
}
