namespace Mivoza.Pdf.Pcl
{
	internal sealed class StubType
	{
		private ByteBuffer first;
		private ByteBuffer second;

		internal StubType(ByteBuffer first, ByteBuffer second)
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
