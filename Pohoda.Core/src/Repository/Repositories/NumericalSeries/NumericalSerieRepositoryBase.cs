using System;
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.DataModels;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.Repository.Repositories.NumericalSeries
{
    /// <summary>
    /// Series of one document kind. A series serves a date inside its validity range (both ends
    /// inclusive) and the cash register it belongs to, or none.
    /// </summary>
    public abstract class NumericalSerieRepositoryBase<TNumericalSeries> : RecordRepositoryBase<TNumericalSeries>
        where TNumericalSeries : NumericalSeriesBase, new()
    {
        /// <summary>
        /// The first series that serves the date, or null.
        /// </summary>
        public virtual TNumericalSeries FindNumericalSeries(DocumentTypeEnum documentType, DateTime date, Guid? cashRegisterGuid)
        {
            return GetNumericalSeriesList(documentType, date, cashRegisterGuid).FirstOrDefault();
        }

        /// <summary>
        /// Every series that serves the date; more than one means the series overlap.
        /// </summary>
        public virtual List<TNumericalSeries> GetNumericalSeriesList(DocumentTypeEnum documentType, DateTime date, Guid? cashRegisterGuid)
        {
            return GetQuery()
                .Where(x => x.ValidFrom <= date && x.ValidTo >= date && x.CashRegisterGuid == cashRegisterGuid)
                .ToList();
        }

        public void DeleteNumericalSeries(IEnumerable<Guid> numericalSeriesIds)
        {
            var connection = GetConnection();
            foreach (var numericalSeriesId in numericalSeriesIds)
            {
                connection.Delete<TNumericalSeries>(numericalSeriesId);
            }
        }
    }
}
