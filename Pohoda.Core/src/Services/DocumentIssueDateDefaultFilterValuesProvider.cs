/*
 * Gives the default start date for the document issue-date filter, taking today from the injected
 * date service.
 */
using MvvmCross;
using Pohoda.Core.Util;
using System;

namespace Pohoda.Core.Services
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class DocumentIssueDateDefaultFilterValuesProvider : IDocumentIssueDateDefaultFilterValuesProvider
    {
        public DateTime DefaultDateFrom
        {
            get
            {
                var today = Mvx.IoCProvider.Resolve<IDateTimeService>().Today;
                var fiscalYearEnd = new DateTime(today.Year, 6, 30);
                // Up to 30 June of year Y the range starts on 1 January of Y−1, and from 1 July on
                // 1 January of Y.
                return today <= fiscalYearEnd ? new DateTime(today.AddYears(-1).Year, 1, 1) : new DateTime(today.Year, 1, 1);
            }
        }
    }
}
