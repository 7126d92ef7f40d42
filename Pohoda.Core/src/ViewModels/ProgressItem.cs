/*
 * Pairs a text with an identifier. Create gives each new item a fresh random Guid, so items with
 * equal text can still be told apart.
 */
using System;

namespace Pohoda.Core.ViewModels
{
    public class ProgressItem
    {
        public static ProgressItem Create(string text)
        {
            return new ProgressItem
            {
                Id = System.Guid.NewGuid(),
                Text = text
            };
        }

        public Guid Id { get; set; }
        public string Text { get; set; } = null!;
    }
}
