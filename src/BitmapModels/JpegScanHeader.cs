/*
 * Holds one scan segment as eleven separate bytes, a tag byte and a payload array, plus a static
 * marker value shared by every instance.
 */
namespace BitmapModels
{
	internal class JpegScanHeader
	{
		internal byte SegmentByte1;

		internal byte SegmentByte2;

		internal byte SegmentByte3;

		internal byte SegmentByte4;

		internal byte SegmentByte5;

		internal byte SegmentByte6;

		internal byte SegmentByte7;

		internal byte SegmentByte8;

		internal byte SegmentByte9;

		internal byte SegmentByte10;

		internal byte SegmentByte11;

		internal byte Tag;

		internal byte[] Payload;

		internal JpegScanHeader()
		{
		}

		internal static ushort ScanMarker = 65498;
	}
}
