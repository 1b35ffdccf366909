// The deflate port's bit writer: what the stored-block encoder (CopyEncoder) writes through. Bits go out least
// significant first, as deflate lays them.
namespace Unity.IO.Compression
{
	public class OutputBuffer
	{
		readonly byte[] m_buf;
		int m_pos, m_bitCount;
		uint m_bits;

		public OutputBuffer(byte[] buffer) { m_buf = buffer; }

		public int BytesWritten { get { return m_pos; } }
		public int FreeBytes { get { return m_buf.Length - m_pos; } }
		// Bytes the bits still pending will take once written.
		public int BitsInBuffer { get { return (m_bitCount + 7) / 8; } }

		public void WriteBits(int n, uint bits)
		{
			m_bits |= (bits & (n >= 32 ? uint.MaxValue : (1u << n) - 1)) << m_bitCount;
			m_bitCount += n;
			while (m_bitCount >= 8) { m_buf[m_pos++] = (byte)m_bits; m_bits >>= 8; m_bitCount -= 8; }
		}

		public void FlushBits()
		{
			if (m_bitCount > 0) m_buf[m_pos++] = (byte)m_bits;
			m_bits = 0; m_bitCount = 0;
		}

		public void WriteUInt16(ushort value) { WriteBits(16, value); }

		public void WriteBytes(byte[] bytes, int offset, int count)
		{
			if (m_bitCount == 0) { System.Array.Copy(bytes, offset, m_buf, m_pos, count); m_pos += count; }
			else for (int i = 0; i < count; i++) WriteBits(8, bytes[offset + i]);
		}
	}
}
