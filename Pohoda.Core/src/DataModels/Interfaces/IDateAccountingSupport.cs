/*
 * Exposes a nullable accounting date for a document.
 */
using System;

namespace Pohoda.Core.DataModels.Interfaces
{
    public interface IDateAccountingSupport
    {
        DateTime? DateAccounting { get; set; }
    }
}
