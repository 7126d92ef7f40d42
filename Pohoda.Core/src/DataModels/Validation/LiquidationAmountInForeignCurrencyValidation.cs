/*
 * Limits a liquidation's foreign-currency amount to what is still left to pay on its document. The
 * liquidation's runtime type is mapped to a document type, and from those two types a generic
 * repository and a liquidation service are built by reflection and resolved from the MvvmCross
 * container. The document is loaded by the liquidation's InvoiceGuid, and its liquidated sum and
 * any advance invoice deduction are read. The common calculation service turns these into the
 * amount to pay, which the entered amount must not cross.
 */
using System;
using System.ComponentModel.DataAnnotations;
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Extensions;
using Pohoda.Core.Repository;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Calculations;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Velsara.Common.Extensions;

namespace Pohoda.Core.DataModels.Validation
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class LiquidationAmountInForeignCurrencyValidation : ValidationAttribute
	{
		protected override ValidationResult IsValid(object value, ValidationContext validationContext)
		{
			decimal inputAmountInForeignCurrency;
			// Non-decimal values, null included, pass without any lookup.
			if (value is decimal amount)
			{
				inputAmountInForeignCurrency = amount;
			}
			else
			{
				return ValidationResult.Success;
			}

			if (validationContext.ObjectInstance is not ILiquidation liquidation)
			{
				return ValidationResult.Success;
			}

			DocumentLiquidationTypeResolver documentTypeResolver = Mvx.IoCProvider.Resolve<DocumentLiquidationTypeResolver>();
			Type liquidationType = liquidation.GetType();
			Type documentType = documentTypeResolver.GetDocumentTypeFromLiquidationType(liquidationType);
			Type openRepositoryType = typeof(IEntityRepository<>);
			Type composedRepositoryType = openRepositoryType.MakeGenericType(documentType);
			IEntityRepository repository = (IEntityRepository)Mvx.IoCProvider.Resolve(composedRepositoryType);
			Type openLiquidationServiceType = typeof(IDocumentLiquidationService<>);
			Type composedLiquidationServiceType = openLiquidationServiceType.MakeGenericType(liquidationType);
			IDocumentLiquidationService service = (IDocumentLiquidationService)Mvx.IoCProvider.Resolve(composedLiquidationServiceType);
			IForeignCurrencyDocument document = (IForeignCurrencyDocument)repository.Get(liquidation.InvoiceGuid);
			// Documents without advance invoice deduction support contribute a deduction of zero.
			decimal advanceInvoiceDeductionInForeignCurrency = ((document as IAdvanceInvoiceDeductionPriceSupport) is not IAdvanceInvoiceDeductionPriceSupport advanceDocument) ? 0 : advanceDocument.AdvanceInvoiceDeductionInForeignCurrency;
			decimal documentTotalAmountInForeignCurrency = document.TotalPriceInForeignCurrency;
			// The sign of the document total decides the direction of the limit below, and a zero
			// total counts as positive.
			bool isDocumentPositive = documentTotalAmountInForeignCurrency >= 0;
			decimal liquidatedAmountInForeignCurrency = service.GetDocumentLiquidationSums(liquidation.InvoiceGuid).LiquidatedAmountInForeignCurrency;
			// An already stored liquidation is part of the liquidated sum, so its stored amount is
			// removed to keep it from counting against itself: a sum of 600 with this liquidation
			// stored at 200 leaves 400 for the others.
			if (liquidation.Guid != Guid.Empty)
			{
				Type openLiquidationRepositoryType = typeof(IEntityRepository<>);
				Type composedLiquidationRepositoryType = openLiquidationRepositoryType.MakeGenericType(liquidationType);
				IEntityRepository liquidationRepository = (IEntityRepository)Mvx.IoCProvider.Resolve(composedLiquidationRepositoryType);
				ILiquidation originalLiquidation = (ILiquidation)liquidationRepository.Get(liquidation.Guid);
				liquidatedAmountInForeignCurrency = liquidatedAmountInForeignCurrency - originalLiquidation.AmountInForeignCurrency;
			}
			ICommonCalculationService commonCalculationService = CommonCalculationServiceProvider.Instance.CreateCommonCalculationService((IDocument)document);
			decimal amountToBePaidInForeignCurrency = commonCalculationService.CalculateAmountToPay(documentTotalAmountInForeignCurrency, liquidatedAmountInForeignCurrency, advanceInvoiceDeductionInForeignCurrency);
			// Positive documents reject amounts above the amount to pay and negative ones reject
			// amounts below it, so with -300 to pay, -350 fails and -200 passes.
			if (isDocumentPositive ? inputAmountInForeignCurrency > amountToBePaidInForeignCurrency : inputAmountInForeignCurrency < amountToBePaidInForeignCurrency)
			{
				Currency currency = App.Session.Currencies.Find(x => x.Guid == document.CurrencyGuid);
				// The currency symbol falls back to its code when it is blank, and the range in
				// the message starts at 0.
				string symbol = (currency.Symbol.IsNullOrWhiteSpace()) ? currency.Code : currency.Symbol;
				return new ValidationResult(string.Format(SharedStrings.AmountToBePaidInRange, 0, amountToBePaidInForeignCurrency.ToCzString(), symbol), new[] { nameof(liquidation.AmountInForeignCurrency) });
			}
			return ValidationResult.Success;
		}
	}
}
