namespace Rss14Decoding
{
	/// <summary>
	/// A closed polygon of n integer corners.
	/// </summary>
	internal class Polygon
	{
		private int[] xs;

		private int[] ys;

		private int count;

		internal Polygon(int[] xs, int[] ys, int n)
		{
			this.xs = xs;
			this.ys = ys;
			this.count = n;
		}

		/// <summary>
		/// Whether the point is inside: a ray to its right crosses the edges an odd number of
		/// times.
		/// </summary>
		internal bool Contains(Point2 point)
		{
			bool inside = false;
			for (int i = 0, j = this.count - 1; i < this.count; j = i++)
			{
				if ((this.ys[i] > point.Y) != (this.ys[j] > point.Y) && point.X < (this.xs[j] - this.xs[i]) * (point.Y - this.ys[i]) / (this.ys[j] - this.ys[i]) + this.xs[i])
				{
					inside = !inside;
				}
			}
			return inside;
		}
	}
}
