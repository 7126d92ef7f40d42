/*
 * Android input filter that rejects a whole insertion if any inserted character fails
 * char.IsLetterOrDigit; otherwise the typed text is kept unchanged.
 */
using Android.Text;
using Java.Lang;
using System;

#nullable enable
#pragma warning disable CA1416

namespace Pohoda.Droid.InputFilters
{
	internal class AlphanumericCharsInputFilter : Java.Lang.Object, IInputFilter
	{
		public ICharSequence? FilterFormatted(ICharSequence? source, int start, int end, ISpanned? dest, int dstart, int dend)
		{
			for (int i = start; i < end; i++)
			{
				if (!char.IsLetterOrDigit(source!.CharAt(i)))
				{
					return new Java.Lang.String("");
				}
			}
			return null;
		}
	}
}
