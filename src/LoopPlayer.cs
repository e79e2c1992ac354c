using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections;

namespace MelneNia
{
	public class LoopPlayer
	{
		[FlagsAttribute]
		public enum SoundFlags : int
		{
			/// <summary>play synchronously (default)</summary>
			SND_SYNC = 0x0000,
			/// <summary>play asynchronously</summary>
			SND_ASYNC = 0x0001,
			/// <summary>silence (!default) if sound not found</summary>
			SND_NODEFAULT = 0x0002,
			/// <summary>pszSound points to a memory file</summary>
			SND_MEMORY = 0x0004,
			/// <summary>loop the sound until next sndPlaySound</summary>
			SND_LOOP = 0x0008,
			/// <summary>don't stop any currently playing sound</summary>
			SND_NOSTOP = 0x0010,
			/// <summary>Don't wait if the driver is busy</summary>
			SND_NOWAIT = 0x00002000,
			/// <summary>name is a registry alias</summary>
			SND_ALIAS = 0x00010000,
			/// <summary>alias is a predefined id</summary>
			SND_ALIAS_ID = 0x00110000,
			/// <summary>name is file name</summary>
			SND_FILENAME = 0x00020000,
			/// <summary>stop any currently playing sound</summary>
			SND_PURGE = 0x0040,
			/// <summary>name is resource name or atom</summary>
			SND_RESOURCE = 0x00040004
		}

		[DllImport("winmm.dll", SetLastError = true)]
		private static extern bool PlaySound(String pszSound, IntPtr hMod, SoundFlags sf);

		[DllImport("winmm.dll", SetLastError = true)]
		private static extern bool PlaySound(IntPtr ptr, IntPtr hMod, SoundFlags sf);


		public FRM_MelneNia that;
		// Holds the playing loop in place while the sound reads it.
		private GCHandle pinnedLoop;
		public LoopPlayer(FRM_MelneNia _melneNia)
		{
			that = _melneNia;
		}

		public void StopLoop()
		{
			PlaySound(IntPtr.Zero, IntPtr.Zero, SoundFlags.SND_PURGE);
			if (pinnedLoop.IsAllocated)
				pinnedLoop.Free();
		}

		/// <summary>
		/// Builds the whole processing chain and starts looped asynchronous playback of the result
		/// from memory, slots in their own order.
		/// </summary>
		public void PlayLoop()
		{
			PlayLoopFrom(0);
		}

		/// <summary>
		/// The same chain with the last slot first, so playback starts near the end.
		/// </summary>
		public void PlayLoopNearEnd()
		{
			PlayLoopFrom(that.NumberOfSlots - 1);
		}

