/*
 * Base for transfer records: an Id and a quantity, optionally with the entity itself, whose Guid
 * then becomes the Id.
 */
using System;

namespace Pohoda.Core.DataModels
{
    public abstract class TransferredItemInfoBase<TEntity> where TEntity : IGuidSupport
    {
        public Guid Id { get; set; }
        public TEntity Entity { get; set; }
        public decimal TransferredQuantity { get; set; }

        protected TransferredItemInfoBase(Guid id, decimal transferredQuantity)
        {
            Id = id;
            TransferredQuantity = transferredQuantity;
        }

        /// <summary>
        /// Chains to the entity-only constructor first, then sets the quantity; that constructor
        /// alone leaves the quantity at 0.
        /// </summary>
        protected TransferredItemInfoBase(TEntity entity, decimal transferredQuantity) : this(entity)
        {
            TransferredQuantity = transferredQuantity;
        }

        protected TransferredItemInfoBase(TEntity entity)
        {
            Id = entity.Guid;
            Entity = entity;
        }
    }
}
