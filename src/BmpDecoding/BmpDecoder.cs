namespace BmpDecoding
{
	internal class BmpDecoder
	{
		/// <summary>
		/// Unused here; the signature bytes are never checked against it.
		/// </summary>
		private const uint BmpSignature = 16973u;

		/// <summary>
		/// Returns -1 when the header dimensions fail validation, otherwise 0 after every row has
		/// been handed to the writer.
		/// </summary>
		internal static int Decode(BmpCodec.ImageWriter writer, ai.ByteReader reader)
		{
			// A negative height in the info header means rows are stored top-down rather than the
			// usual bottom-up order.
			bool startdown = false;
			reader.aet(0L);
			ImageInfo fileInfo = new ImageInfo();
			fileInfo.awb = reader.bvv();
			fileInfo.awc = reader.bvz(false);
			fileInfo.awd = reader.aet(false);
			fileInfo.awe = reader.aet(false);
			fileInfo.awf = reader.bvz(false);
			BmpCodec.BmpImage bmpfileheader = new BmpCodec.BmpImage();
			bmpfileheader.Header = new BmpCodec.BmpHeader();
			bmpfileheader.Header.l = reader.bvz(false);
			int bmpheaderLen = (int)bmpfileheader.Header.l;
			// A 12-byte header is the old core layout with 16-bit fields; it is widened into the
			// 40-byte form so later code sees one shape.
			if (bmpfileheader.Header.l == 12)
			{
				bmpfileheader.Header.L = reader.aet(false);
				bmpfileheader.Header.m = reader.aet(false);
				bmpfileheader.Header.auk = reader.aet(false);
				bmpfileheader.Header.aul = reader.aet(false);
				bmpfileheader.Header.l = 40u;
				bmpfileheader.Header.M = 0u;
				// Image size is derived as padded row size times height, since the core header
				// carries no size field.
				bmpfileheader.Header.n = (uint)(BmpCodec.BmpMath.aey((int)bmpfileheader.Header.L, (int)bmpfileheader.Header.aul) * (long)bmpfileheader.Header.m);
				bmpfileheader.Header.N = 0u;
				bmpfileheader.Header.o = 0u;
				bmpfileheader.Header.O = 0u;
				bmpfileheader.Header.p = 0u;
			}
			else
			{
				bmpfileheader.Header.L = reader.bvz(false);
				int height = reader.bwa(false);
				if (height < 0)
				{
					bmpfileheader.Header.m = (uint)(-height);
					startdown = true;
				}
				else
				{
					bmpfileheader.Header.m = (uint)height;
				}
				bmpfileheader.Header.auk = reader.aet(false);
				bmpfileheader.Header.aul = reader.aet(false);
				bmpfileheader.Header.M = reader.bvz(false);
				bmpfileheader.Header.n = reader.bvz(false);
				bmpfileheader.Header.N = reader.bvz(false);
				bmpfileheader.Header.o = reader.bvz(false);
				bmpfileheader.Header.O = reader.bvz(false);
				bmpfileheader.Header.p = reader.bvz(false);
			}
			// Checked before any allocation so a bogus width or bit depth cannot size the row
			// buffer.
			if (!BmpDecoder.HasValidDimensions(bmpfileheader.Header))
			{
				return -1;
			}
			// The palette starts right after the 14-byte file header plus the declared info header
			// length, whatever that length was.
			reader.aet((long)(14 + bmpheaderLen));
			if (bmpfileheader.Header.aul <= 8)
			{
				// Depths up to 8 get 2^bits entries, e.g. 8 bits gives 256 and 1 bit gives 2.
				bmpfileheader.ColorTable = new BmpCodec.ColorEntry[1 << (int)bmpfileheader.Header.aul];
				for (int i = 0; i < bmpfileheader.ColorTable.Length; i++)
				{
					bmpfileheader.ColorTable[i] = new BmpCodec.ColorEntry();
				}
				// Core-format palette entries are three bytes; the others carry a fourth byte.
				if (bmpheaderLen == 12)
				{
					for (int j = 0; j < bmpfileheader.ColorTable.Length; j++)
					{
						bmpfileheader.ColorTable[j].aol = reader.aet();
						bmpfileheader.ColorTable[j].aok = reader.aet();
						bmpfileheader.ColorTable[j].aoj = reader.aet();
					}
				}
				else
				{
					for (int k = 0; k < bmpfileheader.ColorTable.Length; k++)
					{
						bmpfileheader.ColorTable[k].aol = reader.aet();
						bmpfileheader.ColorTable[k].aok = reader.aet();
						bmpfileheader.ColorTable[k].aoj = reader.aet();
						bmpfileheader.ColorTable[k].aoi = reader.aet();
					}
				}
			}
			else if ((int)bmpfileheader.Header.aul == 16)
			{
				bmpfileheader.ColorTable = new BmpCodec.ColorEntry[256];
				for (int l = 0; l < bmpfileheader.ColorTable.Length; l++)
				{
					bmpfileheader.ColorTable[l] = new BmpCodec.ColorEntry();
				}
				BmpCodec.BmpMath.aez(bmpfileheader);
			}
			// Jumps to the pixel-data offset from the file header, skipping any gap after the
			// palette.
			reader.aet((long)fileInfo.awf);
			writer.awr(bmpfileheader);
			BmpDecoder.ReadRows(bmpfileheader, reader, writer, startdown);
			return 0;
		}

		private static bool HasValidDimensions(BmpCodec.BmpHeader header)
		{
			long width = (long)header.L;
			long height = (long)header.m;
			long bits = (long)header.aul;
			// Width must be positive; both sizes must fit an int because they are later cast to
			// int.
			if (width <= 0L || width > int.MaxValue || height > int.MaxValue)
			{
				return false;
			}
			// Padded row bytes, e.g. width 10 at 24 bits gives (240+31)/32*4 = 32; rejected if
			// this would exceed int range.
			if ((width * bits + 31L) / 32L * 4L > int.MaxValue)
			{
				return false;
			}
			return BmpCodec.BmpMath.aey((int)header.L, (int)header.aul) > 0;
		}

		private static int ReadRows(BmpCodec.BmpImage image, ai.ByteReader reader, BmpCodec.ImageWriter writer, bool topDown)
		{
			int rowSize = BmpCodec.BmpMath.aey((int)image.Header.L, (int)image.Header.aul);
			if (rowSize <= 0)
			{
				return -1;
			}
			byte[] row = new byte[rowSize];
			// Rows are always written by image row index, so bottom-up files are filled from the
			// last row backwards.
			if (topDown)
			{
				for (int i = 0; i < (long)image.Header.m; i++)
				{
					reader.aew(row, 0, row.Length);
					writer.aws(row, i, row.Length);
				}
			}
			else
			{
				for (int rowIndex = (int)(image.Header.m - 1); rowIndex >= 0; rowIndex--)
				{
					reader.aew(row, 0, row.Length);
					writer.aws(row, rowIndex, row.Length);
				}
			}
			return 0;
		}
	}
}
