/*
 * MvvmCross messenger message that carries the entity type it applies to, together with the sender
 * passed to MvxMessage.
 */
using MvvmCross.Plugin.Messenger;
using System;

namespace Pohoda.Core.Messenger
{
    public class ClearSellingPriceListMessage : MvxMessage
    {
        /// <summary>
        /// Set once in the constructor.
        /// </summary>
        public Type EntityType { get; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sender">Vyvolavatel.</param>
        /// <param name="entityType">Typ entity.</param>
        public ClearSellingPriceListMessage(object sender, Type entityType)
            : base(sender)
        {
            EntityType = entityType;
        }
    }
}
