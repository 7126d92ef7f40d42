/*
 * Chooses the drawable id shown for a transaction row from its transaction type, as an MvvmCross
 * value converter.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Droid.Converters
{
    /// <summary>
    /// Unknown transaction types render as an expense, the same icon as Expense itself.
    /// </summary>
    public class TransactionTypeIconValueConverter : MvxValueConverter<TransactionTypeEnum, int>
    {
        protected override int Convert(TransactionTypeEnum value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // Issue returns the same drawable as the default branch, so changing either one
                // alone is what separates issued transactions from unknown types.
                case TransactionTypeEnum.Issue:
                    return Resource.Drawable.document_expense;
                case TransactionTypeEnum.Receipt:
                    return Resource.Drawable.document_receipt;
                default:
                    return Resource.Drawable.document_expense;
            }
        }
    }
}
