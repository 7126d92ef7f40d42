/*
 * Decides whether a document's EET status icon is shown. The icon is Visible only when the app
 * supports EET and the document implements IEetDocument. If the document is also a cash
 * transaction, it is shown only when the transaction type is not Issue. Every other case,
 * including a null document, yields Collapsed.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Eet;
using Pohoda.Core.Util;
using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.Converters
{
    public class DocumentEetStatusIconVisibilityValueConverter : MvxBaseVisibilityValueConverter<IDocument>
    {
        protected override MvxVisibility Convert(IDocument value, object parameter, CultureInfo culture)
        {
            var document = value as IEetDocument;
            
            if (AppFeatureDetection.IsEetSupported &&
                document != null)
            {
                var cashTransaction = value as ICashTransaction;

                if (cashTransaction == null ||
                    cashTransaction.TransactionType != TransactionTypeEnum.Issue)
                {
                    return MvxVisibility.Visible;
                }
            }

            return MvxVisibility.Collapsed;
        }
    }
}
