using System.Collections.Generic;

namespace Rss14Decoding
{
	/// <summary>
	/// One guard found on neighbouring rows: for each row, where it starts and how wide it is.
	/// </summary>
	internal class ScanLine
	{
		internal bool IsLeft;

		internal int Code;

		internal List<int> Rows = new List<int>();

		internal List<int> Starts = new List<int>();

		internal List<int> Widths = new List<int>();

		internal ScanLine(bool isLeft, int code)
		{
			this.IsLeft = isLeft;
			this.Code = code;
		}

		internal void Add(int row, int start, int width)
		{
			this.Rows.Add(row);
			this.Starts.Add(start);
			this.Widths.Add(width);
		}

		internal BoundingBox GetBounds()
		{
			int left = int.MaxValue;
			int right = 0;
			for (int i = 0; i < this.Rows.Count; i++)
			{
				left = System.Math.Min(left, this.Starts[i]);
				right = System.Math.Max(right, this.Starts[i] + this.Widths[i]);
			}
			int top = this.Rows[0];
			return new BoundingBox(left, top, right - left, this.Rows[this.Rows.Count - 1] - top + 1);
		}

		/// <summary>
		/// The guard's mean width in pixels.
		/// </summary>
		internal double GetMeanWidth()
		{
			double sum = 0.0;
			foreach (int width in this.Widths)
			{
				sum += width;
			}
			return sum / this.Widths.Count;
		}
	}
}
