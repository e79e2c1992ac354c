using System;
using System.Threading;
using System.IO;
using System.Windows.Forms;

namespace MelneNia
{
	public class PeakFiles
	{
		/// <summary>
		/// Shared progress percentage, 0 to 100, written by the worker thread and read by
		/// ProgressUpdater.
		/// </summary>
		public static int val;
		public string peakName;
		public BinaryReader Reader;
		public long peakLength;
		public int peakStep;
		public FRM_MelneNia that;

		public PeakFiles(FRM_MelneNia _melneNia)
		{
				that = _melneNia;
		}

		// The thread procedure performs the task.
		public void CreatePeaks(object param1)
		{
			// Peak files are built on a thread-pool thread queued by CreatePeakFile. The fields
			// are copied into locals first so this run keeps its own inputs.
			System.Threading.Thread.Sleep(100);
			string pName = peakName;
			BinaryReader r = Reader;
			int pStep = peakStep;
			headerInfo hdr = LoopSaver.ReadHeader(r);
			long length = hdr.dataLength;
			r.BaseStream.Seek(0, SeekOrigin.Begin);
			// If the data tag is not found, no peak file is written and the progress dialog is
			// closed.
			if (SeekToDataChunk(r) != 0)
			{
				CloseProgress();
				return;
			}
			// SeekToDataChunk stops before the data chunk's 4-byte size. Skipping it keeps the
			// size from being read as the first frame, where it could pose as the loudest peak.
			r.ReadInt32();

			FileStream f2 = new FileStream(pName, FileMode.Create);
			BinaryWriter w = new BinaryWriter(f2);

			// The names are swapped. maxVal starts at the highest value and is lowered to the
			// block minimum, and minVal is raised to the block maximum.
			int maxVal = 32767;
			int minVal = -32768;

			// The length is counted in 16-bit samples, and three steps are held back at the end.
			// Example: 1,000,000 bytes with pStep 100 gives 500000 - 300 = 499700.
			long numberOfPeaks = length / 2 - (pStep * 2 + pStep);
			long sourceDataLength = 0;

			while (sourceDataLength < numberOfPeaks)
			{
				val = System.Convert.ToInt32((((float)sourceDataLength / (float)numberOfPeaks) * 100));
				ProgressUpdater(val);
				// Each pass reads one stereo frame. Only the first channel is measured, and the
				// second value is read only to skip it.
				for (int counter = 0; counter < pStep; counter++)
				{
					Int16 value = r.ReadInt16();
					if (value < maxVal)
					{
						maxVal = value;
					}
					if (value > minVal)
					{
						minVal = value;
					}
					Int16 value2 = r.ReadInt16();
				}
				// Each record is two Int32 values, block maximum then block minimum, so it takes 8
				// bytes. findBreaks reads this layout.
				w.Write((minVal));
				w.Write((maxVal));
				maxVal = 32767;
				minVal = -32768;
				// One block of pStep frames holds pStep * 2 samples. In the example above this
				// gives 2499 records.
				sourceDataLength += pStep * 2;
			}
			w.Close();
			CloseProgress();
		}

		public int CreatePeakFile(string peakFileName, BinaryReader r, long length, int step)
		{
			peakName = peakFileName;
			Reader = r;
			peakLength = length;
			peakStep = step;

			// Queue the task.
			ThreadPool.QueueUserWorkItem(
				new WaitCallback(CreatePeaks));


			return 0;
		}

		public static void ProgressUpdater(Object stateInfo)
		{
			// The bar belongs to the window's thread: changed from this worker thread, its
			// painting races under Mono, so a new value is handed to that thread.
			ProgressBar bar = FRM_MelneNia.FRM_ProgressBarModal.PB_Generic;
			if (bar.IsHandleCreated && bar.Value != (int)stateInfo)
			{
				bar.BeginInvoke(new WaitCallback(SetProgress), new object[] { stateInfo });
			}
		}

		private static void SetProgress(Object value)
		{
			FRM_MelneNia.FRM_ProgressBarModal.PB_Generic.Value = (int)value;
		}

