/*
 * Declares a visibility converter for documents that adds no members of its own.
 */
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Converters
{
    public class IssuedInvoiceCorrectiveTaxDocumentIconVisibilityValueConverter : MvxBaseVisibilityValueConverter<IDocument>
    {
    }
}
