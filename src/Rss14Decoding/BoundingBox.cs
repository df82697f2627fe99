using System;

namespace Rss14Decoding
{
	/// <summary>
	/// An upright rectangle: left, top, width and height in pixels.
	/// </summary>
	internal class BoundingBox
	{
		internal int X;

		internal int Y;

		internal int Width;

		internal int Height;

		internal BoundingBox(int x, int y, int width, int height)
		{
			this.X = x;
			this.Y = y;
			this.Width = width;
			this.Height = height;
		}

		/// <summary>
		/// The smallest box holding both.
		/// </summary>
		internal BoundingBox Union(BoundingBox other)
		{
			int left = Math.Min(this.X, other.X);
			int top = Math.Min(this.Y, other.Y);
			int right = Math.Max(this.X + this.Width, other.X + other.Width);
			int bottom = Math.Max(this.Y + this.Height, other.Y + other.Height);
			return new BoundingBox(left, top, right - left, bottom - top);
		}
	}
}
