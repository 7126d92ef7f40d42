/*
 * A device together with the numerical series assigned to it, used for display. The device name is
 * built from manufacturer and model. One example series is chosen, preferring issued invoices,
 * then issue slips, then the two cash register document types. Within a type, a series starting
 * this year wins over one from an earlier year, which wins over any other. If no preferred type
 * has a series, the first in the list is used. Its bolded next document number is appended to the
 * device name in HtmlText.
 */
namespace Pohoda.Core.DataModels.NumericalSeries.DeviceTransfer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Velsara.Common.Constants.Enums;
    using Velsara.Common.Extensions;
    using Velsara.Common.Util;

    public class DeviceWithNumericalSeriesDto
    {
        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceWithNumericalSeriesDto"/> class.
        /// </summary>
        public DeviceWithNumericalSeriesDto()
        {
            // The list starts empty, so lookups work before any series is assigned. The setter can
            // still replace it.
            this.NumericalSeriesList = new List<DeviceNumericalSeriesDto>();
        }
        #endregion

        #region  Public Properties and Indexers
        public Guid Guid { get; set; }

        public string InstallationGuid { get; set; }

        public string DeviceOs { get; set; }

        public string DeviceOsVersion { get; set; }

        public string DeviceManufacturer { get; set; }

        public string DeviceModel { get; set; }

        /// <summary>
        /// With no example series, only the device name is shown.
        /// </summary>
        public string HtmlText => this.ExampleNumericalSeries == null ? this.DisplayName : $"{this.DisplayName} ({this.ExampleNumericalSeries.HtmlNextDocumentNumber})";

        /// <summary>
        /// A found series is cached and kept even if NumericalSeriesList changes later. A null
        /// result is not cached, so an empty list is searched again on every read.
        /// </summary>
        public DeviceNumericalSeriesDto ExampleNumericalSeries => this.exampleNumericalSeries ?? (this.exampleNumericalSeries = this.GetExampleDeviceNumericalSeriesDto());

        /// <summary>
        /// Blank parts are skipped. For example, a manufacturer with no model gives just the
        /// manufacturer, and both blank give an empty name.
        /// </summary>
        public string DisplayName => Enumerables.Create(this.DeviceManufacturer, this.DeviceModel).WhereNotNullOrWhitespace().JoinStringsWith(" ");

        public List<DeviceNumericalSeriesDto> NumericalSeriesList { get; set; }
        #endregion

        #region  Private methods
        private DeviceNumericalSeriesDto GetExampleDeviceNumericalSeriesDto()
        {
            var numericalSeries = this.FindExampleNumericalSeries(DocumentTypeEnum.IssuedInvoice);

            if (numericalSeries == null)
            {
                numericalSeries = this.FindExampleNumericalSeries(DocumentTypeEnum.IssueSlip);
            }

            if (numericalSeries == null)
            {
                numericalSeries = this.FindExampleNumericalSeries(DocumentTypeEnum.CashRegisterDocument);
            }

            if (numericalSeries == null)
            {
                numericalSeries = this.FindExampleNumericalSeries(DocumentTypeEnum.CashRegisterDocumentFromCashRegisterModule);
            }

            // If none of the four preferred document types has a series, any first series is used.
            // The result is null only when the list is empty.
            return numericalSeries ?? this.NumericalSeriesList.FirstOrDefault();
        }

        private DeviceNumericalSeriesDto FindExampleNumericalSeries(DocumentTypeEnum documentType)
        {
            // DateTime.Today is local time, so the current year follows the device's clock.
            var currentYear = DateTime.Today.Year;

            // Three passes in priority order: a series starting this year, then one starting in an
            // earlier year, then any series of the type. The earlier-year pass takes the first in
            // list order, not the most recent. Example: with series of the type starting last year
            // and next year, the second pass returns the one from last year.
            var numericalSeries = this.NumericalSeriesList.FirstOrDefault(ns => ns.DocumentType == (int)documentType && ns.ValidFrom.Year == currentYear) ??
                                  this.NumericalSeriesList.FirstOrDefault(ns => ns.DocumentType == (int)documentType && ns.ValidFrom.Year < currentYear) ??
                                  this.NumericalSeriesList.FirstOrDefault(ns => ns.DocumentType == (int)documentType);

            return numericalSeries;
        }
        #endregion

        #region Fields
        private DeviceNumericalSeriesDto exampleNumericalSeries;
        #endregion
    }
}
