using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using fxLib;

namespace MelneNia
{
	/// <summary>
	/// Base stage in the processing chain. The default process does nothing, and subclasses pass
	/// input through unchanged when disabled.
	/// </summary>
	public abstract class Processor
	{
		public FileInfo[] AvailableLoops;



		protected bool needs_processing;
		public int inputLength;
		public int outputLength;

		protected short[] inputData;
		protected short[] outputData;

		protected float[] floatInputData;
		protected float[] floatOutputData;

		public bool enabled;

		public Processor()
		{
			needs_processing = true;
		}

		public bool needsProcessing
		{
			get
			{
				return needs_processing;
			}
			set
			{
				needs_processing = value;
			}
		}

		public short[] iData
		{
			get
			{
				return inputData;
			}
			set
			{
				inputData = value;
			}
		}
		public short[] oData
		{
			get
			{
				return outputData;
			}
			set
			{
				outputData = value;
			}
		}

		public float[] iFloatData
		{
			get
			{
				return floatInputData;
			}
			set
			{
				floatInputData = value;
			}
		}
		public float[] oFloatData
		{
			get
			{
				return floatOutputData;
			}
			set
			{
				floatOutputData = value;
			}
		}

		public virtual void process()
		{
		}
	}

	//////////////////
	//	TEMPO PROCESSOR
	/////////////////
	public class TempoProcessor : Processor
	{

		private int approx_processedLoopLength;
		private int bufferHeaderLength;
		private bool preservePitch;
		private float newLoopFactor;

		public float NewLoopFactor
		{
			get
			{
				return newLoopFactor;
			}
			set
			{
				newLoopFactor = value;
			}
		}

		public int ProcessedLoopLength
		{
			get
			{
				return approx_processedLoopLength;
			}
			set
			{
				approx_processedLoopLength = value;
			}
		}


		public bool PreservePitch
		{
			get
			{
				return preservePitch;
			}
			set
			{
				preservePitch = value;
			}
		}

		public TempoProcessor()
		{
			needs_processing = true;
			preservePitch = false;
		}

		public override void process()
		{
			if (enabled)
			{
				needs_processing = false;
				// The buffer size is set by the caller through ProcessedLoopLength and must cover
				// inputLength * newLoopFactor plus the stretcher's overshoot.
				outputData = new short[approx_processedLoopLength];
				EffectChangeTempo changer = new EffectChangeTempo();

				unsafe
				{
					fixed (short* ptrInput = &inputData[0])
					{
						fixed (short* ptrOut = &outputData[0])
						{
							// Converts the length factor into a tempo change in percent. Example:
							// factor 1.25 gives 1/1.25*100-100 = -20.
							float newTempo = (float)1.0 / (float)newLoopFactor * 100 - 100;
							if (preservePitch)
							{
								changer.Process(ptrInput, 0, inputLength, ptrOut, newTempo);  // with PITCH
							}
							else
							{
								changer.ChangeRate(ptrInput, 0, inputLength, ptrOut, newTempo);
							}
							outputLength = Convert.ToInt32(inputLength * newLoopFactor);
						}
					}
				}
				return;
			}
			// When disabled, the output is the same array as the input, not a copy.
			outputData = inputData;
			outputLength = inputLength;
		}
	}

	public class MangleProcessor : Processor
	{
		// meta data
		private int numberOfChunks;
		private int numberOfBeats;

		private ArrayList chunkOrder;
		private ArrayList waveChunks = new ArrayList();
		public int NumberOfBeats
		{
			get
			{
				return numberOfBeats;
			}
			set
			{
				numberOfBeats = value;
			}
		}
		private bool enableCrossFade;

		private int loopPool;
		public int LoopPool
		{
			get
			{
				return loopPool;
			}
			set
			{
				loopPool = value;
			}
		}
		/// <summary>
		/// A fixed seed makes the loops and slices picked from disk repeat the same sequence on
		/// every run.
		/// </summary>
		private Random Rand = new Random(15511);

		public int NumberOfChunks
		{
			get
			{
				return numberOfChunks;
			}
			set
			{
				numberOfChunks = value;
			}
		}


		public ArrayList ChunkOrder
		{
			get
			{
				return chunkOrder;
			}
			set
			{
				chunkOrder = value;
			}
		}

		public bool EnabledCrossFade
		{
			get
			{
				return enableCrossFade;
			}
			set
			{
				enableCrossFade = value;
			}
		}

