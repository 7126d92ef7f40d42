/*
 * Holds two ByteBuffer references given at construction and returns them as they are.
 */
namespace Mivoza.Pdf.Pcl
{
	internal sealed class ByteBufferPair
	{
		private ByteBuffer first;
		private ByteBuffer second;

		internal ByteBufferPair(ByteBuffer first, ByteBuffer second)
		{
			this.first = first;
			this.second = second;
		}

		internal ByteBuffer GetFirst()
		{
			return first;
		}

		internal ByteBuffer GetSecond()
		{
			return second;
		}
	}
}
