/*
 * Maps each supported document type to a holder with a transfer-quantity coefficient and a flag
 * that allows negative stock availability. The singleton registration means the constructor builds
 * the holders once, and every caller gets the same instances back. Callers look a holder up by the
 * document's Type, and grid rows multiply their transferred quantity by its coefficient to work
 * out remaining stock.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Util;

namespace Pohoda.Core.ViewModels.Documents
{
	/// <summary>
	/// Being a singleton, every document shares the same holder instances.
	/// </summary>
	[IocRegisterIncludingInterfacesAsSingleton]
	public class ItemTemplateTransferQuantityCalculationProvider
	{
		/// <summary>
		/// Lookups use the exact Type, so a subclass of a registered document type does not match
		/// its base entry.
		/// </summary>
		private Dictionary<Type, ItemTemplateCalculationQuantityHolder> ItemTemplateQuantityIdentifierDictionary { get; } = new ();

		public ItemTemplateTransferQuantityCalculationProvider()
		{
			// Documents with coefficient 1 draw down stock and keep it non-negative; documents
			// with -1 add stock and may start from a negative availability.
			ItemTemplateQuantityIdentifierDictionary[typeof(ReceiptCashTransaction)] = CreateWithPositiveCoefficient();
			// Expense cash transactions and received invoices are the only two entries with the
			// negative coefficient.
			ItemTemplateQuantityIdentifierDictionary[typeof(ExpenseCashTransaction)] = CreateWithNegativeCoefficient();
			ItemTemplateQuantityIdentifierDictionary[typeof(DataModels.Documents.IssuedInvoice)] = CreateWithPositiveCoefficient();
			ItemTemplateQuantityIdentifierDictionary[typeof(DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument)] = CreateWithPositiveCoefficient();
			ItemTemplateQuantityIdentifierDictionary[typeof(DataModels.Documents.IssuedInvoiceCreditNote)] = CreateWithPositiveCoefficient();
			ItemTemplateQuantityIdentifierDictionary[typeof(DataModels.Documents.IssuedInvoiceDebitNote)] = CreateWithPositiveCoefficient();
			ItemTemplateQuantityIdentifierDictionary[typeof(DataModels.Documents.AdvanceInvoice)] = CreateWithPositiveCoefficient();
			ItemTemplateQuantityIdentifierDictionary[typeof(ReceivedOrder)] = CreateWithPositiveCoefficient();
			ItemTemplateQuantityIdentifierDictionary[typeof(DataModels.Documents.SaleVoucher)] = CreateWithPositiveCoefficient();
			ItemTemplateQuantityIdentifierDictionary[typeof(IssuedOffer)] = CreateWithPositiveCoefficient();
			ItemTemplateQuantityIdentifierDictionary[typeof(IssueSlip)] = CreateWithPositiveCoefficient();
			ItemTemplateQuantityIdentifierDictionary[typeof(DataModels.Documents.ReceivedInvoice)] = CreateWithNegativeCoefficient();
		}

		/// <summary>
		/// Each call creates a fresh instance, so types that share a coefficient still get separate
		/// holders.
		/// </summary>
		private ItemTemplateCalculationQuantityHolder CreateWithPositiveCoefficient() => new ItemTemplateCalculationQuantityHolder(1, false);

		private ItemTemplateCalculationQuantityHolder CreateWithNegativeCoefficient() => new ItemTemplateCalculationQuantityHolder(-1, true);

		/// <summary>
		/// Throws KeyNotFoundException for a document type that is not registered above.
		/// </summary>
		public ItemTemplateCalculationQuantityHolder GetItemTemplateCalculationQuantityHolder(Type documentType) => ItemTemplateQuantityIdentifierDictionary[documentType];
	}

	/// <summary>
	/// Both values are set only in the constructor, so one shared instance cannot carry changes
	/// from one document to another.
	/// </summary>
	public class ItemTemplateCalculationQuantityHolder
	{
		/// <summary>
		/// With 5 available and 2 transferred, a coefficient of 1 leaves 3 and a coefficient of -1
		/// leaves 7.
		/// </summary>
		public int TransferQuantityCoefficient { get; }
		/// <summary>
		/// Grid rows wrap this holder with their transferred quantity and pass it to the
		/// registration number calculation service's validity check.
		/// </summary>
		public bool IsAllowStockNegativeAvailableQuantity { get; }

		public ItemTemplateCalculationQuantityHolder(int transferQuantityCoefficient, bool isAllowStockNegativeAvailableQuantity)
		{
			TransferQuantityCoefficient = transferQuantityCoefficient;
			IsAllowStockNegativeAvailableQuantity = isAllowStockNegativeAvailableQuantity;
		}
	}
}
