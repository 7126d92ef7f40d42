/*
 * Holds one agenda's sync timestamps and last downloaded row id; nullable, so unset values stay
 * null.
 */
using System;

namespace Pohoda.Core.Export.SupportData
{
    public class AgendaSyncKeyInfoDto
    {
        public DateTimeOffset? ChangedEntityDownload { get; set; }

        public DateTimeOffset? DeletedEntityDownload { get; set; }

        public DateTimeOffset? AllEntityDownload { get; set; }

        public long? ChangedEntityDownloadLastRowId { get; set; }
    }
}
