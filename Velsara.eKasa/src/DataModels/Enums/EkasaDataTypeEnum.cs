namespace Velsara.eKasa.DataModels.Enums
{
    /// <summary>
    /// Document type
    /// </summary>
    public enum EkasaDataTypeEnum
    {
        /// <summary>
        /// Sale document
        /// </summary>
        SaleDocument = 0,

        /// <summary>
        /// Cancellation of document
        /// </summary>
        Cancellation = 2,

        /// <summary>
        /// Invoice payment
        /// </summary>
        InvoicePayment = 10,

        /// <summary>
        /// Cancellation of invoice payment
        /// </summary>
        CancellationInvoicePayment = 11,

        /// <summary>
        /// Cash in
        /// </summary>
        CashIn = 20,

        /// <summary>
        /// Cash out
        /// </summary>
        CashOut = 21,
    }
}
