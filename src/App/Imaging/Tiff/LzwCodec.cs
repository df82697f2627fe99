/*
 * Encodes a range of image rows as one LZW code stream. EncodeImage reads each row from the image
 * and swaps the first and third byte of each 24-bit pixel, and of 32-bit pixels when Compression
 * is 200. It then passes the bytes through a dictionary that FindEntry and AddEntry keep in the
 * caller's LzwEntry array. WriteCode packs the codes high bit first into a buffer, which is
 * written to output in blocks.
 */
using System;

namespace App.Imaging.Tiff
{
	internal class LzwCodec
	{
		private static int ClearCode = 256;

		private static int EndOfInformation = 257;

		private static int DataBits = 8;

		private static int FlushThreshold = 1000;

		/// <summary>
		/// Returns 0, a negative ReadRow result unchanged, or -9 when a write fails. All rows join
		/// into one stream, and no clear code is sent between rows.
		/// </summary>
		internal static int EncodeImage(ai.ByteReader output, int sourceOffset, int position, int rowCount, int firstRow, BmpCodec.ImageWriter image, LzwEntry[] dictionary)
		{
			BmpCodec.BmpHeader header = image.GetHeader();
			LzwState state = new LzwState();
			LzwCodec.ResetDictionary(dictionary);
			int stride = BmpCodec.BmpMath.GetRowSize((int)header.Width, header.BitsPerPixel);
			int index = position;
			int rowBytes = 0;
			// Packed pixel bytes per row: for example, width 10 gives 2 bytes at 1 bit, 5 at 4
			// bits and 30 at 24 bits.
			if (header.BitsPerPixel == 1)
			{
				rowBytes = (int)(header.Width + 7u) / 8;
			}
			else if (header.BitsPerPixel == 4)
			{
				rowBytes = (int)(header.Width + 1u) / 2;
			}
			else if (header.BitsPerPixel == 8)
			{
				rowBytes = (int)header.Width;
			}
			else if (header.BitsPerPixel == 16)
			{
				rowBytes = (int)header.Width * 2;
			}
			else if (header.BitsPerPixel == 24)
			{
				rowBytes = (int)header.Width * 3;
			}
			else if (header.BitsPerPixel == 32)
			{
				rowBytes = (int)header.Width * 4;
			}
			// Codes 0-255 are the single bytes and 256 and 257 are the clear and end codes, so new
			// strings start at 258, with 9-bit codes.
			int nextCode = 258;
			state.BitCount = 0;
			state.CodeWidth = (short)(LzwCodec.DataBits + 1);
			int codeLimit = 1 << state.CodeWidth;
			byte[] line = new byte[stride * 6];
			byte[] rowBuffer = new byte[stride * 6];
			byte[] codeBuffer = new byte[2100];
			Array.Clear(codeBuffer, 0, 2000);
			int row = firstRow;
			int column = 0;
			int result = image.ReadRow(rowBuffer, row, stride);
			if (result < 0)
			{
				return result;
			}
			if (header.BitsPerPixel == 24)
			{
				index = 0;
				while (index < stride)
				{
					byte swap = rowBuffer[index + 2];
					rowBuffer[index + 2] = rowBuffer[index];
					rowBuffer[index] = swap;
					index += 3;
				}
			}
			if (header.Compression == 200u && header.BitsPerPixel == 32)
			{
				index = 0;
				while (index < stride)
				{
					byte swap = rowBuffer[index + 2];
					rowBuffer[index + 2] = rowBuffer[index];
					rowBuffer[index] = swap;
					index += 4;
				}
			}
			Array.Copy(rowBuffer, sourceOffset, line, 0, rowBytes);
			result = LzwCodec.WriteCode(codeBuffer, (short)LzwCodec.ClearCode, state, output);
			if (result < 0)
			{
				return -9;
			}
			// prefix is the code of the longest string matched so far; it starts as one byte,
			// whose code is its value.
			short prefix = (short)(line[column++] & 255);
			// A one-byte row is used up by the first code, so the next row comes in before the loop
			// reads on; such rows are at most 8 bits a pixel and need no byte swap.
			if (column >= rowBytes && ++row < rowCount + firstRow)
			{
				result = image.ReadRow(rowBuffer, row, stride);
				if (result < 0)
				{
					return result;
				}
				Array.Copy(rowBuffer, sourceOffset, line, 0, rowBytes);
				column = 0;
			}
			while (row < rowCount + firstRow)
			{
				short current = (short)(line[column++] & 255);
				if (column >= rowBytes)
				{
					if (++row < rowCount + firstRow)
					{
						result = image.ReadRow(rowBuffer, row, stride);
						if (result < 0)
						{
							return result;
						}
						if (header.BitsPerPixel == 24)
						{
							index = 0;
							while (index < stride)
							{
								byte swap = rowBuffer[index + 2];
								rowBuffer[index + 2] = rowBuffer[index];
								rowBuffer[index] = swap;
								index += 3;
							}
						}
						if (header.Compression == 200u && header.BitsPerPixel == 32)
						{
							index = 0;
							while (index < stride)
							{
								byte swap = rowBuffer[index + 2];
								rowBuffer[index + 2] = rowBuffer[index];
								rowBuffer[index] = swap;
								index += 4;
							}
						}
					}
					Array.Copy(rowBuffer, sourceOffset, line, 0, rowBytes);
					column = 0;
				}
				short found = LzwCodec.FindEntry(prefix, current, dictionary);
				// A negative result means prefix plus this byte is a new string, so the prefix
				// code is written and the string is added as nextCode.
				if (found < 0)
				{
					result = LzwCodec.WriteCode(codeBuffer, prefix, state, output);
					if (result < 0)
					{
						return -9;
					}
					nextCode = LzwCodec.AddEntry(found, prefix, current, (short)nextCode, dictionary);
					// When nextCode reaches the limit the width grows, for example at 512 from 9
					// bits to 10. At 12 bits a clear code goes out instead and the table restarts
					// at 258 with 9-bit codes.
					if (nextCode >= codeLimit)
					{
						if (state.CodeWidth != LzwCodec.DataBits + 4)
						{
							state.CodeWidth += 1;
						}
						else
						{
							result = LzwCodec.WriteCode(codeBuffer, (short)LzwCodec.ClearCode, state, output);
							if (result < 0)
							{
								return -9;
							}
							state.CodeWidth = (short)(LzwCodec.DataBits + 1);
							nextCode = LzwCodec.ClearCode + 2;
							LzwCodec.ResetDictionary(dictionary);
						}
						codeLimit = 1 << state.CodeWidth;
						// At 12 bits the reset comes at 4080 codes rather than 4096.
						if (codeLimit == 4096)
						{
							codeLimit = 4080;
						}
					}
					prefix = current;
				}
				else
				{
					prefix = found;
				}
			}
			result = LzwCodec.WriteCode(codeBuffer, prefix, state, output);
			if (result < 0)
			{
				return -9;
			}
			// Counts one more entry for the final code; if that reaches the limit below 12 bits,
			// the end code is written one bit wider.
			if (++nextCode == codeLimit && state.CodeWidth != LzwCodec.DataBits + 4)
			{
				state.CodeWidth += 1;
			}
			result = LzwCodec.WriteCode(codeBuffer, (short)LzwCodec.EndOfInformation, state, output);
			if (result < 0)
			{
				return -9;
			}
			// Rounds up to whole bytes: for example, 8003 bits write 1001 bytes.
			index = state.BitCount >> 3;
			if ((state.BitCount & 7) != 0)
			{
				index++;
			}
			int written = output.Write(codeBuffer, 0, index);
			if (written != index)
			{
				return -9;
			}
			return 0;
		}

