/*
 * Backs one grid row that transfers a quantity from a registration-number entry. The base class's
 * IsSelected and TransferredQuantity setters call the overrides here, and the overrides forward
 * selection to the owning transfer view model. When the quantity check is enabled, each change is
 * accepted only if the owner's calculation service approves the resulting total. Every quantity
 * change also refreshes RemainingAvailableQuantity and notifies the owner.
 */
using Velsara.Common.Extensions;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Calculations;
using Pohoda.Core.ViewModels.ItemTemplates;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Services.ItemTemplatePriceServices;

namespace Pohoda.Core.ViewModels.Documents
{
	/// <summary>
	/// Represents the business logic behind a transfer grid row related to an <see cref="ItemTemplate"/> created from
	/// a <see cref="RegistrationNumber"/>.
	/// </summary>
	public class ItemTemplateRegistrationNumberTransferGridRowViewModel : TransferGridRowViewModelBase<RegistrationNumberTransferGridRow>
	{
		/// <summary>
		/// The owning transfer view model. It supplies the init parameters and the calculation
		/// service, and it keeps the list of selected rows.
		/// </summary>
		private readonly ItemTemplateRegistrationNumberTransferViewModel viewModel;

		public string ExpirationLabelText => SharedStrings.ExpirationShort;

		public bool IsItemTemplateQuantityCheckEnabled => viewModel.InitParameters.IsItemTemplateQuantityCheckEnabled;

		public decimal RemainingAvailableQuantity
		{
			get
			{
				// ReSharper disable once InvertIf
				if (!IsItemTemplateQuantityCheckEnabled)
				{
					return Data.AvailableQuantity;
				}

				// With the check enabled, each transferred unit is weighted by the coefficient.
				// Example: AvailableQuantity 10, TransferredQuantity 3 and coefficient 2 give 10 -
				// 3 * 2 = 4.
				return Data.AvailableQuantity - TransferredQuantity * ItemTemplateCalculationQuantityHolder.TransferQuantityCoefficient;
			}
		}

		public override decimal GridRowPrice => ItemTemplatePriceDocumentService.GetRegistrationNumberPrice(Data);

		public ItemTemplateRegistrationNumberTransferGridRowViewModel(RegistrationNumberTransferGridRow registrationNumberTransferGridRow, ItemTemplateRegistrationNumberTransferViewModel viewModel, ItemTemplateCalculationQuantityHolder itemTemplateCalculationQuantityHolder, IItemTemplatePriceDocumentService itemTemplatePriceDocumentService) : base(registrationNumberTransferGridRow, itemTemplateCalculationQuantityHolder, itemTemplatePriceDocumentService)
		{
			this.viewModel = viewModel;
		}

		protected override void AddSelectedItem()
		{
			viewModel.AddSelectedItem(this);
		}

		protected override void RemoveSelectedItem()
		{
			viewModel.RemoveSelectedItem(this);
		}

		protected override void UpdateTransferredQuantityOnSelection()
		{
			// On selection, the row tries to take one unit. If it is deselected, or the check
			// rejects even one more unit, the quantity resets to zero instead. The base setter
			// then runs CheckTransferredQuantity.
			if (!IsSelected || (IsItemTemplateQuantityCheckEnabled && !DetermineIfDesiredQuantityIsValid(1)))
			{
				TransferredQuantity = 0;
				return;
			}

			IncrementTransferredQuantity();
		}

		protected override void TransferredQuantityChanged()
		{
			RaisePropertyChanged(() => RemainingAvailableQuantity);
			// Runs after every quantity change so the owner can react to this row's new quantity.
			viewModel.HandleEmptyRegistrationNumberAvailableQuantity();
		}

		protected override void CheckTransferredQuantity()
		{
			if (!IsSelected || !IsItemTemplateQuantityCheckEnabled)
			{
				ErrorMessage = null;
				return;
			}

			// The default added quantity of zero validates the current total as it stands.
			if (!DetermineIfDesiredQuantityIsValid())
			{
				SetErrorMessageAndShowToast();
			}
			else
			{
				ErrorMessage = null;
			}
		}

		public override void IncreaseTransferredQuantityWhenItemPicked()
		{
			// A serial-numbered entry is only raised from zero to one. Other entries gain one unit
			// per pick.
			if (Data.IsNotSerialNumber || TransferredQuantity == decimal.Zero)
			{
				IncrementTransferredQuantity();
			}
		}

		protected override void TransferItemTemplateQuantity(int quantity)
		{
			// A rejected change leaves TransferredQuantity untouched. SetErrorMessageAndShowToast
			// does nothing if an error is already shown or messages are suppressed.
			if (IsItemTemplateQuantityCheckEnabled && !DetermineIfDesiredQuantityIsValid(quantity))
			{
				SetErrorMessageAndShowToast();
			}
			else
			{
				ErrorMessage = null;
				TransferredQuantity += quantity;
			}
		}

		private bool DetermineIfDesiredQuantityIsValid(decimal addedQuantity = default)
		{
			return viewModel.RegistrationNumberCalculationService.DetermineIfDesiredQuantityIsValid(Data.ComplaintQuantity, Data.AvailableQuantity, new ItemTemplateTransferredQuantityHolder(TransferredQuantity + addedQuantity, ItemTemplateCalculationQuantityHolder), Data.WarehouseDivisionRootId);
		}

		protected override void DataOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.DataOnPropertyChanged(sender, e);
			// ReSharper disable once InvertIf
			if (e.PropertyName == nameof(Data.AvailableQuantity))
			{
				// RemainingAvailableQuantity is derived from AvailableQuantity, so bindings must
				// refresh when that property changes.
				RaisePropertyChanged(() => RemainingAvailableQuantity);
			}
		}
	}
}
