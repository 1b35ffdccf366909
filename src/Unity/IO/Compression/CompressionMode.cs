/*
 * Picks decompress (0, the enum default) or compress (1).
 */
namespace Unity.IO.Compression
{
    public enum CompressionMode
    {
        Decompress,
        Compress
    }
}
