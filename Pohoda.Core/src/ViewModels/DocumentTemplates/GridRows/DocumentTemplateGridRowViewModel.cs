/*
 * Grid row for a DocumentTemplate with two extra text rows and a total price. Each property is
 * filled by its setter, not from Data, and raises a change notification only when the value
 * actually differs.
 */
using Pohoda.Core.DataModels;

namespace Pohoda.Core.ViewModels.DocumentTemplates.GridRows
{
    public class DocumentTemplateGridRowViewModel : EntityGridRowViewModelBase<DocumentTemplate>
    {
        private string secondRow;

        private string thirdRow;

        private decimal totalPrice;

        public string SecondRow
        {
            // Null is returned as an empty string, as ThirdRow does.
            get => secondRow ?? string.Empty;
            set
            {
                if (secondRow == value)
                {
                    return;
                }

                secondRow = value;
                RaisePropertyChanged(() => SecondRow);
            }
        }

        public string ThirdRow
        {
            get => thirdRow ?? string.Empty;
            set
            {
                if (thirdRow == value)
                {
                    return;
                }

                thirdRow = value;
                RaisePropertyChanged(() => ThirdRow);
            }
        }

        /// <summary>
        /// Independent of Data. It stays 0 until a caller sets it, and equal values raise no
        /// notification.
        /// </summary>
        public decimal TotalPrice
        {
            get => totalPrice;
            set
            {
                if (totalPrice == value)
                {
                    return;
                }

                totalPrice = value;
                RaisePropertyChanged(() => TotalPrice);
            }
        }

        public DocumentTemplateGridRowViewModel(DocumentTemplate documentTemplate) : base(documentTemplate) { }

    }
}