		private int chunkOffset = 0;
		public int ChunkOffset
		{
			get
			{
				return chunkOffset;
			}
			set
			{
				chunkOffset = value;
			}
		}
		private float crossFadePercentage = 0.5f;
		public float CrossFadePercentage
		{
			get
			{
				return crossFadePercentage;
			}
			set
			{
				crossFadePercentage = value;
			}
		}

		public MangleProcessor()
		{
			needs_processing = true;
		}

		public void clearWaveChunks()
		{
			waveChunks.Clear();
			AvailableLoops = null;
		}

		public ArrayList WaveChunks { get { return waveChunks; } }

		/// <summary>
		/// Caps the pool at the number of .wav files. Loops are drawn with replacement, so
		/// duplicates can occur, and they are kept until clearWaveChunks runs.
		/// </summary>
		public void setWaveChunkArray(int maxVal, string directory)
		{
			DirectoryInfo DInfo = new DirectoryInfo(directory);
			FileInfo[] Files = DInfo.GetFiles("*.wav");
			if (maxVal > Files.Length)
			{
				maxVal = Files.Length;
			}

			// reality checks
			if (maxVal == 0 && enabled)
			{
				MessageBox.Show("could not find any loops in the loopdip directory!");
			}

			if (Files.Length < maxVal)
			{
				loopPool = Files.Length;
			}
			else
			{
				loopPool = maxVal;
			}

			if (AvailableLoops == null || AvailableLoops.Length == 0)
			{
				AvailableLoops = new FileInfo[loopPool];
				for (int i = 0; i < AvailableLoops.Length; i++)
				{
					AvailableLoops[i] = Files[Rand.Next(Files.Length)];
				}


			}
			// Only slots marked FromDisk that don't yet have a chunk get a new random one, so
			// existing picks stay. With no loops to draw from they get none.
			for (int k = 0; k < ChunkOrder.Count; k++)
			{
				if (((chunkType)ChunkOrder[k]).FromDisk)
				{
					if (findOrder(k) == -1 && AvailableLoops.Length > 0)
						addChunk(Rand.Next(AvailableLoops.Length), k);
				}
			}
		}

		public void addChunk(int loopIndex, int chunkIndex)
		{
			waveChunk chunk = new waveChunk();
			FileStream f2 = new System.IO.FileStream(AvailableLoops[loopIndex].FullName, System.IO.FileMode.Open);
			BinaryReader reader = new System.IO.BinaryReader(f2);
			headerInfo hdr = LoopSaver.ReadHeader(reader);
			reader.Close();

			if (hdr.numberOfBeats != 0)
			{
				chunk.estimatedNumberOfBeats = hdr.numberOfBeats;
			}
			else
			{
				// Used only when the header has no beat count. Each band doubles the size and the
				// beat count. Files at 52920 bytes or less keep the default estimate.
				if (hdr.dataLength > 3386880)
				{
					chunk.estimatedNumberOfBeats = 64;
				}
				else if (hdr.dataLength < 3386881 && hdr.dataLength > 1693440)
				{
					chunk.estimatedNumberOfBeats = 32;
				}
				else if (hdr.dataLength < 1693441 && hdr.dataLength > 846720)
				{
					chunk.estimatedNumberOfBeats = 16;
				}
				else if (hdr.dataLength < 846721 && hdr.dataLength > 423360)
				{
					chunk.estimatedNumberOfBeats = 8;
				}
				else if (hdr.dataLength < 423361 && hdr.dataLength > 211680)
				{
					chunk.estimatedNumberOfBeats = 4;
				}
				else if (hdr.dataLength < 211681 && hdr.dataLength > 105840)
				{
					chunk.estimatedNumberOfBeats = 2;
				}
				else if (hdr.dataLength < 105841 && hdr.dataLength > 52920)
				{
					chunk.estimatedNumberOfBeats = 1;
				}
			}
			chunk.name = AvailableLoops[loopIndex].FullName;
			chunk.size = hdr.dataLength;
			// if actual loop is larger than what you want 
			// it should increase the time to fit the size into the chunk...
			chunk.timeFactor = ((float)outputLength / (float)chunk.size * 4 * ((float)((float)chunk.estimatedNumberOfBeats / (float)numberOfBeats)));
			// Order is 1-based, and chunkNumber is 0-based.
			chunk.chunkNumber = ((chunkType)ChunkOrder[chunkIndex]).Order - 1;
			chunk.slotNumber = chunkIndex;
			waveChunks.Add(chunk);
		}

