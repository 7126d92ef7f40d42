/*
 * Wraps one display text, set through the constructor or the public setter.
 */
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels
{
    public class OptionItem
    {
        public string Text { get; set; }

        public OptionItem(string text)
        {
            Text = text;
        }
    }
}
