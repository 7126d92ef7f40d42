/*
 * Exposes a document's due date, which is never null.
 */
using System;

#nullable enable

namespace Pohoda.Core.DataModels.Documents
{
    public interface IDateDueSupport
    {
        DateTime DateDue { get; set; }
    }
}
