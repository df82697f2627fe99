namespace App.Imaging.Tiff
{
	/// <summary>
	/// Bits written so far and the current code width.
	/// </summary>
	internal class LzwState
	{
		internal int BitCount;

		internal short CodeWidth;
	}
}
