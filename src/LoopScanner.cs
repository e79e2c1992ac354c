/*
 * Finds the tempo of a stereo song and sets the form's loop length from it. Scan queues ScanFile
 * on the thread pool. ScanFile reads the header, uses the peak file to find where the loud part
 * begins, loads a window of samples into the form's SoundBank, and calls Scan2 at later and later
 * offsets until one gives a nonzero BPM. CalculatePeaks is a separate path: it filters two halves
 * of a sound bank and reduces each to peak values, then picks a common interval between threshold
 * crossings per band. Streams, buffers and results are shared through the form held in that.
 */
using System;
using System.IO;
using System.Windows.Forms;
using fxLib;

namespace MelneNia
{
	public partial class LoopScanner
	{
		/// <summary>
		/// The owning form; nearly every method reads or writes its members, so it must be set by
		/// the constructor before any scan.
		/// </summary>
		public FRM_MelneNia that;
		/// <summary>
		/// While hotspot is true, crossings are ignored. A peak at index p sets the counter to 1 at
		/// p, it reaches 1321 at p+1320, and the next peak can come no earlier than p+1321.
		/// </summary>
		private bool hotspot; 
		private int hotspotCounter;
		private int numberOfPeaksLow; 
		private int numberOfPeaksHigh;
		/// <summary>
		/// Read after each getCommonFactor call as a rank where lower is better; a rank
		/// (bucketFactor-1) of 10 or less ends a band's search early.
		/// </summary>
		private int bucketFactor;
		private int commonFactorHigh;
		private int commonFactorLow;
		public int accuracyLow;
		public int accuracyHigh;

		public int CommonFactorLow
		{
			get { return commonFactorLow; }
			set { commonFactorLow = value; }
		}

		public int CommonFactorHigh
		{ 
			get{ return commonFactorHigh; }
			set { commonFactorHigh = value; }
		}

		/// <summary>
		/// One value per ten samples of each half, so sampleCount/2 must stay under 10485760 or the
		/// k2/10 index runs past the end.
		/// </summary>
		private float[] FingerprintLow = new float[1048576];
		private float[] FingerprintHigh = new float[1048576];
		/// <summary>
		/// Positions are fingerprint indices; one pass can record at most 10000 peaks.
		/// </summary>
		private peaks[] LowPeaks = new peaks[10000];
		private peaks[] HighPeaks = new peaks[10000];
		private int[] PeakDifferences = new int[9999];
		private int[] LikelyCandidates = new int[500];

		// Configuration //
		private int CONF_HotSpotCounter = 1320;
		private float CONF_ThresholdDecrease = 0.02f;
		private int CONF_BucketFactorPenalty = 35;
		private int CONF_MaxPeakMultipleCounter = 2;
		private int CONF_PeakCountMax = 4;
		private float CONF_HighestInChunkFactor = 0.90f;
		private int CONF_ReleaseFlagCounter = 0;
		/// <summary>
		/// Measured in bytes: a full window is read as 650000 shorts, the same count as
		/// CONF_BankSize.
		/// </summary>
		private int CONF_WindowSize = 1300000;
		private int CONF_BankSize = 650000;
			

		public LoopScanner(FRM_MelneNia _melneNia)
		{
			that = _melneNia;
		}

		/// <summary>
		/// Skips 150 shorts, then feeds 100 blocks of 12500 stereo frames to the detector. The
		/// reader needs 2500150 shorts left or ReadInt16 throws. It rewinds fs afterwards so later
		/// reads start at the beginning.
		/// </summary>
		public void SoundTouchBPMDetected(FileStream fs, BinaryReader r)
		{
			BPMDetector bpm = new BPMDetector(2, 44100);
			short[] StreamData = new short[25000]; // stereo pair, 16 bit

			for(int x = 0; x < 150; x++)
				r.ReadInt16();
			for(int y = 0; y < 100; y++)
			{
				for(int x = 0; x < 25000; x++)
					StreamData[x] = r.ReadInt16();
				unsafe
				{
					// Pinning keeps the pointer valid while InputData reads the block.
					fixed(short* p = &StreamData[0])
						bpm.InputData(p, 12500);
				}
			}
			MessageBox.Show("bpm = " + bpm.Detect());
			fs.Seek(0, System.IO.SeekOrigin.Begin);

		}

