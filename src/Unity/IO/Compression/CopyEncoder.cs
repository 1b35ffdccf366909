/*
 * Emits one stored, uncompressed deflate block: a 3-bit header, padding to a byte boundary, the
 * 16-bit length and its one's complement, then that many raw input bytes, which are consumed from
 * the input. A null input yields an empty block.
 */
namespace Unity.IO.Compression
{
	internal class CopyEncoder {
		private const int PaddingSize = 5;
		private const int MaxUncompressedBlockSize = 65536;

		public CopyEncoder() {

		}

		public void GetBlock(DeflateInput input, OutputBuffer output, bool isFinal) {
			int maxBytes = 0;

			if (input != null) {
				maxBytes = System.Math.Min(input.Count, (output.FreeBytes-PaddingSize)-output.BitsInBuffer);
				
				// Caps each block at 65531 bytes, below the 16-bit length limit.
				if (maxBytes>MaxUncompressedBlockSize-5)
					maxBytes = MaxUncompressedBlockSize-5 ;
			}
	

			// Write a block type of 0 (stored/uncompressed) (Takes 3 bits)
			if (isFinal) {
				output.WriteBits(3 /* 1+2 */, (uint) 1 /* 001 */);
			} else {
				output.WriteBits(3 /* 0+2 */, (uint) 0 /* 000 */);
			}

			output.FlushBits();

			WriteLenNLen((ushort) maxBytes, output);

			if (input != null && maxBytes > 0) {
				output.WriteBytes(input.Buffer, input.StartIndex, maxBytes);
				input.ConsumeBytes((int) maxBytes);
			}
		}

		private void WriteLenNLen(ushort len, OutputBuffer output) {
			output.WriteUInt16(len);

			// Write the NLEN
			ushort notLen = (ushort) ~len;
			output.WriteUInt16(notLen);
		}
	}
}
