namespace App.Imaging.Tiff
{
	/// <summary>
	/// LZW dictionary entry: first child, next sibling and the byte it adds.
	/// </summary>
	internal class LzwEntry
	{
		internal short FirstChild;

		internal short NextSibling;

		internal byte Value;
	}
}
