/*
 * GET request on DocumentTemplate/CreateAdvanceInvoice; its IReturn marker types the reply as a
 * list of advance invoices.
 */
using System;
using System.Collections.Generic;
using ServiceStack;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Api.SyncableEntities.DocumentTemplates.Dto;

[Route("DocumentTemplate/CreateAdvanceInvoice")]
public class GetAdvanceInvoicesFromDocumentTemplateRequestDto: IReturn<List<AdvanceInvoice>>, IGet
{
    #region Public Properties

    /// <summary>
    /// Guid of the source template; the route has no placeholder, so a GET sends it as a query
    /// value.
    /// </summary>
    public Guid Guid { get; set; }
    #endregion
}
