/*
 * Checks whether a quantity of a stock item template may be moved onto a document. The check
 * weighs on-device available quantities, negative-stock settings and, for complete or suite
 * templates, each child's availability. AdjustDocumentItemsByAvailableStockQuantity walks a
 * document's items and runs that check on each one. It caps quantities to what is available,
 * checks linked registration numbers, and subtracts each consumed quantity from the shared
 * template and registration number objects. It recalculates every kept item and removes the items
 * with nothing available once the loop ends. The service also computes a template's usable
 * quantity and its price and VAT.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Pohoda.Core.ViewModels.Documents;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pohoda.Core.Services.Calculations.ItemTemplate
{
	public class ItemTemplateCalculationService : CalculationServiceBase, IItemTemplateCalculationService
	{
		private StorageService storageService;

		/// <summary>
		/// Resolved from the MvvmCross IoC container on first use and cached.
		/// </summary>
		private StorageService StorageService
		{
			get
			{
				return this.storageService ?? (this.storageService = MvvmCross.Mvx.IoCProvider.Resolve<StorageService>());
			}
		}

		public bool CanTransferItemTemplate(DataModels.ItemTemplate itemTemplate, ItemTemplateTransferredQuantityHolder itemTemplateTransferredQuantityHolder, ItemTemplateAvailableQuantityResult itemTemplateAvailableQuantityResult = null)
		{
			// Convenience overload that asks the storage service whether this template's storage
			// allows negative stock.
			bool hasItemTemplateStorageWithNegativeStockQuantityAllowed = this.StorageService.IsFromNegativeStockQuantityAllowedStorage(itemTemplate);

			return this.CanTransferItemTemplate(itemTemplate, itemTemplateTransferredQuantityHolder, hasItemTemplateStorageWithNegativeStockQuantityAllowed, itemTemplateAvailableQuantityResult);
		}

		public bool CanTransferItemTemplate(DataModels.ItemTemplate itemTemplate, ItemTemplateTransferredQuantityHolder itemTemplateTransferredQuantityHolder, bool hasItemTemplateStorageWithNegativeStockQuantityAllowed, ItemTemplateAvailableQuantityResult itemTemplateAvailableQuantityResult = null)
		{
			// A missing result becomes one with no bounds, whose positive bound is filled from the
			// template next.
			if (itemTemplateAvailableQuantityResult == null)
				itemTemplateAvailableQuantityResult = new ItemTemplateAvailableQuantityResult(null, null, false);


			if (itemTemplateAvailableQuantityResult.PositiveAvailableQuantity == null)
				itemTemplateAvailableQuantityResult.PositiveAvailableQuantity = itemTemplate.AvailableQuantityOnDeviceForUse;


			// For complete or suite templates every child must cover the quantity first; one
			// failing child refuses the transfer.
			if (itemTemplate.IsCompleteOrSuite() && this.CanTransferItemTemplateCompleteOrSuit(itemTemplateTransferredQuantityHolder, itemTemplateAvailableQuantityResult) == false)
				return false;


			// Negative stock allowed and nothing reserved means no limit. For plain templates that
			// is the template's own PhReservedQuantity; for complete or suite templates it is the
			// result's HasPhReservedQuantity flag.
			if ((itemTemplate.IsCompleteOrSuite() == false && hasItemTemplateStorageWithNegativeStockQuantityAllowed && itemTemplate.PhReservedQuantity == 0.0M) ||
				 (itemTemplate.IsCompleteOrSuite() && hasItemTemplateStorageWithNegativeStockQuantityAllowed && itemTemplateAvailableQuantityResult.HasPhReservedQuantity == false))
				return true;


			// Templates with no PhSyncDate, and Text or Service types, are never limited.
			if (!itemTemplate.PhSyncDate.HasValue || !this.IsItemTemplateTypeWithQuantityCheck(itemTemplate.Type))
				return true;


			// With neither bound known there is nothing to check against.
			if (itemTemplateAvailableQuantityResult.PositiveAvailableQuantity == null && itemTemplateAvailableQuantityResult.NegativeAvailableQuantity == null)
				return true;


			// Both bounds set: the quantity must lie inside them. With bounds -5 and 10, a
			// quantity of 3 passes and 12 fails.
			if (itemTemplateAvailableQuantityResult.NegativeAvailableQuantity.HasValue && itemTemplateAvailableQuantityResult.PositiveAvailableQuantity.HasValue)
				return itemTemplateAvailableQuantityResult.NegativeAvailableQuantity <= itemTemplateTransferredQuantityHolder.EffectiveTransferredQuantity && itemTemplateTransferredQuantityHolder.EffectiveTransferredQuantity <= itemTemplateAvailableQuantityResult.PositiveAvailableQuantity;

			// Only a lower bound is set, so only that bound is enforced.
			if (itemTemplateAvailableQuantityResult.NegativeAvailableQuantity.HasValue)
				return itemTemplateAvailableQuantityResult.NegativeAvailableQuantity <= itemTemplateTransferredQuantityHolder.EffectiveTransferredQuantity;

			// From here on only the positive bound is set. This branch applies when the document
			// type permits negative available quantity.
			if (itemTemplateTransferredQuantityHolder.IsAllowStockNegativeAvailableQuantity)
			{
				// Stock is already negative, but a zero or negative transfer does not take more
				// from it, so it passes.
				if (itemTemplateAvailableQuantityResult.PositiveAvailableQuantity < 0.0M && itemTemplateTransferredQuantityHolder.EffectiveTransferredQuantity <= 0.0M)
					return true;

				// Stock is non-negative and covers the quantity, e.g. 4 out of 5.
				if (itemTemplateAvailableQuantityResult.PositiveAvailableQuantity >= 0.0M && itemTemplateTransferredQuantityHolder.EffectiveTransferredQuantity <= itemTemplateAvailableQuantityResult.PositiveAvailableQuantity)
					return true;

				if (itemTemplateAvailableQuantityResult.PositiveAvailableQuantity < 0.0M)
				{
					// E.g. available -2 and quantity 1 gives 1 - (-2) = 3, so the transfer is
					// refused.
					decimal? negativeAvailableQuantity = itemTemplateTransferredQuantityHolder.EffectiveTransferredQuantity - itemTemplateAvailableQuantityResult.PositiveAvailableQuantity;
					return negativeAvailableQuantity <= 0.0M;
				}

				return false;
			}

			// Default rule: the effective quantity may not exceed the positive bound, e.g. 6
			// against 5 fails.
			return itemTemplateTransferredQuantityHolder.EffectiveTransferredQuantity <= itemTemplateAvailableQuantityResult.PositiveAvailableQuantity;
		}

		public bool IsItemTemplateTypeWithQuantityCheck(int? itemTemplateType)
		{
			// An unknown type gets no quantity check.
			if (!itemTemplateType.HasValue)
				return false;

			return this.IsItemTemplateTypeWithQuantityCheck((ItemTemplateTypeEnum)itemTemplateType.Value);
		}

		public virtual bool IsItemTemplateTypeWithQuantityCheck(ItemTemplateTypeEnum itemTemplateType)
		{
			// Text and Service templates carry no stock, so their quantities are not checked;
			// subclasses may widen or narrow this.
			return itemTemplateType.NotIn(ItemTemplateTypeEnum.Text, ItemTemplateTypeEnum.Service);
		}

		public virtual bool IsItemTemplateTypeWithComputedQuantity(ItemTemplateTypeEnum itemTemplateType)
		{
			// Only Text templates have no computed quantity.
			return itemTemplateType.NotIn(ItemTemplateTypeEnum.Text);
		}

		protected bool IsCompleteOrSuite(ItemTemplateTypeEnum type)
		{
			return type.In(ItemTemplateTypeEnum.Complet, ItemTemplateTypeEnum.Suite);
		}

		/// <summary>
		/// Usable quantity is on-device stock minus reserved minus complaint quantity, e.g. 10 - 2
		/// - 1 = 7. A missing part counts as zero, and missing device stock gives null.
		/// </summary>
		public decimal? ComputeAvailableQuantityOnDeviceForUse(decimal? availableQuantityOnDevice, decimal? phReservedQuantity, decimal? complaintQuantity)
		{
			if (!availableQuantityOnDevice.HasValue)
				return null;

			decimal availableQuantityOnDeviceForUse = availableQuantityOnDevice.Value;

			if (phReservedQuantity.HasValue)
				availableQuantityOnDeviceForUse -= phReservedQuantity.Value;

			if (complaintQuantity.HasValue)
				availableQuantityOnDeviceForUse -= complaintQuantity.Value;


			return availableQuantityOnDeviceForUse;
		}

		/// <summary>
		/// Upravovat bude <see cref="DocumentItem.Quantity"/>
		/// </summary>
		public void AdjustDocumentItemsByAvailableStockQuantity<TDocument, TDocumentItem>(TDocument document, bool isItemTemplateTransferredQuantityReduced, ItemTemplateQuantityCheckResult itemTemplateQuantityCheckResult)
			where TDocument : Document<TDocumentItem>, new()
			where TDocumentItem : DocumentItem, new()
		{
			var documentItemCalculationService = CalculationProviders.DocumentItemCalculationServiceProvider.Instance.CreateDocumentItemCalculationService<TDocument, TDocumentItem>(document);
			List<TDocumentItem> documentItems = new List<TDocumentItem>();

			foreach (var documentItem in document.Items)
			{
				// Adjustment only runs when reduction is requested and templates were loaded;
				// otherwise items are just recalculated.
				if (isItemTemplateTransferredQuantityReduced && itemTemplateQuantityCheckResult.ItemTemplates.Any())
				{
					// Skips items with no template, no quantity, or a Text or Service type.
					if (documentItem.ItemTemplateGuid.HasValue && documentItem.Quantity != null && this.IsItemTemplateTypeWithQuantityCheck(documentItem.ItemTemplateType))
					{
						var itemTemplate = itemTemplateQuantityCheckResult.ItemTemplates.GetValueOrDefault(documentItem.ItemTemplateGuid.Value);
						bool hasItemTemplateStorageWithNegativeStockQuantityAllowed = this.StorageService.IsFromNegativeStockQuantityAllowedStorage(itemTemplate);

						// A registration number that is out of stock and invalid is unlinked
						// before the quantity check.
						ClearRegistrationNumberRelationIfNeeded<TDocument, TDocumentItem>(itemTemplateQuantityCheckResult, documentItem, itemTemplate);

						var quantityProvider = MvvmCross.Mvx.IoCProvider.Resolve<ItemTemplateTransferQuantityCalculationProvider>();
						// The holder supplies the transfer coefficient for this document type, and
						// it scales every quantity below.
						ItemTemplateCalculationQuantityHolder itemTemplateCalculationQuantityHolder = quantityProvider.GetItemTemplateCalculationQuantityHolder(typeof(TDocument));

						if (!this.CanTransferItemTemplate(itemTemplate, new ItemTemplateTransferredQuantityHolder(documentItem.Quantity.Value, itemTemplateCalculationQuantityHolder), hasItemTemplateStorageWithNegativeStockQuantityAllowed))
						{
							// Nothing usable is left, so the item is queued for removal and is not
							// recalculated.
							if (itemTemplate.AvailableQuantityOnDeviceForUse == null || itemTemplate.AvailableQuantityOnDeviceForUse <= 0.0M)
							{
								documentItems.Add(documentItem);
								continue;
							}

							// Caps the item to the usable stock, e.g. 4 usable with coefficient 1
							// gives quantity 4.
							documentItem.Quantity = itemTemplate.AvailableQuantityOnDeviceForUse * (decimal)itemTemplateCalculationQuantityHolder.TransferQuantityCoefficient;
						}


						if (documentItem is IRegistrationNumberSupport registrationNumberSupportItem && registrationNumberSupportItem.RegistrationNumberGuid.HasValue)
						{
							// Registration numbers not loaded into the check result are left
							// alone.
							if (itemTemplateQuantityCheckResult.RegistrationNumbers.TryGetValue(registrationNumberSupportItem.RegistrationNumberGuid.Value, out var registrationNumber))
							{
								if (MvvmCross.Mvx.IoCProvider.Resolve<RegistrationNumberCalculationService>().DetermineIfDesiredQuantityIsValid(registrationNumber.ComplaintQuantity, registrationNumber.AvailableQuantity, new ItemTemplateTransferredQuantityHolder(documentItem.Quantity.GetValueOrDefault(), itemTemplateCalculationQuantityHolder), itemTemplate.RootWarehouseDivisionGuid) == false)
								{
									// An exhausted registration number also drops the item.
									if (registrationNumber.AvailableQuantity <= 0.0M)
									{
										documentItems.Add(documentItem);
										continue;
									}

									// Caps the item to the registration number's available
									// quantity.
									documentItem.Quantity = registrationNumber.AvailableQuantity * (decimal)itemTemplateCalculationQuantityHolder.TransferQuantityCoefficient;
								}

								// Consumes from the shared registration number object, so later
								// items using it see the reduced quantity.
								registrationNumber.Quantity -= documentItem.Quantity.GetValueOrDefault() * (decimal)itemTemplateCalculationQuantityHolder.TransferQuantityCoefficient;
							}
						}


						// Consumes from the shared template object, which later items with the
						// same template Guid look up again.
						itemTemplate.AvailableQuantityOnDevice = itemTemplate.AvailableQuantityOnDevice - (documentItem.Quantity * (decimal) itemTemplateCalculationQuantityHolder.TransferQuantityCoefficient);
					}
				}

				// Runs for every item, including unadjusted ones, so prices match the final
				// quantities.
				documentItemCalculationService.RecalculateDocumentItem(document, documentItem);
			}

			if (documentItems.Any())
			{
				// Removal waits until after the loop, because that loop is still enumerating
				// document.Items.
				foreach (TDocumentItem invalidDocumentItem in documentItems)
				{
					document.Items.Remove(invalidDocumentItem);
				}
			}
		}

		/// <summary>
		/// Unlinks a registration number that is invalid for the item's quantity and has no
		/// available quantity left. It clears the Guid and name, plus the expiration date when the
		/// item supports one.
		/// </summary>
		private static void ClearRegistrationNumberRelationIfNeeded<TDocument, TDocumentItem>(ItemTemplateQuantityCheckResult itemTemplateQuantityCheckResult, TDocumentItem item, DataModels.ItemTemplate itemTemplate)
			where TDocument : Document<TDocumentItem>
			where TDocumentItem : DocumentItem, new()
		{
			if (!(item is IRegistrationNumberSupport registrationNumberSupportItem && registrationNumberSupportItem.RegistrationNumberGuid.HasValue))
				return;

			var registrationNumber = itemTemplateQuantityCheckResult.RegistrationNumbers.GetValueOrDefault(registrationNumberSupportItem.RegistrationNumberGuid.Value);
			if (registrationNumber == null)
				return;
			var quantityProvider = MvvmCross.Mvx.IoCProvider.Resolve<ItemTemplateTransferQuantityCalculationProvider>();
			ItemTemplateCalculationQuantityHolder itemTemplateCalculationQuantityHolder = quantityProvider.GetItemTemplateCalculationQuantityHolder(typeof(TDocument));

			if (!MvvmCross.Mvx.IoCProvider.Resolve<RegistrationNumberCalculationService>().DetermineIfDesiredQuantityIsValid(registrationNumber.ComplaintQuantity, registrationNumber.AvailableQuantity, new ItemTemplateTransferredQuantityHolder(item.Quantity.GetValueOrDefault(), itemTemplateCalculationQuantityHolder), itemTemplate.RootWarehouseDivisionGuid) && registrationNumber.AvailableQuantity <= 0.0M)
			{
				registrationNumberSupportItem.RegistrationNumberGuid = null;
				registrationNumberSupportItem.RegistrationNumberName = null;

				if (item is IRegistrationNumberWithExpirationSupport registrationNumberWithExpirationSupportItem)
					registrationNumberWithExpirationSupportItem.ExpirationDate = null;
			}
		}

		public CommonOperationResult CalculatePriceAndVat(DataModels.ItemTemplate itemTemplate, VatRateItem vatRateItem, DateTime dateTime)
		{
			// The common calculation service is created for the given date, so rates valid on that
			// date apply.
			var calculationService = CalculationProviders.CommonCalculationServiceProvider.Instance.CreateCommonCalculationService(dateTime);

			var result = calculationService.CalculatePriceAndVat(
				itemTemplate.Quantity,
				itemTemplate.UnitPrice,
				itemTemplate.DiscountPercentage,
				itemTemplate.PayVAT,
				vatRateItem,
				null,
				null);

			// A failed result is returned before the template is modified.
			if (!result.IsOk)
				return result;

			// Under reverse charge the VAT is zeroed in both currencies, so the stored total is
			// the net price.
			if (itemTemplate.ReverseCharge)
			{
				result.Value.VatInHomeCurrency = 0.0M;
				result.Value.VatInForeignCurrency = 0.0M;
			}


			// Writes results back onto the template; only home-currency values are stored.
			itemTemplate.PriceVAT = result.Value.VatInHomeCurrency;
			itemTemplate.Price = result.Value.PriceInHomeCurrency;
			itemTemplate.TotalPrice = itemTemplate.PriceVAT + itemTemplate.Price;

			return result;
		}




		/// <summary>
		/// Checks each child of a complete or suite template. Children in negative-stock storage,
		/// and children with no CompleteQuantity, are skipped. An empty child list passes.
		/// </summary>
		private bool CanTransferItemTemplateCompleteOrSuit(ItemTemplateTransferredQuantityHolder itemTemplateTransferredQuantityHolder, ItemTemplateAvailableQuantityResult itemTemplateAvailableQuantityResult)
		{
			foreach (ChildItemTemplateAvailableQuantityResult itemTemplateNodeResult in itemTemplateAvailableQuantityResult.ChildItemTemplateAvailableQuantityResult)
			{
				if (itemTemplateNodeResult.IsFromNegativeStockQuantityAllowedStorage)
					continue;

				if (itemTemplateNodeResult.CompleteQuantity == null)
					continue;

				if (itemTemplateNodeResult.CompleteQuantity >= 0.0M)
				{
					// Non-negative CompleteQuantity: the child must cover the quantity, e.g. child
					// 5 and quantity 3 passes, quantity 6 fails.
					if (((decimal)itemTemplateNodeResult.ChildAvailableQuantity - itemTemplateTransferredQuantityHolder.EffectiveTransferredQuantity) >= 0.0M)
						continue;

					return false;
				}

				// Negative CompleteQuantity: the quantity must not be below the child's available,
				// e.g. child -4 and quantity -5 fails.
				if ((itemTemplateTransferredQuantityHolder.EffectiveTransferredQuantity - (decimal)itemTemplateNodeResult.ChildAvailableQuantity) < 0.0M)
					return false;
			}

			return true;
		}
	}
}
