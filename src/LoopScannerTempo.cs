using System;
using System.IO;

namespace MelneNia
{
	public partial class LoopScanner
	{
		public double Scan2(string peakFile, bool useWindow, int offset, int window, out int greatestFactor, int tolerance)
		{
			greatestFactor = 0;
			return 0;
		}

		public int getCommonFactor(peaks[] peaks, int count)
		{
			return 0;
		}
	}
}
