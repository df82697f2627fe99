namespace BmpDecoding
{
	/// <summary>
	/// The 14-byte BMP file header: signature, file size, two reserved words and the offset of the
	/// pixel data.
	/// </summary>
	internal class ImageInfo
	{
		internal ushort Signature;

		internal uint FileSize;

		internal ushort Reserved1;

		internal ushort Reserved2;

		internal uint PixelOffset;
	}
}
