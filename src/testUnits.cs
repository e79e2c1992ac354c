/*
 * Pairs a file name with a float bpm value as a plain data record.
 */
namespace MelneNia
{
    public class testUnits
    {
        public string fileName;
        public float bpm;
    }
}
