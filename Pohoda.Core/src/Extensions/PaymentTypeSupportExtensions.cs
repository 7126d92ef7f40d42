/*
 * Resolves the PaymentType of a document and classifies it by its general payment type code. Every
 * Has method goes through GetPaymentType with the session's payment type list. A document whose
 * type cannot be found gives false from all of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Velsara.Common.Extensions;
using Pohoda.Core;

namespace Pohoda.Core.Extensions
{
	public static class PaymentTypeSupportExtensions
	{
		public static PaymentType GetPaymentType(this IPaymentTypeSupport paymentTypeSupport, IEnumerable<PaymentType> paymentTypes = null)
		{
			if (paymentTypes == null)
			{
				paymentTypes = App.Session.PaymentTypes;
			}

			// In legacy mode a document with a legacy payment type is matched by its stored code
			// string instead of by guid.
			if (App.Session.IsUsingLegacyPaymentTypes && paymentTypeSupport is ILegacyPaymentTypeSupport legacyPaymentTypeSupport)
			{
				return paymentTypes.FirstOrDefault(pt => pt.GeneralPaymentTypeCode == legacyPaymentTypeSupport.PaymentType);
			}

			// A null or empty guid selects the list entry whose own Guid is empty; otherwise the
			// exact guid must match. Either way the result is null when nothing matches.
			return paymentTypeSupport.PaymentTypeGuid.IsNullOrEmpty()
				? paymentTypes.FirstOrDefault(pt => pt.Guid.IsEmpty())
				: paymentTypes.FirstOrDefault(pt => pt.Guid == paymentTypeSupport.PaymentTypeGuid);
		}

		public static bool HasCashPaymentType(this IPaymentTypeSupport paymentTypeSupport)
		{
			// A null payment type makes the comparison false rather than throwing.
			return paymentTypeSupport.GetPaymentType()?.GeneralPaymentTypeCode == "cash";
		}

		public static bool HasTicketPaymentType(this IPaymentTypeSupport paymentTypeSupport)
		{
			return paymentTypeSupport.GetPaymentType()?.GeneralPaymentTypeCode == "ticket";
		}

		public static bool HasCashConsideredPaymentType(this IPaymentTypeSupport paymentTypeSupport)
		{
			var paymentType = paymentTypeSupport.GetPaymentType();
			if (paymentType == null)
			{
				return false;
			}
			// Membership is tested against the code list kept in GeneralPaymentTypeCodeEnum; the
			// two methods below follow the same pattern with their own lists.
			return paymentType.GeneralPaymentTypeCode.In(GeneralPaymentTypeCodeEnum.TypesConsideredAsCash);
		}

		public static bool HasCashAndTicketConsideredPaymentType(this IPaymentTypeSupport paymentTypeSupport)
		{
			var paymentType = paymentTypeSupport.GetPaymentType();
			if (paymentType == null)
			{
				return false;
			}
			return paymentType.GeneralPaymentTypeCode.In(GeneralPaymentTypeCodeEnum.TypesConsideredAsCashAndTicket);
		}
			
		public static bool HasPaymentTypeWithBankAccountNeeded(this IPaymentTypeSupport paymentTypeSupport)
		{
			var paymentType = paymentTypeSupport.GetPaymentType();
			if (paymentType == null)
			{
				return false;
			}
			return paymentType.GeneralPaymentTypeCode.In(GeneralPaymentTypeCodeEnum.TypesWithBankAccountNeeded);
		}
	}
}
