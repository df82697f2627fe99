/*
 * Reads a BMP file into the image writer. Decode takes the file header and the info header,
 * rewriting a 12-byte core header into the 40-byte form. It checks the size with
 * HasValidDimensions, then reads or builds the color table. Finally it seeks to the pixel offset
 * and has ReadRows pass each stored row to the writer. It returns -1 when the size check fails and
 * 0 otherwise.
 */
namespace BmpDecoding
{
	internal class BmpDecoder
	{
		internal const uint BmpSignature = 16973u;

		internal static int Decode(BmpCodec.ImageWriter writer, ai.ByteReader reader)
		{
			bool topDown = false;
			reader.Seek(0L);
			ImageInfo fileInfo = new ImageInfo();
			fileInfo.Signature = reader.ReadSignature();
			fileInfo.FileSize = reader.ReadUInt32(false);
			fileInfo.Reserved1 = reader.ReadUInt16(false);
			fileInfo.Reserved2 = reader.ReadUInt16(false);
			fileInfo.PixelOffset = reader.ReadUInt32(false);
			BmpCodec.BmpImage image = new BmpCodec.BmpImage();
			image.Header = new BmpCodec.BmpHeader();
			image.Header.HeaderSize = reader.ReadUInt32(false);
			// The header size as read is kept because core files use 3-byte color entries and the
			// table starts right after this header.
			int bmpheaderLen = (int)image.Header.HeaderSize;
			// A core header holds 16-bit width and height and nothing after the bit depth, so the
			// other fields are filled in here; ImageSize is row size times height.
			if (image.Header.HeaderSize == 12)
			{
				image.Header.Width = reader.ReadUInt16(false);
				image.Header.Height = reader.ReadUInt16(false);
				image.Header.Planes = reader.ReadUInt16(false);
				image.Header.BitsPerPixel = reader.ReadUInt16(false);
				image.Header.HeaderSize = 40u;
				image.Header.Compression = 0u;
				image.Header.ImageSize = (uint)(BmpCodec.BmpMath.GetRowSize((int)image.Header.Width, image.Header.BitsPerPixel) * image.Header.Height);
				image.Header.XPixelsPerMeter = 0u;
				image.Header.YPixelsPerMeter = 0u;
				image.Header.ColorsUsed = 0u;
				image.Header.ColorsImportant = 0u;
			}
			else
			{
				image.Header.Width = reader.ReadUInt32(false);
				int height = reader.ReadInt32(false);
				// A negative height marks top-down rows: -100 means 100 rows with the top row
				// stored first.
				if (height < 0)
				{
					image.Header.Height = (uint)(-height);
					topDown = true;
				}
				else
				{
					image.Header.Height = (uint)height;
				}
				image.Header.Planes = reader.ReadUInt16(false);
				image.Header.BitsPerPixel = reader.ReadUInt16(false);
				image.Header.Compression = reader.ReadUInt32(false);
				image.Header.ImageSize = reader.ReadUInt32(false);
				image.Header.XPixelsPerMeter = reader.ReadUInt32(false);
				image.Header.YPixelsPerMeter = reader.ReadUInt32(false);
				image.Header.ColorsUsed = reader.ReadUInt32(false);
				image.Header.ColorsImportant = reader.ReadUInt32(false);
			}
			if (!BmpDecoder.HasValidDimensions(image.Header))
			{
				return -1;
			}
			reader.Seek(14 + bmpheaderLen);
			if (image.Header.BitsPerPixel <= 8)
			{
				// Indexed images get 1 << bits entries, for example 256 at 8 bits, regardless of
				// ColorsUsed. Core files store 3 bytes per entry, others 4.
				image.ColorTable = new BmpCodec.ColorEntry[1 << image.Header.BitsPerPixel];
				for (int i = 0; i < image.ColorTable.Length; i++)
				{
					image.ColorTable[i] = new BmpCodec.ColorEntry();
				}
				if (bmpheaderLen == 12)
				{
					for (int j = 0; j < image.ColorTable.Length; j++)
					{
						image.ColorTable[j].Blue = reader.ReadByte();
						image.ColorTable[j].Green = reader.ReadByte();
						image.ColorTable[j].Red = reader.ReadByte();
					}
				}
				else
				{
					for (int k = 0; k < image.ColorTable.Length; k++)
					{
						image.ColorTable[k].Blue = reader.ReadByte();
						image.ColorTable[k].Green = reader.ReadByte();
						image.ColorTable[k].Red = reader.ReadByte();
						image.ColorTable[k].Reserved = reader.ReadByte();
					}
				}
			}
			else if (image.Header.BitsPerPixel == 16)
			{
				// 16-bit images get a 256-entry table built by Fill16BitColorTable rather than
				// read from the file.
				image.ColorTable = new BmpCodec.ColorEntry[256];
				for (int l = 0; l < image.ColorTable.Length; l++)
				{
					image.ColorTable[l] = new BmpCodec.ColorEntry();
				}
				BmpCodec.BmpMath.Fill16BitColorTable(image);
			}
			// Pixels are read from PixelOffset, not from just after the table.
			reader.Seek(fileInfo.PixelOffset);
			writer.SetImage(image);
			BmpDecoder.ReadRows(image, reader, writer, topDown);
			return 0;
		}

		/// <summary>
		/// Width must be 1 to int.MaxValue, height at most int.MaxValue, and the row size rounded
		/// up to 4 bytes must fit in an int. For example, width 10 at 24 bits gives (240 + 31) / 32
		/// * 4 = 32. The arithmetic is done in long so it cannot overflow; a height of 0 passes.
		/// </summary>
		private static bool HasValidDimensions(BmpCodec.BmpHeader header)
		{
			long width = header.Width;
			long height = header.Height;
			long bits = header.BitsPerPixel;
			if (width <= 0L || width > int.MaxValue || height > int.MaxValue)
			{
				return false;
			}
			if ((width * bits + 31L) / 32L * 4L > int.MaxValue)
			{
				return false;
			}
			return BmpCodec.BmpMath.GetRowSize((int)header.Width, header.BitsPerPixel) > 0;
		}

		/// <summary>
		/// Rows arrive in file order. Bottom-up files fill from index Height - 1 downward, so index
		/// 0 is the top row either way.
		/// </summary>
		private static int ReadRows(BmpCodec.BmpImage image, ai.ByteReader reader, BmpCodec.ImageWriter writer, bool topDown)
		{
			int rowSize = BmpCodec.BmpMath.GetRowSize((int)image.Header.Width, image.Header.BitsPerPixel);
			if (rowSize <= 0)
			{
				return -1;
			}
			byte[] row = new byte[rowSize];
			if (topDown)
			{
				for (int i = 0; i < image.Header.Height; i++)
				{
					reader.Read(row, 0, row.Length);
					writer.WriteRow(row, i, row.Length);
				}
			}
			else
			{
				for (int rowIndex = (int)(image.Header.Height - 1); rowIndex >= 0; rowIndex--)
				{
					reader.Read(row, 0, row.Length);
					writer.WriteRow(row, rowIndex, row.Length);
				}
			}
			return 0;
		}
	}
}
