/*
 * Bindable warehouse entry with a Guid, a code and an optional parent id; only Code raises change
 * notifications, and only when its value actually changes.
 */
namespace Pohoda.Core.DataTypes
{
    using System;
    using MvvmCross.ViewModels;
    using Pohoda.Core.DataModels;

    public class WarehouseHolder : MvxNotifyPropertyChanged, IGuidSupport
    {
        private string code;

        public Guid Guid { get; set; }

        public string Code
        {
            get => code;
            set
            {
                if (code == value)
                {
                    return;
                }

                code = value;
                RaisePropertyChanged(nameof(Code));
            }
        }

        public Guid? ParentId { get; set; }
    }
}
