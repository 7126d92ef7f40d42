/*
 * Ties the sale voucher's EET child behaviour to Parent.IsSaleVoucher. When the parent is not a
 * sale voucher, any total or item change forces the EET status to DoNotEnter. The automatic-change
 * message for DoNotEnter gains a note when no payment form used is included in EET.
 */
using System.Linq;
using MvvmCross.IoC;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Eet;
using Pohoda.Core.EntityService.Services;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Constants;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels.Documents.SaleVoucher
{
	public class SaleVoucherEetChildViewModel : DocumentEetChildViewModelBase<SaleVoucherViewModel>
	{
		public override void HandleDataChange(ParentDataChanged message)
		{
			base.HandleDataChange(message);
			// These three properties are re-raised so that bindings re-read them when
			// IsSaleVoucher changes.
			if (message.Property.Equals(nameof(Parent.IsSaleVoucher)))
			{
				RaisePropertyChanged(nameof(IsSentToEet));
				RaisePropertyChanged(nameof(IsSentToEetEnabled));
				RaisePropertyChanged(nameof(IsSentToEetSwitchText));
			}
		}

		protected override void ChangeDocumentEetStatusWhenTotalAmountOrItemsChanged()
		{
			if (Parent.IsSaleVoucher)
			{
				base.ChangeDocumentEetStatusWhenTotalAmountOrItemsChanged();
			}
			else
			{
				// The previous amount flag is reset to false before DoNotEnter is forced.
				PreviousShouldBeSentToEetWithRespectToTotalEetAmount = false;
				AutomaticallyChangeEetStatusToDoNotEnter();
			}
		}

		protected override string CreateEetStatusAutomaticallyChangedMessage(DocumentEetStatusEnum documentEetStatus)
		{
			var message = base.CreateEetStatusAutomaticallyChangedMessage(documentEetStatus);
			if (documentEetStatus.NotIn(DocumentEetStatusEnum.DoNotEnter) || Document == null)
			{
				return message;
			}
			// Payments without a payment type Guid, or whose Guid matches no session payment type,
			// are ignored. The note is appended only when none of the remaining types is included
			// in EET, for example one cash payment that is not included.
			if (Parent.Data.SaleVoucherPayments.Where(p => p.PaymentTypeGuid.HasValue).Select(p => App.Session.PaymentTypes.FirstOrDefault(x => x.Guid == p.PaymentTypeGuid)).WhereNotNull().Any(paymentType => paymentType.IsIncludedInEet))
			{
				return message;
			}
			return message + " " + SharedStrings.FormsOfPaymentUsedDoNotEnterEet;
		}
	}
}
