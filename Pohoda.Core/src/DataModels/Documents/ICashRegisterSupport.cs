/*
 * Lets a document optionally reference a cash register by identifier.
 */
using System;

#nullable enable

namespace Pohoda.Core.DataModels.Documents
{
    public interface ICashRegisterSupport
    {
        Guid? CashRegisterGuid { get; set; }
    }
}
