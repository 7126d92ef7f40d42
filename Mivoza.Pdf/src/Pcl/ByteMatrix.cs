/*
 * Stores a grid of signed bytes as one array per row. The grid is indexed [y][x], although the
 * accessors take x first.
 */
using System.Text;

namespace Mivoza.Pdf.Pcl
{
	internal sealed class ByteMatrix
	{
		private sbyte[][] bytes;
		private int width;
		private int height;

		internal ByteMatrix(int width, int height)
		{
			this.bytes = new sbyte[height][];
			for (int i = 0; i < height; i++)
			{
				this.bytes[i] = new sbyte[width];
			}
			this.width = width;
			this.height = height;
		}

		internal int GetHeight()
		{
			return height;
		}

		internal int GetWidth()
		{
			return width;
		}

		internal sbyte Get(int x, int y)
		{
			return this.bytes[y][x];
		}

		internal sbyte[][] GetArray()
		{
			return bytes;
		}

		internal void Set(int x, int y, sbyte value)
		{
			this.bytes[y][x] = value;
		}

		/// <summary>
		/// The int is narrowed to sbyte, keeping only its low 8 bits.
		/// </summary>
		internal void Set(int x, int y, int value)
		{
			this.bytes[y][x] = (sbyte) value;
		}

		internal void Clear(sbyte value)
		{
			for (int i = 0; i < this.height; i++)
			{
				for (int j = 0; j < this.width; j++)
				{
					this.bytes[i][j] = value;
				}
			}
		}

		public string ToText()
		{
			StringBuilder builder = new StringBuilder(((2 * this.width) * this.height) + 2);
			for (int i = 0; i < this.height; i++)
			{
				for (int j = 0; j < this.width; j++)
				{
					// Only 0 and 1 print as digits. Every other value, such as a marker written
					// through Clear, prints as blanks.
					switch (this.bytes[i][j])
					{
						case 0:
							builder.Append(" 0");
							break;

						case 1:
							builder.Append(" 1");
							break;

						default:
							builder.Append("  ");
							break;
					}
				}
				builder.Append('\n');
			}
			return builder.ToString();
		}
	}
}
