/*
 * Three internal block kinds with implicit values 0, 1 and 2, visible only within this assembly.
 */
namespace Unity.IO.Compression
{
    internal enum BlockType
    {
        Uncompressed,
        Static,
        Dynamic
    }
}
