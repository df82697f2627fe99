namespace BmpCodec
{
	internal class BmpMath
	{
		/// <summary>
		/// Row bytes padded to four, e.g. width 10 at 24 bits gives (240+31)/32*4 = 32.
		/// </summary>
		internal static int GetRowSize(int width, int bits)
		{
			return (int)(((long)width * bits + 31L) / 32L * 4L);
		}

		/// <summary>
		/// Entry i of the 16-bit table holds the 5-bit channel value i widened to 8 bits.
		/// </summary>
		internal static void Fill16BitColorTable(BmpImage image)
		{
			for (int i = 0; i < image.ColorTable.Length; i++)
			{
				int level = i & 31;
				byte value = (byte)(level << 3 | level >> 2);
				image.ColorTable[i].Blue = value;
				image.ColorTable[i].Green = value;
				image.ColorTable[i].Red = value;
			}
		}
	}
}
