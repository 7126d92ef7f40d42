/*
 * A document item that may point back to a received order item; null means no link.
 */
using System;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.DataModels.DocumentItems
{
    public interface ILinkedToReceivedOrderDocumentItem : IDocumentItem, IGuidSupport
    {
        Guid? ReceivedOrderItemGuid { get; set; }
    }
}