		/// <summary>
		/// Each call resets the peak counters, so it can run again on a new sound bank; results
		/// land in commonFactorLow/High and accuracyLow/High.
		/// </summary>
		unsafe public void CalculatePeaks(bool createTextFile, StreamWriter tw, float[] SoundBank, long sampleCount)
		{

			hotspot = false;
			hotspotCounter = 0;
			numberOfPeaksLow = 0; 
			numberOfPeaksHigh = 0;

			int k = 0;
			int AF = 0;

			float[] buffer1, buffer2;

			EffectFilter ef = new EffectFilter();
			EffectFilter efHigh = new EffectFilter();

			// The two outputs are filtered with different settings and then treated as the low and
			// high bands.
			FRM_MelneNia.split(SoundBank, out buffer1, out buffer2, sampleCount);

			ef.SetFilterFunction(0, 5, 0);
			efHigh.SetFilterFunction(1, 10, 0);
			fixed(float* buffptr1 = &buffer1[0])
				ef.Process(buffptr1, 0, (int)sampleCount / 2, 0, 0);
			fixed(float* buffptr2 = &buffer2[0])
				efHigh.Process(buffptr2, 0, (int)sampleCount / 2, 0, 0);
			
			float maxLow = 0;
			float maxHigh = 0;
			// At every tenth index, stores the sample with the largest magnitude seen since the
			// last store, with its sign kept, or the current sample if that maximum is zero, as at
			// k2=0. Example: if samples 0..9 peak at -0.8, then FingerprintLow[1] = -0.8. Negative
			// values never pass the threshold test below.
			for(int k2 = 0; k2 < sampleCount / 2; k2++)
			{
				if(k2 % 10 == 0)
				{
					if(maxLow != 0) FingerprintLow[k2 / 10] = maxLow;
					else FingerprintLow[k2 / 10] = buffer1[k2];

					if(maxHigh != 0) FingerprintHigh[k2 / 10] = maxHigh;
					else FingerprintHigh[k2 / 10] = buffer2[k2];

					maxLow = 0;
					maxHigh = 0;
				}
				if(Math.Abs(buffer1[k2]) > Math.Abs(maxLow))
					maxLow = buffer1[k2];
				if(Math.Abs(buffer2[k2]) > Math.Abs(maxHigh))
					maxHigh = buffer2[k2];
			}

			if(FRM_MelneNia.FRM_ProgressBarModal != null)
				FRM_MelneNia.FRM_ProgressBarModal.PB_Generic.Value = 75;

			//CALCULATE LOW
			int hotspotCheck = (int)(sampleCount / 20);
			// Starts high and drops by CONF_ThresholdDecrease on each rescan until enough peaks
			// are found.
			float thershold = 0.70f;
			int temprank = 0;
			int lowestRanked;
			int BPMRank;

			// At most two rounds; round r needs at least 2+r peaks. The threshold is not reset
			// between rounds, so round 1 goes on from where round 0 stopped.
			for(lowestRanked = 10000, BPMRank = 0; BPMRank < CONF_MaxPeakMultipleCounter; BPMRank ++)
			{
				while(numberOfPeaksLow < (2 + BPMRank))
				{
					numberOfPeaksLow = 0;
					hotspot = false;
					for(int i = 0; i < hotspotCheck; i++)
					{
						if(FingerprintLow[i] >= thershold && !hotspot)
						{
							hotspotCounter = 0;
							LowPeaks[numberOfPeaksLow].position = i;
							numberOfPeaksLow ++;
							hotspot = true;
						}
						if(hotspot)
						{
							hotspotCounter++;
							if(hotspotCounter > CONF_HotSpotCounter)
							{
								hotspotCounter = 0;
								hotspot = false;
							}
						}
					}
					thershold -= CONF_ThresholdDecrease;
				}

				commonFactorLow = getCommonFactor(LowPeaks, numberOfPeaksLow);
				// Keeps the factor with the lowest rank seen; lowestRanked starts at 10000, so the
				// first round's factor always wins at first.
				if(bucketFactor - 1 < lowestRanked)
				{
					lowestRanked = bucketFactor - 1;
					temprank = commonFactorLow;
				}
				if(bucketFactor - 1 <= 10) break;
				
			}

			// Publishes the best factor and its rank, not the last round's values.
			commonFactorLow = temprank;
			accuracyLow = lowestRanked;

			//CALCULATE HIGH
			thershold = 0.70f;
			temprank = 0;
			
			for(lowestRanked = 10000, BPMRank = 0; BPMRank < CONF_MaxPeakMultipleCounter; BPMRank ++)
			{
				while(numberOfPeaksHigh < (2 + BPMRank))
				{
					numberOfPeaksHigh = 0;
					hotspot = false;
					for(int i = 0; i < hotspotCheck; i++)
					{
						if(FingerprintHigh[i] >= thershold && !hotspot)
						{
							hotspotCounter = 0;
							HighPeaks[numberOfPeaksHigh].position = i;
							numberOfPeaksHigh ++;
							hotspot = true;
						}
						if(hotspot)
						{
							hotspotCounter++;
							if(hotspotCounter > CONF_HotSpotCounter)
							{
								hotspotCounter = 0;
								hotspot = false;
							}
						}
					}
					thershold -= CONF_ThresholdDecrease;
				}
				
				commonFactorHigh = getCommonFactor(HighPeaks, numberOfPeaksHigh);
				// Only in the high band, factors found after the threshold fell below 0.20 (about
				// 26 drops from 0.70) get a penalty of 35, so they lose to factors found at
				// stronger peaks.
				if(thershold < 0.20f)
					bucketFactor += CONF_BucketFactorPenalty;
				if(bucketFactor - 1 < lowestRanked)
				{
					lowestRanked = bucketFactor - 1;
					temprank = commonFactorHigh;
				}
				if(bucketFactor - 1 <= 10) break;
				
			}

			if(FRM_MelneNia.FRM_ProgressBarModal != null)
				FRM_MelneNia.FRM_ProgressBarModal.PB_Generic.Value = 100;

			commonFactorHigh = temprank;
			accuracyHigh = lowestRanked;

			//HIGH END

			if(createTextFile)
			{
				// A factor counts fingerprint steps of 10 samples at 44100 Hz, so BPM = 60 * 4410
				// / factor. Example: 2205 steps is 0.5 s, or 120 BPM. A factor of 0 gives
				// Infinity.
				double BPM_low = ((1 / (((double)commonFactorLow) / (44100.0 / 10.0))) * 60);
				double BPM_high = ((1 / (((double)commonFactorHigh) / (44100.0 / 10.0))) * 60);

				tw.WriteLine("LoopName= " + that.currentFile 
					+ ", detected bassBPM= " + (BPM_low) 
					+ ", AF=" + AF 
					+ " , detected highBPM= " + BPM_high 
					+ ", AF=" + k);
			}

		}


