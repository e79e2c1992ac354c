using System;
using System.IO;
using System.Threading;

namespace MelneNia
{
	public class Mp3ToWave
	{
		/// <summary>
		/// Decodes files[0] (an MP3) with NLayer into files[1], a 44.1 kHz 16-bit stereo WAV with
		/// the plain 44-byte header (RIFF, fmt, data) the scanner reads. A mono MP3 is copied to
		/// both channels and any other sample rate is resampled linearly to 44.1 kHz.
		///
		/// Runs on a pool thread while the caller waits on FRM_ProgressBarModal.ShowDialog, so it
		/// moves that bar from 0 to 100 and closes the form at the end, whether or not the
		/// conversion worked. A failed conversion leaves no .wav behind, so it is not reused.
		/// </summary>
		public static void Convert(string[] files)
		{
			string mp3Name = files[0];
			string wavName = files[1];
			// Convert creates the form before queueing this, so it is taken now; the caller may
			// put a new one in the field later.
			ProgressBarModal modal = FRM_MelneNia.FRM_ProgressBarModal;
			NLayer.MpegFile mp3 = null;
			FileStream fs = null;
			bool done = false;

			try
			{
				mp3 = new NLayer.MpegFile(mp3Name);
				int channels = mp3.Channels;
				int rate = mp3.SampleRate;
				long total = mp3.Length;

				fs = new FileStream(wavName, FileMode.Create);
				BinaryWriter w = new BinaryWriter(fs);
				// Room for the header, written once the data length is known.
				w.Write(new byte[44]);

				float[] buffer = new float[8192];
				int got = 0;
				int index = 0;
				long dataLength = 0;

				// Source frame k is held in aL/aR and frame k+1 in bL/bR. Output frames are taken
				// every step source frames at position p, between the two; at 44.1 kHz step is 1
				// and each frame is copied as it is.
				double step = (double)rate / 44100.0;
				double p = 0;
				long k = 0;
				bool first = true;
				float aL = 0, aR = 0, bL = 0, bR = 0;

				while(true)
				{
					if(index + channels > got)
					{
						got = mp3.ReadSamples(buffer, 0, buffer.Length);
						index = 0;
						if(got < channels)
							break;
						if(modal != null && total > 0)
						{
							int percent = (int)(mp3.Position * 100 / total);
							if(percent > 100)
								percent = 100;
							if(percent < 0)
								percent = 0;
							PeakFiles.ProgressUpdater(percent);
						}
					}
					bL = buffer[index];
					bR = (channels == 2) ? buffer[index + 1] : bL;
					index += channels;

					if(first)
					{
						aL = bL;
						aR = bR;
						first = false;
						continue;
					}

					while(p < k + 1)
					{
						float part = (float)(p - k);
						WriteSample(w, aL + (bL - aL) * part);
						WriteSample(w, aR + (bR - aR) * part);
						dataLength += 4;
						p += step;
					}
					aL = bL;
					aR = bR;
					k++;
				}
				// The last source frame.
				if(!first)
				{
					while(p < k + 1)
					{
						WriteSample(w, aL);
						WriteSample(w, aR);
						dataLength += 4;
						p += step;
					}
				}

				fs.Seek(0, SeekOrigin.Begin);
				w.Write(System.Text.Encoding.ASCII.GetBytes("RIFF"));
				w.Write((int)(36 + dataLength));
				w.Write(System.Text.Encoding.ASCII.GetBytes("WAVEfmt "));
				w.Write((int)16);
				w.Write((short)1);        // PCM
				w.Write((short)2);        // channels
				w.Write((int)44100);      // sample rate
				w.Write((int)(44100 * 4)); // bytes per second
				w.Write((short)4);        // bytes per frame
				w.Write((short)16);       // bits per sample
				w.Write(System.Text.Encoding.ASCII.GetBytes("data"));
				w.Write((int)dataLength);
				w.Close();
				fs = null;
				done = true;
			}
			catch(Exception)
			{
			}
			finally
			{
				if(fs != null)
					fs.Close();
				if(mp3 != null)
					mp3.Dispose();
				if(!done)
				{
					try
					{
						File.Delete(wavName);
					}
					catch(Exception)
					{
					}
				}
			}

			if(modal != null)
			{
				// Closing a form that ShowDialog has not shown yet would leave ShowDialog waiting
				// for ever (under Mono, Close does nothing until the handle exists, and Visible
				// turns true before the handle is made), so wait, a minute at most, for both.
				for(int waited = 0; !(modal.Visible && modal.IsHandleCreated) && waited < 60000; waited += 10)
					Thread.Sleep(10);
				modal.Close();
			}
		}

		private static void WriteSample(BinaryWriter w, float value)
		{
			int sample = (int)Math.Round(value * 32767.0f);
			if(sample > 32767)
				sample = 32767;
			if(sample < -32768)
				sample = -32768;
			w.Write((short)sample);
		}
	}
}