		public int findChunk(int test)
		{
			int result = -1;
			for (int i = 0; i < waveChunks.Count; i++)
			{
				waveChunk wChunk = (waveChunk)waveChunks[i];
				if (wChunk.chunkNumber == test)
				{
					result = i;
					break;
				}
			}
			return result;
		}

		public int findOrder(int test)
		{
			int result = -1;
			for (int i = 0; i < waveChunks.Count; i++)
			{
				waveChunk wChunk = (waveChunk)waveChunks[i];
				if (wChunk.slotNumber == test)
				{
					result = i;
					break;
				}
			}
			return result;
		}


		/// <summary>
		/// Moves each dipped chunk to the next (or previous) slot with its slot, wrapping within
		/// 0..numberOfChunks-1; chunkNumber, the slice of the dipped loop, stays.
		/// </summary>
		public void shiftChunksRight()
		{
			for (int i = 0; i < waveChunks.Count; i++)
			{
				waveChunk wChunk = (waveChunk)waveChunks[i];
				if (wChunk.slotNumber == numberOfChunks - 1)
				{
					wChunk.slotNumber = 0;
				}
				else
				{
					wChunk.slotNumber++;
				}
			}
		}

		public void shiftChunksLeft()
		{
			for (int j = 0; j < waveChunks.Count; j++)
			{
				waveChunk wChunk = (waveChunk)waveChunks[j];
				if (wChunk.slotNumber == 0)
				{
					wChunk.slotNumber = numberOfChunks - 1;
				}
				else
				{
					wChunk.slotNumber--;
				}
			}
		}

		public void prepareChunks()
		{
			for (int i = 0; i < waveChunks.Count; i++)
			{
				// Stereo 16-bit frames per slice, so each slice is amtToRead * 2 shorts.
				long amtToRead = ((waveChunk)waveChunks[i]).size / numberOfChunks / 4;
				// PREPARE OUTPUT DATA
				FileStream f2;
				BinaryReader reader;
				try
				{
					f2 = new System.IO.FileStream(((waveChunk)waveChunks[i]).name, System.IO.FileMode.Open);
					reader = new System.IO.BinaryReader(f2);
				}
				catch (Exception)
				{
					// The chunk is skipped with a message, so it keeps no data from this pass.
					MessageBox.Show("Error: Trying to dip into loop " + ((waveChunk)waveChunks[i]).name + " failed.  Please ensure no other application is accessing that file.");
					continue;
				}

				int orderNumber = ((waveChunk)waveChunks[i]).chunkNumber;
				int chunkNumber;

				chunkNumber = orderNumber;
				// preData holds the slice just before this one. Slice 0 takes the last slice,
				// numberOfChunks-1, as its predecessor.
				if (chunkNumber == 0)
				{
					f2.Seek(amtToRead * 4 * (numberOfChunks - 1) + chunkOffset, System.IO.SeekOrigin.Begin);
				}
				else
				{
					f2.Seek(amtToRead * 4 * (chunkNumber - 1) + chunkOffset, System.IO.SeekOrigin.Begin);
				}
				short[] tempPreData = new short[amtToRead * 2];
				for (int v = 0; v < amtToRead * 2; v++)
				{
					tempPreData[v] = reader.ReadInt16();
				}
				waveChunk wChunk = (waveChunk)waveChunks[i];
				// Stretched buffers get 30000 samples of headroom beyond the scaled length.
				wChunk.preData = new short[(int)(amtToRead * 2 * wChunk.timeFactor + 30000)];

				EffectChangeTempo changer = new EffectChangeTempo();
				unsafe
				{
					fixed (short* ptrInput = &tempPreData[0])
					{
						fixed (short* ptrOut = &wChunk.preData[0])
						{
							float newTempo = 1.0f / wChunk.timeFactor * 100 - 100;
							changer.ChangeRate(ptrInput, 0, Convert.ToInt32(amtToRead), ptrOut, newTempo);
						}
					}
				}
				// For other slices, reading carries on straight after preData, which is already
				// where this slice starts.
				if (chunkNumber == 0)
				{
					f2.Seek(chunkOffset, System.IO.SeekOrigin.Begin);
				}
				{
					short[] tempData = new short[amtToRead * 2];
					for (int v = 0; v < amtToRead * 2; v++)
					{

						tempData[v] = reader.ReadInt16();
					}
					wChunk.data = new short[(int)(amtToRead * 2 * wChunk.timeFactor + 30000)];

					changer = new EffectChangeTempo();
					unsafe
					{
						fixed (short* ptrInput = &tempData[0])
						{
							fixed (short* ptrOut = &(wChunk.data[0]))
							{
								float newTempo = 1.0f / wChunk.timeFactor * 100 - 100;
								changer.ChangeRate(ptrInput, 0, Convert.ToInt32(amtToRead), ptrOut, newTempo);
							}
						}
					}
					f2.Close();
				}
			}
		}
		public void SwapChunks()
		{
		}

