/*
 * Item view model for advance invoice lines. It reuses the generic document item base and only
 * narrows which price types an item may use.
 */
using System.Collections.Generic;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Pohoda.Core.Constants;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Services;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.ViewModels.Documents.AdvanceInvoice
{
    public class AdvanceInvoiceItemViewModel : DocumentItemViewModelBase<DataModels.Documents.AdvanceInvoice, AdvanceInvoiceItem, AdvanceInvoiceFactory>
    {
        /// <summary>
        /// The list offered to an item leaves out reverse charge pricing.
        /// </summary>
        public override List<PriceType> PriceTypes => PriceType.ItemsWithoutReverseCharge;
    }
}
