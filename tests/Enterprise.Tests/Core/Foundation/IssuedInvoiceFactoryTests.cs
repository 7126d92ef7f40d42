/*
 * Checks what the issued invoice factory fills in and how the resulting invoice validates. It
 * covers dates and due date, payment type, constant symbol and text, cash register or bank
 * account, the item price type and the overdue status. Each test runs the factory through
 * WithCompanyDefaults, which sets the company's default payment type, bank account, symbol and
 * text on the shared session for the call and restores them afterwards. Tests that add registers
 * or accounts, or that change the VAT price setting, undo this in finally blocks so that later
 * tests see the session unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using Enterprise.Tests.Core;
using MvvmCross;
using Pohoda.Core;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Helpers;
using Pohoda.Core.Providers;
using Pohoda.Core.Services;
using Velsara.Common.Constants.Enums;
using Xunit;

namespace Enterprise.Tests.Core.Foundation
{
    [Collection(StartedProgramCollection.Name)]
    public class IssuedInvoiceFactoryTests
    {
        /// <summary>The company's payment types by transfer and in cash (the server's, synchronized).</summary>
        private static PaymentType Transfer => App.Session.PaymentTypes.Single(type => type.Guid == StartedProgram.DraftGuid);
        /// <summary>
        /// Both properties search the session's payment types on every read; Single throws if the
        /// synchronized data holds none or more than one with that Guid.
        /// </summary>
        private static PaymentType Cash => App.Session.PaymentTypes.Single(type => type.Guid == StartedProgram.CashGuid);

        [Fact]
        public async Task ANewIssuedInvoiceIsDatedTodayWithTheCompanysInvoiceDefaults()
        {
            var company = App.Session.Company;
            var invoice = await WithCompanyDefaults(Transfer, () => new IssuedInvoiceFactory().Instantiate());

            Assert.Equal(DateTime.Today, invoice.Date);
            Assert.Equal(invoice.Date, invoice.DateTax);
            // The due date is the invoice date plus the company's InvDateDue days, e.g. 14 days
            // after today when that setting is 14.
            Assert.Equal(invoice.Date.AddDays(company.InvDateDue), invoice.DateDue);
            Assert.Equal(Transfer.Guid, invoice.PaymentTypeGuid);
            Assert.Equal("0308", invoice.SymConst);
            Assert.Equal("We invoice you for", invoice.Text);
            Assert.Empty(invoice.Items);
        }

        [Fact]
        public async Task ANewIssuedInvoicePaidInCashIsDueOnItsDate()
        {
            var invoice = await WithCompanyDefaults(Cash, () => new IssuedInvoiceFactory().Instantiate());

            Assert.Equal(Cash.Guid, invoice.PaymentTypeGuid);
            Assert.Equal(invoice.Date, invoice.DateDue);
        }

        [Fact]
        public async Task APartnersOwnDueDaysWinOverTheCompanys_ExceptOnACashInvoiceForAPartnerWhoDoesNotPayInCash()
        {
            var today = DateTime.Today;
            // The server's partners with their own due days: 30 days by transfer, and 7 days in cash.
            var payingByTransfer = new BusinessPartner { Guid = Guid.Parse("5d0c2a8e-7b1f-5c43-9e6a-2f4b8d1c3a70") };
            // Only the Guid is filled because DueDate passes nothing else of the partner to
            // GetDueDate.
            var payingInCash = new BusinessPartner { Guid = Guid.Parse("8e3f1b6d-2c4a-5d97-a1e8-6b0c9f2d4e15") };

            Task<DateTime> DueDate(BusinessPartner partner, PaymentType paymentType) =>
                DocumentHelper.GetDueDate(today, null, DocumentTypeEnum.IssuedInvoice, partner.Guid, paymentType.Guid);

            Assert.Equal(today.AddDays(30), await DueDate(payingByTransfer, Transfer));
            // A partner due in 30 days by transfer still gets today on a cash invoice, while a
            // partner who pays in cash keeps their 7 days in cash.
            Assert.Equal(today, await DueDate(payingByTransfer, Cash));
            Assert.Equal(today.AddDays(7), await DueDate(payingInCash, Cash));
        }

        [Fact]
        public async Task ANewIssuedInvoiceIsRefusedWithoutItems_AndWithAnOrderDateOrDueDateBeforeItsDate()
        {
            var invoice = await WithCompanyDefaults(Transfer, () => new IssuedInvoiceFactory().Instantiate());
            Assert.Contains(nameof(IssuedInvoice.Items), InvalidMembers(invoice));
            // The factory's due date is not before the invoice date, so only Items is refused at
            // first.
            Assert.DoesNotContain(nameof(IssuedInvoice.DateDue), InvalidMembers(invoice));

            invoice.DateOrder = invoice.Date.AddDays(1);
            // An order date one day after the invoice date and a due date one day before it are
            // both refused.
            invoice.DateDue = invoice.Date.AddDays(-1);

            var invalid = InvalidMembers(invoice);
            Assert.Contains(nameof(IssuedInvoice.DateOrder), invalid);
            Assert.Contains(nameof(IssuedInvoice.DateDue), invalid);
        }

        [Fact]
        public async Task AnInvoiceTakesTheCompanysRegisterWhenPaidInCash_OrItsAccountByTransfer_AndIsRefusedWithoutOneInUseOnItsDate()
        {
            var session = App.Session;
            var register = new CashRegister { Guid = Guid.NewGuid(), Name = "Till", IsOffered = true };
            // The cancelled register and account end on today, the invoice's date, so the check
            // must treat them as no longer in use.
            var cancelledRegister = new CashRegister { Guid = Guid.NewGuid(), Name = "Old till", IsOffered = true, CancelationDate = DateTime.Today };
            var account = new BankAccount { Guid = Guid.NewGuid(), Name = "Account", IsOffered = true };
            var cancelledAccount = new BankAccount { Guid = Guid.NewGuid(), Name = "Old account", IsOffered = true, CancelationDate = DateTime.Today };
            session.CashRegisters.Add(register);
            session.CashRegisters.Add(cancelledRegister);
            session.BankAccounts.Add(account);
            session.BankAccounts.Add(cancelledAccount);
            try
            {
                var paidInCash = await WithCompanyDefaults(Cash, () => new IssuedInvoiceFactory().Instantiate());
                // The transfer invoice gets account.Guid as the company's default bank account;
                // the cash invoice gets none, and its register comes from the company's
                // DefaultCashRegisterGuid.
                var paidByTransfer = await WithCompanyDefaults(Transfer, () => new IssuedInvoiceFactory().Instantiate(), account.Guid);
                Assert.Equal(session.Company.DefaultCashRegisterGuid, paidInCash.CashRegisterGuid);
                Assert.Equal((null, account.Guid), (paidByTransfer.CashRegisterGuid, paidByTransfer.BankAccountGuid));
                Assert.DoesNotContain(nameof(IssuedInvoice.BankAccountGuid), InvalidMembers(paidInCash));
                Assert.DoesNotContain(nameof(IssuedInvoice.CashRegisterGuid), InvalidMembers(paidByTransfer));

                // Zip pairs the arrays into (null, null) and then (cancelled register, cancelled
                // account), so both a missing choice and a choice cancelled on the invoice date
                // must be refused.
                foreach (var (registerGuid, accountGuid) in new Guid?[] { null, cancelledRegister.Guid }.Zip(new Guid?[] { null, cancelledAccount.Guid }))
                {
                    (paidInCash.CashRegisterGuid, paidByTransfer.BankAccountGuid) = (registerGuid, accountGuid);
                    Assert.Contains(nameof(IssuedInvoice.CashRegisterGuid), InvalidMembers(paidInCash));
                    Assert.Contains(nameof(IssuedInvoice.BankAccountGuid), InvalidMembers(paidByTransfer));
                }

                (paidInCash.CashRegisterGuid, paidByTransfer.BankAccountGuid) = (register.Guid, account.Guid);
                Assert.DoesNotContain(nameof(IssuedInvoice.CashRegisterGuid), InvalidMembers(paidInCash));
                Assert.DoesNotContain(nameof(IssuedInvoice.BankAccountGuid), InvalidMembers(paidByTransfer));
            }
            finally
            {
                // Removing them in finally leaves the shared session's lists as they were, even
                // when an assertion throws.
                session.CashRegisters.Remove(register);
                session.CashRegisters.Remove(cancelledRegister);
                session.BankAccounts.Remove(account);
                session.BankAccounts.Remove(cancelledAccount);
            }
        }

        [Theory]
        [InlineData(PriceVatTypeEnum.WithVat, true, false)]
        [InlineData(PriceVatTypeEnum.WithReverseCharge, false, true)]
        [InlineData(PriceVatTypeEnum.WithoutVAT, false, false)]
        public async Task ANewItemTakesItsPriceTypeFromTheCompanysSettingForIssuedDocuments(PriceVatTypeEnum priceVatType, bool payVat, bool reverseCharge)
        {
            var company = App.Session.Company;
            var previous = company.PriceVatTypeForIssuedDocuments;
            // The setting lives on the shared session, so it is put back in finally for the tests
            // that read it later.
            company.PriceVatTypeForIssuedDocuments = priceVatType;
            try
            {
                var factory = new IssuedInvoiceFactory();
                var invoice = await WithCompanyDefaults(Transfer, () => factory.Instantiate());
                // The item factory takes the invoice's Guid; with VAT gives (true, false), reverse
                // charge gives (false, true), and without VAT gives (false, false).
                var item = factory.GetItemFactory().Instantiate(invoice.Guid);

                Assert.Equal((payVat, reverseCharge), (item.PayVAT, item.ReverseCharge));
            }
            finally
            {
                company.PriceVatTypeForIssuedDocuments = previous;
            }
        }

        [Fact]
        public async Task AnUnpaidInvoiceIsOverdueOnlyAfterItsDueDay()
        {
            var invoice = await WithCompanyDefaults(Transfer, () => new IssuedInvoiceFactory().Instantiate());

            // Due today is still Unpaid and due yesterday is Overdue, so the due day itself is not
            // late.
            invoice.DateDue = DateTime.Today;
            Assert.Equal(Pohoda.Core.DataModels.Enums.DocumentPaymentStatus.Unpaid, invoice.PaymentStatus);
            invoice.DateDue = DateTime.Today.AddDays(-1);
            Assert.Equal(Pohoda.Core.DataModels.Enums.DocumentPaymentStatus.Overdue, invoice.PaymentStatus);
        }

        /// <summary>Runs the call with the company's invoice settings as the server sends them, then puts the session's back.</summary>
        private static async Task<T> WithCompanyDefaults<T>(PaymentType defaultPaymentType, Func<Task<T>> call, Guid? defaultBankAccountGuid = null)
        {
            var company = App.Session.Company;
            // The four current values are saved in one tuple so that the finally block can assign
            // them back in the same order.
            var (paymentTypeGuid, bankAccountGuid, symConst, text) = (company.DefaultPaymentTypeGuid, company.DefaultBankAccountGuid, company.InvSymConst, company.InvText);
            (company.DefaultPaymentTypeGuid, company.DefaultBankAccountGuid, company.InvSymConst, company.InvText) = (defaultPaymentType.Guid, defaultBankAccountGuid, "0308", "We invoice you for");
            try
            {
                // The call is awaited inside try, so the factory's asynchronous work sees the
                // overridden settings, and the restore runs only after it completes or throws.
                return await call();
            }
            finally
            {
                (company.DefaultPaymentTypeGuid, company.DefaultBankAccountGuid, company.InvSymConst, company.InvText) = (paymentTypeGuid, bankAccountGuid, symConst, text);
            }
        }

        /// <summary>The members the document screens' check (Validator.TryValidateObject, all properties) refuses.</summary>
        private static List<string> InvalidMembers(IssuedInvoice invoice)
        {
            var results = new List<ValidationResult>();
            Validator.TryValidateObject(invoice, new ValidationContext(invoice), results, true);
            // Names are not sorted here, since these tests only check whether a member is present.
            return results.SelectMany(r => r.MemberNames).ToList();
        }
    }
}
