/*
 * Pairs a start and a stop scan line and keeps the centre of the box around both.
 * CompareOrientation tests whether this pair and two others form a right angle with this pair at
 * the corner, and signals which way it turns by sign. HasNoInterferingPairs looks for other
 * centres on both sides of the line between two pairs. Mark sets a flag that IsMarked reads back.
 */
using System;
using System.Collections;

namespace Rss14Decoding
{
	internal class CandidatePair
	{
		private ScanLine start;

		private ScanLine stop;

		private Point2 centre;

		private bool marked;

		/// <summary>
		/// The centre is the middle of the union box: a union at (0,0) of size 40 by 4 gives
		/// (20,2).
		/// </summary>
		public CandidatePair(ScanLine start, ScanLine stop)
		{
			BoundingBox startBox = start.GetBounds();
			BoundingBox stopBox = stop.GetBounds();
			BoundingBox box = startBox.Union(stopBox);
			this.centre = new Point2(box.X + box.Width / 2.0, box.Y + box.Height / 2.0);
			this.marked = false;
			this.start = start;
			this.stop = stop;
		}

		internal void Mark()
		{
			this.marked = true;
		}

		internal bool IsMarked()
		{
			return this.marked;
		}

		internal Point2 GetCentre()
		{
			return this.centre;
		}

		internal ScanLine GetStart()
		{
			return this.start;
		}

		internal ScanLine GetStop()
		{
			return this.stop;
		}

		/// <summary>
		/// Returns 0 unless this centre is about equally far from both others and they are about
		/// 1.4 times that distance apart, within the average of the two lines' mean widths. For
		/// example, with tolerance above 0.15, this at (0,0) and first at (10,0) give 1 for second
		/// at (0,10) and -1 for second at (0,-10).
		/// </summary>
		internal int CompareOrientation(CandidatePair first, CandidatePair second)
		{
			double tolerance = (this.start.GetMeanWidth() + this.stop.GetMeanWidth()) / 2.0;
			double distanceFirst = this.centre.DistanceTo(first.centre);
			double distanceSecond = this.centre.DistanceTo(second.centre);
			if (Math.Abs(distanceFirst - distanceSecond) < tolerance)
			{
				double diagonal = second.centre.DistanceTo(first.centre);
				if (Math.Abs(diagonal - 1.4 * distanceFirst) < tolerance)
				{
					double firstDx = first.centre.X - this.centre.X;
					double firstDy = first.centre.Y - this.centre.Y;
					double secondDx = second.centre.X - this.centre.X;
					double secondDy = second.centre.Y - this.centre.Y;
					// If first lies mostly sideways from this, the sign of firstDx × secondDy
					// decides; otherwise firstDy × secondDx decides, with the results reversed.
					if (Math.Abs(firstDx) > Math.Abs(firstDy))
					{
						if (firstDx * secondDy > 0.0)
						{
							return 1;
						}
						return -1;
					}
					else
					{
						if (firstDy * secondDx > 0.0)
						{
							return -1;
						}
						return 1;
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// With three or fewer pairs this returns true without testing.
		/// </summary>
		internal bool HasNoInterferingPairs(CandidatePair other, ArrayList pairs)
		{
			if (pairs.Count <= 3)
			{
				return true;
			}
			// The offsets form a vector at right angles to the line between the centres, two
			// thirds its length, giving one quadrilateral on each side. For this at (0,0) and
			// other at (30,0), the sides span y 0 to -20 and y 0 to 20 along x 0 to 30.
			double offsetY = (this.centre.X - other.centre.X) * 2.0 / 3.0;
			double offsetX = (this.centre.Y - other.centre.Y) * 2.0 / 3.0;
			int[] xs = new int[]
			{
				(int)this.centre.X,
				(int)other.centre.X,
				(int)(other.centre.X - offsetX),
				(int)(this.centre.X - offsetX)
			};
			int[] ys = new int[]
			{
				(int)this.centre.Y,
				(int)other.centre.Y,
				(int)(other.centre.Y + offsetY),
				(int)(this.centre.Y + offsetY)
			};
			Polygon firstSide = new Polygon(xs, ys, 4);
			xs = new int[]
			{
				(int)this.centre.X,
				(int)other.centre.X,
				(int)(other.centre.X + offsetX),
				(int)(this.centre.X + offsetX)
			};
			ys = new int[]
			{
				(int)this.centre.Y,
				(int)other.centre.Y,
				(int)(other.centre.Y - offsetY),
				(int)(this.centre.Y - offsetY)
			};
			Polygon secondSide = new Polygon(xs, ys, 4);
			bool firstHit = false;
			bool secondHit = false;
			// Returns false once centres of pairs other than this and other lie in both sides; the
			// two hits may come from different pairs.
			for (int i = 0; i < pairs.Count; i++)
			{
				CandidatePair pair = (CandidatePair)pairs[i];
				if (!pair.Equals(this) && !pair.Equals(other))
				{
					if (!firstHit && firstSide.Contains(pair.centre))
					{
						firstHit = true;
					}
					if (!secondHit && secondSide.Contains(pair.centre))
					{
						secondHit = true;
					}
					if (firstHit && secondHit)
					{
						return false;
					}
				}
			}
			return true;
		}
	}
}
