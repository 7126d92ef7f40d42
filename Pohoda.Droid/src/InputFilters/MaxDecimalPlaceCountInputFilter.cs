/*
 * Android input filter that accepts an edit only when the resulting field text passes
 * DecimalNumberParser.HasMaxDecimalPlaceCount with the configured limit.
 */
using Android.Text;
using MvvmCross;
using Pohoda.Core.Services;
using System;
using System.Collections.Generic;

#nullable enable

namespace Pohoda.Droid.InputFilters
{
	public class MaxDecimalPlaceCountInputFilter : Java.Lang.Object, IInputFilter
	{
		private int maxDecimalPlaceCount;

		public MaxDecimalPlaceCountInputFilter(int maxDecimalPlaceCount)
		{
			this.maxDecimalPlaceCount = maxDecimalPlaceCount;
		}

		public Java.Lang.ICharSequence? FilterFormatted(Java.Lang.ICharSequence? source, int start, int end, ISpanned? dest, int dstart, int dend)
		{
			string destStr = dest!.ToString()!;
			string sourceStr = source!.ToString()!;
			// Splice the edit into the current text before checking it. For example, dest "1,2"
			// with dstart 3, dend 3 and source "5" gives "1,25".
			string text = destStr.Remove(dstart, dend - dstart);
			text = text.Insert(dstart, sourceStr.Substring(start, end - start));
			if (Mvx.IoCProvider!.Resolve<DecimalNumberParser>().HasMaxDecimalPlaceCount(text, maxDecimalPlaceCount))
			{
				return null;
			}
			return new Java.Lang.String("");
		}
	}
}
