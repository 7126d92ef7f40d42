using System;
using System.Collections.Generic;
using System.Globalization;
using MvvmCross.Converters;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataTypes;

namespace Pohoda.Core.Converters
{
    /// <summary>
    /// The check box of one document type (the parameter) in the partner's document list filter:
    /// checked while the selected types hold that type; checking or unchecking adds or removes it
    /// in the selection last shown, so each check box needs its own converter.
    /// </summary>
    public class SelectedDocumentTypeCheckValueConverter : MvxValueConverter<HashSet<DocumentTypeCheckRow>, bool>
    {
        private HashSet<DocumentTypeCheckRow> selectedDocumentTypes;

        protected override bool Convert(HashSet<DocumentTypeCheckRow> value, Type targetType, object parameter, CultureInfo culture)
        {
            selectedDocumentTypes = value;
            return value != null && value.Contains(new DocumentTypeCheckRow((DocumentTypeForFilterEnum)parameter, null));
        }

        protected override HashSet<DocumentTypeCheckRow> ConvertBack(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            selectedDocumentTypes ??= new HashSet<DocumentTypeCheckRow>();
            var row = new DocumentTypeCheckRow((DocumentTypeForFilterEnum)parameter, null);

            if (value)
                selectedDocumentTypes.Add(row);
            else
                selectedDocumentTypes.Remove(row);

            return selectedDocumentTypes;
        }
    }
}
