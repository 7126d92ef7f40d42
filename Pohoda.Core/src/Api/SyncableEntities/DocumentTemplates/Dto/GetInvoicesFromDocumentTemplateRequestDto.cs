/*
 * GET request on DocumentTemplate/CreateInvoice; its IReturn marker types the reply as a list of
 * issued invoices.
 */
using System;
using System.Collections.Generic;
using ServiceStack;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Api.SyncableEntities.DocumentTemplates.Dto;

[Route("DocumentTemplate/CreateInvoice")]
public class GetInvoicesFromDocumentTemplateRequestDto: IReturn<List<IssuedInvoice>>, IGet
{
    #region Public Properties

    /// <summary>
    /// Guid of the source template, sent as a query value because the route has no placeholder.
    /// </summary>
    public Guid Guid { get; set; }
    #endregion
}
