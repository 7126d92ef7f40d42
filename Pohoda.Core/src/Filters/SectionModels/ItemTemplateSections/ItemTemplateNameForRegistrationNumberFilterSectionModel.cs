/*
 * Name-search section that can also be pinned to a single item template by id, and the presence of
 * that id changes how the default and empty states are judged.
 */
using MvvmCross.Commands;
using Velsara.Common.Extensions;
using System;

namespace Pohoda.Core.Filters.SectionModels.ItemTemplateSections
{   
    public class ItemTemplateNameForRegistrationNumberFilterSectionModel : ItemTemplateNameFilterSectionModelBase
    {
        private Guid? itemTemplateId;
        /// <summary>
        /// Id agendového modelu pro vyhledávání.
        /// </summary>
        public Guid? ItemTemplateId
        {
            get => itemTemplateId;
            set
            {
                if (itemTemplateId == value)
                {
                    return;
                }

                itemTemplateId = value;
                RaisePropertyChanged(() => ItemTemplateId);
            }
        }

        /// <summary>
        /// With no id, the base rule applies. With an id set, the texts are not checked, and only
        /// the three search switches must be on.
        /// </summary>
        public override bool IsDefault()
        {
            if (ItemTemplateId.IsNullOrEmpty())
            {
                return base.IsDefault();
            }

            return ShouldSearchInCode && ShouldSearchInEan && ShouldSearchInPlu;
        }

        /// <summary>
        /// The section is empty only when no id is set and the base emptiness check also passes.
        /// </summary>
        public override bool IsEmpty() => ItemTemplateId.IsNullOrEmpty() && base.IsEmpty();
    }
}
