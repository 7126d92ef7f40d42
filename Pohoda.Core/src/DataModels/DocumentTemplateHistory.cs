/*
 * Records one event in a document template's history: which template it belongs to, what kind of
 * event happened and a short note. Entries are tied to their template by the indexed
 * DocumentTemplateGuid, and each setter stores only changed values and then raises a change
 * notification.
 */
using Pohoda.Core.DataModels.Enums;
using SQLite;
using Velsara.Common.Attributes;
using System;
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.DataModels
{
    public class DocumentTemplateHistory : SyncableEntityBase
    {
        private Guid documentTemplateGuid;
        /// <summary>
        /// Reference na Šablonu dokladu
        /// </summary>
        [Indexed]
        public Guid DocumentTemplateGuid
        {
            get { return documentTemplateGuid; }
            set
            {
                if (documentTemplateGuid == value) return;
                documentTemplateGuid = value;
                RaisePropertyChanged(() => DocumentTemplateGuid);
            }
        }

        /// <summary>
        /// RangeEnum restricts validation to members of DocumentTemplateEventType.
        /// </summary>
        private DocumentTemplateEventType eventType;
        /// <summary>
        /// Typ události
        /// </summary>
        [RangeEnum(typeof(DocumentTemplateEventType))]
        public DocumentTemplateEventType EventType
        {
            get { return eventType; }
            set
            {
                if (eventType == value) return;
                eventType = value;
                RaisePropertyChanged(() => EventType);
            }
        }

        /// <summary>
        /// Optional note capped at 255 characters by StringLength.
        /// </summary>
        private string note;
        /// <summary>
        /// Note
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "DocumentTemplateHistoryNote")]
        [StringLength(255, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string Note
        {
            get { return note; }
            set
            {
                if (note == value) return;
                note = value;
                RaisePropertyChanged(() => Note);
            }
        }
    }
}
