/*
 * Grid row base that exposes its wrapped entity's Guid as its own, so rows can be keyed by entity
 * identity.
 */
using System;
using Pohoda.Core.DataModels;
using MvvmCross.ViewModels;

namespace Pohoda.Core.ViewModels
{
    public class EntityGridRowViewModelBase<TEntity> : GridRowViewModelBase<TEntity>, IGuidSupport
        where TEntity : class, IGuidSupport, IMvxNotifyPropertyChanged
    {
        public Guid Guid
        {
            get
            {
                // With no entity, reads return Guid.Empty and writes are ignored.
                return Data?.Guid ?? default(Guid);
            }
            set
            {
                if (Data != null)
                {
                    Data.Guid = value;
                }
            }
        }

        public EntityGridRowViewModelBase(TEntity entity)
            : base(entity)
        { }
    }
}
