/*
 * A document with payment data: a payment type, a settable Zaplacena flag and a read-only
 * PaymentStatus, plus notes, order reference and cash register support.
 */
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.DataModels
{
    public interface IAccountableDocument : IDocument, INoteModel, IOrderDateOrderNumberSupport, Documents.ICashRegisterSupport
    {
        string PaymentType { get; set; }

        bool Zaplacena { get; set; }

        DocumentPaymentStatus PaymentStatus { get; }
    }
}
