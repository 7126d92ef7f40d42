/*
 * Sales overview section that combines the inherited date range with a choice of how templates
 * with movement are shown.
 */
using MvvmCross.Commands;
using Pohoda.Core.DataModels.Enums;
using Velsara.Common.Util;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Pohoda.Core.Filters.SectionModels.ItemTemplateSections
{
    public class SalesOverviewFilterSectionModel : FilterWithDateFromToSectionModelBase
    {
        /// <summary>
        /// Built once per type from every ShowItemTemplateWithMovementEnum value and shared by all
        /// instances through the read-only property below.
        /// </summary>
        private static readonly IReadOnlyList<ShowItemTemplateWithMovementEnum> ShowItemTemplateWithMovementEnums = EnumHelper.GetEnumValuesAsList<ShowItemTemplateWithMovementEnum>().ToList();

        /// <summary>
        /// IgnoreDataMember keeps the fixed option list out of data-contract serialization.
        /// </summary>
        [IgnoreDataMember]
        public IReadOnlyList<ShowItemTemplateWithMovementEnum> ShowItemTemplateWithMovementList { get; } = ShowItemTemplateWithMovementEnums;

        private ShowItemTemplateWithMovementEnum selectedShowItemTemplateWithMovement;
        public ShowItemTemplateWithMovementEnum SelectedShowItemTemplateWithMovement
        {
            get => selectedShowItemTemplateWithMovement;
            set
            {
                if (selectedShowItemTemplateWithMovement == value)
                {
                    return;
                }

                selectedShowItemTemplateWithMovement = value;
                RaisePropertyChanged(() => SelectedShowItemTemplateWithMovement);
            }
        }
        
        /// <summary>
        /// The default state needs the None choice and no dates; a single date, for example
        /// DateFrom set alone, makes the section non-default.
        /// </summary>
        public override bool IsDefault() => SelectedShowItemTemplateWithMovement == ShowItemTemplateWithMovementEnum.None && DateFromToFilter.DateFrom == null && DateFromToFilter.DateTo == null;

        /// <summary>
        /// This is the same condition as IsDefault, so the empty and default states always agree.
        /// </summary>
        public override bool IsEmpty() => SelectedShowItemTemplateWithMovement == ShowItemTemplateWithMovementEnum.None && DateFromToFilter.DateFrom == null && DateFromToFilter.DateTo == null;
    }
}