		/// <summary>
		/// The first 22 shorts of the output (44 bytes) are left for the WAV header LoopPlayer
		/// writes over them.
		/// </summary>
		private const int headerShorts = 22;

		/// <summary>
		/// Writes the loop as 16-bit stereo after the header shorts. Slot k takes the k-th of
		/// numberOfChunks equal parts of the output and plays slice Order-1 of the loop, backwards
		/// when Reverse, or the prepared chunk of slot k when FromDisk (a dip slot with no chunk
		/// plays its loop slice instead). With crossfade on, the last CrossFadePercentage of each
		/// slot fades out while the next slot's lead-in fades in, so every slot still starts on
		/// its boundary at full level. Disabled, the loop is copied as it is.
		/// </summary>
		public override void process()
		{
			// LoopSaver reads up to (outputLength + 22) * 2 shorts, so the buffer covers that.
			outputData = new short[(headerShorts + Math.Max(inputLength, outputLength)) * 2];
			if (!enabled)
			{
				for (int i = 0; i < Math.Min(inputLength, outputLength) * 2; i++)
				{
					outputData[headerShorts + i] = toShort(floatInputData[i]);
				}
				return;
			}

			waveChunk[] dips = new waveChunk[numberOfChunks];
			for (int k = 0; k < numberOfChunks; k++)
			{
				int index = findOrder(k);
				if (((chunkType)chunkOrder[k]).FromDisk && index != -1 && ((waveChunk)waveChunks[index]).data != null)
				{
					dips[k] = (waveChunk)waveChunks[index];
				}
			}

			for (int k = 0; k < numberOfChunks; k++)
			{
				int slotStart = (int)((long)k * outputLength / numberOfChunks);
				int slotLength = (int)((long)(k + 1) * outputLength / numberOfChunks) - slotStart;
				int fadeLength = 0;
				if (enableCrossFade)
				{
					fadeLength = Math.Min(slotLength, (int)(slotLength * crossFadePercentage));
				}
				// The last slot fades into slot 0, since the output plays in a loop.
				int next = (k + 1) % numberOfChunks;
				for (int i = 0; i < slotLength; i++)
				{
					for (int channel = 0; channel < 2; channel++)
					{
						float sample = slotSample(k, dips[k], i, channel);
						if (i >= slotLength - fadeLength)
						{
							float gain = (float)(i - (slotLength - fadeLength) + 1) / (fadeLength + 1);
							sample = sample * (1 - gain) + slotSample(next, dips[next], i - slotLength, channel) * gain;
						}
						outputData[headerShorts + (slotStart + i) * 2 + channel] = toShort(sample);
					}
				}
			}
		}

		/// <summary>
		/// One sample of what a slot plays at frame i, counted from the slot's start. A negative i
		/// gives the slot's lead-in, what comes just before it in its source: the loop frames
		/// before the slice (after it, when reversed), or the end of preData for a dip chunk.
		/// </summary>
		private float slotSample(int slot, waveChunk dip, int i, int channel)
		{
			if (dip != null)
			{
				short[] source = dip.data;
				if (i < 0)
				{
					// preData holds the dipped loop's previous slice, stretched like data; its
					// stretched length is the part before the 30000 samples of headroom.
					source = dip.preData;
					i += (int)(dip.size / numberOfChunks / 4 * dip.timeFactor);
				}
				if (i < 0 || i * 2 + channel >= source.Length)
				{
					return 0;
				}
				return source[i * 2 + channel] / 32767f;
			}

			chunkType chunk = (chunkType)chunkOrder[slot];
			long frame;
			if (chunk.Reverse)
			{
				frame = (long)chunk.Order * inputLength / numberOfChunks - 1 - i;
			}
			else
			{
				frame = (long)(chunk.Order - 1) * inputLength / numberOfChunks + i;
			}
			// Reading past either end of a slice carries on into its neighbours, round the loop.
			frame = (frame % inputLength + inputLength) % inputLength;
			return floatInputData[frame * 2 + channel];
		}

