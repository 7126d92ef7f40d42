/*
 * Exposes a nullable tax date for documents that carry one.
 */
using System;

#nullable enable

namespace Pohoda.Core.DataModels.Documents
{
    public interface IDateTaxSupport
    {
        DateTime? DateTax { get; set; }
    }
}
