/*
 * Text block that also carries a leader character, which every piece cut from it by CreatePiece
 * inherits.
 */
namespace Mivoza.Pdf.Pcl
{
	internal class FormattedTabBlock : Mivoza.Pdf.Graphics.FormattedContent.PdfFormattedTextBlock
	{
		internal FormattedTabBlock() : base("") {}
		
		internal FormattedTabBlock(string text) : base(text) {}
		
		internal FormattedTabBlock(string text, Mivoza.Pdf.Graphics.PdfFont font) : base(text, font) {}
		
		internal FormattedTabBlock(FormattedTabBlock source)  : base(source)
		{
			this.leaderCharacter = source.leaderCharacter;
		}
		
		internal char LeaderCharacter
		{
			get
			{
				return this.leaderCharacter;
			}
			set
			{
				this.leaderCharacter = value;
			}
		}
		
		/// <summary>
		/// Stays '\0' until LeaderCharacter is set.
		/// </summary>
		char leaderCharacter;
		
		internal override Mivoza.Pdf.Graphics.FormattedContent.PdfFormattedTextBlock CreatePiece(int startIndex, int length)
		{
			FormattedTabBlock block = new FormattedTabBlock(this);
			// The copy keeps the leader and only its text becomes the slice, e.g. start 2, length
			// 3 of "abcdef" gives "cde".
			block.Text = base.Text.Substring(startIndex, length);
			return block;
		}
	}
}