		/// <summary>
		/// Appends code at bit offset BitCount, CodeWidth bits long, high bit first. The first byte
		/// is ORed because it may hold the tail of the previous code; the next one or two bytes are
		/// assigned outright. For example, BitCount 7 and width 12 put 1 bit in byte 0, 8 in byte 1
		/// and the last 3 in the top of byte 2.
		/// </summary>
		private static int WriteCode(byte[] buffer, short code, LzwState state, ai.ByteReader output)
		{
			// Once 1000 whole bytes are buffered they are written out. The partly filled byte
			// moves to index 0, masked to its used high bits (3 used bits give the mask 11100000),
			// so the next code can be ORed into it.
			if (state.BitCount >> 3 >= LzwCodec.FlushThreshold)
			{
				int byteCount = state.BitCount >> 3;
				int written = output.Write(buffer, 0, byteCount);
				if (written != byteCount)
				{
					return -9;
				}
				state.BitCount &= 7;
				if (state.BitCount != 0)
				{
					buffer[0] = buffer[byteCount];
					buffer[0] &= (byte)(65280 >> state.BitCount);
				}
				else
				{
					buffer[0] = 0;
				}
				for (int i = 1; i <= LzwCodec.FlushThreshold; i++)
				{
					buffer[i] = 0;
				}
			}
			int bytePosition = state.BitCount >> 3;
			int bitPosition = state.BitCount & 7;
			buffer[bytePosition] |= (byte)(code << 16 - state.CodeWidth >> bitPosition + 8);
			bytePosition++;
			bitPosition = 8 - (state.BitCount & 7);
			buffer[bytePosition] = (byte)(code << 16 - state.CodeWidth + bitPosition >> 8);
			bitPosition += 8;
			if (bitPosition < state.CodeWidth)
			{
				bytePosition++;
				buffer[bytePosition] = (byte)(code << 16 - state.CodeWidth + bitPosition >> 8);
			}
			state.BitCount += state.CodeWidth;
			return 0;
		}