		/// <summary>
		/// Only factor2's distance from 1975 matters; factor1 is not read. Example: 1968 is 7 away
		/// and scores 10; a distance of 20 or more scores 0.
		/// </summary>
		public int addScore(int factor1, int factor2)
		{
			if(Math.Abs(factor2 - 1975) < 5) return 20;
			if(Math.Abs(factor2 - 1975) < 10) return 10;
			if(Math.Abs(factor2 - 1975) < 14) return 5;
			if(Math.Abs(factor2 - 1975) < 17) return 3;
			if(Math.Abs(factor2 - 1975) < 20) return 1;

			return 0;
		}

		/// <summary>
		/// The state argument must be a ScanObject. The offset is divided by 4, the byte size of
		/// one stereo 16-bit frame as used by the seeks below.
		/// </summary>
		public void ScanFile(object s)
		{
			string outputFile = ((ScanObject)s).outputFile;
			long offset = ((ScanObject)s).offset;
			offset /= 4;
			bool openFile = ((ScanObject)s).openFile;

			if(!that.testMode)
			{
				// Busy-waits until the progress form exists, because it is written to just below.
				// Its bar is set through PeakFiles.ProgressUpdater, on the bar's own thread.
				while(FRM_MelneNia.FRM_ProgressBarModal == null){}
				PeakFiles.ProgressUpdater(10);
			}
		
			FileInfo fi = new FileInfo(outputFile);

			long RxOffset = 0;

			FileStream fs;
			BinaryReader r;

			// With openFile the new stream is stored on the form for later calls; otherwise the
			// form's ScanStream and Scanner must already be open.
			if(openFile)
			{

				fs = new System.IO.FileStream(outputFile, System.IO.FileMode.Open);
				r = new System.IO.BinaryReader(fs);

				that.ScanStream = fs;
				that.Scanner = r;
			}
			else
			{
				fs = that.ScanStream;
				r = that.Scanner;
			}

			// Subtracted from the file length below when totalSampleCount is computed.
			that.convertBufferSize = 44;
			that.header = new short[500];

			headerInfo hi = new headerInfo();

			hi = LoopSaver.ReadHeader(r); 
			// ReadHeader moves the reader, so it is rewound before the header is copied into
			// that.header.
			fs.Seek(0, System.IO.SeekOrigin.Begin);

			// ReadHeader has said so when it found no data chunk, and no peak file was made.
			if(hi.dataLength == 0)
			{
				PeakFiles.CloseProgress();
				that.scanError = true;
				return;
			}

			if(!hi.stereo || !hi.compatibleSampleRate)
			{
				MessageBox.Show("Loop-X only supports stereo 44.1 KHz Song Files!");
				PeakFiles.CloseProgress();
				that.scanError = true;
				return;
			}

			// that.header holds 500 shorts, so headerLength must stay under 1000 bytes.
			for(int i = 0; i < hi.headerLength / 2; i ++)
				that.header[i] = r.ReadInt16();

			string peakName = that.PeakManager.getPeakName(outputFile);

			int loudestPeak = findLoudestPeak(peakName, (int)offset);

			// Start point is the first peak record above 82% of the loudest. Example: loudest
			// 20000 gives a threshold of 16400.
			int firstPeakAfter = navigatePeak(peakName, (int)offset, Convert.ToInt32(loudestPeak * 0.82f));

			that.totalSampleCount = (fi.Length - that.convertBufferSize) / 4;

			if(!that.testMode)
			{
				PeakFiles.ProgressUpdater(55);
			}

			// Starts 100 frames before that peak, clamped at the start of the file.
			that.frame = firstPeakAfter - 100;

			if(that.frame < 0)
				that.frame = 0;

			fs.Seek(that.frame * 4, System.IO.SeekOrigin.Begin);

			int tiny = CONF_WindowSize;

			// The window is in bytes; near the song's end it is cut to the bytes left.
			if((that.frame * 4 + tiny > that.totalSampleCount * 4) )
			{
				tiny = (int)(that.totalSampleCount * 4) - (int)that.frame * 4;
			}
		
			// Converts shorts to floats in [-1, 1); for example 16384 becomes 0.5. At most
			// 16777216 values are read.
			for(RxOffset = 0; (RxOffset < tiny / 2) && RxOffset < 16777216; RxOffset ++)
			{
				that.SoundBank[RxOffset] = (float)(r.ReadInt16()) / (float)32768;
			}
			int greatestFactor = 0;
			double myBPM = 0;
			int decFix = 0;


			// Each round tries a short scan, then a longer one whose last argument depends on
			// greatestFactor. Only the second result decides the loop. decFix moves the start
			// 3500000 further each round, so at most eight rounds run before a fixed tempo is
			// used.
			while(myBPM == 0)
			{
				myBPM = Scan2(peakName, true, decFix + (int)offset, 1000, out greatestFactor, 14);
				// The +5 and +10 steps are capped so the bar never goes past 100.
				if(FRM_MelneNia.FRM_ProgressBarModal.PB_Generic.Value < 96)
					PeakFiles.ProgressUpdater(FRM_MelneNia.FRM_ProgressBarModal.PB_Generic.Value + 5);
				if(greatestFactor > 2)
					myBPM = Scan2(peakName, true, decFix + (int)offset, 6000, out greatestFactor, 8);
				else
					myBPM = Scan2(peakName, true, decFix + (int)offset, 6000, out greatestFactor, 18);
				if(FRM_MelneNia.FRM_ProgressBarModal.PB_Generic.Value < 91)
					PeakFiles.ProgressUpdater(FRM_MelneNia.FRM_ProgressBarModal.PB_Generic.Value + 10);
				decFix += 3500000;

				if(decFix > 25000000)
				{
					MessageBox.Show("Could not determine the BPM of this song.  Setting to 130 bpm. ");
					myBPM = 135;
					break;
				}
			}

			if(!that.testMode)
			{
				fs.Seek(that.frame * 4, System.IO.SeekOrigin.Begin);

				// An unset loop length defaults to 8.
				if(that.LoopLength == 0)
					that.LoopLength = 8;
				adjustLoopSampleLength(myBPM);
				that.ReloadSoundbank();

				float tempval = that.SoundBank[0];
				int tempRxOffset = that.LoopSampleLength * 2;
				tempval = that.SoundBank[tempRxOffset];

				if(!that.testMode)
				{
					PeakFiles.CloseProgress();
				}
			}
		}

