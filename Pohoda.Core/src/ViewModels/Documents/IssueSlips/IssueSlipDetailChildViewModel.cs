/*
 * Adds one command to the shared issue slip detail tab. The command clears the order date on the
 * parent document and does nothing while no document is loaded.
 */
using MvvmCross.Commands;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.DataFactory;
using System.Windows.Input;

namespace Pohoda.Core.ViewModels.Documents.IssueSlips
{
    public class IssueSlipDetailChildViewModel : DocumentDetailViewChildModelBase<IssueSlip, IssueSlipItem, IssueSlipViewModel, IssueSlipNumericalSeries, IssueSlipFactory, IssueSlipItemViewModel>
    {
        /// <summary>
        /// Each read of this property builds a new command object.
        /// </summary>
        public ICommand RemoveOrderDateCommand => new MvxCommand(() =>
        {
            if (Parent.Data == null)
                return;
            Parent.Data.DateOrder = null;
        });
    }
}
