/*
 * A TextView whose HtmlText property stores styled text and sets it on the view as a spannable
 * buffer.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Widget;
using Java.Lang;

namespace Pohoda.Droid.Widgets
{
	public class HtmlTextView : TextView
	{
		private ISpanned htmlText;

		public ISpanned HtmlText
		{
			get
			{
				// Reflects only assignments through this property, not text set with SetText or
				// Text.
				return htmlText;
			}
			set
			{
				// Only the same reference is skipped; any other instance, even with equal content,
				// calls SetText again.
				if (htmlText == value)
				{
					return;
				}

				htmlText = value;
				SetText(value, BufferType.Spannable);
			}
		}

		protected HtmlTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public HtmlTextView(Context context) : base(context)
		{
		}

		public HtmlTextView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public HtmlTextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
		}

		public HtmlTextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
		}
	}
}
