/*
 * Maps between filter agenda types and the Type objects of list view models, filter view models,
 * agenda filters and documents. Item template transfer and registration number transfer each have
 * a lookup by document type and a lookup by parent view model type, and the parent lookups also
 * come in Try form. The reverse lookups go from an agenda type back to its filter Type and its
 * filter view model Type.
 */
using System;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.Services.FilterAgendaTypeResolver
{
    public interface IFilterAgendaTypeResolver
    {
        FilterAgendaTypeEnum GetAgendaTypeByListViewModelType(Type listViewModelType);

        FilterAgendaTypeEnum GetAgendaTypeByFilterViewModelType(Type filterViewModelType);

        FilterAgendaTypeEnum GetItemTemplateTransferAgendaTypeByDocumentType(Type documentType);

        FilterAgendaTypeEnum GetRegistrationNumberTransferAgendaTypeByDocumentType(Type documentType);

        FilterAgendaTypeEnum GetItemTemplateTransferAgendaTypeByParentViewModelType(
            Type parentViewModelType);

        FilterAgendaTypeEnum GetRegistrationNumberTransferAgendaTypeByParentViewModelType(
            Type parentViewModelType);

        Type GetAgendaFilterTypeByAgendaType(
            FilterAgendaTypeEnum agendaType);

        Type GetAgendaFilterViewModelTypeByAgendaType(
            FilterAgendaTypeEnum agendaType);

        FilterAgendaTypeEnum GetAgendaTypeByAgendaFilterType(Type agendaFilterType);

        /// <summary>
        /// Has the same input and return type as the non-Try method; a miss is not signalled
        /// through a bool or an out value.
        /// </summary>
        FilterAgendaTypeEnum TryGetItemTemplateTransferAgendaTypeByParentViewModelType(
            Type parentViewModelType);

        FilterAgendaTypeEnum TryGetRegistrationNumberTransferAgendaTypeByParentViewModelType(
            Type parentViewModelType);
    }
}
