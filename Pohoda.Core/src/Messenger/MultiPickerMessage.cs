/*
 * Generic messenger message carrying a list of picked items of a reference type and the guid of
 * the object they belong to.
 */
using MvvmCross.Plugin.Messenger;
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Messenger
{
    public class MultiPickerMessage<TItem> : MvxMessage
       where TItem : class
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sender">Vyvolavatel.</param>
        /// <param name="items">Vybrane polozky.</param>
        /// <param name="parentGuid">Guid asociovaneho objektu.</param>
        public MultiPickerMessage(object sender, List<TItem> items, Guid parentGuid) : base(sender)
        {
            // The list is stored as given, not copied.
            Items = items;
            ParentGuid = parentGuid;
        }

        public List<TItem> Items { get; set; }
        /// <summary>
        /// FromStaticCache and Position are not set by the constructor, so they stay false and 0
        /// unless assigned afterwards.
        /// </summary>
        public bool FromStaticCache { get; set; }
        public int Position { get; set; }
        public Guid ParentGuid { get; set; }
    }
}
