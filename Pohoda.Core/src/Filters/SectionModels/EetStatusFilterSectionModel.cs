/*
 * Holds eight flags, one for each EET status that a document filter may show. Each setter returns
 * early when the new value equals the stored one, so a notification is raised only on a change.
 * EetStatusFilterSectionSqlGenerator turns the checked flags into OR-combined equality conditions
 * on the EetStatus column. The section counts as default, and also as empty, only when all eight
 * flags are true.
 */
namespace Pohoda.Core.Filters.SectionModels
{
    public class EetStatusFilterSectionModel : FilterSectionModelBase
    {
        /// <summary>
        /// Every backing field starts as false, the C# default. A freshly constructed model is
        /// therefore not default until all eight flags are set to true.
        /// </summary>
        private bool showInvalidData;
        private bool showError;
        private bool showWaiting;
        private bool showSimplifiedMode;
        private bool showSuccessWithWarning;
        private bool showSuccess;
        private bool showDoNotSend;
        private bool showDoNotEnter;

        public bool ShowInvalidData
        {
            get => showInvalidData;
            set
            {
                if (showInvalidData == value)
                {
                    return;
                }

                showInvalidData = value;
                RaisePropertyChanged(nameof(ShowInvalidData));
            }
        }

        public bool ShowError
        {
            get => showError;
            set
            {
                if (showError == value)
                {
                    return;
                }

                showError = value;
                RaisePropertyChanged(nameof(ShowError));
            }
        }

        public bool ShowWaiting
        {
            get => showWaiting;
            set
            {
                if (showWaiting == value)
                {
                    return;
                }

                showWaiting = value;
                RaisePropertyChanged(nameof(ShowWaiting));
            }
        }

        public bool ShowSimplifiedMode
        {
            get => showSimplifiedMode;
            set
            {
                if (showSimplifiedMode == value)
                {
                    return;
                }

                showSimplifiedMode = value;
                RaisePropertyChanged(nameof(ShowSimplifiedMode));
            }
        }

        public bool ShowSuccessWithWarning
        {
            get => showSuccessWithWarning;
            set
            {
                if (showSuccessWithWarning == value)
                {
                    return;
                }

                showSuccessWithWarning = value;
                RaisePropertyChanged(nameof(ShowSuccessWithWarning));
            }
        }

        public bool ShowSuccess
        {
            get => showSuccess;
            set
            {
                if (showSuccess == value)
                {
                    return;
                }

                showSuccess = value;
                RaisePropertyChanged(nameof(ShowSuccess));
            }
        }

        public bool ShowDoNotSend
        {
            get => showDoNotSend;
            set
            {
                if (showDoNotSend == value)
                {
                    return;
                }

                showDoNotSend = value;
                RaisePropertyChanged(nameof(ShowDoNotSend));
            }
        }

        public bool ShowDoNotEnter
        {
            get => showDoNotEnter;
            set
            {
                if (showDoNotEnter == value)
                {
                    return;
                }

                showDoNotEnter = value;
                RaisePropertyChanged(nameof(ShowDoNotEnter));
            }
        }

        /// <summary>
        /// Clearing any one flag makes the section non-default. For example, all true except
        /// ShowSuccess gives false. With all eight false, this method also returns false, although
        /// the SQL generator emits no condition in that case.
        /// </summary>
        public override bool IsDefault()
        {
            return (ShowInvalidData && ShowError && ShowSimplifiedMode && ShowWaiting && ShowSuccessWithWarning &&
                    ShowSuccess && ShowDoNotSend && ShowDoNotEnter);
        }

        public override bool IsEmpty()
        {
            return IsDefault();
        }
    }
}
