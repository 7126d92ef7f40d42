/*
 * Android input filter that drops a whole insertion when any inserted character has Java character
 * type 19 or 28; other input passes unchanged.
 */
using Android.Text;
using Java.Lang;
using System;

namespace Pohoda.Droid.InputFilters
{
	public class DisabledEmojiInputFilter : Java.Lang.Object, IInputFilter
	{
		public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
		{
			for (int i = start; i < end; i++)
			{
				int type = Character.GetType(source.CharAt(i));
				if (type == 19 || type == 28)
				{
					return new Java.Lang.String("");
				}
			}
			return null;
		}
	}
}
