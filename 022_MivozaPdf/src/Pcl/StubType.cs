namespace Mivoza.Pdf.Pcl
{
	internal sealed class StubType
	{
		private ConnectionProvider first;
		private ConnectionProvider second;

		internal StubType(ConnectionProvider first, ConnectionProvider second)
		{
			this.first = first;
			this.second = second;
		}

		internal ConnectionProvider OpenPath()
		{
			return first;
		}

		internal ConnectionProvider AttachPane()
		{
			return second;
		}
	}
}
