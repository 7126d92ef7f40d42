/*
 * Android input filter that drops a whole insertion when any inserted character has Java character
 * type 15; otherwise the edit passes unchanged.
 */
using Android.Text;
using Java.Lang;
using System;

#nullable enable

namespace Pohoda.Droid.InputFilters
{
	public class DisabledNewLineInputFilter : Java.Lang.Object, IInputFilter
	{
		public ICharSequence? FilterFormatted(ICharSequence? source, int start, int end, ISpanned? dest, int dstart, int dend)
		{
			for (int i = start; i < end; i++)
			{
				if (Character.GetType(source!.CharAt(i)) == 15)
				{
					return new Java.Lang.String("");
				}
			}
			return null;
		}
	}
}