		/// <summary>
		/// Closes the progress dialog from a worker thread: on the dialog's own thread, once
		/// ShowDialog has created it.
		/// </summary>
		public static void CloseProgress()
		{
			ProgressBarModal dialog = FRM_MelneNia.FRM_ProgressBarModal;
			while (!dialog.IsHandleCreated) { }
			dialog.BeginInvoke(new MethodInvoker(dialog.Close));
		}

		/// <summary>
		/// Leaves the reader just past the four tag bytes. Returns -1 after 1000 outer tries.
		/// Partial matches use up extra bytes, so more than 1000 bytes can be scanned.
		/// </summary>
		public int SeekToDataChunk(BinaryReader r)
		{
			int COUNTER = 0;

			while (true)
			{
				COUNTER++;
				if (COUNTER > 1000)
				{
					MessageBox.Show("This appears to be an invalid file. ");
					return -1;
				}
				if (r.ReadByte() == 'd')
				{
					if (r.ReadByte() == 'a')
					{
						if (r.ReadByte() == 't')
						{
							if (r.ReadByte() == 'a')
							{
								// Found the data chunk
								break;
							}
						}
					}
				}
			}
			return 0;
		}

		public bool PeakFilePresent(string pathAndFileName)
		{
			string peakName = getPeakName(pathAndFileName);
			FileInfo f = new System.IO.FileInfo(peakName);
			if (!f.Exists)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// "loop.wav" becomes "loop.xpf". A name with no dot gives an empty string.
		/// </summary>
		public string getPeakName(string fileName)
		{
			int i = fileName.LastIndexOf('.');
			if (i == -1)
			{
				return "";
			}
			else
			{
				return fileName.Substring(0, i + 1) + "xpf";
			}
		}

		/// <summary>
		/// Returns false only when the peak file for fileName is missing. Otherwise returns true,
		/// with start and breakLength both 0 when no break lies past startPoint. startPoint is a
		/// frame; start comes back in 50-frame units (start * 50 is the frame) and breakLength in
		/// peak records of PEAK_STEP frames.
		/// </summary>
		public bool findBreaks(string fileName, long startPoint, out long start, out long breakLength)
		{
			start = 0;
			breakLength = 0;
			if (PeakFilePresent(fileName))
			{
				FileStream f2 = new FileStream(fileName, FileMode.Open);
				BinaryReader r = new BinaryReader(f2);
				FileInfo fInfo = new FileInfo(fileName);
				long length = fInfo.Length;
				int threadcount = 0;
				float offset;
				int max;
				int minmargin;
				// The threshold is raised in 0.05 steps up to 0.30, and retries stop once any
				// break has been counted.
				for (offset = 0.00f; threadcount == 0 && offset < 0.35f; offset += 0.05f)
				{
					max = 0;
					// startPoint is a frame. start is given in 50-frame units, which the callers
					// multiply by 50 to get a frame, so startPoint is compared in those units too.
					int actualStart = (int)(startPoint / 50);
					f2.Seek(0, 0);
					//find maximum size;
					for (int i = 0; i < length / 8; i++)
					{
						int value2 = r.ReadInt32();
						if (value2 > max)
						{
							max = value2;
						}
						int value4 = r.ReadInt32();
					}
					//find breaks in loops.
					f2.Seek(0, 0);
					minmargin = 0;
					Boolean TabooBreak = false;
					// minmargin counts consecutive records below the threshold. A run longer than
					// 1500 arms a break, and the next record above 90% of the maximum closes it.
					for (int i = 0; i < length / 8; i++)
					{
						int value1 = r.ReadInt32();
						if (value1 > max * (0.6f + offset))
						{
							if (minmargin > 1500)
							{
								TabooBreak = true;
							}
							else
							{
								minmargin = 0;
							}
							if (value1 > max * 0.9f)
							{
								if (TabooBreak)
								{
									// Record index to 50-frame units: a record holds PEAK_STEP frames.
									start = (long)(i - minmargin) * that.PEAK_STEP / 50;
									breakLength = minmargin;
									minmargin = 0;
									TabooBreak = false;
									threadcount++;
									if (start > actualStart)
									{
										f2.Close();
										return true;
									}

								}

							}
						}
						else
						{
							minmargin++;
						}
						int value2 = r.ReadInt32();
					}
				}
				start = 0;
				breakLength = 0;
				f2.Close();
				return true;
			}
			return false;
		}
	}
}
