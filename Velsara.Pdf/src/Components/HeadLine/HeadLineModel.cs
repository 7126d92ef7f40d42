/*
 * Holds the two texts that the header row prints.
 */
namespace Velsara.Pdf.Components.HeadLine
{
	public class HeadLineModel
	{
		public string CompanyName { get; set; }
		public string ReportNameWithNumber { get; set; }
	}
}
