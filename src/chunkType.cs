/*
 * Holds one chunk's order position and its reverse and from-disk flags.
 */
namespace MelneNia
{
    public class chunkType
    {
        public int Order;
        public bool Reverse;
        public bool FromDisk;
    }
}
