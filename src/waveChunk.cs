/*
 * Plain record with a name, size, time factor, chunk and slot numbers, a beat estimate and two
 * short arrays.
 */
namespace MelneNia
{
    public class waveChunk
    {
        public string name;
        public long size;
        public float timeFactor;
        public int chunkNumber;
        public int estimatedNumberOfBeats;
        public int slotNumber;
        public short[] data;
        public short[] preData;
    }
   
}
