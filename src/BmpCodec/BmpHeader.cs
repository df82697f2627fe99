namespace BmpCodec
{
	/// <summary>
	/// The 40-byte BMP info header: size, width, height, planes, bits per pixel, compression,
	/// image size, pixels per metre on each axis, colours used and important colours.
	/// </summary>
	internal class BmpHeader
	{
		internal uint HeaderSize;

		internal uint Width;

		internal uint Height;

		internal ushort Planes;

		internal ushort BitsPerPixel;

		internal uint Compression;

		internal uint ImageSize;

		internal uint XPixelsPerMeter;

		internal uint YPixelsPerMeter;

		internal uint ColorsUsed;

		internal uint ColorsImportant;
	}
}