		/// <summary>
		/// Fills entries 0 through 4096, the range that ResetDictionary walks.
		/// </summary>
		internal static LzwEntry[] CreateDictionary()
		{
			LzwEntry[] entries = new LzwEntry[4197];
			for (int i = 0; i <= 4096; i++)
			{
				entries[i] = new LzwEntry();
			}
			return entries;
		}

		internal static void ClearDictionary(LzwEntry[] dictionary)
		{
			dictionary = null;
		}

		/// <summary>
		/// found -1 means prefix had no children, so nextCode becomes its first child. Otherwise
		/// -found is the last sibling and nextCode is chained after it. Returns nextCode + 1.
		/// </summary>
		private static short AddEntry(short found, short prefix, short current, short nextCode, LzwEntry[] dictionary)
		{
			if (found == -1)
			{
				dictionary[prefix].FirstChild = nextCode;
			}
			else
			{
				dictionary[-found].NextSibling = nextCode;
			}
			if (nextCode < 4096)
			{
				dictionary[nextCode].Value = (byte)current;
			}
			nextCode += 1;
			return nextCode;
		}

		/// <summary>
		/// Walks the child list of prefix for an entry holding current's byte and returns its code.
		/// It returns -1 when there are no children, or the last sibling negated when nothing
		/// matches: children 300 then 310 give -310. Child codes are at least 258, so the negated
		/// form never equals -1.
		/// </summary>
		private static short FindEntry(short prefix, short current, LzwEntry[] dictionary)
		{
			short entry = dictionary[prefix].FirstChild;
			if (entry < 0)
			{
				return -1;
			}
			short previous;
			while (dictionary[entry].Value != (byte)current)
			{
				previous = entry;
				entry = dictionary[entry].NextSibling;
				if (entry < 0)
				{
					return (short)(-previous);
				}
			}
			return entry;
		}

		private static void ResetDictionary(LzwEntry[] dictionary)
		{
			for (int i = 0; i <= 4096; i++)
			{
				dictionary[i].FirstChild = -1;
				dictionary[i].NextSibling = -1;
				dictionary[i].Value = byte.MaxValue;
			}
		}
	}
}
