namespace Velsara.Common.Constants.Enums
{
    /// <summary>
    /// The agenda a user opens first. The numbers are those of the main menu items, which the
    /// value is converted to by number.
    /// </summary>
    public enum DefaultAgendaEnum
    {
        None = 0,
        IssuedInvoices = 1,
        IssuedAdvanceInvoices = 2,
        CashTransactions = 3,
        SaleVouchers = 4,
        ReceivedOrders = 5,
        Addressbook = 6,
        ItemTemplates = 7,
        IssueSlips = 8,
        IssuedOffers = 9,
        AdvanceInvoiceTaxDocuments = 14,
        ReceivedInvoices = 15,
        DocumentTemplates = 101
    }
}
