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

namespace Enterprise.Tests.PohodaCore.AreaA
{
    [Collection(CoreProgramCollection.Name)]
    public class IssuedInvoiceFactoryTests : IDisposable
    {
        private readonly PaymentType transfer = new PaymentType { Guid = Guid.NewGuid(), Name = "Bank transfer", GeneralPaymentTypeCode = "transfer", IsUsedInOtherAgendas = true };
        private readonly PaymentType cash = new PaymentType { Guid = Guid.NewGuid(), Name = "Cash", GeneralPaymentTypeCode = "cash", IsUsedInOtherAgendas = true };

        private readonly CoreProgram program;

        public IssuedInvoiceFactoryTests(CoreProgram program)
        {
            this.program = program;
            // The company's payment types as the synchronization saves them, then reloaded into the session.
            program.Save(transfer, cash);
            Mvx.IoCProvider.Resolve<ActiveCompanyManagementService>().ReloadSessionPaymentTypes().GetAwaiter().GetResult();
        }

        public void Dispose()
        {
            var connection = Mvx.IoCProvider.Resolve<IDatabaseProvider>().Connection;
            connection.Delete<PaymentType>(transfer.Guid);
            connection.Delete<PaymentType>(cash.Guid);
            Mvx.IoCProvider.Resolve<ActiveCompanyManagementService>().ReloadSessionPaymentTypes().GetAwaiter().GetResult();
        }

        [Fact]
        public async Task ANewIssuedInvoiceIsDatedTodayWithTheCompanysInvoiceDefaults()
        {
            var company = App.Session.Company;
            var invoice = await WithCompanyDefaults(transfer, () => new IssuedInvoiceFactory().Instantiate());

            Assert.Equal(DateTime.Today, invoice.Date);
            Assert.Equal(invoice.Date, invoice.DateTax);
            Assert.Equal(invoice.Date.AddDays(company.InvDateDue), invoice.DateDue);
            Assert.Equal(transfer.Guid, invoice.PaymentTypeGuid);
            Assert.Equal("0308", invoice.SymConst);
            Assert.Equal("We invoice you for", invoice.Text);
            Assert.Empty(invoice.Items);
        }

        [Fact]
        public async Task ANewIssuedInvoicePaidInCashIsDueOnItsDate()
        {
            var invoice = await WithCompanyDefaults(cash, () => new IssuedInvoiceFactory().Instantiate());

            Assert.Equal(cash.Guid, invoice.PaymentTypeGuid);
            Assert.Equal(invoice.Date, invoice.DateDue);
        }

        [Fact]
        public async Task APartnersOwnDueDaysWinOverTheCompanys_ExceptOnACashInvoiceForAPartnerWhoDoesNotPayInCash()
        {
            var today = DateTime.Today;
            var payingByTransfer = new BusinessPartner { Guid = Guid.NewGuid(), CompanyName = "Transfer a.s.", City = "Brno", Country = "CZ", DueDateLimit = 30, PaymentTypeGuid = transfer.Guid };
            var payingInCash = new BusinessPartner { Guid = Guid.NewGuid(), CompanyName = "Cash a.s.", City = "Brno", Country = "CZ", DueDateLimit = 7, PaymentTypeGuid = cash.Guid };
            program.Save(payingByTransfer, payingInCash);

            Task<DateTime> DueDate(BusinessPartner partner, PaymentType paymentType) =>
                DocumentHelper.GetDueDate(today, null, DocumentTypeEnum.IssuedInvoice, partner.Guid, paymentType.Guid);

            try
            {
                Assert.Equal(today.AddDays(30), await DueDate(payingByTransfer, transfer));
                Assert.Equal(today, await DueDate(payingByTransfer, cash));
                Assert.Equal(today.AddDays(7), await DueDate(payingInCash, cash));
            }
            finally
            {
                var connection = Mvx.IoCProvider.Resolve<IDatabaseProvider>().Connection;
                connection.Delete<BusinessPartner>(payingByTransfer.Guid);
                connection.Delete<BusinessPartner>(payingInCash.Guid);
            }
        }

        [Fact]
        public async Task ANewIssuedInvoiceIsRefusedWithoutItems_AndWithAnOrderDateOrDueDateBeforeItsDate()
        {
            var invoice = await WithCompanyDefaults(transfer, () => new IssuedInvoiceFactory().Instantiate());
            Assert.Contains(nameof(IssuedInvoice.Items), InvalidMembers(invoice));
            Assert.DoesNotContain(nameof(IssuedInvoice.DateDue), InvalidMembers(invoice));

            invoice.DateOrder = invoice.Date.AddDays(1);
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
            var cancelledRegister = new CashRegister { Guid = Guid.NewGuid(), Name = "Old till", IsOffered = true, CancelationDate = DateTime.Today };
            var account = new BankAccount { Guid = Guid.NewGuid(), Name = "Account", IsOffered = true };
            var cancelledAccount = new BankAccount { Guid = Guid.NewGuid(), Name = "Old account", IsOffered = true, CancelationDate = DateTime.Today };
            session.CashRegisters.Add(register);
            session.CashRegisters.Add(cancelledRegister);
            session.BankAccounts.Add(account);
            session.BankAccounts.Add(cancelledAccount);
            try
            {
                var paidInCash = await WithCompanyDefaults(cash, () => new IssuedInvoiceFactory().Instantiate());
                var paidByTransfer = await WithCompanyDefaults(transfer, () => new IssuedInvoiceFactory().Instantiate(), account.Guid);
                Assert.Equal(session.Company.DefaultCashRegisterGuid, paidInCash.CashRegisterGuid);
                Assert.Equal((null, account.Guid), (paidByTransfer.CashRegisterGuid, paidByTransfer.BankAccountGuid));
                Assert.DoesNotContain(nameof(IssuedInvoice.BankAccountGuid), InvalidMembers(paidInCash));
                Assert.DoesNotContain(nameof(IssuedInvoice.CashRegisterGuid), InvalidMembers(paidByTransfer));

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
                session.CashRegisters.Remove(register);
                session.CashRegisters.Remove(cancelledRegister);
                session.BankAccounts.Remove(account);
                session.BankAccounts.Remove(cancelledAccount);
            }
        }

        /// <summary>Runs the call with the company's invoice settings as the server sends them, then puts the session's back.</summary>
        private static async Task<T> WithCompanyDefaults<T>(PaymentType defaultPaymentType, Func<Task<T>> call, Guid? defaultBankAccountGuid = null)
        {
            var company = App.Session.Company;
            var (paymentTypeGuid, bankAccountGuid, symConst, text) = (company.DefaultPaymentTypeGuid, company.DefaultBankAccountGuid, company.InvSymConst, company.InvText);
            (company.DefaultPaymentTypeGuid, company.DefaultBankAccountGuid, company.InvSymConst, company.InvText) = (defaultPaymentType.Guid, defaultBankAccountGuid, "0308", "We invoice you for");
            try
            {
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
            return results.SelectMany(r => r.MemberNames).ToList();
        }
    }
}
