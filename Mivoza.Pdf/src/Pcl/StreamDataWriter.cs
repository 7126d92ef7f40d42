/*
 * Delegate for a callback that receives a stream, a SaveContext and a long object number.
 */
using System.IO;

namespace Mivoza.Pdf.Pcl
{
	internal delegate void StreamDataWriter(Stream sourceStream, SaveContext saveContext, long objectNumber);
}
