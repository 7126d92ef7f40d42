/*
 * Decides whether to show a dialog about record limits for the Basic variant, and builds its HTML.
 * The dialog appears only when in-app purchase dialogs are supported, the licence is Basic, a
 * company setting allows it and today falls in the inherited date window. The text and the table
 * layout depend on whether the record-count download reports the company as created before the
 * limits change. Table rows pair local agenda record counts with fixed old and new limits. Ticking
 * do-not-show-again clears the company setting.
 */
using MvvmCross;
using Pohoda.Core.Api.CompanyInfo.Dto;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Extensions;
using Pohoda.Core.Licencing.Dtos;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Dialogs;
using Velsara.Common.Extensions;
using Velsara.Common.Licencing.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.Dialogs.Html.Temporary
{
    public class TemporaryBasicVariantBonusLimitsHtmlInfoDialogService : TemporaryHtmlInfoDialogServiceBase
    {
        public static readonly DateTime DialogShowingStartDate = new DateTime(2023, 9, 1);
        public static readonly DateTime DialogShowingEndDate = new DateTime(2023, 12, 31);

        /// <summary>
        /// Maximum number of table rows: the business partner row plus up to seven others.
        /// </summary>
        private const int AgendaCountInTable = 8;

        protected override DateTime DialogDisplayMinimumDate => DialogShowingStartDate;

        protected override DateTime DialogDisplayMaximumDate => DialogShowingEndDate;

        protected override bool CanShowDialog()
        {
            if (!AppFeatureDetection.AreInAppPurchaseDialogsSupported)
                return false;

            var licenceInfo = App.Session.LicenceInfo;

            if (licenceInfo == null || licenceInfo.MphVariant != MphVariantEnum.Basic)
                return false;

            return SettingsProvider.CompanySettings.GetCanShowTemporaryBasicVariantBonusLimitsDialog() && base.CanShowDialog();
        }

        protected override async Task<string> CreateContentHtml()
        {
            // The chosen format string receives the table as argument 0 and three Base64 images as
            // arguments 1 to 3.
            bool? isOldCompany = await DetermineIsCompanyCreatedBeforeLimitsChange();
            return string.Format(
                isOldCompany == true ? SharedStrings.TemporaryHtmlInfoDialogForBonusLimits : SharedStrings.TemporaryHtmlInfoDialogForBonusLimitsNewCompany,
                await GetTableHtml(isOldCompany == true),
                LoadImage("bonus_limits_dialog_start_date.svg"),
                LoadImage("bonus_limits_dialog_start_date_new.svg"),
                LoadImage("bonus_limits_dialog_green_check.svg"));
        }

        private async Task<bool> DetermineIsCompanyCreatedBeforeLimitsChange()
        {
            var recordCountResult = await SyncManager.Instance.DownloadRecordCountsByAgenda();
            // A null result or an unsuccessful download counts as an old company, so only a
            // successful response can select the new-company text.
            return recordCountResult?.IsSuccess != true || recordCountResult.Data.IsCompanyCreatedBeforeLimitsChange;
        }

        protected override Task ConfirmDialogAction(HtmlContentWithDoNotShowAgainCheckDialogViewModel vm)
        {
            if (vm.DoNotShowAgain)
                SettingsProvider.CompanySettings.SetCanShowTemporaryBasicVariantBonusLimitsDialog(false);

            return Task.CompletedTask;
        }

        private async Task<string> GetTableHtml(bool isOldCompany)
        {
            // Old companies get a fourth header column for the new limit, and the third header
            // text depends on the Slovak locale. Placeholder 0 receives the rows.
            string tableTemplate = @"<table style=""width:100%; font-size:14px;""><tr><th>Agenda</th><th style=""width:60px"">Limit</th><th style=""width:60px"">" + (ApplicationLocale.IsSlovak ? "Zostáva" : "Zbývá") + @"</th>" + (isOldCompany ? @"<th style=""width:60px"">Limit</th>" : "") + @"</tr>{0}</table>";

            var tableData = await GetTableData();
            StringBuilder tableContentBuilder = new();
            // Old companies see old limit, remaining count and new limit in separate cells, with
            // highlighted limits coloured. New companies see a single limit cell, where
            // highlighted rows show the new limit in brackets before the old one.
            foreach (var row in tableData)
                if (isOldCompany)
                    tableContentBuilder.Append(
                        @"<tr>" +
                        $@"<td>{row.AgendaName}</td>" +
                        $@"<td style=""{(row.ShouldBeLimitHighlighted ? "color:#6fc500;font-weight:bold" : "")} "">{row.OldMaxCount}</td>" +
                        $@"<td style=""font-weight:bold"">{row.RemainingCount}</td>" +
                        $@"<td style=""{(row.ShouldBeLimitHighlighted ? "color:#faad05;font-weight:bold" : "")} "">{row.NewMaxCount}</td>" +
                        $@"</tr>");
                else
                    tableContentBuilder.Append(
                        @"<tr>" +
                        $@"<td>{row.AgendaName}</td>" +
                        $@"<td style=""{(row.ShouldBeLimitHighlighted ? "font-weight:bold" : "")} ""> {(row.ShouldBeLimitHighlighted ? $@"<span style=""color:#faad05;"" >({row.NewMaxCount})</span>" : "")} <span style=""{(row.ShouldBeLimitHighlighted ? "color:#6fc500;" : "")}"">{row.OldMaxCount}</td>" +
                        $@"<td style=""font-weight:bold"">{row.RemainingCount}</td>" +
                        $@"</tr>");
            // The builder is formatted through its ToString, so the accumulated rows replace
            // placeholder 0.
            return string.Format(tableTemplate, tableContentBuilder);

        }

        private async Task<List<DialogLimitBonusTableRowData>> GetTableData()
        {
            // Counts for all agendas are read with no cancellation; an agenda missing from this
            // result gets no row.
            var recordCounts = await Mvx.IoCProvider.Resolve<AgendaRecordCountService>().GetAllAgendaRecordCounts(CancellationToken.None);

            // The order of this list is also the display order, applied through IndexOf below.
            List<AgendaTypeEnum> agendasToDisplay = new()
            {
                AgendaTypeEnum.IssuedOffer,
                AgendaTypeEnum.ReceivedOrder,
                AgendaTypeEnum.IssueSlip,
                AgendaTypeEnum.AdvanceInvoice,
                AgendaTypeEnum.AdvanceInvoiceTaxDocument,
                AgendaTypeEnum.IssuedInvoice,
                AgendaTypeEnum.ReceivedInvoice,
                AgendaTypeEnum.CashTransaction,
                AgendaTypeEnum.SaleVoucher,
                AgendaTypeEnum.ItemTemplate,
                AgendaTypeEnum.BusinessPartner,
            };

            var rowDataList = recordCounts
                                .Where(x => x.AgendaType.In(agendasToDisplay))
                                .OrderBy(x => agendasToDisplay.IndexOf(x.AgendaType))
                                .Select(x => new DialogLimitBonusTableRowData(x))
                                .ToList();


            // Picks the rows to drop. Business partner is excluded here, so it always stays. The
            // rest are ranked by current count, highest first; on a tie, IssuedOffer and
            // ItemTemplate sort last because false orders before true. Everything after the first
            // seven is hidden. Example: with ten other agendas present, the three with the lowest
            // counts are removed, and at a tied cutoff an IssuedOffer row is dropped ahead of a
            // ReceivedOrder row.
            var agendasToHide = System.Linq.Enumerable.ToHashSet(rowDataList
                                .Where(x => x.AgendaType != AgendaTypeEnum.BusinessPartner)
                                .OrderByDescending(x => x.CurrentCount)
                                .ThenBy(x => x.AgendaType.In(AgendaTypeEnum.IssuedOffer, AgendaTypeEnum.ItemTemplate))
                                .Skip(AgendaCountInTable - 1)
                                .Select(x => x.AgendaType));

            // Removing rows keeps the remaining ones in display order.
            rowDataList.RemoveAll(x => agendasToHide.Contains(x.AgendaType));

            return rowDataList;
        }

        /// <summary>
        /// This entry carries its own style tags because the base class inserts additional styles
        /// into the head verbatim.
        /// </summary>
        protected override Task<IEnumerable<string>> AddAdditionalStyles() =>
            Task.FromResult<IEnumerable<string>>(new List<string>()
            {
                @"<style>.text-color-blue{color:#1a237e;}p{color:#676767;}th{color:#1a237e; text-align:right; padding-bottom:4px;}th:first-child{ text-align:left;}td{text-align:right; color:#676767;}td:first-child{font-weight: bold; text-align:left;} .limits{background-color:#f5f5f5; justify-content: center; padding:16px 20px 16px 8px }</style>"});

        /// <summary>
        /// One table row: an agenda, its current record count, and its old and new limits.
        /// </summary>
        private class DialogLimitBonusTableRowData
        {
            public int CurrentCount { get; }

            public int OldMaxCount { get; }

            public int NewMaxCount { get; }

            /// <summary>
            /// Clamped at zero: with an old limit of 20 and 7 records it is 13, and with an old
            /// limit of 100 and 130 records it is 0.
            /// </summary>
            public int RemainingCount => Math.Max(OldMaxCount - CurrentCount, 0);

            public string AgendaName => AgendaType.GetDisplayName();

            public AgendaTypeEnum AgendaType { get; }

            public bool ShouldBeLimitHighlighted { get; }

            public DialogLimitBonusTableRowData(AgendaRecordCount agendaRecordCount)
            {
                AgendaType = agendaRecordCount.AgendaType;
                CurrentCount = agendaRecordCount.CurrentCount;

                var limits = GetAgendaRecordLimit(agendaRecordCount.AgendaType);
                OldMaxCount = limits.oldMax;
                NewMaxCount = limits.newMax;
                ShouldBeLimitHighlighted = GetShouldBeHighlighted(agendaRecordCount.AgendaType);
            }

            /// <summary>
            /// Agendas not in the dictionary fall back to 100 for both limits; each agenda in the
            /// display list has an entry.
            /// </summary>
            private (int oldMax, int newMax) GetAgendaRecordLimit(AgendaTypeEnum agendaType) => NewAgendaRecordLimits.TryGetValue(agendaType, out var newLimits) ? newLimits : (100, 100);

            private bool GetShouldBeHighlighted(AgendaTypeEnum agendaType)
            {
                // These are exactly the agendas whose new limit in the dictionary is 5, that is,
                // the ones whose limit drops.
                if (agendaType.In(AgendaTypeEnum.IssuedOffer,
                        AgendaTypeEnum.ReceivedOrder,
                        AgendaTypeEnum.IssueSlip,
                        AgendaTypeEnum.ReceivedInvoice,
                        AgendaTypeEnum.BusinessPartner))
                    return true;

                return false;
            }

            /// <summary>
            /// Each tuple holds the old limit, then the new limit; business partner is the only
            /// agenda with an old limit below 100.
            /// </summary>
            private static readonly Dictionary<AgendaTypeEnum, (int oldMax, int newMax)> NewAgendaRecordLimits = new(){{AgendaTypeEnum.IssuedOffer, (100, 5)}, {AgendaTypeEnum.ReceivedOrder, (100, 5)},
                    {AgendaTypeEnum.IssueSlip, (100, 5)}, {AgendaTypeEnum.AdvanceInvoice, (100, 100)}, {AgendaTypeEnum.AdvanceInvoiceTaxDocument, (100, 100)},
                    {AgendaTypeEnum.IssuedInvoice, (100, 100)}, {AgendaTypeEnum.ReceivedInvoice, (100, 5)}, {AgendaTypeEnum.SaleVoucher, (100, 100)},
                    {AgendaTypeEnum.ItemTemplate, (100, 100)}, {AgendaTypeEnum.BusinessPartner, (20, 5)}, {AgendaTypeEnum.CashTransaction, (100, 100)}};
        }
    }
}
