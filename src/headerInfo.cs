using System;

namespace MelneNia
{
	/// <summary>
	/// What LoopSaver.ReadHeader finds in a WAV header. headerLength is the offset of the first
	/// sample and dataLength the data chunk's size in bytes.
	/// </summary>
	public struct headerInfo
	{
		public int headerLength;
		public UInt32 dataLength;
		public int numberOfBeats;
		public bool stereo;
		public bool compatibleSampleRate;
		public float conversionFactor;
	}
}
