/*
 * Holds the fields of one application segment, with a static marker value shared by every
 * instance.
 */
namespace BitmapModels
{
	internal class JpegAppHeader
	{
		internal byte[] Payload;

		internal short Length;

		internal byte Kind;

		internal short Width;

		internal short Height;

		internal byte Depth;

		internal byte Mode;

		internal JpegAppHeader()
		{
		}

		internal static ushort AppMarker = 65504;
	}
}
