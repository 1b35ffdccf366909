// The deflate port's input window: the bytes the stored-block encoder (CopyEncoder) takes from.
namespace Unity.IO.Compression
{
	public class DeflateInput
	{
		public byte[] Buffer;
		public int StartIndex;
		public int Count;

		public void ConsumeBytes(int n) { StartIndex += n; Count -= n; }
	}
}
