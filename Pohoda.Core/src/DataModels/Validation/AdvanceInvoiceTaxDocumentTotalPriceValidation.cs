/*
 * Checks that a tax document issued against an advance invoice has a total with VAT equal to the
 * amount liquidated on that advance invoice. The company's accountancy type is read from
 * App.Session. For any type other than DanovaEvidence, the liquidation repository is resolved from
 * the MvvmCross container and queried by the advance invoice Guid. Any mismatch yields an error
 * that names the expected amount and the document's currency symbol.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Repository.Repositories.Documents;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.DataModels.Validation
{

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class AdvanceInvoiceTaxDocumentTotalPriceValidation : ValidationAttribute
	{

		protected override ValidationResult IsValid(object value, ValidationContext validationContext)
		{
			// Any other object instance passes, so the attribute has no effect outside
			// AdvanceInvoiceTaxDocument.
			AdvanceInvoiceTaxDocument entity = validationContext.ObjectInstance as AdvanceInvoiceTaxDocument;
			if (entity == null)
			{
				return ValidationResult.Success;
			}
			// Single entrepreneurs skip the liquidation lookup, so liquidationAmount stays zero and the document
			// total must then be exactly zero to pass.
			bool isSingleEntrepreneur = App.Session.Company.AccountancyType == (int)Pohoda.Core.DataModels.Enums.AccountancyTypeEnum.DanovaEvidence;
			Guid advanceInvoiceGuid = entity.AdvanceInvoiceGuid;
			decimal liquidationAmount = default(decimal);
			if (!isSingleEntrepreneur)
			{
				AdvanceInvoiceLiquidationRepository liquidationRepository = Mvx.IoCProvider.Resolve<AdvanceInvoiceLiquidationRepository>();
				// Existence is checked first so that a missing liquidation gets its own message
				// instead of being compared as zero.
				if (!liquidationRepository.ExistLiquidationForDocument(advanceInvoiceGuid))
				{
					return new ValidationResult(SharedStrings.AdvanceInvoiceLiquidationNotFound, Enumerables.Create(validationContext.MemberName));
				}
				liquidationAmount = (from i in liquidationRepository.GetQuery().Where((i) => i.InvoiceGuid == advanceInvoiceGuid)
					   select i.Amount).FirstOrDefault();
			}
			// Exact decimal equality with no rounding tolerance: a liquidation of 1210.00 against
			// a total of 1209.99 fails.
			if (liquidationAmount == entity.TotalPriceWithVAT)
			{
				return ValidationResult.Success;
			}
			string currencySymbol = entity.CurrencySymbol;
			return new ValidationResult(string.Format(SharedStrings.AdvanceInvoiceTaxDocumentAmountAndLiquidationAmountMustBeSame, liquidationAmount.ToCzString(), currencySymbol), Enumerables.Create(validationContext.MemberName));
		}

	}

}