		private void adjustLoopSampleLength(double bpm)
		{
			// 60/bpm seconds per beat times 44100 samples per second. Example: 120 BPM gives 22050
			// per beat, or 176400 for a loop length of 8.
			double bpmToMs = 60 / bpm;
			double bpmToSecs = bpmToMs * 44100;
			that.LoopSampleLength = Convert.ToInt32( (that.LoopLength) * bpmToSecs);
		}

		public void adjustFirstPeak()
		{
		}


		/// <summary>
		/// Scales the offset by PEAK_STEP and rounds it up to a multiple of 8. Each record is 8
		/// bytes: an Int32 compared here and an Int32 skipped. Reads up to 60000 records, fewer
		/// near the end, and returns 0 when none is positive. Example: offset 13 becomes 16, and
		/// the seek goes to byte 128.
		/// </summary>
		public int findLoudestPeak(string outputFile, int offset)
		{
			//adjust offset for peak scan
			offset /= that.PEAK_STEP;

			if(offset % 8 != 0)
				offset += (8 - (offset % 8));

			FileStream fs = new System.IO.FileStream(outputFile, System.IO.FileMode.Open);
			BinaryReader r = new System.IO.BinaryReader(fs);
			fs.Seek(offset * 8, System.IO.SeekOrigin.Begin);

			int maxVolume = 0;

			int iters = 60000;

			if(fs.Length < offset * 8 +480000)
			{
				iters = (int)fs.Length - offset * 8;
				iters /= 8;
			}

			
			for(int j = 0; j < iters; j ++)
			{
				int tempVolume = r.ReadInt32();
				if(tempVolume > maxVolume) maxVolume = tempVolume;
				r.ReadInt32();

			}
			fs.Close();

			return maxVolume;
		}



