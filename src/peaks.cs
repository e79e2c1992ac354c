namespace MelneNia
{
	/// <summary>
	/// One peak found by LoopScanner, at a position in fingerprint or peak-file records.
	/// </summary>
	public struct peaks
	{
		public int position;
	}
}
