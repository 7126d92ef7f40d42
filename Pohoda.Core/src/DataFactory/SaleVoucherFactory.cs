/*
 * Creates and clones sale vouchers on top of the accountable-document base factory. It supplies
 * receipt text, payment-type rules, a default payment, the item factory and an optional Ekasa
 * record. Its two services are resolved from the MvvmCross IoC container on first use and then
 * cached. A new receipt gets the company receipt text and a payment line for the default payment
 * type. A cloned receipt gets one new cash payment for the original total. When that payment's
 * type differs from the original's first payment, the clone's rounding, prices and received amount
 * are recalculated.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataModels.Extensions.GeneralLists;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Extensions;
using Pohoda.Core.PaymentTerminals;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using Velsara.Terminals.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pohoda.Core.DataFactory
{
    /// <summary>
    /// Factory pro vytvareni Prodejnich dokladovych z katalogovych karet ci ceniku
    /// </summary>
    public class SaleVoucherFactory
        : AccountableDocumentFactory<SaleVoucher, SaleVoucherItem>
    {
        /// <summary>
        /// These fields are filled on first access through the properties below.
        /// </summary>
        private SaleVoucherPaymentService saleVoucherPaymentService;
        private PaymentTerminalService paymentTerminalService;

        protected SaleVoucherPaymentService SaleVoucherPaymentService => saleVoucherPaymentService ?? (saleVoucherPaymentService = Mvx.IoCProvider.Resolve<SaleVoucherPaymentService>());

        private PaymentTerminalService PaymentTerminalService => paymentTerminalService ?? (paymentTerminalService = Mvx.IoCProvider.Resolve<PaymentTerminalService>());

        protected override SaleVoucher LoadText(SaleVoucher item)
        {
            // Without a loaded company the text is an empty string, not null.
            if (App.Session.Company == null)
            {
                item.Text = string.Empty;
            }
            else
            {
                item.Text = App.Session.Company.SaleVoucherText;
            }
            return item;
        }

        protected override void LoadSymVar(ref SaleVoucher document)
        {
            // not necessary for these documents
        }

        /// <summary>
        /// Metoda, ktera nastavi informace o typu uhrady (SetPaymentTypeInfo) k dokladu podle vychoziho typu uhrady. Tyto informace se v dokladu nachazi v casti Informace o uhrade.
        /// </summary>
        /// <param name="item">Doklad, kteremu se informace o uhrade nastavuji.</param>
        protected override async Task SetPaymentTypeInfo(SaleVoucher item)
        {
            if (item == null)
            {
                throw new NullReferenceException("Item nesmí být null.");
            }

            // Receipts of any type other than SaleVoucher take the first non-deleted cash type
            // from the session. Regular receipts go through GetDefaultPaymentType, which prefers
            // the company default.
            PaymentType defaultPaymentType = item.SaleVoucherType != SaleVoucherType.SaleVoucher
                ? App.Session.PaymentTypes.Where(x => !x.IsDeleted() && x.IsCash()).ToList().FirstOrDefault()
                : GetDefaultPaymentType(item);

            if (defaultPaymentType != null)
            {
                // A payment line is added only when the type has a non-empty Guid. The receipt's
                // payment code is set either way.
                if (!defaultPaymentType.Guid.IsEmpty())
                {
                    var defaultSaleVoucherPayment = new SaleVoucherPayment
                    {
                        Guid = Guid.NewGuid(),
                        PaymentTypeGuid = defaultPaymentType.Guid,
                        ExchangeRateQuantity = defaultPaymentType.Quantity,
                        ExchangeRate = defaultPaymentType.ExchangeRate,
                        PaymentTerminalStatus = PaymentTerminalStatusEnum.DoNotSend,
                        SaleVoucherGuid = item.Guid,
                        Name = SaleVoucherPaymentService.GetPaymentTypeName(defaultPaymentType.Guid),
                    };

                    // The payment starts at DoNotSend. This call receives the payment, its type
                    // Guid and the receipt's centre to update that status, and it runs before the
                    // payment joins the receipt.
                    await PaymentTerminalService.UpdatePaymentTerminalStatusByPaymentTypeAsync(defaultSaleVoucherPayment, defaultSaleVoucherPayment.PaymentTypeGuid, item.CentreGuid);
                    item.SaleVoucherPayments.Add(defaultSaleVoucherPayment);
                }

                item.PaymentType = defaultPaymentType.GeneralPaymentTypeCode;
            }
            else
            {
                // With no usable payment type, the receipt gets the "cash" code and no payment
                // line.
                item.PaymentType = "cash";
            }
        }

        /// <summary>
        /// Resolution order: for regular receipts, the company default, if it is flagged for
        /// receipts and passes CanUsePaymentType; for other receipt types, the first cash type;
        /// then, if neither found one, the first type that CanUsePaymentType accepts. Returns null
        /// when none qualify.
        /// </summary>
        public override PaymentType GetDefaultPaymentType(SaleVoucher document)
        {
            List<PaymentType> allPaymentTypes = GetPaymentTypes().ToList();

            PaymentType paymentType;

            if (document.SaleVoucherType == SaleVoucherType.SaleVoucher)
            {
                paymentType = allPaymentTypes
                    .Where(x => x.IsUsedInSaleVoucher)
                    .FirstOrDefault(pt => CanUsePaymentType(document, pt) && pt.Guid == App.Session.Company.DefaultPaymentTypeForSaleVoucherGuid);
            }
            else
            {
                paymentType = allPaymentTypes.Find(x => x.IsCash());
            }

            if (paymentType == null)
            {
                paymentType = allPaymentTypes.Find(x => CanUsePaymentType(document, x));
            }

            return paymentType;
        }

        protected override bool CanUsePaymentTypeInAgenda(SaleVoucher document, PaymentType paymentType)
        {
            // Regular receipts accept types flagged IsUsedInSaleVoucher, and every other receipt
            // type accepts only cash types.
            if (document.SaleVoucherType == SaleVoucherType.SaleVoucher)
            {
                return paymentType.IsUsedInSaleVoucher;
            }

            return paymentType.IsCash();
        }

        public override DocumentItemFactory<SaleVoucher, SaleVoucherItem> GetItemFactory()
            => new SaleVoucherItemFactory();

        protected override async Task<SaleVoucher> CloneDocumentInstance(SaleVoucher document)
        {
            SaleVoucher clone = await base.CloneDocumentInstance(document);

            clone.DateAccounting = document.DateAccounting;
            // The clone starts with an empty item list, which CloneDocumentItemsInstance then
            // fills.
            clone.Items = new List<SaleVoucherItem>();

            await CloneDocumentItemsInstance(document, clone);

            // Must run after the items are cloned and before the check below, which reads the
            // first payment of both receipts.
            AddSaleVoucherPayment(document, clone);

            clone.SaleVoucherType = document.SaleVoucherType;

            // Compares the original's first payment type, null if it has none, with the type of
            // the new cash payment. If they differ, for example because the original was paid by
            // card, the clone's rounding, totals and received amount are recalculated. First() is
            // valid here because AddSaleVoucherPayment has just set exactly one payment.
            if (document.SaleVoucherPayments.FirstOrDefault()?.GetPaymentType() != clone.SaleVoucherPayments.First().GetPaymentType())
            {
                var saleVoucherCalculationService = DocumentCalculationServiceProvider.Instance.CreateSaleVoucherCalculationService(clone);
                saleVoucherCalculationService.SetRoundingInfo(clone);
                saleVoucherCalculationService.SetDocumentPrices(clone, saleVoucherCalculationService.CalculateDocumentPrices(clone));
                saleVoucherCalculationService.CalculateReceivedAmountForSaleVoucherPaymentType(clone, clone.SaleVoucherPayments.FirstOrDefault());
            }

            return clone;
        }

        /// <summary>
        /// Adds nothing to the base step and returns its result unchanged.
        /// </summary>
        protected override async Task<CommonOperationResult> SpecificClone(SaleVoucher clone, SaleVoucher originalDocument)
        {
            var specificCloneResult = await base.SpecificClone(clone, originalDocument);

            return specificCloneResult;
        }

        /// <summary>
        /// Vytvoří instanci dokladu s defaultními aktuálními hodnotami
        /// </summary>
        protected override SaleVoucher InstantiateNewDocument()
        {
            SaleVoucher document = base.InstantiateNewDocument();

            // Every new document starts as a regular receipt; the caller must change the type if
            // another one is needed.
            document.SaleVoucherType = SaleVoucherType.SaleVoucher;

            return document;
        }

        /// <summary>
        /// Does nothing unless the fiscal module is supported. The new record's Guid is also copied
        /// to EkasaGuid.
        /// </summary>
        public void InstantiateEkasaIfSupported(SaleVoucher document)
        {
            if (!AppFeatureDetection.IsFiscalModuleSupported) { return; }

            document.Ekasa = new SaleVoucherEkasa()
            {
                Guid = Guid.NewGuid()
            };
            document.EkasaGuid = document.Ekasa.Guid;
        }

        /// <summary>
        /// Přidá do kopie dokladu novou platbu
        /// </summary>
        private void AddSaleVoucherPayment(SaleVoucher originalDocument, SaleVoucher newDocument)
        {
            // This can be null when no default cash type is usable, and the payment then has no
            // type.
            var defaultPaymentTypeCashPaymentTypeGuid = GetDefaultCashPaymentTypeId(originalDocument);

            var newSaleVoucherPayment = new SaleVoucherPayment
            {
                Guid = Guid.NewGuid(),
                SaleVoucherGuid = newDocument.Guid,
                Note = string.Empty,
                Order = 1,
                PaymentTerminalStatus = PaymentTerminalStatusEnum.DoNotSend,
                PaymentTypeGuid = defaultPaymentTypeCashPaymentTypeGuid,
                ReceivedAmount = originalDocument.TotalPriceWithVAT,
                ReceivedAmountInHomeCurrency = originalDocument.TotalPriceWithVAT,
                VariableSymbol = string.Empty,
            };

            // Replaces the clone's payment list, so it holds exactly this one payment.
            newDocument.SaleVoucherPayments = new List<SaleVoucherPayment>
            {
                newSaleVoucherPayment
            };
        }

        private Guid? GetDefaultCashPaymentTypeId(SaleVoucher originalDocument)
        {
            // The type must pass CanUsePaymentType for the original document, have the code "cash"
            // and be flagged IsDefault. The first such type is used.
            return GetPaymentTypes()
                .FirstOrDefault(pt => CanUsePaymentType(originalDocument, pt) && pt.GeneralPaymentTypeCode == "cash" && pt.IsDefault)?.Guid;
        }

        /// <summary>
        /// This override has no body, so the step does nothing for receipts.
        /// </summary>
        protected override void CloneBankAccountAndCashRegister(SaleVoucher document, SaleVoucher clone)
        {
        }
    }
}
