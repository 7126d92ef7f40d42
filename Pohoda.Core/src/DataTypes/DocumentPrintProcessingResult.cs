/*
 * Describes the outcome of processing a document for printing: whether the operation is ok,
 * whether the document was updated, an optional print error type, and the document itself. The
 * static non-generic class holds factory methods whose type argument is inferred from the
 * document, so callers write DocumentPrintProcessingResult.NotUpdatedAndIsOk(doc) without naming
 * the generic type. Each factory sets IsOk and, where named, WasDocumentUpdated. Properties a
 * factory leaves out keep their defaults: false for WasDocumentUpdated and the zero value of
 * PrintErrorTypeEnum.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes.Enums;
using Velsara.Common.Util;

namespace Pohoda.Core.DataTypes
{
    public static class DocumentPrintProcessingResult
    {
        /// <summary>
        /// Sets only IsOk and Document, so WasDocumentUpdated stays false and PrintErrorType stays
        /// at its default.
        /// </summary>
        public static DocumentPrintProcessingResult<TDocument> Printed<TDocument>(TDocument document)
            where TDocument : IDocument =>
            new DocumentPrintProcessingResult<TDocument>
            {
                IsOk = true,
                Document = document
            };

        /// <summary>
        /// Also reports IsOk as true; WasDocumentUpdated stays false and PrintErrorType stays at
        /// its default.
        /// </summary>
        public static DocumentPrintProcessingResult<TDocument> NotPrinted<TDocument>(TDocument document)
            where TDocument : IDocument =>
            new DocumentPrintProcessingResult<TDocument>
            {
                IsOk = true,
                Document = document
            };

        public static DocumentPrintProcessingResult<TDocument> NotUpdated<TDocument>(TDocument document)
            where TDocument : IDocument =>
            new DocumentPrintProcessingResult<TDocument>
            {
                IsOk = true,
                WasDocumentUpdated = false,
                Document = document
            };


        /// <summary>
        /// This overload has no error type and leaves PrintErrorType at its default value.
        /// </summary>
        public static DocumentPrintProcessingResult<TDocument> UpdatedAndIsNotOk<TDocument>(TDocument document)
            where TDocument : IDocument =>
            new DocumentPrintProcessingResult<TDocument>
            {
                IsOk = false,
                WasDocumentUpdated = true,
                Document = document
            };

        /// <summary>
        /// Carries the error type to the caller while still marking the document as updated.
        /// </summary>
        public static DocumentPrintProcessingResult<TDocument> UpdatedAndIsNotOk<TDocument>(TDocument document,
            PrintErrorTypeEnum printErrorType)
            where TDocument : IDocument =>
            new DocumentPrintProcessingResult<TDocument>
            {
                IsOk = false,
                WasDocumentUpdated = true,
                Document = document,
                PrintErrorType = printErrorType
            };

        public static DocumentPrintProcessingResult<TDocument> UpdatedAndIsOk<TDocument>(TDocument document)
            where TDocument : IDocument =>
            new DocumentPrintProcessingResult<TDocument>
            {
                IsOk = true,
                WasDocumentUpdated = true,
                Document = document
            };

        public static DocumentPrintProcessingResult<TDocument> NotUpdatedAndIsNotOk<TDocument>(TDocument document)
            where TDocument : IDocument =>
            new DocumentPrintProcessingResult<TDocument>
            {
                IsOk = false,
                WasDocumentUpdated = false,
                Document = document
            };

        /// <summary>
        /// Marks the operation as failed with no document change and passes the error type to the
        /// caller.
        /// </summary>
        public static DocumentPrintProcessingResult<TDocument> NotUpdatedAndIsNotOk<TDocument>(TDocument document,
            PrintErrorTypeEnum printErrorType)
            where TDocument : IDocument =>
            new DocumentPrintProcessingResult<TDocument>
            {
                IsOk = false,
                WasDocumentUpdated = false,
                Document = document,
                PrintErrorType = printErrorType
            };

        public static DocumentPrintProcessingResult<TDocument> NotUpdatedAndIsOk<TDocument>(TDocument document)
            where TDocument : IDocument =>
            new DocumentPrintProcessingResult<TDocument>
            {
                IsOk = true,
                WasDocumentUpdated = false,
                Document = document
            };
    }

    /// <summary>
    /// The generic result extends CommonOperationResult, whose IsOk the factories set; the
    /// constraint keeps Document an IDocument.
    /// </summary>
    public class DocumentPrintProcessingResult<TDocument> : CommonOperationResult
        where TDocument : IDocument
    {
        public TDocument Document { get; set; }

        public bool WasDocumentUpdated { get; set; }

        public PrintErrorTypeEnum PrintErrorType { get; set; }
    }
}
