/*
 * Holds an integer point; FormatPoint gives text such as (3,4).
 */
namespace Rss14Decoding
{
	internal class GridPoint
	{
		internal int X;

		internal int Y;

		internal GridPoint(int x, int y)
		{
			this.X = x;
			this.Y = y;
		}

		internal string FormatPoint()
		{
			return "(" + this.X + ',' + this.Y + ")";
		}
	}
}
