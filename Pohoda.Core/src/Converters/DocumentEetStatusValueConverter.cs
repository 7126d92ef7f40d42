/*
 * Turns an EET status value into display text by looking up a resource named "EetDocumentStatus"
 * followed by the enum value's name, so a value named X reads the key EetDocumentStatusX.
 * ResourceManager.GetString returns null when that key is missing.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Pohoda.Core.Api.SyncableEntities.Documents.Invoices;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Eet;

namespace Pohoda.Core.Converters
{
    public class DocumentEetStatusValueConverter : MvxValueConverter<DocumentEetStatusEnum, string>
    {
        protected override string Convert(DocumentEetStatusEnum value, Type targetType, object parameter, CultureInfo culture)
        {
            return SharedStrings.ResourceManager.GetString("EetDocumentStatus" + value);
        }
    }
}
