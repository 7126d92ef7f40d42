/*
 * Android input filter that rewrites every dot in inserted text to a comma. Text without a dot is
 * returned as typed, and a null source is accepted.
 */
using Android.Text;
using Java.Lang;
using System;
using System.Linq;

namespace Pohoda.Droid.InputFilters
{
	public class ReplaceDotByCommaInputFilter : Java.Lang.Object, IInputFilter
	{
		public ICharSequence? FilterFormatted(ICharSequence? source, int start, int end, ISpanned? dest, int dstart, int dend)
		{
			if (source == null)
			{
				return null;
			}
			string newText = source.ToString()!;
			if (!newText.Contains("."))
			{
				return source;
			}
            return new Java.Lang.String(newText!.Replace(".", ","));
		}
	}
}
