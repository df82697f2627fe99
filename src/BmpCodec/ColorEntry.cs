namespace BmpCodec
{
	/// <summary>
	/// One palette entry in file order: blue, green, red, reserved.
	/// </summary>
	internal class ColorEntry
	{
		internal byte Blue;

		internal byte Green;

		internal byte Red;

		internal byte Reserved;
	}
}
