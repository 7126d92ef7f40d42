/*
 * Provides the default start date for document issue-date filters.
 */
using System;

namespace Pohoda.Core.Services
{
    public interface IDocumentIssueDateDefaultFilterValuesProvider
    {
        DateTime DefaultDateFrom { get; }
    }
}
