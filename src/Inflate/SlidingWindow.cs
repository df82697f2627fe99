/*
 * Keeps the last 32768 bytes of inflated output in a circular buffer. WriteByte, CopyFromHistory
 * and ReadFrom add bytes at end, and ReadOut takes the oldest unread ones. filled counts bytes
 * added but not yet read out. WriteByte and CopyFromHistory throw when filled would pass 32768,
 * while ReadFrom copies less instead.
 */
using System;

namespace Inflate
{
	internal class SlidingWindow
	{
		private byte[] window = new byte[WindowSize];

		private const int WindowSize = 32768;

		private const int WindowMask = 32767;

		private int end;

		private int filled;

		internal void WriteByte(int value)
		{
			if (this.filled++ == WindowSize)
			{
				throw new InvalidOperationException("Window full");
			}
			this.window[this.end++] = (byte)value;
			this.end &= WindowMask;
		}

		private void CopyWrapped(int source, int length, int distance)
		{
			while (length-- > 0)
			{
				this.window[this.end++] = this.window[source++];
				this.end &= WindowMask;
				source &= WindowMask;
			}
		}

		internal void CopyFromHistory(int length, int distance)
		{
			if ((this.filled = this.filled + length) > WindowSize)
			{
				throw new InvalidOperationException("Window full");
			}
			int source = this.end - distance & WindowMask;
			int border = WindowSize - length;
			// The fast path is taken only when neither index can reach the buffer's end during the
			// copy: for length 258, both must be below 32510.
			if (source <= border && this.end < border)
			{
				// Overlapping copies must repeat fresh bytes, so distance 1 with length 4 writes
				// the last byte four times. Array.Copy would copy only the old bytes, which is why
				// a byte loop is used here.
				if (length <= distance)
				{
					Array.Copy(this.window, source, this.window, this.end, length);
					this.end += length;
				}
				else
				{
					while (length-- > 0)
					{
						this.window[this.end++] = this.window[source++];
					}
				}
				return;
			}
			this.CopyWrapped(source, length, distance);
		}

		internal int ReadFrom(InputStream input, int length)
		{
			length = Math.Min(Math.Min(length, WindowSize - this.filled), input.AvailableBytes);
			int copied;
			int tail = WindowSize - this.end;
			if (length > tail)
			{
				copied = input.CopyBytes(this.window, this.end, tail);
				if (copied == tail)
				{
					copied += input.CopyBytes(this.window, 0, length - tail);
				}
			}
			else
			{
				copied = input.CopyBytes(this.window, this.end, length);
			}
			this.end = (this.end + copied & WindowMask);
			this.filled += copied;
			return copied;
		}

		/// <summary>
		/// Preloads history without counting it as output, so filled stays 0. Only the last 32768
		/// bytes are kept: 40000 bytes from offset 0 start copying at 7232.
		/// </summary>
		internal void SetDictionary(byte[] dictionary, int offset, int length)
		{
			if (dictionary == null)
			{
				throw new ArgumentNullException("dictionary");
			}
			if (this.filled > 0)
			{
				throw new InvalidOperationException();
			}
			if (length > WindowSize)
			{
				offset += length - WindowSize;
				length = WindowSize;
			}
			Array.Copy(dictionary, offset, this.window, 0, length);
			this.end = (length & WindowMask);
		}

		internal int GetFreeSpace()
		{
			return WindowSize - this.filled;
		}

		internal int GetFilledCount()
		{
			return this.filled;
		}

		/// <summary>
		/// Copies the oldest min(length, filled) unread bytes, with copyEnd marking where they end.
		/// If the count exceeds copyEnd the bytes wrap: end 100, filled 300 and length 300 copy 200
		/// bytes from 32568, then 100 from 0.
		/// </summary>
		internal int ReadOut(byte[] output, int offset, int length)
		{
			int copyEnd = this.end;
			if (length > this.filled)
			{
				length = this.filled;
			}
			else
			{
				copyEnd = (this.end - this.filled + length & WindowMask);
			}
			int result = length;
			int wrapped = length - copyEnd;
			if (wrapped > 0)
			{
				Array.Copy(this.window, WindowSize - wrapped, output, offset, wrapped);
				offset += wrapped;
				length = copyEnd;
			}
			Array.Copy(this.window, copyEnd - length, output, offset, length);
			this.filled -= result;
			if (this.filled < 0)
			{
				throw new InvalidOperationException();
			}
			return result;
		}

		internal void Reset()
		{
			this.end = (this.filled = 0);
		}
	}
}
