using System;

namespace BmpCodec
{
	/// <summary>
	/// An image held in memory: its header, palette and stored rows, top row first.
	/// </summary>
	internal class ImageWriter
	{
		private BmpImage image;

		private byte[][] rows;

		internal ColorEntry[] ColorTable
		{
			get { return this.image.ColorTable; }
		}

		internal void SetImage(BmpImage image)
		{
			this.image = image;
			this.rows = new byte[image.Header.Height][];
		}

		internal void WriteRow(byte[] row, int index, int length)
		{
			this.rows[index] = new byte[length];
			Array.Copy(row, this.rows[index], length);
		}

		/// <summary>
		/// Copies a stored row out and returns its length, or -1 when there is no such row.
		/// </summary>
		internal int ReadRow(byte[] row, int index, int length)
		{
			if (index < 0 || index >= this.rows.Length || this.rows[index] == null)
			{
				return -1;
			}
			int count = Math.Min(length, this.rows[index].Length);
			Array.Copy(this.rows[index], row, count);
			return count;
		}

		internal BmpHeader GetHeader()
		{
			return this.image.Header;
		}
	}
}
