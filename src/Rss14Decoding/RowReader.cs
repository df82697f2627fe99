using System;
using System.Collections;
using System.Collections.Generic;

namespace Rss14Decoding
{
	/// <summary>
	/// Row reader base: thresholds the grey picture, turns each row into runs (white first, and a
	/// white run after the last bar), lets FindBestMatchCost mark the guards, joins them across rows
	/// into ScanLines, pairs a left with a right ScanLine and hands the runs between them to
	/// DecodeRow.
	/// </summary>
	internal abstract class RowReader
	{
		/// <summary>
		/// Pattern key (run widths in modules, 3,2,1,1 makes 3211) to code.
		/// </summary>
		internal Hashtable patternCodes;

		/// <summary>
		/// Rows from one scanned row to the next.
		/// </summary>
		internal int rowStep = 1;

		private ArrayList lines;

		private List<ag.RawBarcode> found;

		internal abstract int MapCharacter(int value);

		internal abstract bool SupportsChecksum();

		internal abstract double GetLowerThreshold();

		internal abstract double GetUpperThreshold();

		internal abstract int FindBestMatchCost(int row, int column, int runCount, int[] runs, int tolerance, int options);

		internal abstract void DecodeRow(int row, int[] runs, ScanLine first, ScanLine last);

		internal abstract string ToDigitString(string values);

		/// <summary>
		/// Every symbol on the picture, with the corners of its two guards' joint box; the first
		/// threshold that finds any ends the search.
		/// </summary>
		internal List<ag.RawBarcode> Read(byte[] grey, int width, int height)
		{
			ColorHistogram histogram = new ColorHistogram();
			foreach (byte level in grey)
			{
				histogram.counts[level]++;
			}
			int[] thresholds = histogram.GetCandidateThresholds();
			if (thresholds.Length == 0)
			{
				thresholds = new int[] { histogram.ClampToPeaks(histogram.GetMean()) };
			}
			this.found = new List<ag.RawBarcode>();
			int[] runs = new int[width + 4];
			for (int t = 0; t < thresholds.Length && this.found.Count == 0; t++)
			{
				this.lines = new ArrayList();
				for (int row = 0; row < height; row += this.rowStep)
				{
					int runCount = RowReader.ToRuns(grey, width, row, thresholds[t], runs);
					if (runCount > 9)
					{
						this.FindBestMatchCost(row, 0, runCount, runs, 2 * this.rowStep + 1, thresholds[t]);
					}
				}
				foreach (ScanLine left in this.lines)
				{
					foreach (ScanLine right in this.lines)
					{
						if (left.IsLeft && !right.IsLeft)
						{
							this.DecodePair(new CandidatePair(left, right), grey, width, thresholds[t], runs);
						}
					}
				}
			}
			return this.found;
		}

		/// <summary>
		/// Tries the rows both guards lie on until one decodes; the width from the left guard's
		/// start to the right guard's end, over a guard's width, must lie near the thresholds.
		/// </summary>
		private void DecodePair(CandidatePair pair, byte[] grey, int width, int threshold, int[] runs)
		{
			ScanLine left = pair.GetStart();
			ScanLine right = pair.GetStop();
			for (int i = 0; i < left.Rows.Count && !pair.IsMarked(); i++)
			{
				int j = right.Rows.IndexOf(left.Rows[i]);
				if (j < 0)
				{
					continue;
				}
				int start = left.Starts[i];
				int end = right.Starts[j] + right.Widths[j];
				double ratio = (end - start) / left.GetMeanWidth();
				if (ratio < this.GetLowerThreshold() * 0.8 || ratio > this.GetUpperThreshold() * 1.2)
				{
					return;
				}
				RowReader.ToRuns(grey, width, left.Rows[i], threshold, runs);
				int first = 0;
				for (int x = 0; x < start; x += runs[first++])
				{
				}
				int count = 0;
				for (int x = start; x < end; x += runs[first + count++])
				{
				}
				if (this.MapCharacter(count) < 0)
				{
					continue;
				}
				int[] symbol = new int[count];
				Array.Copy(runs, first, symbol, 0, count);
				int before = this.found.Count;
				this.DecodeRow(left.Rows[i], symbol, left, right);
				if (this.found.Count > before)
				{
					pair.Mark();
				}
			}
		}

		/// <summary>
		/// Fills runs with the row's run widths, white first, ending with the white run after the
		/// last bar and two zeros; returns the count without the zeros.
		/// </summary>
		private static int ToRuns(byte[] grey, int width, int row, int threshold, int[] runs)
		{
			int count = 0;
			runs[0] = 0;
			for (int x = 0; x < width; x++)
			{
				if ((grey[row * width + x] < threshold) != (count % 2 == 1))
				{
					runs[++count] = 0;
				}
				runs[count]++;
			}
			if (count % 2 == 1)
			{
				runs[++count] = 0;
			}
			runs[count + 1] = 0;
			runs[count + 2] = 0;
			return count + 1;
		}

		/// <summary>
		/// Matches count runs, scaled to modules, against patternCodes; returns the code when it lies
		/// in [minCode, maxCode], else -1. Reversed reads the runs from the last.
		/// </summary>
		internal int MatchPattern(int[] runs, int offset, int count, int modules, int minCode, int maxCode, bool reversed)
		{
			int total = 0;
			for (int i = 0; i < count; i++)
			{
				total += runs[offset + i];
			}
			if (total == 0)
			{
				return -1;
			}
			int key = 0;
			for (int i = 0; i < count; i++)
			{
				int run = runs[reversed ? offset + count - 1 - i : offset + i];
				key = key * 10 + (2 * run * modules + total) / (2 * total);
			}
			object code = this.patternCodes[key];
			if (code == null || (int)code < minCode || (int)code > maxCode)
			{
				return -1;
			}
			return (int)code;
		}

		/// <summary>
		/// Records a guard found on a row, joining it to the ScanLine of the same guard that ends on
		/// the row above when it starts within tolerance of it.
		/// </summary>
		internal void AddGuard(int row, int column, int[] runs, int start, int count, int tolerance, int code, bool isLeft, int options)
		{
			int x = column;
			for (int i = 0; i < start; i++)
			{
				x += runs[i];
			}
			int guardWidth = 0;
			for (int i = start; i < start + count; i++)
			{
				guardWidth += runs[i];
			}
			foreach (ScanLine line in this.lines)
			{
				int last = line.Rows.Count - 1;
				if (line.IsLeft == isLeft && line.Code == code && line.Rows[last] == row - this.rowStep && Math.Abs(line.Starts[last] - x) <= tolerance)
				{
					line.Add(row, x, guardWidth);
					return;
				}
			}
			ScanLine scanLine = new ScanLine(isLeft, code);
			scanLine.Add(row, x, guardWidth);
			this.lines.Add(scanLine);
		}

		/// <summary>
		/// Reports a decoded row, the digits as characters 0-9, unless ToDigitString refuses it.
		/// </summary>
		internal void ReportDigits(ArrayList digits, ScanLine first, ScanLine last)
		{
			string values = "";
			foreach (int digit in digits)
			{
				values += (char)digit;
			}
			string text = this.ToDigitString(values);
			if (text != null)
			{
				BoundingBox box = first.GetBounds().Union(last.GetBounds());
				this.found.Add(ag.BarcodeReader.Box(text, box.X, box.Y, box.X + box.Width, box.Y + box.Height));
			}
		}
	}
}
