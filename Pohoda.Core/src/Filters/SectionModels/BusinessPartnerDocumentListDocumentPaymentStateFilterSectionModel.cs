/*
 * Holds visibility flags for paid, unpaid and overdue documents in a business partner's document
 * list. The setters skip unchanged values, so notifications fire only on a change. IsEmpty
 * delegates to IsDefault, so both answer the same question.
 */
namespace Pohoda.Core.Filters.SectionModels
{
    public class BusinessPartnerDocumentListDocumentPaymentStateFilterSectionModel : FilterSectionModelBase
    {
        private bool arePaidDocumentsVisible;
        private bool areUnpaidDocumentsVisible;
        private bool areOverdueDocumentsVisible;

        public bool ArePaidDocumentsVisible
        {
            get => arePaidDocumentsVisible;
            set
            {
                if (arePaidDocumentsVisible == value)
                {
                    return;
                }

                arePaidDocumentsVisible = value;
                RaisePropertyChanged(() => ArePaidDocumentsVisible);
            }
        }


        public bool AreUnpaidDocumentsVisible
        {
            get => areUnpaidDocumentsVisible;
            set
            {
                if (areUnpaidDocumentsVisible == value)
                {
                    return;
                }

                areUnpaidDocumentsVisible = value;
                RaisePropertyChanged(() => AreUnpaidDocumentsVisible);
            }
        }


        public bool AreOverdueDocumentsVisible
        {
            get => areOverdueDocumentsVisible;
            set
            {
                if (areOverdueDocumentsVisible == value)
                {
                    return;
                }

                areOverdueDocumentsVisible = value;
                RaisePropertyChanged(() => AreOverdueDocumentsVisible);
            }
        }

        /// <summary>
        /// All three flags on means every payment state is shown, which is the default. Clearing
        /// any one of them, e.g. hiding overdue documents, makes the section non-default and
        /// non-empty.
        /// </summary>
        public override bool IsDefault()
        {
            return ArePaidDocumentsVisible && AreUnpaidDocumentsVisible && AreOverdueDocumentsVisible;
        }

        public override bool IsEmpty()
        {
            return IsDefault();
        }
    }
}
