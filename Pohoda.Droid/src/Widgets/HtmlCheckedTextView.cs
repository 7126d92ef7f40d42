/*
 * A CheckedTextView with an HtmlText property that holds styled text and writes it into the view
 * as spannable text.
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
	public class HtmlCheckedTextView : CheckedTextView
	{
		private ISpanned htmlText;

		public ISpanned HtmlText
		{
			get
			{
				// Returns the last value assigned here, not text set on the view by other means.
				return htmlText;
			}
			set
			{
				// Reference comparison: a different ISpanned instance with the same content is
				// still applied.
				if (htmlText == value)
				{
					return;
				}

				htmlText = value;
				// BufferType.Spannable keeps the view's text as spannable so the spans of value
				// are retained.
				SetText(value, BufferType.Spannable);
			}
		}

		protected HtmlCheckedTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public HtmlCheckedTextView(Context context) : base(context)
		{
		}

		public HtmlCheckedTextView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public HtmlCheckedTextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
		}

		public HtmlCheckedTextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
		}
	}
}
