/*
 * Uses the base provider's default filter creation unchanged and adds no sections of its own.
 */
using Pohoda.Core.Filters.AgendaFilterModels;

namespace Pohoda.Core.Filters.Providers;

public class DocumentTemplateAgendaFilterProvider : AgendaFilterProviderBase<DocumentTemplateAgendaFilterModel>
{
}
