/*
 * Child view model of a document detail that edits its payment fields: payment type, symbols,
 * supplier account and message for recipient. Choosing a payment type writes its Guid into the
 * parent's data, and for legacy documents also its general code. It marks the parent changed after
 * the first choice and may recompute rounding and recapitulation when switching between cash and
 * non-cash types. Parent data, date and payment type changes reload or preselect the default type.
 * Parent edit mode changes re-raise the editability flags the view binds to.
 */
using IDocumentWithLiquidations = Pohoda.Core.DataModels.Interfaces.IDocumentWithLiquidations;
using System;
using System.Collections.Generic;
using System.ComponentModel;

using MvvmCross;

using Pohoda.Core.Extensions;
using Pohoda.Core.DataFactory;
using Pohoda.Core.Services.ViewModelServices;
using Velsara.Common.Extensions;

using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Core.DataModels.Interfaces;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Pohoda.Core.Services.Calculations;
using Pohoda.Core.EntityService.Services.GeneralLists;

namespace Pohoda.Core.ViewModels.Documents
{
	public abstract class DocumentPaymentChildViewModelBase<TDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
		: ChildViewModelBase<TParentDocumentViewModel>
		where TDocument : Document<TDocumentItem>, new()
		where TDocumentItem : DocumentItem, new()
		where TParentDocumentViewModel : DocumentViewModelBase<TDocument, TDocumentItem, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
		where TNumericalSeries : NumericalSeriesBase, new()
		where TDocumentFactory : DocumentFactory<TDocument, TDocumentItem>, new()
		where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
	{
		#region Fields.
		private IDocumentViewModelService<TDocument> documentViewModelService;

		/// <summary>
		/// Holds the payment type chosen before the current one. It is null until the first
		/// assignment, which is how the setter tells the initial selection apart from a user
		/// change.
		/// </summary>
		protected PaymentType PreviousPaymentType;
		protected PaymentType selectedPaymentType = new PaymentType();
		private List<PaymentType> paymentTypes;
		#endregion

		/// <summary>
		/// Constant and variable symbols are shown only for document types that support
		/// liquidations.
		/// </summary>
		public virtual bool ShowConstantSymbol => typeof(IDocumentWithLiquidations).IsAssignableFrom(typeof(TDocument));
		public virtual bool ShowVariableSymbol => typeof(IDocumentWithLiquidations).IsAssignableFrom(typeof(TDocument));
		public virtual bool ShowSpecificSymbol => false;

		public virtual bool ShowMessageForRecipient => false;

		public virtual bool IsVariableSymbolEditable => Parent.IsInEditMode;
		public virtual bool IsConstantSymbolEditable => Parent.IsInEditMode;
		public virtual bool IsSpecificSymbolEditable => Parent.IsInEditMode;

		public virtual bool ShowPaymentType => true;

		public virtual bool IsPaymentTypeEditable => Parent.IsEditable && Parent.IsInEditMode;

		public virtual bool IsSupplierBankAccountVisible => false;

		public virtual bool IsSupplierBankAccountEditable => Parent.IsEditable && Parent.IsInEditMode;

		protected IDocumentViewModelService<TDocument> DocumentViewModelService => documentViewModelService ?? (documentViewModelService = Mvx.IoCProvider.Resolve<IDocumentViewModelService<TDocument>>());
		
		/// <summary>
		/// This placeholder is compared by reference in the setter; selecting it resets
		/// PaymentTypeGuid to the default Guid.
		/// </summary>
		protected PaymentType NotSelectedPaymentType { get; } = new PaymentType { Name = SharedStrings.NotSelected }; //It is used when payment type not selected

		public virtual PaymentType SelectedPaymentType
		{
			get => selectedPaymentType;
			set
			{
				var paymentTypeSupportData = Parent?.Data as IPaymentTypeSupport;
				// When the service supports a not-selected choice, null is replaced by the
				// placeholder so that clearing the selection still goes through.
				if (DocumentViewModelService.IsNotSelectedPaymentTypeSupported
					&& value == null)
				{
					value = NotSelectedPaymentType;
				}

				// Nothing happens for null, for the reference already selected, or when the parent
				// data cannot hold a payment type.
				if (value == null || selectedPaymentType == value || paymentTypeSupportData == null)
				{
					return;
				}

				// On the first assignment PreviousPaymentType becomes the initial empty
				// PaymentType and WasChanged is left alone, so preselecting a default does not
				// mark the document as edited.
				var isFirstTimeChanged = PreviousPaymentType == null;
				PreviousPaymentType = selectedPaymentType;

				selectedPaymentType = value;
				if (selectedPaymentType != NotSelectedPaymentType)
				{
					// A real type with an empty Guid leaves the stored PaymentTypeGuid untouched.
					if (!selectedPaymentType.Guid.IsEmpty())
					{
						paymentTypeSupportData.PaymentTypeGuid = selectedPaymentType.Guid;
					}
				}
				else
				{
					paymentTypeSupportData.PaymentTypeGuid = default;
				}

				if (Parent.Data is ILegacyPaymentTypeSupport legacyPaymentTypeSupportData)
				{
					legacyPaymentTypeSupportData.PaymentType = value.GeneralPaymentTypeCode;
				}

				if (!isFirstTimeChanged)
				{
					Parent.WasChanged = true;
				}
				RecalculateAfterPaymentTypeChanged();
				RaisePropertyChanged(nameof(SelectedPaymentType));
			}
		}

		public List<PaymentType> PaymentTypes
		{
			get => paymentTypes;
			set
			{
				if (paymentTypes == value)
				{
					return;
				}

				paymentTypes = value;
				RaisePropertyChanged(nameof(PaymentTypes));
			}
		}

		public virtual bool IsMessageForRecipientEditable => Parent.IsInEditMode;

		protected virtual void OnSessionChanged(SessionChanged message)
		{
			if (message.Property.Equals(nameof(PaymentTypes)))
			{
				RaisePropertyChanged(nameof(PaymentTypes));
			}
		}

		protected virtual void RecalculateAfterPaymentTypeChanged()
		{
			// Recalculation runs only for a changed document in edit mode with recapitulation
			// allowed. Afterwards PreviousPaymentType is synced to the current type, so the next
			// switch compares against it.
			if (Parent.WasChanged && Parent.IsInEditMode && !Parent.IsRecapitulationCalculationSuppressed)
			{
				if (IsSelectedPaymentTypeNeedToBeRecalculated())
				{
					SetRoundingAndRecalculateDocument();
				}

				PreviousPaymentType = selectedPaymentType;
			}
		}

		protected virtual void LoadPaymentTypeList()
		{
			if (!(Parent.Data is IPaymentTypeSupport paymentTypeSupportData))
			{
				return;
			}

			PaymentTypes = DocumentViewModelService.GetPaymentTypes(paymentTypeSupportData.PaymentTypeGuid, NotSelectedPaymentType);
		}

		private void SetRoundingAndRecalculateDocument()
		{
			// Sets rounding info from the parent data with a null second argument, then
			// recalculates the recapitulation unless suppressed. The check repeats the caller's,
			// so the method also holds when called on its own.
			DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService<TDocument, TDocumentItem>(Parent.Data)
				.SetRoundingInfo(Parent.Data, null);

			if (!Parent.IsRecapitulationCalculationSuppressed)
			{
				Parent.RecalculateDocumentRecapitulation(DocumentCalculationReason.Unspecified);
			}
		}

		private bool IsSelectedPaymentTypeNeedToBeRecalculated()
		{
			if (Parent.SkipDocumentAndVatRoundingUpdate)
			{
				return false;
			}

			// Without a previous general code there is nothing to compare, so nothing is
			// recalculated. Otherwise it recalculates only when GeneralPaymentTypeService reports
			// a switch between cash and non-cash types.
			if (PreviousPaymentType?.GeneralPaymentTypeCode == null)
			{
				return false;
			}

			var service = Mvx.IoCProvider.Resolve<GeneralPaymentTypeService>();
			return service.IsSwitchingCashAndNonCashPaymentType(PreviousPaymentType?.GeneralPaymentTypeCode, SelectedPaymentType?.GeneralPaymentTypeCode);
		}

		protected virtual void PreselectDefaultPaymentType()
		{
			if (!(Parent?.Data is IPaymentTypeSupport paymentTypeSupportData))
			{
				return;
			}

			// GetPaymentType picks from PaymentTypes, so the list has to be loaded first, as
			// HandleParentChange does.
			SelectedPaymentType = paymentTypeSupportData.GetPaymentType(PaymentTypes);
			RecalculateAfterPaymentTypeChanged();
		}

		public override void HandleParentChange(ParentDataObjectChanged e)
		{
			LoadPaymentTypeList();
			PreselectDefaultPaymentType();
		}

		public override void HandleDataChange(ParentDataChanged message)
		{
			// A date change, or either form of payment type change on the parent data, leads to a
			// fresh preselection. PaymentTypeGuid counts only when the data supports it.
			if (message.Property.Equals(nameof(Document<TDocumentItem>.Date)))
			{
				PreselectDefaultPaymentType();
				return;
			}
			if (message.Property.Equals(nameof(ILegacyPaymentTypeSupport.PaymentType)) ||
				(Parent.Data is IPaymentTypeSupport && message.Property == nameof(IPaymentTypeSupport.PaymentTypeGuid)))
			{
				PreselectDefaultPaymentType();
			}
		}

		public override void OnParentViewModelPropertyChanged(PropertyChangedEventArgs args)
		{
			base.OnParentViewModelPropertyChanged(args);
			// Edit mode feeds all six editability flags, while IsEditable feeds only the payment
			// type and supplier account flags, so only those two are re-raised for it.
			if (args.PropertyName.Equals(nameof(EntityViewModelBase<TDocument, NavigationParentItemDetail>.IsInEditMode)))
			{
				RaisePropertyChanged(nameof(IsVariableSymbolEditable));
				RaisePropertyChanged(nameof(IsConstantSymbolEditable));
				RaisePropertyChanged(nameof(IsSpecificSymbolEditable));
				RaisePropertyChanged(nameof(IsPaymentTypeEditable));
				RaisePropertyChanged(nameof(IsSupplierBankAccountEditable));
				RaisePropertyChanged(nameof(IsMessageForRecipientEditable));
			}
			else if (args.PropertyName.Equals(nameof(EntityViewModelBase<TDocument, NavigationParentItemDetail>.IsEditable)))
			{
				RaisePropertyChanged(nameof(IsPaymentTypeEditable));
				RaisePropertyChanged(nameof(IsSupplierBankAccountEditable));
			}
		}

		protected override void OnPropertyChanged(PropertyChangedEventArgs args)
		{
			base.OnPropertyChanged(args);

			// Each payment type change updates the due date in the header, except while the
			// document is being opened from a template.
			if (args.PropertyName == nameof(SelectedPaymentType) && !Parent.InitParameters.IsOpeningFromTemplate)
			{
				Parent.HeaderViewModel.SetDueDateOnPaymentTypeChangeAsync();
			}
		}
	}
}
