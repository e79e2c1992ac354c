using System;
using System.IO;

namespace MelneNia
{
	public partial class LoopScanner
	{
		/// <summary>
		/// Finds the tempo from a peak file (.xpf). Each record there is two Int32 values, the
		/// block maximum and the block minimum of PEAK_STEP frames (8 bytes a record).
		///
		/// peakFile: the peak file to read.
		/// useWindow: true examines window records from offset; false ignores window and examines
		/// every record from offset to the end of the file.
		/// offset: the first frame to examine, in frames (divided by PEAK_STEP to give a record).
		/// window: how many records are examined. 1000 records are about 1.2 s and 6000 about
		/// 7.3 s at PEAK_STEP 54.
		/// greatestFactor: how many beat spacings agreed, that is the number of found peaks that
		/// fell on the beat grid, less one. It is 0 whenever 0 is returned. ScanFile reads a
		/// value above 2 from the 1000-record pass as a steady beat and narrows the tolerance of
		/// the 6000-record pass.
		/// tolerance: in records, how far a peak may lie from where the beat grid puts it and
		/// still count as agreeing (8 records are about 10 ms).
		///
		/// The onsets are the records where the level rises sharply. Peaks are taken at falling
		/// thresholds, getCommonFactor gives their most common spacing, and the peaks on that
		/// grid (spacing multiples included) are fitted by least squares to give the beat length
		/// to a fraction of a record. The result is folded into 70 to 185 BPM.
		///
		/// Returns 0, and never throws for it, when the offset lies past the end, the range is
		/// silent, or fewer than two spacings agree.
		/// </summary>
		public double Scan2(string peakFile, bool useWindow, int offset, int window, out int greatestFactor, int tolerance)
		{
			greatestFactor = 0;

			// Records of the rise measure looked back over, and records a new peak must wait
			// after the last one (about 0.18 s, above 300 BPM).
			int riseSpan = 8;
			int refractory = 150;
			int silence = 64;
			float[] thresholds = new float[] { 0.60f, 0.45f, 0.30f };

			if(offset < 0)
				offset = 0;
			if(tolerance < 1)
				tolerance = 1;

			long startRecord = offset / that.PEAK_STEP;
			int[] level;
			int count;

			FileStream fs = new System.IO.FileStream(peakFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
			try
			{
				long records = fs.Length / 8;
				if(startRecord >= records)
					return 0;

				long left = records - startRecord;
				if(useWindow && window < left)
					left = window;
				if(left > 16777216)
					left = 16777216;
				count = (int)left;

				BinaryReader r = new System.IO.BinaryReader(fs);
				fs.Seek(startRecord * 8, System.IO.SeekOrigin.Begin);
				level = new int[count];
				for(int i = 0; i < count; i++)
				{
					int high = r.ReadInt32();
					int low = r.ReadInt32();
					// The larger of the two swings, so a hit counts whichever way it goes first.
					level[i] = Math.Max(high, -low);
				}
			}
			finally
			{
				fs.Close();
			}

			// rise[i] is how far the level climbed above its lowest point of the previous
			// riseSpan records, so a loud but steady passage scores low and a hit scores high.
			int[] rise = new int[count];
			int top = 0;
			for(int i = 1; i < count; i++)
			{
				int lowest = level[i - 1];
				for(int b = 2; b <= riseSpan && i - b >= 0; b++)
				{
					if(level[i - b] < lowest)
						lowest = level[i - b];
				}
				rise[i] = level[i] - lowest;
				if(rise[i] < 0)
					rise[i] = 0;
				if(rise[i] > top)
					top = rise[i];
			}
			if(top < silence)
				return 0;

			peaks[] found = new peaks[count / refractory + 2];
			int[] gridPosition = new int[found.Length];
			int[] gridBeat = new int[found.Length];
			double bestBeat = 0;
			int bestAgreed = 0;
			int bestSpan = 0;

			for(int t = 0; t < thresholds.Length; t++)
			{
				int limit = (int)(top * thresholds[t]);
				int peakCount = 0;
				int allowedFrom = 0;
				for(int i = 0; i < count && peakCount < found.Length; i++)
				{
					if(rise[i] >= limit && i >= allowedFrom)
					{
						found[peakCount].position = i;
						peakCount++;
						allowedFrom = i + refractory;
					}
				}
				if(peakCount < 3)
					continue;

				int factor = getCommonFactor(found, peakCount);
				if(factor <= 0)
					continue;

				// The grid starts at the first peak whose next spacing is closest to the common
				// factor, so an off-beat hit at the start does not shift it.
				int anchor = 0;
				int closest = int.MaxValue;
				for(int j = 0; j < peakCount - 1; j++)
				{
					int miss = Math.Abs(found[j + 1].position - found[j].position - factor);
					if(miss < closest)
					{
						closest = miss;
						anchor = j;
					}
					if(miss <= tolerance)
						break;
				}

				// Walks the peaks from the anchor. A peak agrees when it lies within tolerance of
				// a whole number of beats after the last agreeing one; the beat length is refined
				// from the first to the last agreeing peak as the walk goes.
				double beat = factor;
				int onGrid = 1;
				gridPosition[0] = found[anchor].position;
				gridBeat[0] = 0;
				for(int j = anchor + 1; j < peakCount; j++)
				{
					int gap = found[j].position - gridPosition[onGrid - 1];
					int beats = (int)Math.Round(gap / beat);
					if(beats < 1)
						continue;
					if(Math.Abs(gap - beats * beat) > tolerance)
						continue;
					gridPosition[onGrid] = found[j].position;
					gridBeat[onGrid] = gridBeat[onGrid - 1] + beats;
					beat = (double)(gridPosition[onGrid] - gridPosition[0]) / gridBeat[onGrid];
					onGrid++;
				}

				int agreed = onGrid - 1;
				if(agreed < 2)
					continue;

				// Least squares of position against beat number: the slope is the beat length.
				double sumX = 0, sumY = 0, sumXX = 0, sumXY = 0;
				for(int g = 0; g < onGrid; g++)
				{
					sumX += gridBeat[g];
					sumY += gridPosition[g];
					sumXX += (double)gridBeat[g] * gridBeat[g];
					sumXY += (double)gridBeat[g] * gridPosition[g];
				}
				double divisor = onGrid * sumXX - sumX * sumX;
				if(divisor <= 0)
					continue;
				beat = (onGrid * sumXY - sumX * sumY) / divisor;
				if(beat <= 0)
					continue;

				// A pass whose agreeing peaks stretch further over the window wins; a lower
				// threshold has to do clearly better to replace a higher one.
				int span = gridPosition[onGrid - 1] - gridPosition[0];
				if(bestBeat == 0 || span > bestSpan + bestSpan / 10)
				{
					bestBeat = beat;
					bestAgreed = agreed;
					bestSpan = span;
				}
			}

			if(bestBeat == 0)
				return 0;

			greatestFactor = bestAgreed;

			// Records to frames to beats per minute, e.g. 408.33 records of 54 frames give
			// 44100 * 60 / 22050 = 120 BPM.
			double bpm = 44100.0 * 60.0 / (bestBeat * that.PEAK_STEP);
			while(bpm > 185)
				bpm /= 2;
			while(bpm < 70)
				bpm *= 2;
			return bpm;
		}

		/// <summary>
		/// The most common spacing between consecutive peak positions, in the peaks' own units
		/// (fingerprint entries for CalculatePeaks, peak-file records for Scan2). The spacings go
		/// into PeakDifferences; the tightest group holding more than half of them is found, its
		/// median is returned and its members are left in LikelyCandidates. bucketFactor is that
		/// group's width plus one: 1 when the spacings agree exactly, larger the more they
		/// scatter. With fewer than 2 peaks it returns 0 and sets bucketFactor to 10000.
		/// </summary>
		public int getCommonFactor(peaks[] peaks, int count)
		{
			if(count > PeakDifferences.Length + 1)
				count = PeakDifferences.Length + 1;
			if(count < 2)
			{
				bucketFactor = 10000;
				return 0;
			}

			int spacings = count - 1;
			for(int j = 0; j < spacings; j++)
				PeakDifferences[j] = peaks[j + 1].position - peaks[j].position;

			int[] sorted = new int[spacings];
			Array.Copy(PeakDifferences, sorted, spacings);
			Array.Sort(sorted);

			// The shortest run of sorted spacings that holds a majority of them.
			int need = spacings / 2 + 1;
			int first = 0;
			int width = int.MaxValue;
			for(int i = 0; i + need - 1 < spacings; i++)
			{
				int w = sorted[i + need - 1] - sorted[i];
				if(w < width)
				{
					width = w;
					first = i;
				}
			}

			bucketFactor = width + 1;
			for(int i = 0; i < need && i < LikelyCandidates.Length; i++)
				LikelyCandidates[i] = sorted[first + i];

			return sorted[first + need / 2];
		}
	}
}
