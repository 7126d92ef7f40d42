using System.Collections;
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Velsara.Common.Util;

namespace Pohoda.Core.DataModels.Validation
{
	/// <summary>
	/// Validation for number of document items.
	/// Vydejka and Prijemka should not have any document items.                                                                                
	/// </summary>
	public class AtLeastOneDocumentItemValidation : ValidationAttribute
	{
		protected override ValidationResult IsValid(object value, ValidationContext validationContext)
		{
			var memberNames = Enumerables.Create(validationContext.MemberName);

			//Vydej a Prijem by nemelo mit zadnou polozku, kvuli tisku a upload.                                                                                                   
			if (validationContext.ObjectInstance is SaleVoucher saleVoucher && saleVoucher.SaleVoucherType != SaleVoucherType.SaleVoucher)
			{
				if (saleVoucher.Items != null && saleVoucher.Items.Count != 0)
				{
					return new ValidationResult(SharedStrings.WithdrawalOrDepositDocumentItemsValidationError, memberNames);
				}
				return ValidationResult.Success;
			}

			//Uzivatelsky pohodovsky prodejni doklad by mel mit alespon 1 polozku.
			if (value is IList collection)
			{
				if (collection.Count <= 0)
				{
					return new ValidationResult(SharedStrings.DocItemsValidationError, memberNames);
				}

				return ValidationResult.Success;
			}
			return new ValidationResult(SharedStrings.DocItemsValidationError, memberNames);
		}
	}
}
