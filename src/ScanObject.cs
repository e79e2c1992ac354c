namespace MelneNia
{
	/// <summary>
	/// What LoopScanner.Scan hands to ScanFile on the pool thread. offset is in bytes.
	/// </summary>
	public class ScanObject
	{
		public string outputFile;
		public float[] SoundBank;
		public long offset;
		public bool openFile;
	}
}
