/*
 * Summarises a 256-level histogram whose counts are filled in by other code. Compute runs once, on
 * first need, and finds the used levels, the largest count and the mean level.
 * GetCandidateThresholds then offers the mean and steps of 16 around 128 wherever nearby levels
 * hold enough pixels. Counts changed after Compute are not seen.
 */
using System.Collections;

namespace Rss14Decoding
{
	internal class ColorHistogram
	{
		private bool computed;

		internal long[] counts;

		private long maxCount;

		private int usedLevels;

		private int firstLevel;

		private int secondLevel;

		/// <summary>
		/// The mean stays 128 when no counts are set.
		/// </summary>
		private int mean;

		public ColorHistogram()
		{
			this.computed = false;
			this.counts = new long[256];
			this.usedLevels = 0;
			this.firstLevel = 0;
			this.secondLevel = 0;
			this.mean = 128;
		}

		internal bool IsComputed()
		{
			return this.computed;
		}

		internal bool HasTwoPeaks()
		{
			return this.computed && this.usedLevels == 2;
		}

		/// <summary>
		/// Applies only when exactly two levels are used: a level at or outside them becomes their
		/// midpoint. For example, levels 0 and 200 turn 250 into 100 and leave 50 unchanged.
		/// </summary>
		internal int ClampToPeaks(int level)
		{
			if (!this.HasTwoPeaks())
			{
				return level;
			}
			if (level <= this.firstLevel || level >= this.secondLevel)
			{
				return (this.firstLevel + this.secondLevel) / 2;
			}
			return level;
		}

		internal void Compute()
		{
			if (this.computed)
			{
				return;
			}
			this.usedLevels = 0;
			this.maxCount = -1L;
			long weightedSum = 0L;
			long total = 0L;
			for (int i = 0; i < 256; i++)
			{
				if (this.counts[i] != 0L)
				{
					this.usedLevels++;
					if (this.usedLevels == 1)
					{
						this.firstLevel = i;
					}
					if (this.usedLevels == 2)
					{
						this.secondLevel = i;
					}
					if (this.counts[i] > this.maxCount)
					{
						this.maxCount = this.counts[i];
					}
					// For example, 10 counts at level 0 and 30 at level 200 give a mean of 6000 /
					// 40 = 150, truncated.
					weightedSum += i * this.counts[i];
					total += this.counts[i];
				}
			}
			if (total > 0L)
			{
				this.mean = (int)(weightedSum / total);
			}
			this.computed = true;
		}

		internal int GetMean()
		{
			if (!this.computed)
			{
				this.Compute();
			}
			return this.mean;
		}

		internal int[] GetCandidateThresholds()
		{
			if (!this.computed)
			{
				this.Compute();
			}
			ArrayList candidates = new ArrayList();
			// A band qualifies only if some level in it holds more than 1/1024 of the largest
			// count.
			long minimum = this.maxCount / 1024L;
			// The mean is offered if a level from 128 up or down to the mean qualifies; a mean of
			// exactly 128 gives an empty range and is never offered.
			if (this.HasCountsBetween(this.mean, 128, minimum))
			{
				candidates.Add(this.mean);
			}
			// Steps out alternately, 144 then 112, up to 240 and 16. Each step checks the 16
			// levels between it and the previous step, so levels above 240 and below 16 are never
			// checked.
			for (int i = 1; i < 8; i++)
			{
				if (this.HasCountsBetween(128 + i * 16, 128 + (i - 1) * 16, minimum))
				{
					candidates.Add(128 + i * 16);
				}
				if (this.HasCountsBetween(128 - i * 16, 128 - (i - 1) * 16, minimum))
				{
					candidates.Add(128 - i * 16);
				}
			}
			int[] thresholds = new int[candidates.Count];
			int index = 0;
			foreach (object current in candidates)
			{
				thresholds[index++] = (int)current;
			}
			return thresholds;
		}

		/// <summary>
		/// Scans from origin toward target, excluding origin and including target.
		/// </summary>
		private bool HasCountsBetween(int target, int origin, long minimum)
		{
			if (target > origin)
			{
				for (int i = origin + 1; i <= target; i++)
				{
					if (this.counts[i] > minimum)
					{
						return true;
					}
				}
			}
			else
			{
				for (int i = origin - 1; i >= target; i--)
				{
					if (this.counts[i] > minimum)
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
