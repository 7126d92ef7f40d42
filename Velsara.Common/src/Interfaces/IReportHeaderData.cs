namespace Velsara.Common.Interfaces
{
    /// <summary>
    /// Company and cash box details printed in the header of a register report.
    /// </summary>
    public interface IReportHeaderData
    {
        string CompanyName { get; }

        string IdentificationNumber { get; }

        string CashBoxName { get; }

        string StreetWithNumber { get; }

        string City { get; }

        string BusinessPremises { get; }

        string CashBoxDescription { get; }
    }
}
