/*
 * Both methods take an untyped save context alongside a long object number.
 */
namespace Mivoza.Pdf.Pcl
{
	internal interface IIndirectObject
	{
		long Number { get; set; }

		long AssignObjectNumber(object saveContext, long objectNumber);

		void Write(object saveContext, long objectNumber);
	}
}
