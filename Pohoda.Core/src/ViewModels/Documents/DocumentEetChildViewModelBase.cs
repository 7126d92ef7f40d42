/*
 * A child view model that shows a document's EET state to bound controls and keeps its EetStatus
 * in step with the user's edits. The getters read straight from the parent's Data. The IsSentToEet
 * setter handles the manual switch. Parent messages and the two public After… hooks drive
 * automatic status changes when the date, total amount or items change. Two remembered baselines,
 * the previous date and the previous total-amount rule result, are captured on parent change;
 * later edits are compared against them, so the status only moves when a threshold is actually
 * crossed. Automatic changes pass through CanAutomaticallyChangeEetStatus and raise a toast only
 * when EET is enabled in device settings.
 */
using System;
using System.ComponentModel;
using System.Linq;
using MvvmCross.ViewModels;
using Pohoda.Core.Converters;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Eet;
using Pohoda.Core.Services;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels.Documents
{
    /// <summary>
    /// The generic constraint is what lets this class read Parent.Data as an IEetDocument and use
    /// the parent's SelectedPage, EetPageIndex and IsInEditMode.
    /// </summary>
    public class DocumentEetChildViewModelBase<TDocumentViewModel> : ChildViewModelBase<TDocumentViewModel> where TDocumentViewModel : class, IViewModel, IEetDocumentViewModel
    {
        /// <summary>
        /// Date seen at the last parent change or date message. It is compared with
        /// EetRegistrationStartDate to detect a date edit that crosses the registration start.
        /// </summary>
        private DateTime PreviousDocumentDate { get; set; }

        /// <summary>
        /// Last known result of the document's total-amount rule. An automatic status change
        /// happens only when a fresh result differs from this value.
        /// </summary>
        protected bool PreviousShouldBeSentToEetWithRespectToTotalEetAmount { get; set; }

        public IEetDocument Document
        {
            get
            {
                return Parent.Data;
            }
        }

        #region Controls binding properties

        public bool IsSentToEet
        {
            get
            {
                return Document.EetStatus != DocumentEetStatusEnum.NotSetted && Document.EetStatus != DocumentEetStatusEnum.DoNotEnter && Document.EetStatus != DocumentEetStatusEnum.DoNotSend;
            }
            set
            {
                // Values pushed while another page is selected are ignored, so the status is only
                // changed from the EET page itself.
                if (Parent.SelectedPage != Parent.EetPageIndex)
                {
                    return;
                }

                // Transitions: on goes from NotSetted to Waiting (if the client allows it) or from
                // DoNotSend to Waiting. Off goes from Waiting to DoNotEnter when the total rule
                // does not require sending, otherwise to DoNotSend. On from DoNotEnter goes to
                // Waiting only when the rule does not require sending. Any other combination
                // returns early with no notification.
                if (value && Document.EetStatus == DocumentEetStatusEnum.NotSetted && MPohodaEetClient.CanMarkDocumentForSendingToEet(Document))
                {
                    Document.EetStatus = DocumentEetStatusEnum.Waiting;
                }
                else if (!value && Document.EetStatus == DocumentEetStatusEnum.Waiting && !Document.GetShouldBeSentToEetWithRespectToTotalAmount())
                {
                    Document.EetStatus = DocumentEetStatusEnum.DoNotEnter;
                }
                else if (!value && Document.EetStatus == DocumentEetStatusEnum.Waiting)
                {
                    Document.EetStatus = DocumentEetStatusEnum.DoNotSend;
                }
                else if (value && Document.EetStatus == DocumentEetStatusEnum.DoNotSend)
                {
                    Document.EetStatus = DocumentEetStatusEnum.Waiting;
                }
                else if (value && Document.EetStatus == DocumentEetStatusEnum.DoNotEnter && !Document.GetShouldBeSentToEetWithRespectToTotalAmount())
                {
                    Document.EetStatus = DocumentEetStatusEnum.Waiting;
                }
                else
                {
                    return;
                }

                // Reached only after one of the branches above changed the status, so bindings
                // refresh only on a real change.
                RaisePropertyChanged(nameof(IsSentToEet));
                RaisePropertyChanged(nameof(IsSentToEetSwitchText));
            }
        }

        public virtual bool IsSentToEetEnabled
        {
            get
            {
                // Because && binds tighter than ||, DoNotEnter enables the switch only when the
                // total rule does not require sending. DoNotSend and Waiting need only edit mode
                // and the client's permission.
                return Parent.IsInEditMode && MPohodaEetClient.CanMarkDocumentForSendingToEet(Document) && (Document.EetStatus.In(DocumentEetStatusEnum.DoNotSend, DocumentEetStatusEnum.Waiting) || Document.EetStatus.In(DocumentEetStatusEnum.DoNotEnter) && !Document.GetShouldBeSentToEetWithRespectToTotalAmount());
            }
        }
        
        public string IsSentToEetSwitchText
        {
            get
            {
                if (!IsSentToEet)
                {
                    return SharedStrings.EetDocumentDoNotSend;
                }
                return SharedStrings.EetDocumentSend;
            }
        }

        public bool WasSent
        {
            get
            {
                // Sent-ness is keyed to the presence of a sale date, not to the status. Clearing
                // EetSaleDate in AutomaticallyChangeEetStatusToDoNotEnter turns this back to
                // false.
                return Document.EetSaleDate.HasValue;
            }
        }

        public bool IsSuccess
        {
            get
            {
                return Document.EetStatus.In(DocumentEetStatusEnum.Success, DocumentEetStatusEnum.SuccessWithWarning);
            }
        }

        public bool IsError
        {
            get
            {
                return Document.IsEetError();
            }
        }

        public string ErrorDescription
        {
            get
            {
                if (!Document.EetErrorCode.HasValue)
                {
                    return string.Empty;
                }

                // Codes below 1000 are shown with the message and the code through the format
                // string. Codes of 1000 and above show the message alone.
                if (Document.EetErrorCode < 1000)
                {
                    return string.Format(SharedStrings.EetErrorDescriptionFormat, Document.EetResponseDetails.Error.Message, Document.EetErrorCode);
                }
                return Document.EetResponseDetails.Error.Message;
            }
        }

        public bool HasWarning
        {
            get
            {
                return Document.EetStatus == DocumentEetStatusEnum.SuccessWithWarning;
            }
        }

        public string WarningDescription
        {
            get
            {
                // One formatted line per warning, joined by newlines. This gives an empty string
                // when there are no warnings.
                return string.Join("\n", Document.EetResponseDetails.Warnings.Select(w => string.Format(SharedStrings.EetWarningDescriptionFormat, w.Message, w.Code)));
            }
        }

        public string FiscalIdentificationCode
        {
            get
            {
                // In SimplifiedMode and in the success statuses under verification mode, an
                // explanatory text replaces the code. Every other case returns the stored code as
                // is.
                if (Document.EetStatus == DocumentEetStatusEnum.SimplifiedMode)
                {
                    if (Document.EetIsVerificationSendingMode.GetValueOrDefault())
                    {
                        return SharedStrings.EetFiscalIdentificationCodeNotGeneratedWhenDocumentCreatedInTestingMode;
                    }

                    return SharedStrings.EetFiscalIdentificationCodeGeneratedAfterDocumentSentWhenCreatedInSimplifiedMode;
                }
                else if (Document.EetStatus.In(DocumentEetStatusEnum.Success, DocumentEetStatusEnum.SuccessWithWarning))
                {
                    if (Document.EetIsVerificationSendingMode.GetValueOrDefault())
                    {
                        return SharedStrings.EetFiscalIdentificationCodeNotGeneratedWhenDocumentSentInTestingMode;
                    }
                }

                return Document.EetFiscalIdentificationCode;
            }
        }

        public bool IsEetAmountRecapitulationVisible
        {
            get
            {
                // VAT payers see the recapitulation as soon as a sale date exists. Other payers
                // also need at least one nonzero amount.
                if (App.Session.Company.PayerType == PayerTypeEnum.VatPayer)
                {
                    return WasSent;
                }

                return WasSent && Document != null && (Document.EetBasicVatRateTotalTaxBase.HasValueAndDiffersFromZero() || Document.EetBasicVatRateTotalVat.HasValueAndDiffersFromZero() || Document.EetFirstReducedVatRateTotalTaxBase.HasValueAndDiffersFromZero() || Document.EetFirstReducedVatRateTotalVat.HasValueAndDiffersFromZero() || Document.EetSecondReducedVatRateTotalTaxBase.HasValueAndDiffersFromZero() || Document.EetSecondReducedVatRateTotalVat.HasValueAndDiffersFromZero() || Document.EetTaxFreeTaxBaseTotalAmount.HasValueAndDiffersFromZero() || DoesAnyEetExtendedAmountDifferFromZero);
            }
        }

        public bool IsExtendedEetRecapitulationVisible
        {
            get
            {
                return DoesAnyEetExtendedAmountDifferFromZero;
            }
        }

        private bool DoesAnyEetExtendedAmountDifferFromZero
        {
            get
            {
                // True when any of the six extended amounts has a value other than zero. It feeds
                // both recapitulation visibility properties.
                return Document.EetUsedGoodsSaleWithBasicVatRateTotalAmount.HasValueAndDiffersFromZero() || Document.EetUsedGoodsSaleWithFirstReducedVatRateTotalAmount.HasValueAndDiffersFromZero() || Document.EetUsedGoodsSaleWithSecondReducedVatRateTotalAmount.HasValueAndDiffersFromZero() || Document.EetIntendedSubsequentDrawingOrSettlementPaymentsTotalAmount.HasValueAndDiffersFromZero() || Document.EetSubsequentDrawingOrSettlementPaymentsTotalAmount.HasValueAndDiffersFromZero() || Document.EetTravelServiceTotalAmount.HasValueAndDiffersFromZero();
            }
        }

        public string BasicVatRate
        {
            get
            {
                // VatSort 1, 2 and 3 select the basic, first reduced and second reduced rate. The
                // result is null when the session has no matching item.
                return App.Session.VatRateItems.FirstOrDefault(i => i.VatSort == 1)?.Value;
            }
        }
        public string FirstReducedVatRate
        {
            get
            {
                return App.Session.VatRateItems.FirstOrDefault(i => i.VatSort == 2)?.Value;
            }
        }
        public string SecondReducedVatRate
        {
            get
            {
                return App.Session.VatRateItems.FirstOrDefault(i => i.VatSort == 3)?.Value;
            }
        }
        public decimal TaxFreeRoundingValue
        {
            get
            {
                return GetZeroVatRateRemainingAmount();
            }
        }

        #endregion Controls binding properties

        //Handling messages, parent and document changes

        public override void OnParentViewModelPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnParentViewModelPropertyChanged(args);
            // IsSentToEetEnabled depends on IsInEditMode, so it must be re-evaluated when the
            // parent enters or leaves edit mode.
            if (args.PropertyName == nameof(IEditableEntityDetailViewModel.IsInEditMode))
            {
                RaisePropertyChanged(nameof(IsSentToEetEnabled));
            }
        }

        public override void HandleDataChange(Messaging.AppMessages.ParentDataChanged message)
        {
            // Each message is handled by the first matching branch only. A status change refreshes
            // the switch, its enabled state, its text and the error flag.
            if (message.Property == nameof(IEetDocument.EetStatus))
            {
                RaisePropertyChanged(nameof(IsSentToEet));
                RaisePropertyChanged(nameof(IsSentToEetEnabled));
                RaisePropertyChanged(nameof(IsSentToEetSwitchText));
                RaisePropertyChanged(nameof(IsError));
                return;
            }

            if (message.Property == nameof(DataModels.IDocument.Date))
            {
                // The status check runs first because it needs the old PreviousDocumentDate. The
                // total-rule baseline is then re-captured, so the next amount change compares
                // against the state after the date edit.
                ChangeDocumentEetStatusWhenDateChanged();
                SetPreviousShouldBeSentToEetWithRespectToTotalEetAmount();
                return;
            }

            if (message.Property.In(nameof(IEetDocument.EetIsVerificationSendingMode), nameof(IEetDocument.EetFiscalIdentificationCode)))
            {
                RaisePropertyChanged(nameof(FiscalIdentificationCode));
                return;
            }

            if (message.Property == nameof(IEetDocument.EetSaleDate))
            {
                RaisePropertyChanged(nameof(WasSent));
            }
        }

        public override void HandleParentChange(Messaging.AppMessages.ParentDataObjectChanged message)
        {
            // A new data object means every binding is stale. Both baselines are reset afterwards.
            // DateTime.Now is used for the date when there is no document.
            Refresh();
            PreviousDocumentDate = Document?.Date ?? DateTime.Now;
            SetPreviousShouldBeSentToEetWithRespectToTotalEetAmount();
        }

        private void SetPreviousShouldBeSentToEetWithRespectToTotalEetAmount()
        {
            PreviousShouldBeSentToEetWithRespectToTotalEetAmount = GetShouldBeSentToEetWithRespectToTotalEetAmount();
        }

        private bool GetShouldBeSentToEetWithRespectToTotalEetAmount()
        {
            return Document.GetShouldBeSentToEetWithRespectToTotalAmount();
        }

        public void AfterTotalEetAmountChanged()
        {
            // Called after the total EET amount changes; it re-evaluates the status against the
            // total-rule baseline.
            ChangeDocumentEetStatusWhenTotalAmountOrItemsChanged();
        }

        public void AfterAutomaticallyAddCashPayment()
        {
            // Called after a cash payment is added automatically, which can change the total, so
            // it runs the same re-evaluation.
            ChangeDocumentEetStatusWhenTotalAmountOrItemsChanged();
        }

        private void ChangeDocumentEetStatusWhenDateChanged()
        {
            // Example: the previous date is before the registration start and the new one is on or
            // after it, so the flags differ. The status then goes to Waiting if the client allows
            // marking, otherwise to DoNotEnter. Edits on the same side of the start date change
            // nothing.
            var previousDateWasEet = PreviousDocumentDate >= App.Session.DeviceSettings.EetRegistrationStartDate;
            var currentDateIsEet = Document.Date >= App.Session.DeviceSettings.EetRegistrationStartDate;
            if (previousDateWasEet != currentDateIsEet)
            {
                if (MPohodaEetClient.CanMarkDocumentForSendingToEet(Document))
                {
                    TryAutomaticallyChangeEetStatus(DocumentEetStatusEnum.Waiting);
                }
                else
                {
                    AutomaticallyChangeEetStatusToDoNotEnter();
                }
            }

            // The baseline moves on every date change, not only on a crossing, so the next edit is
            // compared with this one.
            PreviousDocumentDate = Document.Date;
            RaisePropertyChanged(nameof(IsSentToEetEnabled));
        }

        protected virtual void ChangeDocumentEetStatusWhenTotalAmountOrItemsChanged()
        {
            // When the client will not allow marking, the status is pushed to DoNotEnter whatever
            // the baseline is, and the baseline is left unchanged.
            if (!MPohodaEetClient.CanMarkDocumentForSendingToEet(Document))
            {
                AutomaticallyChangeEetStatusWhenEetIsDisabled();
                return;
            }

            var shouldBeSentToEetWithRespectToTotalEetAmount = GetShouldBeSentToEetWithRespectToTotalEetAmount();
            // When the rule result has not flipped, the status is left alone. Repeated amount
            // edits on the same side therefore keep the user's manual choice.
            if (PreviousShouldBeSentToEetWithRespectToTotalEetAmount == shouldBeSentToEetWithRespectToTotalEetAmount)
            {
                return;
            }

            if (!shouldBeSentToEetWithRespectToTotalEetAmount)
            {
                AutomaticallyChangeEetStatusToDoNotEnter();
            }
            else
            {
                TryAutomaticallyChangeEetStatus(DocumentEetStatusEnum.Waiting);
            }

            // The baseline is updated even if CanAutomaticallyChangeEetStatus refused the change
            // above.
            PreviousShouldBeSentToEetWithRespectToTotalEetAmount = shouldBeSentToEetWithRespectToTotalEetAmount;
        }

        //EET methods

        protected void AutomaticallyChangeEetStatusToDoNotEnter()
        {
            // No-op when the status is already DoNotEnter, so no repeated toast. Otherwise the
            // sale date, error code and response data are cleared along with the status.
            if (Document.EetStatus == DocumentEetStatusEnum.DoNotEnter)
            {
                return;
            }

            if (!CanAutomaticallyChangeEetStatus(DocumentEetStatusEnum.DoNotEnter))
            {
                return;
            }

            Document.EetStatus = DocumentEetStatusEnum.DoNotEnter;
            Document.EetSaleDate = null;
            Document.EetErrorCode = null;
            Document.EetResponseDetailsData = null;
            ShowToastMessageIfEetIsEnabled(DocumentEetStatusEnum.DoNotEnter);
        }

        protected void TryAutomaticallyChangeEetStatus(DocumentEetStatusEnum desiredEetStatus)
        {
            // Unlike the DoNotEnter path, this keeps the sale date and response data and only sets
            // the status.
            if (Document.EetStatus == desiredEetStatus)
            {
                return;
            }

            if (!CanAutomaticallyChangeEetStatus(desiredEetStatus))
            {
                return;
            }

            Document.EetStatus = desiredEetStatus;
            ShowToastMessageIfEetIsEnabled(Document.EetStatus);
        }

        /// <summary>
        /// Override point for derived view models. By default the decision is left to the document.
        /// </summary>
        protected virtual bool CanAutomaticallyChangeEetStatus(DocumentEetStatusEnum desiredEetStatus)
        {
            return Document.CanAutomaticallyChangeEetStatus(desiredEetStatus);
        }
        
        //Utilities

        public void Refresh()
        {
            // MvvmCross notifies every bound property at once.
            this.RaiseAllPropertiesChanged();
        }

        private decimal GetZeroVatRateRemainingAmount()
        {
            // Example: sale total 1210.40, basic base 1000 and VAT 210, with every other amount
            // unset (treated as 0). The result is 1210.40 - 1000 - 210 - 0 = 0.40.
            var taxBaseDifferenceAmount = Document.EetBasicVatRateTotalTaxBase.GetValueOrDefault() + Document.EetFirstReducedVatRateTotalTaxBase.GetValueOrDefault() + Document.EetSecondReducedVatRateTotalTaxBase.GetValueOrDefault();
            var vatAmount = Document.EetBasicVatRateTotalVat.GetValueOrDefault() + Document.EetFirstReducedVatRateTotalVat.GetValueOrDefault() + Document.EetSecondReducedVatRateTotalVat.GetValueOrDefault();
            var otherAmount = Document.EetTaxFreeTaxBaseTotalAmount.GetValueOrDefault() + Document.EetUsedGoodsSaleWithBasicVatRateTotalAmount.GetValueOrDefault() + Document.EetUsedGoodsSaleWithFirstReducedVatRateTotalAmount.GetValueOrDefault() + Document.EetUsedGoodsSaleWithSecondReducedVatRateTotalAmount.GetValueOrDefault() + Document.EetIntendedSubsequentDrawingOrSettlementPaymentsTotalAmount.GetValueOrDefault() + Document.EetSubsequentDrawingOrSettlementPaymentsTotalAmount.GetValueOrDefault() + Document.EetTravelServiceTotalAmount.GetValueOrDefault();
            return Document.EetSaleTotalAmount.GetValueOrDefault() - taxBaseDifferenceAmount - vatAmount - otherAmount;
        }

        private void AutomaticallyChangeEetStatusWhenEetIsDisabled()
        {
            // Both checks here match the ones inside AutomaticallyChangeEetStatusToDoNotEnter,
            // which runs only when both pass.
            if (Document.EetStatus == DocumentEetStatusEnum.DoNotEnter)
            {
                return;
            }
            if (!CanAutomaticallyChangeEetStatus(DocumentEetStatusEnum.DoNotEnter))
            {
                return;
            }
            AutomaticallyChangeEetStatusToDoNotEnter();
        }

        private void ShowToastMessageIfEetIsEnabled(DocumentEetStatusEnum documentEetStatus)
        {
            // Only the toast depends on this setting. The status change has already been applied
            // by the caller.
            var showMessages = App.Session.DeviceSettings.IsEetEnabled;
            if (!showMessages)
            {
                return;
            }

            UserInteractionService.ShowToast(CreateEetStatusAutomaticallyChangedMessage(documentEetStatus));
        }

        protected virtual string CreateEetStatusAutomaticallyChangedMessage(DocumentEetStatusEnum documentEetStatus)
        {
            // The status converter turns the enum into display text for the current culture, and
            // that text fills the shared format string.
            var eetStatusText = (string)new DocumentEetStatusValueConverter().Convert(documentEetStatus, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture);
            return string.Format(SharedStrings.DocumentEetStatusAutomaticallyChanged, eetStatusText);
        }
    }
}