		private void PlayLoopFrom(int firstSlot)
		{
			bool specialShortLoopFlag = false;
			bool enabledFlag = that.manglerProcessor.enabled;
			// The mangler is forced on while the chain is built, and the caller's setting is
			// restored just before playback.
			that.manglerProcessor.enabled = true;
			StopLoop();

			that.CalculateCurrentBPM();
			float bpmScale = that.currentBPM / that.convertBPM;

			//the below is an estimate.
			int ProcessMargin = (int)(that.LoopSampleLength * 2 * bpmScale + 30000);
			that.updateProcessChain();

			that.manglerProcessor.NumberOfChunks = that.NumberOfSlots;

			ArrayList chunkorder = new ArrayList();
			// Slots are taken from firstSlot on, wrapping round to slot 0. With the mangler off
			// every slot plays its own slice forwards.
			for (int k = 0; k < that.NumberOfSlots; k++)
			{
				int i = (firstSlot + k) % that.NumberOfSlots;
				chunkType Chunk = new chunkType();
				Chunk.Reverse = enabledFlag && that.ManglerReversal[i];
				Chunk.FromDisk = enabledFlag && that.ManglerIsDip[i];
				Chunk.Order = enabledFlag ? that.ManglerSequence[i] : i + 1;
				chunkorder.Add(Chunk);
			}
			that.manglerProcessor.NumberOfBeats = that.LoopLength;
			that.manglerProcessor.ChunkOrder = chunkorder;
			that.manglerProcessor.ChunkOffset = 0;
			that.manglerProcessor.LoopPool = that.MaxLoopsDipped;
			that.manglerProcessor.setWaveChunkArray(Convert.ToInt32(that.MaxLoopsDipped), that.DefaultDipFolder);
			that.manglerProcessor.prepareChunks();
			that.manglerProcessor.CrossFadePercentage = that.SlotCrossFade * 0.01f;
			that.manglerProcessor.process();
			that.updateProcessChain();

			if (that.PreservePitchChecked == true)
			{
				that.tempoProcessor.PreservePitch = true;
			}
			else
			{
				that.tempoProcessor.PreservePitch = false;
			}
			that.tempoProcessor.NewLoopFactor = bpmScale;

			// A one-beat loop with tempo off still goes through the tempo processor at factor 1.0,
			// so the output buffer gets the unscaled margin. The enabled flag is cleared again
			// after the header is written.
			if (that.LoopLength == 1 && !that.tempoProcessor.enabled)
			{
				that.tempoProcessor.enabled = true;
				that.tempoProcessor.NewLoopFactor = 1.0f;
				specialShortLoopFlag = true;
				ProcessMargin = (int)(that.LoopSampleLength * 2  + 30000);
			}

			that.tempoProcessor.ProcessedLoopLength = ProcessMargin;
			that.tempoProcessor.process();
			that.updateProcessChain();

			that.referenceLoopProcessor.Volume = that.referenceLoopLevel;

			if (that.ConvertChecked)
			{
				that.referenceLoopProcessor.Bpm = that.convertBPM;
			}
			else
			{
				that.referenceLoopProcessor.Bpm = that.currentBPM;
			}

			that.referenceLoopProcessor.ReferenceBpm = that.referenceBpm;
			that.referenceLoopProcessor.ReferenceInData = that.ReferenceSoundBank;
			that.referenceLoopProcessor.HInfo = that.referenceHeader;
			that.referenceLoopProcessor.process();

			short[] _tlut = that.referenceLoopProcessor.oData;

			// The data chunk size in bytes is outputLength * 4, split into little-endian bytes.
			// Example: 100000 gives 400000 = 0x00061A80, which is bytes 0x80, 0x1A, 0x06, 0x00.
			int longValue = that.tempoProcessor.outputLength;
			longValue = longValue * 2;
			byte byte1, byte2, byte3, byte4;
			byte4 = Convert.ToByte(longValue * 2 / 16777216);
			byte3 = Convert.ToByte(((longValue * 2) - byte4 * 16777216) / 65536);
			byte2 = Convert.ToByte(((longValue * 2) - byte4 * 16777216 - byte3 * 65536) / 256);
			byte1 = Convert.ToByte(longValue * 2 - byte4 * 16777216 - byte3 * 65536 - byte2 * 256);

			// The RIFF size field is the total size minus 8: the data size and 36 header bytes.
			int totalFileSize = longValue * 2 + 36;

			byte fileByte1, fileByte2, fileByte3, fileByte4;
			fileByte4 = Convert.ToByte(totalFileSize / 16777216);
			fileByte3 = Convert.ToByte((totalFileSize - fileByte4 * 16777216) / 65536);
			fileByte2 = Convert.ToByte((totalFileSize - fileByte4 * 16777216 - fileByte3 * 65536) / 256);
			fileByte1 = Convert.ToByte(totalFileSize - fileByte4 * 16777216 - fileByte3 * 65536 - fileByte2 * 256);

			// Copies the WAV header over the start of the mixed output. Shorts 2-3 are bytes 4-7,
			// the RIFF size. Shorts 20-21 are bytes 40-43, the data size in a 44-byte header. Both
			// pairs are patched, and the index skips the second short of each pair.
			for (int i = 0; i < that.convertBufferSize / 2; i++)
			{
				_tlut[i] = that.header[i];
				if (i == 20)
				{
					i = i + 1;
					_tlut[20] = (short)(byte2 * 256 + byte1);
					_tlut[21] = (short)(byte4 * 256 + byte3);
				}
				else if (i == 2)
				{
					i = i + 1;
					_tlut[2] = (short)(fileByte2 * 256 + fileByte1);
					_tlut[3] = (short)(fileByte4 * 256 + fileByte3);
				}
			}
			if (specialShortLoopFlag)
			{
				that.tempoProcessor.enabled = false;
			}
			that.manglerProcessor.enabled = enabledFlag;
			// With SND_MEMORY and SND_ASYNC, winmm keeps reading this address while the sound
			// plays, so _tlut is pinned at the same place in memory until StopLoop is called.
			pinnedLoop = GCHandle.Alloc(_tlut, GCHandleType.Pinned);
			that.ptrData = pinnedLoop.AddrOfPinnedObject();
			if (!PlaySound(that.ptrData, IntPtr.Zero, SoundFlags.SND_ASYNC | SoundFlags.SND_MEMORY | SoundFlags.SND_LOOP))
			{
				throw new Exception("Unable to find specified sound file or default Windows sound");
			}
		}
	}
}
