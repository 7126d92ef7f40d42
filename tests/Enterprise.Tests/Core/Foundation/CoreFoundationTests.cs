/*
 * Checks small core building blocks without the started program. It checks that every string key
 * of SharedStrings has text and that a format string takes its callers' arguments. It checks that
 * sale voucher types and document types map both ways, and that RangeEnum accepts enum members
 * given as value, number or name. It also checks that a default agenda converts to the main menu
 * item of the same agenda.
 */
using System;
using System.Linq;
using System.Reflection;
using Pohoda.Core;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions.Documents.SaleVouchers;
using Pohoda.Core.DataModels.Validation.Common;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Xunit;
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;

namespace Enterprise.Tests.Core.Foundation
{
    public class CoreFoundationTests
    {
        [Fact]
        public void EveryDesignerKeyOfSharedStringsReadsATextFromTheEmbeddedResource()
        {
            // Reflection picks every public static string property, the shape a resource designer
            // generates, and reads each one through its getter with a null target because it is
            // static; any null or empty value adds its key to the list.
            var missing = typeof(SharedStrings)
                .GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.PropertyType == typeof(string))
                .Where(p => string.IsNullOrEmpty((string)p.GetValue(null)))
                .Select(p => p.Name)
                .ToList();

            Assert.Empty(missing);
        }

        [Fact]
        public void SharedStringsFormatTakesThePlaceholdersItsCallersPass()
        {
            // The format gets three arguments: a name, a minimum and a maximum; a format with a
            // placeholder above {2} would throw FormatException here.
            var text = string.Format(SharedStrings.FieldRangeValidation, "Price", 1, 9);

            Assert.Contains("Price", text);
            Assert.Contains("9", text);
        }

        [Theory]
        [InlineData(DocumentTypeEnum.SaleVoucher, SaleVoucherType.SaleVoucher)]
        [InlineData(DocumentTypeEnum.SaleVoucherDeposit, SaleVoucherType.Deposit)]
        [InlineData(DocumentTypeEnum.SaleVoucherWithdrawal, SaleVoucherType.Withdrawal)]
        public void SaleVoucherTypeAndDocumentTypeMapBothWays(DocumentTypeEnum documentType, SaleVoucherType saleVoucherType)
        {
            Assert.Equal(saleVoucherType, documentType.GetSaleVoucherTypeByInvoiceType());
            Assert.Equal(documentType, saleVoucherType.GetInvoiceTypeBySaleVoucherType());
        }

        [Fact]
        public void ADocumentTypeWithoutSaleVoucherTypeIsRefused()
        {
            // IssuedInvoice has no sale voucher type, so the lookup throws instead of returning a
            // default.
            Assert.Throws<ArgumentException>(() => DocumentTypeEnum.IssuedInvoice.GetSaleVoucherTypeByInvoiceType());
        }

        [Fact]
        public void RangeEnumAcceptsOnlyDefinedMembersAndNullWhenAllowed()
        {
            var strict = new RangeEnum(typeof(SaleVoucherType));
            var nullable = new RangeEnum(typeof(SaleVoucherType), true);

            Assert.True(strict.IsValid(SaleVoucherType.Deposit));
            // A plain int 3 passes, so the check looks at defined underlying values and not only
            // at enum-typed input; 7 lies outside them, and a decimal is refused by throwing
            // rather than by returning false.
            Assert.True(strict.IsValid(3));
            Assert.True(strict.IsValid("Withdrawal"));
            Assert.False(strict.IsValid(7));
            Assert.False(strict.IsValid(null));
            Assert.True(nullable.IsValid(null));
            Assert.Throws<ArgumentException>(() => strict.IsValid(2.5m));
            Assert.Equal(nameof(SharedStrings.EnumOutOfRange), strict.ErrorMessageResourceName);
        }

        [Theory]
        [InlineData(DefaultAgendaEnum.IssuedInvoices, MainMenuItemTypeEnum.IssuedInvoices)]
        [InlineData(DefaultAgendaEnum.SaleVouchers, MainMenuItemTypeEnum.SaleVouchers)]
        [InlineData(DefaultAgendaEnum.ReceivedInvoices, MainMenuItemTypeEnum.ReceivedInvoices)]
        [InlineData(DefaultAgendaEnum.DocumentTemplates, MainMenuItemTypeEnum.DocumentTemplates)]
        public void AUsersDefaultAgendaOpensTheMainMenuItemOfTheSameAgenda(DefaultAgendaEnum defaultAgenda, MainMenuItemTypeEnum menuItem)
        {
            // The same IssuedInvoices value is passed in every case, so for the other agendas the
            // match proves that the conversion followed the agenda and not that argument.
            Assert.True(defaultAgenda.TryConvertToEnum(MainMenuItemTypeEnum.IssuedInvoices, out MainMenuItemTypeEnum converted));
            Assert.Equal(menuItem, converted);
        }
    }
}
