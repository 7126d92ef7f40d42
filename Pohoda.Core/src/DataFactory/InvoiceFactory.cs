/*
 * Creates and clones invoices on top of the accountable-document factory. A new invoice gets its
 * due date from DocumentHelper, its tax date set to its issue date, and the company's constant
 * symbol when a company session exists. Cloning copies symbols, dates and payment type, then
 * clones items through InvoiceItemFactory, skipping liquidation lines from advance invoices and
 * resetting each copy's transfer type. SpecificClone recomputes due and tax dates from the clone's
 * own date, partner and payment type, then clones foreign-currency properties.
 */
using System;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using System.Collections.Generic;
using Pohoda.Core.DataTypes.Results;
using System.Linq;
using Velsara.Common.Extensions;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Helpers;
using Velsara.Common.Util;

namespace Pohoda.Core.DataFactory
{
	public class InvoiceFactory : AccountableDocumentFactory<Invoice, InvoiceItem>
	{
		public override async Task<Invoice> Instantiate()
		{
			var document = await base.Instantiate();

			// A null from the base factory is passed straight through.
			if (document == null)
			{
				return null;
			}

			if (App.Session?.Company != null)
			{
				// The due date uses the new document's own Guid together with the date, partner
				// and payment type the base factory set.
				document.DateDue = Pohoda.Core.Helpers.DocumentHelper.GetDueDate(document.Date, document.Guid, Velsara.Common.Constants.Enums.DocumentTypeEnum.IssuedInvoice, document.BusinessPartnerGuid, document.PaymentTypeGuid).Result;
			}

			// The tax date starts equal to the issue date whether or not a session exists.
			document.DateTax = document.Date;
			if (App.Session?.Company != null)
			{
				document.SymConst = App.Session.Company.InvSymConst;
			}

			return document;
		}

		protected override async Task<Invoice> CloneDocumentInstance(Invoice document)
		{
			// DateDue and DateTax copied below are assigned anew by SpecificClone.
			var clone = await base.CloneDocumentInstance(document);

			// clone advanced with inherited properties
			clone.SymConst = document.SymConst;
			clone.SymSpec = document.SymSpec;
			clone.DateDue = document.DateDue;
			clone.DateTax = document.DateTax;
			clone.PaymentTypeGuid = document.PaymentTypeGuid;

			// A fresh list, so the clone never shares its item list with the source;
			// CloneDocumentItemsInstance appends into it.
			clone.Items = new List<InvoiceItem>();
			await CloneDocumentItemsInstance(document, clone);

			return clone;
		}

		protected override async Task CloneDocumentItemsInstance(Invoice document, Invoice clonedDocument)
		{
			// Only the items returned by the rights filter are considered for cloning.
			var originalDocumentItems = await this.FilterDocumentItemsByUserStorageRightsAndShowAlert(document.Items);

			var documentItemCloneResults = new List<DocumentItemCloneResult<InvoiceItem>>();
			var itemFactory = GetItemFactory();

			// Liquidation lines from advance invoices are left out of the copy; other items are
			// cloned one by one.
			foreach (var originalDocumentItem in originalDocumentItems.Where(i => i.Transferred != TransferTypeEnum.LiquidationFromAdvanceInvoice))
			{
				var itemCloneResult = await itemFactory.CloneDocumentItemInstance(originalDocumentItem);
				documentItemCloneResults.Add(itemCloneResult);

				var clonedItem = itemCloneResult.DocumentItem;
				// Overrides whatever transfer type InvoiceItemFactory kept, so every item copied
				// here ends as None.
				clonedItem.Transferred = TransferTypeEnum.None;
				clonedDocument.Items.Add(clonedItem);
			}

			// Receives the unfiltered source items alongside the clones.
			this.SetParentItemGuid(document.Items, clonedDocument.Items);
			// Result messages are handled once, after all items are cloned.
			await itemFactory.ProcessDocumentItemResultsAndShowMessageIfNeeded(documentItemCloneResults);
		}

		protected override async Task<CommonOperationResult> SpecificClone(Invoice clone, Invoice originalDocument)
		{
			var specificCloneResult = await base.SpecificClone(clone, originalDocument);
			// A failed base clone is returned at once, leaving dates and currency untouched.
			if (!specificCloneResult.IsOk)
			{
				return specificCloneResult;
			}

			// Recomputed for the clone's date, partner and payment type, but with the source
			// document's Guid.
			clone.DateDue = await DocumentHelper.GetDueDate(clone.Date, originalDocument.Guid, Velsara.Common.Constants.Enums.DocumentTypeEnum.IssuedInvoice, clone.BusinessPartnerGuid, clone.PaymentTypeGuid);
			clone.DateTax = clone.Date;

			await this.CloneForeignCurrencyProperties(clone, originalDocument);
			this.RemoveRelationToReceivedOrderIfNeeded(clone.Items);

			return specificCloneResult;
		}

		protected override void LoadSymVar(ref Invoice document)
		{
			document.SymVar = DocumentHelper.ParseSymVar(document.DocumentNumber);
		}

		/// <summary>
		/// Returns a new item factory per call, so no item-factory state carries between clones.
		/// </summary>
		public override DocumentItemFactory<Invoice, InvoiceItem> GetItemFactory()
		{
			return new InvoiceItemFactory();
		}
	}
}
