/*
 * Expiration filter section that combines an expiration-type choice with the inherited date range.
 * Choosing any type other than WithExpirationDate disables the range and clears both of its dates.
 */
using MvvmCross.Commands;
using Pohoda.Core.Filters.Enums;
using Velsara.Common.Util;
using System.Collections.Generic;

namespace Pohoda.Core.Filters.SectionModels.ItemTemplateSections
{  
    public class ExpirationFilterSectionModel : FilterWithDateFromToSectionModelBase
    {
        private IEnumerable<ExpirationDateEnum> expirationDateTypes;
        /// <summary>
        /// On first read, the option list is filled lazily with every ExpirationDateEnum value;
        /// assigning a list replaces it and raises a notification.
        /// </summary>
        public IEnumerable<ExpirationDateEnum> ExpirationDateTypes { get => expirationDateTypes ?? (expirationDateTypes = EnumHelper.GetEnumValues<ExpirationDateEnum>()); set { expirationDateTypes = value; RaisePropertyChanged(() => ExpirationDateTypes); } }

        private ExpirationDateEnum selectedExpirationDate;
        /// <summary>
        /// Vybraný typ výběru expirace. 
        /// </summary>
        public ExpirationDateEnum SelectedExpirationDate
        {
            get => selectedExpirationDate;
            set
            {
                if (selectedExpirationDate == value)
                {
                    return;
                }

                selectedExpirationDate = value;
                RaisePropertyChanged(() => SelectedExpirationDate);

                // The enable flag is updated first, and the dates are cleared whenever the range
                // ends up disabled, so a stale range cannot survive switching away from
                // WithExpirationDate.
                IsDateFromToPartEnabled = value == ExpirationDateEnum.WithExpirationDate;
                if (!IsDateFromToPartEnabled)
                {
                    DateFromToFilter.DateFrom = null;
                    DateFromToFilter.DateTo = null;
                }
            }
        }

        /// <summary>
        /// The default state needs no dates and the EmptyValue type. Because other types clear the
        /// dates anyway, only the type choice and dates entered under WithExpirationDate can make
        /// the section non-default.
        /// </summary>
        public override bool IsDefault()
        => DateFromToFilter.DateFrom == null && DateFromToFilter.DateTo == null && SelectedExpirationDate == ExpirationDateEnum.EmptyValue;

        public override bool IsEmpty() => IsDefault();
    }
}
