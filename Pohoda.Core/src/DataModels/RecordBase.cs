/*
 * Common base for records; it adds only MvvmCross property-change notification.
 */
using MvvmCross.ViewModels;

namespace Pohoda.Core.DataModels
{
    public class RecordBase : MvxNotifyPropertyChanged
    {
        public RecordBase()
        {
        }
    }
}
