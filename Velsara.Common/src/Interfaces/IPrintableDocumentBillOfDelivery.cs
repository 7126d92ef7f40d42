namespace Velsara.Common.Interfaces
{
    /// <summary>
    /// Marks printable data of a bill of delivery.
    /// </summary>
    public interface IPrintableDocumentBillOfDelivery
    {
    }
}
