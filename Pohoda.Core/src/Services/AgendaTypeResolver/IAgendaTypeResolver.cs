/*
 * Resolves view model types from agenda or document types, and the reverse from detail view model
 * types.
 */
using Pohoda.Core.DataModels.Enums;
using Velsara.Common.Constants.Enums;
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;
using System;

namespace Pohoda.Core.Services.AgendaTypeResolver
{
    public interface IAgendaTypeResolver
    {
        Type GetViewModelByAgendaType(AgendaTypeEnum agendaType);

        AgendaTypeEnum GetAgendaTypeByDetailViewModel(Type detailViewModelType);

        Type GetDetailViewModelByDocumentTypeEnum(DocumentTypeEnum documentType);

        DocumentTypeEnum GetDocumentTypeEnumByDetailViewModel(Type detailViewModelType);
    }
}
