/*
 * Central names for analytics events and their property keys, grouped into nested classes by
 * feature. Each group holds an event name and the property names logged with it, and some groups
 * also list the values a property may take. The values, not the identifiers, are the text that
 * gets logged, so changing a value records later events under a new name while renaming an
 * identifier does not.
 */
namespace Pohoda.Core.Logging.Constants
{
    public static class LoggedEventNames
    {
        /// <summary>
        /// Top-level constants are standalone event names with no property keys of their own.
        /// </summary>
        public const string SyncConflictEntityChangesMerged_EntityServerVersionUsed = "SyncConflictEntityChangesMerged_EntityServerVersionUsed";
        /// <summary>
        /// The logged value has an _AutomaticallyInitialized suffix that the identifier lacks; the
        /// same holds for the company variant below.
        /// </summary>
        public const string CurrentUserSettingsNotInitialized = "CurrentUserSettingsNotInitialized_AutomaticallyInitialized";
        public const string CurrentCompanySettingsNotInitialized = "CurrentCompanySettingsNotInitialized_AutomaticallyInitialized";
        public const string ReceivedOrderTransferIntoInvoiceWithIssueSlip = "ReceivedOrderTransferIntoInvoiceWithIssueSlip";
        public const string CameraScannerUsed = "CameraScannerUsed";

        public static class BusinessPartnerAction
        {
            /// <summary>
            /// Static readonly rather than const, so it cannot be used as a switch case label or
            /// attribute argument, and it is set when the class is initialized.
            /// </summary>
            public static readonly string VideoCall = "BusinessPartnerAction.VideoCall";
        }

        /// <summary>
        /// Grid and detail openings share these property names; NavigatedFromAgendaType records the
        /// agenda the user came from.
        /// </summary>
        public static class AgendaOpened
        {
            public const string GridEventName = "AgendaGridOpened";
            public const string DetailEventName = "AgendaDetailOpened";

            public const string SourceAgendaTypePropertyName = "NavigatedFromAgendaType";
            public const string AgendaTypePropertyName = "AgendaType";
        }

        public static class DocumentAddress
        {
            public const string AddDocumentAddressWithLink = "AddDocumentAddressWithLink";
            public const string AddDocumentAddressWithoutLink = "AddDocumentAddressWithoutLink";
        }

        public static class DocumentCreatedFromAddressBook
        {
            public const string EventName = "DocumentCreatedFromAddressBook";

            public const string DocumentTypePropertyName = "DocumentType";
        }

        public static class DocumentGeneratedFromDocumentTemplate
        {
            public const string EventName = "DocumentGeneratedFromDocumentTemplate";

            /// <summary>
            /// Nested classes pair a property name with its allowed values, as
            /// GenerationTypeProperty does with its two generation kinds.
            /// </summary>
            public static class DocumentTypeProperty
            {
                public const string PropertyName = "DocumentType";
            }

            public static class GenerationTypeProperty
            {
                public const string PropertyName = "GenerationType";

                public const string ConceptWithOneBusinessPartner = "ConceptWithOneBusinessPartner";

                public const string DocumentForEachBusinessPartner = "DocumentForEachBusinessPartner";
            }
        }

        public static class EntitySaved
        {
            public const string EventName = "EntitySaved";

            /// <summary>
            /// The AgendaType key is repeated in several groups as separate constants, so renaming
            /// the property means changing each copy.
            /// </summary>
            public const string AgendaTypePropertyName = "AgendaType";
        }

        public static class GridFilterUsed
        {
            /// <summary>
            /// A single AgendaType property serves all four filter events.
            /// </summary>
            public const string MainEventName = "SearchFilterUsed_Main";
            public const string SearchEventName = "GridFilterUsed_Search";
            public const string BusinessPartnerRelatedDocumentsEventName = "FilterUsed_BusinessPartnerRelatedDocuments";
            public const string IssueSlipStatusEventName = "FilterUsed_IssueSlipStatus";

            public const string AgendaTypePropertyName = "AgendaType";
        }

        public static class LinkedIssuedOfferSynchronizationDialog
        {
            public const string EventName = "LinkedIssuedOfferSynchronizationDialog";

            /// <summary>
            /// ActionType, DialogOpened and YesClicked are property keys on one event rather than
            /// separate events.
            /// </summary>
            public const string ActionTypePropertyName = "ActionType";

            public const string DialogOpenedPropertyName = "DialogOpened";

            public const string YesClickedPropertyName = "YesClicked";
        }

        public static class NotSupportedAppVersion
        {
            /// <summary>
            /// Property keys for the unsupported version and build number reported with this event.
            /// </summary>
            public const string EventName = "NotSupportedAppVersion";

            public const string ApplicationVersion = "ApplicationVersion";

            public const string BuildNumber = "BuildNumber";
        }

        public static class PaymentTerminalUsed
        {
            /// <summary>
            /// The three outcome event names have values equal to their identifiers, and all three
            /// share the TerminalType property.
            /// </summary>
            public const string TerminalTypePropertyName = "TerminalType";

            public const string SuccessfullyEventName = "SuccessfullyEventName";
            public const string TimedOutEventName = "TimedOutEventName";
            public const string ErrorEventName = "ErrorEventName";
        }

        public static class RegistrationNumberTransferGridOpened
        {
            public const string EventName = "RegistrationNumberTransferGridOpened";

            public const string AgendaTypePropertyName = "AgendaType";

            /// <summary>
            /// Source records which of two entry points opened the transfer grid.
            /// </summary>
            public static class SourceProperty
            {
                public const string PropertyName = "Source";

                public const string FromItemTemplateInTransferGrid = "FromItemTemplateInTransferGrid";

                public const string FromDocumentItem = "FromDocumentItem";
            }
        }

        public static class SlovakEkasa
        {
            /// <summary>
            /// Each eKasa operation is its own event, with no shared property names.
            /// </summary>
            public const string SlovakEkasa_PrintsSaleVoucherDefault = "SlovakEkasa_PrintsSaleVoucherDefault";
            public const string SlovakEkasa_CashIn = "SlovakEkasa_CashIn";
            public const string SlovakEkasa_CashOut = "SlovakEkasa_CashOut";
            public const string SlovakEkasa_ZReport = "SlovakEkasa_ZReport";
            public const string SlovakEkasa_XReport = "SlovakEkasa_XReport";
            public const string SlovakEkasa_ServiceInfo = "SlovakEkasa_ServiceInfo";
            public const string SlovakEkasa_CopyOfLastDocument = "SlovakEkasa_CopyOfLastDocument";
            public const string SlovakEkasa_UnblockingEkasaWithZeroDocument = "SlovakEkasa_UnblockingEkasaWithZeroDocument";
        }

        public static class StoragePathUsed
        {
            public const string EventName = "StoragePathUsed";

            public const string AgendaTypePropertyName = "AgendaType";
        }

        public static class TransferCommandUsed
        {
            public const string EventName = "TransferCommandUsed";

            public const string CommandTypePropertyName = "CommandType";

            /// <summary>
            /// Further property keys of this event, grouped in pairs.
            /// </summary>
            public const string ListPropertyName = "List";
            public const string DetailPropertyName = "Detail";

            public const string TransferredToPropertyName = "TransferredTo";
            public const string CreatedFromPropertyName = "CreatedFrom";
        }
    }
}
