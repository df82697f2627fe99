/*
 * Decodes one row barcode from run lengths. The constructor maps width patterns to codes: 0-9 for
 * digits, 10-19 for a left guard carrying a digit, 20-29 for a right guard, and 30 for the centre.
 * FindBestMatchCost looks for guards in a row's runs, and DecodeRow reads guard, five digits,
 * centre, five digits and guard. ToDigitString turns digit values into text only when their check
 * sum holds.
 */
using System.Collections;

namespace Rss14Decoding
{
	internal class Rss14Reader : RowReader
	{
		private int[] digitPatterns = new int[]
		{
			3211,
			2221,
			2122,
			1411,
			1132,
			1231,
			1114,
			1312,
			1213,
			3112
		};

		/// <summary>
		/// Each left guard is 111 followed by the digit pattern at the same index, so 1113211 comes
		/// from 3211; right guards put the 111 after it.
		/// </summary>
		private int[] leftGuardPatterns = new int[]
		{
			1113211,
			1112221,
			1112122,
			1111411,
			1111132,
			1111231,
			1111114,
			1111312,
			1111213,
			1113112
		};

		private int[] rightGuardPatterns = new int[]
		{
			3211111,
			2221111,
			2122111,
			1411111,
			1132111,
			1231111,
			1114111,
			1312111,
			1213111,
			3112111
		};

		private const int CentrePattern = 11111;

		private ArrayList digits;

		public Rss14Reader()
		{
			this.BuildPatternTable();
			this.digits = new ArrayList();
			this.rowStep = 2;
		}

		private void BuildPatternTable()
		{
			this.patternCodes = new Hashtable();
			for (int i = 0; i < 10; i++)
			{
				this.patternCodes[this.digitPatterns[i]] = i;
			}
			for (int i = 0; i < 10; i++)
			{
				this.patternCodes[this.leftGuardPatterns[i]] = i + 10;
			}
			for (int i = 0; i < 10; i++)
			{
				this.patternCodes[this.rightGuardPatterns[i]] = i + 20;
			}
			this.patternCodes[CentrePattern] = 30;
		}

		internal override int MapCharacter(int value)
		{
			if (value == 59)
			{
				return 59;
			}
			return -1;
		}

		internal override bool SupportsChecksum()
		{
			return true;
		}

		internal override double GetLowerThreshold()
		{
			return 9.5;
		}

		internal override double GetUpperThreshold()
		{
			return 9.5;
		}

		internal sealed override int FindBestMatchCost(int row, int column, int runCount, int[] runs, int tolerance, int options)
		{
			// A zero first run moves the first window from 1 to 3. Since start stays odd, every
			// window begins on the same kind of run.
			int start = (runs[0] == 0) ? 3 : 1;
			int width = runs[start];
			for (int k = 1; k < 7; k++)
			{
				width += runs[start + k];
			}
			int best = 32767;
			int quietFactor = 1;
			// Slides a seven-run window two runs at a time. width is the window total and limit is
			// 70% of it, so 70 gives 49.
			while (start + 7 <= runCount)
			{
				int limit = width * 7 / 10;
				// A left guard needs a run wider than limit before the window (or the window at
				// slot 1) and a narrower run after it. Failing that, a right guard needs the
				// opposite.
				if ((start == 1 || limit < runs[start - 1] * quietFactor) && runs[start + 7] < limit)
				{
					int code = this.MatchPattern(runs, start, 7, 10, 10, 19, false);
					if (code >= 0)
					{
						this.AddGuard(row, column, runs, start, 7, tolerance, code, true, options);
						if (width < best)
						{
							best = width;
						}
					}
				}
				else if (runs[start - 1] < limit && (start == runCount - 8 || limit < runs[start + 7] * quietFactor))
				{
					int code = this.MatchPattern(runs, start, 7, 10, 20, 29, false);
					if (code >= 0)
					{
						this.AddGuard(row, column, runs, start, 7, tolerance, code, false, options);
						if (width < best)
						{
							best = width;
						}
					}
				}
				// Drops the window's first two runs and adds the two that follow it.
				width -= runs[start] + runs[start + 1];
				start += 2;
				width += runs[start + 5] + runs[start + 6];
			}
			// The smallest width of any matched guard, or 32767 when none matched.
			return best;
		}

		/// <summary>
		/// Expects the runs to start at a left guard: 7 runs, five 4-run digits, a 5-run centre,
		/// five more digits and a 7-run right guard, 59 runs in all. Any mismatch returns without
		/// reporting; a full match reports 12 digits, including both guard digits.
		/// </summary>
		internal override void DecodeRow(int row, int[] runs, ScanLine first, ScanLine last)
		{
			int code = this.MatchPattern(runs, 0, 7, 10, 10, 19, false);
			if (code < 10 || code >= 20)
			{
				return;
			}
			this.digits.Clear();
			this.digits.Add(code - 10);
			int offset = 7;
			int position = 1;
			// Positions 1-5 and 7-11 read digits, position 6 reads the centre, and position 12
			// leaves the loop.
			while (true)
			{
				if (position > 0 && position < 6)
				{
					code = this.MatchPattern(runs, offset, 4, 7, 0, 9, false);
					if (code < 0 || code >= 10)
					{
						return;
					}
					this.digits.Add(code);
					offset += 4;
					position++;
				}
				else if (position == 6)
				{
					code = this.MatchPattern(runs, offset, 5, 5, 30, 30, false);
					if (code != 30)
					{
						return;
					}
					offset += 5;
					position = 7;
				}
				else
				{
					if (position <= 6 || position >= 12)
					{
						break;
					}
					code = this.MatchPattern(runs, offset, 4, 7, 0, 9, false);
					if (code < 0 || code >= 10)
					{
						return;
					}
					this.digits.Add(code);
					offset += 4;
					position++;
				}
			}
			code = this.MatchPattern(runs, offset, 7, 10, 20, 29, false);
			if (code < 20)
			{
				return;
			}
			this.digits.Add(code - 20);
			this.ReportDigits(this.digits, first, last);
		}

		/// <summary>
		/// Each char holds a digit value 0-9, not its text form. Working back from the
		/// second-to-last char, alternate chars count three times and the rest once; adding the
		/// last char must give a multiple of 10. For example, 4, 2, 0 gives 2×3 + 4 + 0 = 10.
		/// </summary>
		private bool IsChecksumValid(string values)
		{
			int sum = 0;
			for (int i = values.Length - 2; i >= 0; i -= 2)
			{
				sum += values[i] * 3;
			}
			for (int j = values.Length - 3; j >= 0; j -= 2)
			{
				sum += values[j];
			}
			return (sum + values[values.Length - 1]) % 10 == 0;
		}

		/// <summary>
		/// Adds 48 to each value, turning 0-9 into '0'-'9'; returns null when the check sum fails.
		/// </summary>
		internal override string ToDigitString(string values)
		{
			if (!this.IsChecksumValid(values))
			{
				return null;
			}
			string text = "";
			for (int i = 0; i < values.Length; i++)
			{
				text += (char)(values[i] + 48);
			}
			return text;
		}
	}
}
