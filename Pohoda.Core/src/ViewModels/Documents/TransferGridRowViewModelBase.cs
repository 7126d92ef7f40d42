using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Velsara.Common.Extensions;
using Pohoda.Core.DataModels;
using Pohoda.Core.Services;
using Pohoda.Core.Services.ItemTemplatePriceServices;
using Pohoda.Core.Util;

namespace Pohoda.Core.ViewModels.Documents
{
	/// <summary>
	/// Represents the business logic behind a transfer grid row.
	/// </summary>
	public abstract class TransferGridRowViewModelBase<TEntity> : EntityGridRowViewModelBase<TEntity>, ITransferGridRowViewModel<TEntity> where TEntity : class, IGuidSupport, IMvxNotifyPropertyChanged
	{
		private bool suppressMessages;
		private bool isSelected;
		private string errorMessage;
		private decimal transferredQuantity;
		private string selectedCurrencyCode;
		public abstract decimal GridRowPrice { get; }

		/// <summary>
		/// Called when the value of <see cref="IsSelected"/> changes.
		/// </summary>
		protected abstract void UpdateTransferredQuantityOnSelection();
		
		public abstract void IncreaseTransferredQuantityWhenItemPicked();

		/// <summary>
		/// Called when the value of <see cref="IsSelected"/> changes.
		/// </summary>
		protected abstract void AddSelectedItem();

		/// <summary>
		/// Called when the value of <see cref="IsSelected"/> changes.
		/// </summary>
		protected abstract void RemoveSelectedItem();

		/// <summary>
		/// Called when the value of <see cref="TransferredQuantity"/> changes.
		/// </summary>
		protected abstract void TransferredQuantityChanged();

		/// <summary>
		/// Called when the value of <see cref="TransferredQuantity"/> changes or when the value
		/// of <see cref="IsSelected"/> changes.
		/// </summary>
		protected abstract void CheckTransferredQuantity();

		protected abstract void TransferItemTemplateQuantity(int quantity);

		protected ItemTemplateCalculationQuantityHolder ItemTemplateCalculationQuantityHolder { get; set; }
		protected IItemTemplatePriceDocumentService ItemTemplatePriceDocumentService { get; }

		/// <summary>
		/// Gets or sets whether this row is selected for transfer.
		/// </summary>
		public bool IsSelected
		{
			get => isSelected;
			set
			{
				// Order matters: the selection list is updated first, then the quantity, then
				// notification, and the check runs last on the final quantity.
				if (isSelected == value) return;
				isSelected = value;
				if (isSelected)
				{
					AddSelectedItem();
				}
				else
				{
					RemoveSelectedItem();
				}
				UpdateTransferredQuantityOnSelection();
				RaisePropertyChanged(() => IsSelected);
				CheckTransferredQuantity();
			}
		}
		
		/// <summary>
		/// Gets or sets the error message associated with the current row.
		/// </summary>
		public string ErrorMessage
		{
			get => errorMessage;
			set
			{
				// Setting null always raises notifications, even when the value is already null,
				// so bound views refresh.
				if (errorMessage == value && value != null) return;
				errorMessage = value;
				RaisePropertyChanged(nameof(ErrorMessage));
				RaisePropertyChanged(nameof(IsWithError));
			}
		}
		public bool IsWithError => !ErrorMessage.IsNullOrWhiteSpace();
		public ICommand DecrementTransferredQuantityCommand => new MvxCommand(DecrementTransferredQuantity);
		public ICommand IncrementTransferredQuantityCommand => new MvxCommand(IncrementTransferredQuantity);
		
		/// <summary>
		/// Gets or sets the quantity to transfer.
		/// </summary>
		public decimal TransferredQuantity
		{
			get => transferredQuantity;
			set
			{
				// Equal values return early, so the change handler and check run only on a real
				// change.
				if (transferredQuantity == value) return;
				transferredQuantity = value;
				RaisePropertyChanged(nameof(TransferredQuantity));
				TransferredQuantityChanged();
				CheckTransferredQuantity();
			}
		}

		/// <summary>
		/// The selected currency code that will be transferred to the new document.
		/// </summary>
		public string SelectedCurrencyCode
		{
			get => selectedCurrencyCode ??= SharedStrings.HomeCurrencyShortcut;
			set
			{
				if (selectedCurrencyCode == value) return;
				selectedCurrencyCode = value;
				RaisePropertyChanged(() => SelectedCurrencyCode);
			}
		}

		protected TransferGridRowViewModelBase(TEntity entity, ItemTemplateCalculationQuantityHolder itemTemplateCalculationQuantityHolder, IItemTemplatePriceDocumentService itemTemplatePriceDocumentService) : base(entity)
		{
			ItemTemplateCalculationQuantityHolder = itemTemplateCalculationQuantityHolder;
			ItemTemplatePriceDocumentService = itemTemplatePriceDocumentService;
		}

		/// <summary>
		/// Increments <see cref="TransferredQuantity"/> by one.
		/// </summary>
		protected void IncrementTransferredQuantity()
		{
			TransferItemTemplateQuantity(1);
		}

		/// <summary>
		/// Decrements <see cref="TransferredQuantity"/> by one.
		/// </summary>
		protected void DecrementTransferredQuantity()
		{
			TransferItemTemplateQuantity(-1);
		}

		protected void SetErrorMessageAndShowToast()
		{
			// Shows nothing when an error is already set, avoiding repeat toasts, or when messages
			// are suppressed.
			if (ErrorMessage != null || suppressMessages) return;
			Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowToast(SharedStrings.ItemTemplateTransferInsufficientStockQuantity);
			ErrorMessage = SharedStrings.ItemTemplateTransferInsufficientStockQuantity;
		}

		/// <summary>
		/// Use in a using block: disposing it restores the previous setting, so nested suppressions
		/// unwind correctly.
		/// </summary>
		public UsingBlockExecutionHandler DoWithMessagesSuppressed(bool desiredValue)
		{
			var previousValue = suppressMessages;
			suppressMessages = desiredValue;
			return new UsingBlockExecutionHandler(() => suppressMessages = previousValue);
		}
	}
}