		private static short toShort(float sample)
		{
			float scaled = sample * 32767;
			if (scaled > 32767)
			{
				scaled = 32767;
			}
			else if (scaled < -32768)
			{
				scaled = -32768;
			}
			return Convert.ToInt16(scaled);
		}
	}

	public class ReferenceLoopProcessor : Processor
	{
		protected float bpm;
		protected short[] referenceInputData;
		protected int volume;
		protected float referenceBpm;
		protected headerInfo hInfo;
		public ReferenceLoopProcessor()
		{
			needs_processing = true;
		}

		public float ReferenceBpm
		{
			get
			{
				return referenceBpm;
			}
			set
			{
				referenceBpm = value;
			}
		}

		public headerInfo HInfo
		{
			get
			{
				return hInfo;
			}
			set
			{
				hInfo = value;
			}
		}

		public void setVolume(int v)
		{
			volume = v;
		}

		public float Bpm
		{
			get
			{
				return bpm;
			}
			set
			{
				bpm = value;
			}
		}

		public short[] ReferenceInData
		{
			get
			{
				return referenceInputData;
			}
			set
			{
				referenceInputData = value;
			}
		}

		public int Volume
		{
			get
			{
				return volume;
			}
			set
			{
				volume = value;
			}
		}
		public override void process()
		{
			float newTempo = (float)referenceBpm / (float)bpm;
			bool urgencyFactorPositive = false;
			// A ratio over 2 on input longer than 2,500,000 skips the reference mix and passes
			// input through.
			if (newTempo > 2 && inputLength > 2500000)
			{
				urgencyFactorPositive = true;
			}

			if (enabled && !urgencyFactorPositive)
			{
				hInfo.conversionFactor = newTempo;
				// 1) Expand buffer for matching loop
				if (newTempo >= 1)
				{
					outputData = new short[Convert.ToInt32(inputLength * 2 * newTempo) + 10000];
				}
				else
				{
					// Slowing down (ratio below 1) grows the output by the inverse ratio plus a
					// larger margin.
					outputData = new short[(int)(inputLength * 2 * (1 / newTempo)) + 100000];
				}
				float tempoConversion = (float)1.0 / (float)newTempo * 100 - 100;

				short[] outputDat = new short[outputData.Length];
				EffectChangeTempo changer = new EffectChangeTempo();
				unsafe
				{
					fixed (short* ptrInput = &referenceInputData[0])
					{
						fixed (short* ptrOut = &outputDat[0])
						{
							int startpoint = 0;
							// When the reference is sped up, more input than inputLength is fed to
							// the stretcher, scaled by the percentage.
							if (tempoConversion >= 0)
							{
								if (inputLength < 60000)
								{
									startpoint = inputLength + Convert.ToInt32(tempoConversion * 600);
								}
								else
								{
									startpoint = inputLength + Convert.ToInt32(tempoConversion * 1300);
								}
							}
							else
							{
								startpoint = inputLength;
							}

							changer.ChangeRate(ptrInput, 0, startpoint, ptrOut, tempoConversion);
						}
					}
					// The main loop is mixed at 0.75. The reference level scales with volume, so
					// volume 75 gives the same 0.75.
					simpleMix(inputData, outputDat, (float)0.75, 0.75f * (volume / 75f), inputLength, ref outputData);
				}
				return;
			}
			outputData = iData;
			outputLength = inputLength;
		}
		private void simpleMix(short[] channel1, float[] channel2, float level1, float level2, int length, ref short[] outBuffer)
		{
			for (int i = 0; i < length * 2; i++)
			{
				outBuffer[i] = Convert.ToInt16(channel1[i] * (level1) + ((channel2[i]) * 32767 * (level2)));
			}
		}
		private void simpleMix(short[] channel1, short[] channel2, float level1, float level2, int length, ref short[] outBuffer)
		{
			int count = 0;
			for (int i = 0; i < length * 2; i++)
			{
				// The sum is clamped to the Int16 range instead of wrapping.
				int temp = Convert.ToInt32(channel1[i] * (level1) + ((channel2[count]) * (level2)));
				if (temp > 0)
				{
					if (temp > 32767)
					{
						temp = 32767;
					}
				}
				else
				{
					if (temp < -32768)
					{
						temp = -32768;
					}
				}
				outBuffer[i] = (short)(temp);
				count++;
				// Restarts the reference read position after its stretched length, so a shorter
				// reference repeats under the loop.
				if (count > (hInfo.dataLength / 2) * referenceBpm / (float)bpm)
				{
					count = 0;
				}
			}
		}
	}
}
