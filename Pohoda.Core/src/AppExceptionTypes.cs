/*
 * String codes naming application-level error kinds, held as constants so they are compared by
 * value. At the top level each value equals its constant name. In FileSharing every value carries
 * an Mph prefix that the constant name lacks, for example FileExportFailed is
 * "MphFileExportFailed". Any new code should keep that prefix.
 */
namespace Pohoda.Core
{
    public static class AppExceptionTypes
    {
        public const string MphUnsupportedDbVersion = "MphUnsupportedDbVersion";
        public const string MphDbMigrationError = "MphDbMigrationError";
        public const string MphNoInternetConnection = "MphNoInternetConnection";
        public const string MphDocumentItemRecalculationError = "MphDocumentItemRecalculationError";
        public const string MphDocumentRoundingNotInToleratedBounds = "MphDocumentRoundingNotInToleratedBounds";
        public const string MphCommonError = "MphCommonError";

        /// <summary>
        /// A nested group for file viewing, export and email errors, referenced as
        /// AppExceptionTypes.FileSharing.Name.
        /// </summary>
        public static class FileSharing
        {
            public const string FileViewerAppNotAvailable = "MphFileViewerAppNotAvailable";
            public const string FileViewingFailed = "MphFileViewingFailed";
            public const string FileExportAppNotAvailable = "MphFileExportAppNotAvailable";
            public const string FileExportFailed = "MphFileExportFailed";
            public const string EmailSendingNotAvailable = "MphEmailSendingNotAvailable";
        }
    }

}
