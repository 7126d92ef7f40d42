namespace Velsara.Print.Models.Interfaces
{
    /// <summary>
    /// Marks a document printed by the sale voucher print managers.
    /// </summary>
    public interface IPrintableSaleVoucher
    {
    }
}
