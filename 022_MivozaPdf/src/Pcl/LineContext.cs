namespace Mivoza.Pdf.Pcl
{
	internal class LineContext : Mivoza.Pdf.Graphics.FormattedContent.PdfFormattedTextBlock
	{
		internal LineContext() : base("") {}
		
		internal LineContext(string text) : base(text) {}
		
		internal LineContext(string text, Mivoza.Pdf.Graphics.PdfFont font) : base(text, font) {}
		
		internal LineContext(LineContext source)  : base(source)
		{
			// The extra character belongs only to this class, so the copy constructor must carry
			// it over itself.
			this.rootOptions = source.rootOptions;
		}
		
		internal char DisposeActivity
		{
			get
			{
				return this.rootOptions;
			}
			set
			{
				this.rootOptions = value;
			}
		}
		
		char rootOptions;
		
		internal override Mivoza.Pdf.Graphics.FormattedContent.PdfFormattedTextBlock AllocateConfig(int startIndex, int length)
		{
			// Copying first keeps the extra character; only the text is then replaced.
			LineContext block = new LineContext(this);
			// Substring throws if startIndex plus length runs past the text.
			block.Text = base.Text.Substring(startIndex, length);
			return block;
		}
	}
}
