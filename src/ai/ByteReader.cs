using System.IO;

namespace ai
{
	/// <summary>
	/// Reads and writes numbers and bytes on a stream; a true bool asks for big-endian order.
	/// </summary>
	internal class ByteReader
	{
		private Stream stream;

		internal ByteReader(Stream stream)
		{
			this.stream = stream;
		}

		internal void Seek(long position)
		{
			this.stream.Position = position;
		}

		internal byte ReadByte()
		{
			return (byte)this.stream.ReadByte();
		}

		/// <summary>
		/// Two bytes, the first one high, so "BM" reads 16973.
		/// </summary>
		internal ushort ReadSignature()
		{
			return (ushort)this.ReadNumber(2, true);
		}

		internal ushort ReadUInt16(bool bigEndian)
		{
			return (ushort)this.ReadNumber(2, bigEndian);
		}

		internal uint ReadUInt32(bool bigEndian)
		{
			return this.ReadNumber(4, bigEndian);
		}

		internal int ReadInt32(bool bigEndian)
		{
			return (int)this.ReadNumber(4, bigEndian);
		}

		private uint ReadNumber(int count, bool bigEndian)
		{
			uint value = 0u;
			for (int i = 0; i < count; i++)
			{
				uint next = this.ReadByte();
				value = bigEndian ? (value << 8 | next) : (value | next << 8 * i);
			}
			return value;
		}

		/// <summary>
		/// Returns how many bytes were read, fewer only at the end of the stream.
		/// </summary>
		internal int Read(byte[] buffer, int offset, int count)
		{
			int total = 0;
			int read;
			while (total < count && (read = this.stream.Read(buffer, offset + total, count - total)) > 0)
			{
				total += read;
			}
			return total;
		}

		internal int Write(byte[] buffer, int offset, int count)
		{
			this.stream.Write(buffer, offset, count);
			return count;
		}
	}
}
