/*
 * Backs one item-template row in the picker, tracking the transferred quantity for each
 * item-template Guid. A complete or suite item records TransferredQuantity times each child's
 * quantity under the child Guid; any other item records its own Guid. After each change the row
 * refreshes its own availability and asks the picker to recompute other affected rows. Those rows
 * are found via IsAffectedByItemTemplateChange and refreshed via
 * RefreshCurrentlyRemainingAvailableQuantityWhenAnotherRowChanged. Items with a supported
 * serial-number type are selected at zero quantity, and when the quantity check is on,
 * availability from the picker is validated by the calculation service.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Extensions;
using Pohoda.Core.Services.Calculations.ItemTemplate;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.ItemTemplates;
using ItemTemplate = Pohoda.Core.DataModels.ItemTemplate;
using Pohoda.Core.DataTypes;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Pohoda.Core.Services;
using Pohoda.Core.Services.ItemTemplatePriceServices;

namespace Pohoda.Core.ViewModels.Documents
{
	/// <summary>
	/// Represents the business logic behind a transfer grid row related to an <see cref="ItemTemplate"/>.
	/// </summary>
	public class ItemTemplateTransferGridRowViewModel : TransferGridRowViewModelBase<ItemTemplate>
	{
		private readonly ItemTemplatePickerViewModel itemTemplatePickerViewModel;
		/// <summary>
		/// Set to false only when selecting a serial-numbered item fails the quantity check. While
		/// false, CheckTransferredQuantity keeps the error instead of clearing it.
		/// </summary>
		private bool canTransferMainItemTemplateForRegistrationNumber = true;
		private Dictionary<Guid, TransferredRegistrationNumberInfo> transferredRegistrationNumberQuantityMap;
		private IItemTemplateCalculationService itemTemplateCalculationService;

		/// <summary>
		/// Metadata on the child <see cref="ItemTemplateRelation"/> instances.
		/// </summary>
		public List<ItemTemplateChildRelationInfo> ChildRelationInfoList { get; set; }

		/// <summary>
		/// A mapping from <see cref="ItemTemplate.Guid"/> to the currently transferred quantity. Zero means no <see cref="ItemTemplate"/> with
		/// a given <see cref="ItemTemplate.Guid"/> will be transferred.
		/// </summary>
		public Dictionary<Guid, TransferredItemTemplateInfo> TransferredItemTemplateQuantityMap { get; } = new Dictionary<Guid, TransferredItemTemplateInfo>();

		/// <summary>
		/// A mapping from <see cref="RegistrationNumber.RegistrationNumberGuid"/> to the state of selection.
		/// </summary>
		public Dictionary<Guid, TransferredRegistrationNumberInfo> TransferredRegistrationNumberQuantityMap
		{
			// Created lazily on first read. After the map is set to null, the next read returns a
			// new empty map, so RegistrationNumberCount becomes 0.
			get => transferredRegistrationNumberQuantityMap ??= new Dictionary<Guid, TransferredRegistrationNumberInfo>();
			set
			{
				// Assigning the same reference raises no notifications.
				if (transferredRegistrationNumberQuantityMap == value) return;
				transferredRegistrationNumberQuantityMap = value;
				RaisePropertyChanged(() => RegistrationNumberCount);
				RaisePropertyChanged(() => IsRegistrationNumberCountVisible);
			}
		}

		public int RegistrationNumberCount => TransferredRegistrationNumberQuantityMap.Count;

		/// <summary>
		/// Shown only for a selected item whose registration-number type exists and is enabled by
		/// the app, the document service and the company.
		/// </summary>
		public bool IsRegistrationNumberCountVisible => IsSelected && AppFeatureDetection.AreRegistrationNumbersSupported && Data.RegistrationNumberType.HasRegistrationNumber() && Data.RegistrationNumberType.In(itemTemplatePickerViewModel.DocumentService.SupportedRegistrationNumberTypes) && Data.RegistrationNumberType.In(AppFeatureDetection.SupportedRegistrationNumbersByCompany);

		public string NumberOfSelectedRegistrationNumbersText => SharedStrings.NumberOfSelectedRegistrationNumbers;

		/// <summary>
		/// A new command instance is created on every read.
		/// </summary>
		public IMvxCommand CancelRegistrationNumberSelectionCommand => new MvxCommand(() =>
		{
			IsSelected = false;
			// Setting null goes through the setter, so RegistrationNumberCount and
			// IsRegistrationNumberCountVisible are re-raised.
			TransferredRegistrationNumberQuantityMap = null;
		});

		/// <summary>
		/// If registration numbers are unsupported or the type is excluded, any selected row is
		/// editable. Otherwise only selected items without a registration number can be edited by
		/// hand.
		/// </summary>
		public bool IsQuantityEditable => !AppFeatureDetection.AreRegistrationNumbersSupported || !Data.RegistrationNumberType.In(itemTemplatePickerViewModel.DocumentService.SupportedRegistrationNumberTypes) || !Data.RegistrationNumberType.In(AppFeatureDetection.SupportedRegistrationNumbersByCompany)
			? IsSelected
			: IsSelected && !Data.RegistrationNumberType.HasRegistrationNumber();

		///<summary>FN.Number + " " + FN.ItemTemplate.Unit</summary>
		public string AvailableQuantityOnDeviceForUseWithUnit
		{
			get
			{
				// A null available quantity produces an empty label.
				if (AvailableQuantityOnDeviceForUse is not { } quantity)
				{
					return string.Empty;
				}

				// Negative availability is hidden for complete or suite items.
				if (Data.IsCompleteOrSuite() && quantity < 0)
				{
					return string.Empty;
				}

				// Example: 1234.5 with unit "ks" gives "1,234.5 ks" under a comma-grouping
				// culture. A null or whitespace unit is dropped, leaving just the number.
				var components = Enumerables.Create(quantity.ToString("###,###,###,##0.####"), Data.Unit);
				return string.Join(" ", components.WhereNotNullOrWhitespace());
			}
		}

		/// <summary>
		/// Resolved from the IoC container on first use and then cached.
		/// </summary>
		private IItemTemplateCalculationService ItemTemplateCalculationService => itemTemplateCalculationService ??= Mvx.IoCProvider.Resolve<IItemTemplateCalculationService>();

		public decimal? AvailableQuantityOnDeviceForUse { get; private set; }

		public bool ShowItemTemplateSuitOrCompleteIfHasNotChildItemWithNegativeAvailableQuantity { get; private set; }

		public bool IsItemTemplateQuantityCheckEnabled { get; set; }

		public override decimal GridRowPrice => ItemTemplatePriceDocumentService.GetItemTemplatePrice(Data);

		/// <summary>
		/// Initializes a new instance of the <see cref="ItemTemplateTransferGridRowViewModel"/> class.
		/// </summary>
		/// <param name="data">The associated entity.</param>
		/// <param name="itemTemplatePickerViewModel">The owning instance of <see cref="ItemTemplatePickerViewModel"/>.</param>
		public ItemTemplateTransferGridRowViewModel(ItemTemplate data, ItemTemplatePickerViewModel itemTemplatePickerViewModel, ItemTemplateCalculationQuantityHolder itemTemplateCalculationQuantityHolder, IItemTemplatePriceDocumentService itemTemplatePriceDocumentService) : base(data, itemTemplateCalculationQuantityHolder, itemTemplatePriceDocumentService)
		{
			this.itemTemplatePickerViewModel = itemTemplatePickerViewModel;
			// Copied once from the picker at construction. Later changes on the picker do not
			// reach this row.
			IsItemTemplateQuantityCheckEnabled = itemTemplatePickerViewModel.IsItemTemplateQuantityCheckEnabled;
			ShowItemTemplateSuitOrCompleteIfHasNotChildItemWithNegativeAvailableQuantity = true;
		}

		protected override void AddSelectedItem()
		{
			itemTemplatePickerViewModel.AddSelectedItem(this);
		}

		protected override void RemoveSelectedItem()
		{
			itemTemplatePickerViewModel.RemoveSelectedItem(this);
		}

		protected override void TransferredQuantityChanged()
		{
			// The per-Guid map is updated first, then this row's availability, and only then are
			// other rows recomputed.
			UpdateTransferredQuantities();
			RefreshCurrentlyRemainingAvailableQuantity();
			itemTemplatePickerViewModel.RecomputeAvailableQuantitiesOfOtherAffectedRows(this);
		}

		protected override void TransferItemTemplateQuantity(int quantity)
		{
			if (IsItemTemplateQuantityCheckEnabled && !CanTransferItemTemplateWithIncrementedQuantity(quantity))
			{
				// A complete or suite item with nothing transferred yet gets the toast but no row
				// error. This path shows the toast even when an error is already set.
				ErrorMessage = Data.IsCompleteOrSuite() && TransferredQuantity == 0 ? null : SharedStrings.ItemTemplateTransferInsufficientStockQuantity;
				Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowToast(SharedStrings.ItemTemplateTransferInsufficientStockQuantity);
				return;
			}

			ErrorMessage = null;
			TransferredQuantity += quantity;
		}

		private bool CanTransferItemTemplateWithIncrementedQuantity(int addedQuantity = 0)
		{
			// The default of zero added validates the current total as it stands.
			return ItemTemplateCalculationService.CanTransferItemTemplate(Data, new ItemTemplateTransferredQuantityHolder(TransferredQuantity + addedQuantity, ItemTemplateCalculationQuantityHolder), itemTemplatePickerViewModel.ComputeItemTemplateCurrentlyRemainingAvailableQuantity(this, true, true));
		}

		private void UpdateTransferredQuantities()
		{
			if (!Data.IsCompleteOrSuite())
			{
				UpdateTransferredQuantity(Data.Guid, TransferredQuantity);
				return;
			}

			// Complete or suite items need ChildRelationInfoList set, or the loop throws a
			// NullReferenceException. Example: TransferredQuantity 3 and a child quantity of 2
			// record 6 under the child Guid.
			foreach (var relationInfo in ChildRelationInfoList)
			{
				// A child without a quantity is skipped, so its earlier entry stays as it was.
				if (relationInfo.Quantity is not { } childQuantity)
				{
					continue;
				}

				UpdateTransferredQuantity(relationInfo.ChildGuid, TransferredQuantity * childQuantity);
			}
		}

		private void UpdateTransferredQuantity(Guid itemTemplateGuid, decimal newTransferredQuantity)
		{
			// Entries are updated or added but never removed. A value of zero means nothing of
			// that item is transferred.
			if (TransferredItemTemplateQuantityMap.TryGetValue(itemTemplateGuid, out var transferredQuantityInfo))
			{
				transferredQuantityInfo.TransferredQuantity = newTransferredQuantity;
			}
			else
			{
				TransferredItemTemplateQuantityMap[itemTemplateGuid] = new TransferredItemTemplateInfo(itemTemplateGuid, newTransferredQuantity);
			}
		}

		private void CheckTransferredQuantityWhenAnotherRowChanged()
		{
			// Checks the current total, with zero added, against availability that now reflects
			// other rows' changes. The error is cleared when the row is not selected, the check is
			// off, or the transfer still fits.
			if (!IsSelected || !IsItemTemplateQuantityCheckEnabled || ItemTemplateCalculationService.CanTransferItemTemplate(Data, new ItemTemplateTransferredQuantityHolder(0, ItemTemplateCalculationQuantityHolder), itemTemplatePickerViewModel.ComputeItemTemplateCurrentlyRemainingAvailableQuantity(this, false, true)))
			{
				ErrorMessage = null;
				return;
			}
			
			ErrorMessage = SharedStrings.ItemTemplateTransferInsufficientStockQuantity;
		}

		protected override void CheckTransferredQuantity()
		{
			if (!IsSelected || !IsItemTemplateQuantityCheckEnabled)
			{
				// When deselected or unchecked after a rejected serial-numbered selection, this
				// falls through to the check so the error stays visible.
				if (canTransferMainItemTemplateForRegistrationNumber)
				{
					ErrorMessage = null;
					return;
				}
			}
			if (!CanTransferItemTemplateWithIncrementedQuantity())
			{
				SetErrorMessageAndShowToast();
			}
			else if (canTransferMainItemTemplateForRegistrationNumber)
			{
				ErrorMessage = null;
			}
		}

		protected override void UpdateTransferredQuantityOnSelection()
		{
			if (!IsSelected)
			{
				TransferredQuantity = 0;
				return;
			}
			// ReSharper disable once InvertIf
			if (AppFeatureDetection.AreRegistrationNumbersSupported && Data.RegistrationNumberType.IsSerialNumber() && Data.RegistrationNumberType.In(itemTemplatePickerViewModel.DocumentService.SupportedRegistrationNumberTypes) && Data.RegistrationNumberType.In(AppFeatureDetection.SupportedRegistrationNumbersByCompany))
			{
				// A rejected selection sets IsSelected to false from inside the setter's own call
				// chain. That nested call removes the row from the picker and resets the quantity
				// to zero before the outer setter finishes.
				if (IsItemTemplateQuantityCheckEnabled && !CanTransferItemTemplateWithIncrementedQuantity(1))
				{
					SetErrorMessageAndShowToast();
					canTransferMainItemTemplateForRegistrationNumber = false;
					IsSelected = false;
					return;
				}

				canTransferMainItemTemplateForRegistrationNumber = true;
				// Selection of a serial-numbered item succeeds with zero quantity.
				TransferredQuantity = 0;
				return;
			}
			IncreaseTransferredQuantityWhenItemPicked();
		}

		public override void IncreaseTransferredQuantityWhenItemPicked()
		{
			// A null item quantity counts as one unit per pick.
			var quantityAdded = Data.Quantity ?? 1m;
			var newTransferredQuantity = TransferredQuantity + quantityAdded;
			var availabilityResult = itemTemplatePickerViewModel.ComputeItemTemplateCurrentlyRemainingAvailableQuantity(this, true, true);
			if (IsItemTemplateQuantityCheckEnabled && availabilityResult.PositiveAvailableQuantity is not null && !ItemTemplateCalculationService.CanTransferItemTemplate(Data, new ItemTemplateTransferredQuantityHolder(newTransferredQuantity, ItemTemplateCalculationQuantityHolder), availabilityResult))
			{
				// When the new total exceeds availability, the quantity is clamped to the
				// available amount, or to zero if that is not positive. Example: available 4,
				// transferred 3 and item quantity 2 give 5, which fails, so TransferredQuantity
				// becomes 4.
				var transferableQuantity = availabilityResult.PositiveAvailableQuantity.Value > 0
					? availabilityResult.PositiveAvailableQuantity.Value
					: 0;
				TransferredQuantity = transferableQuantity;
				return;
			}

			TransferredQuantity += quantityAdded;
		}

		public decimal GetItemTemplateCurrentlyTransferredQuantity(Guid itemTemplateGuid)
		{
			return TransferredItemTemplateQuantityMap.TryGetValue(itemTemplateGuid, out var transferredQuantityInfo) ? transferredQuantityInfo.TransferredQuantity : decimal.Zero;
		}

		public bool IsAffectedByItemTemplateChange(HashSet<Guid> itemTemplateIds)
		{
			// A row with child relations is affected when any child Guid is in the set. Otherwise
			// only its own Guid is checked.
			return ChildRelationInfoList != null ? ChildRelationInfoList.Any(r => itemTemplateIds.Contains(r.ChildGuid)) : itemTemplateIds.Contains(Data.Guid);
		}

		public void RefreshCurrentlyRemainingAvailableQuantity()
		{
			var availableQuantityResult = itemTemplatePickerViewModel.ComputeItemTemplateCurrentlyRemainingAvailableQuantity(this, false, false);
			// Both displayed values come from a single availability computation so they stay
			// consistent.
			AvailableQuantityOnDeviceForUse = availableQuantityResult.PositiveAvailableQuantity;
			ShowItemTemplateSuitOrCompleteIfHasNotChildItemWithNegativeAvailableQuantity = availableQuantityResult.ShowItemTemplateSuitOrCompleteIfHasNotChildItemWithNegativeAvailableQuantity;
			RaisePropertyChanged(() => AvailableQuantityOnDeviceForUse);
			RaisePropertyChanged(() => AvailableQuantityOnDeviceForUseWithUnit);
		}

		public void RefreshCurrentlyRemainingAvailableQuantityWhenAnotherRowChanged()
		{
			RefreshCurrentlyRemainingAvailableQuantity();
			// Availability is refreshed before the check, so the check sees the other row's
			// change.
			CheckTransferredQuantityWhenAnotherRowChanged();
		}

		protected override MvxInpcInterceptionResult InterceptRaisePropertyChanged(PropertyChangedEventArgs changedArgs)
		{
			var interceptionResult = base.InterceptRaisePropertyChanged(changedArgs);
			// ReSharper disable once InvertIf
			if (changedArgs.PropertyName == nameof(IsSelected)) {
				RaisePropertyChanged(() => IsQuantityEditable);
				RaisePropertyChanged(() => IsRegistrationNumberCountVisible);
			}

			return interceptionResult;
		}
	}
}