		/// <summary>
		/// Uses the same rounding and record layout as findLoudestPeak. A hit at record j returns
		/// (offset + j) * PEAK_STEP. No hit returns 0, the same value as a hit at position 0.
		/// </summary>
		public int navigatePeak(string outputFile, int offset, int threshold)
		{
			//adjust offset for peak scan
			offset /= that.PEAK_STEP;

			if(offset % 8 != 0)
				offset += (8 - (offset % 8));



			FileStream fs = new System.IO.FileStream(outputFile, System.IO.FileMode.Open);
			BinaryReader r = new System.IO.BinaryReader(fs);
			fs.Seek(offset * 8, System.IO.SeekOrigin.Begin);

			int iters = 60000;

			if(fs.Length < offset * 8 +480000)
			{
				iters = (int)fs.Length - offset * 8;
				iters /= 8;
			}

			for(int j = 0; j < iters; j ++)
			{
				int tempVolume = r.ReadInt32();

				if(tempVolume > threshold)
				{
					offset *= that.PEAK_STEP;
					fs.Close();
					return offset + (j * that.PEAK_STEP);
				}

				r.ReadInt32();
			}
			fs.Close();
			return 0;
		}


		/// <summary>
		/// Returns at once; the results appear on the form only when the queued ScanFile finishes.
		/// </summary>
		public void Scan(string outputFile, float[] SoundBank, long offset, bool openFile)
		{
			ScanObject so = new ScanObject();

			so.outputFile = outputFile;
			so.SoundBank = SoundBank;
			so.offset = offset;
			so.openFile = openFile;

			System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ScanFile), so);
		}

		/// <summary>
		/// Mean absolute difference of the first length elements, so 0 means identical. Example:
		/// [0.5, 0.1] against [0.2, 0.3] gives 0.25. A length of 0 gives NaN.
		/// </summary>
		private float CrossCorrelate(float[] buf1, float[] buf2, int length)
		{
			float crossAverage = 0;
			float crossTotal = 0;

			for(int q = 0; q < length; q++)
			{
				crossTotal += Math.Abs(buf1[q] - buf2[q]);
			}
			crossAverage = crossTotal / length;
			return crossAverage;
		}

	}
}
