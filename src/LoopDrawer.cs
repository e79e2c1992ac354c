using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MelneNia
{
	/// <summary>
	/// Paints the loop views and the whole-song overview. Every picture is drawn pixel by pixel
	/// with exact colours, because the colour methods below find what to repaint by comparing
	/// colours.
	/// </summary>
	public class LoopDrawer
	{
		public FRM_MelneNia that;
		public bool firstTimeDrawWholeSong;

		private static readonly Color waveColour = Color.FromArgb(0, 255, 0);
		private static readonly Color waveBack = Color.FromArgb(0, 0, 0);
		private static readonly Color songColour = Color.FromArgb(105, 105, 105);
		private static readonly Color songBack = Color.FromArgb(0, 0, 0);
		private static readonly Color markColour = Color.FromArgb(220, 20, 60);
		private static readonly Color markBack = Color.FromArgb(0, 0, 255);

		public LoopDrawer(FRM_MelneNia _melneNia)
		{
			that = _melneNia;
		}

		/// <summary>
		/// Draws the loop held at the start of SoundBank into the loop views, draws the whole
		/// song first when firstTimeDrawWholeSong is set, and marks the loop on the overview.
		/// </summary>
		public void DrawBitmaps()
		{
			// The start and end views show one slot's share of the loop, the part that plays
			// while the first or the last slot is lit.
			int stretch = that.LoopSampleLength / that.NumberOfSlots;

			DrawWave(that.bitmapMain, 0, that.LoopSampleLength);
			DrawWave(that.bitmapStartLoop, 0, stretch);
			DrawWave(that.bitmapEndLoop, that.LoopSampleLength - stretch, stretch);
			DrawWave(that.bitmapMainStart, 0, stretch);
			DrawWave(that.bitmapMainEnd, that.LoopSampleLength - stretch, stretch);

			that.PB_WavePainter.Image = that.bitmapMain;
			that.PB_Start.Image = that.bitmapStartLoop;
			that.PB_End.Image = that.bitmapEndLoop;
			that.PB_StartMain.Image = that.bitmapMainStart;
			that.PB_EndMain.Image = that.bitmapMainEnd;
			that.PB_WavePainter.Refresh();
			that.PB_Start.Refresh();
			that.PB_End.Refresh();
			that.PB_StartMain.Refresh();
			that.PB_EndMain.Refresh();

			if(firstTimeDrawWholeSong)
			{
				DrawWholeSong();
				firstTimeDrawWholeSong = false;
			}
			ColourBackground(that.getWholeSongPB(), that.wholeSong, calculateStartPosition(), calculateEndPosition(), 
				that.wholeSong.Height, songColour, songBack, markColour, markBack);
		}

		/// <summary>
		/// Draws frameCount stereo frames of SoundBank, from firstFrame on, across the bitmap:
		/// each column runs from the lowest to the highest sample of its frames, both channels,
		/// and always covers the centre line.
		/// </summary>
		private void DrawWave(Bitmap bitmap, int firstFrame, int frameCount)
		{
			int width = bitmap.Width;
			int height = bitmap.Height;
			Graphics g = Graphics.FromImage(bitmap);
			g.Clear(waveBack);
			g.Dispose();
			if(frameCount <= 0)
				return;

			for(int x = 0; x < width; x ++)
			{
				long from = firstFrame + (long)x * frameCount / width;
				long to = firstFrame + (long)(x + 1) * frameCount / width;
				if(to <= from)
					to = from + 1;

				float lowest = 0;
				float highest = 0;
				for(long i = from * 2; i < to * 2; i ++)
				{
					float sample = that.SoundBank[i];
					if(sample < lowest)
						lowest = sample;
					if(sample > highest)
						highest = sample;
				}

				int top = ToRow(highest, height);
				int bottom = ToRow(lowest, height);
				for(int y = top; y <= bottom; y ++)
					bitmap.SetPixel(x, y, waveColour);
			}
		}

		/// <summary>
		/// Maps a sample in -1..1 to a row, 1 at the top and -1 at the bottom.
		/// </summary>
		private int ToRow(float sample, int height)
		{
			int row = (int)((1 - sample) * (height - 1) / 2);
			if(row < 0)
				row = 0;
			if(row > height - 1)
				row = height - 1;
			return row;
		}

		/// <summary>
		/// Reads the whole song from the open wave file and draws each column's loudest sample
		/// as a bar about the centre line. The stream is left where it was found.
		/// </summary>
		private void DrawWholeSong()
		{
			Bitmap bitmap = that.wholeSong;
			int width = bitmap.Width;
			int height = bitmap.Height;
			Graphics g = Graphics.FromImage(bitmap);
			g.Clear(songBack);
			g.Dispose();

			long position = that.ScanStream.Position;
			that.ScanStream.Seek(that.convertBufferSize, SeekOrigin.Begin);
			for(int x = 0; x < width; x ++)
			{
				long from = (long)x * that.totalSampleCount / width;
				long to = (long)(x + 1) * that.totalSampleCount / width;
				byte[] data = that.Scanner.ReadBytes((int)(to - from) * 4);

				int loudest = 0;
				for(int i = 0; i + 1 < data.Length; i += 2)
				{
					int sample = Math.Abs((int)(short)(data[i] | (data[i + 1] << 8)));
					if(sample > loudest)
						loudest = sample;
				}

				int top = ToRow(loudest / 32768f, height);
				int bottom = ToRow(-loudest / 32768f, height);
				for(int y = top; y <= bottom; y ++)
					bitmap.SetPixel(x, y, songColour);
			}
			that.ScanStream.Seek(position, SeekOrigin.Begin);
		}

		/// <summary>
		/// Repaints columns start to end of the overview: pixels of fromWave become toWave and
		/// pixels of fromBack become toBack. Columns outside the bitmap are skipped.
		/// </summary>
		public void ColourBackground(PictureBox box, Bitmap bitmap, int start, int end, int height, Color fromWave, Color fromBack, Color toWave, Color toBack)
		{
			if(start < 0)
				start = 0;
			if(end > bitmap.Width - 1)
				end = bitmap.Width - 1;
			if(height > bitmap.Height)
				height = bitmap.Height;

			int fromWaveArgb = fromWave.ToArgb();
			int fromBackArgb = fromBack.ToArgb();
			for(int x = start; x <= end; x ++)
			{
				for(int y = 0; y < height; y ++)
				{
					int pixel = bitmap.GetPixel(x, y).ToArgb();
					if(pixel == fromWaveArgb)
						bitmap.SetPixel(x, y, toWave);
					else if(pixel == fromBackArgb)
						bitmap.SetPixel(x, y, toBack);
				}
			}
			box.Image = bitmap;
			box.Refresh();
		}

		/// <summary>
		/// Repaints the slot-th of slots equal segments of a loop view, from becoming to.
		/// </summary>
		public void ColourBackground(PictureBox box, int slot, Color from, Color to, Bitmap bitmap, int slots)
		{
			int start = slot * bitmap.Width / slots;
			int end = (slot + 1) * bitmap.Width / slots - 1;
			ReplaceColour(bitmap, start, end, from, to);
			box.Image = bitmap;
			box.Refresh();
		}

		public void ColourStartBitmap(PictureBox box, Color from, Color to, Bitmap bitmap)
		{
			ColourBackground(box, 0, from, to, bitmap, 1);
		}

		public void ColourEndBitmap(PictureBox box, Color from, Color to, Bitmap bitmap)
		{
			ColourBackground(box, 0, from, to, bitmap, 1);
		}

		/// <summary>
		/// Turns every pixel of colour from in columns start to end into colour to.
		/// </summary>
		private void ReplaceColour(Bitmap bitmap, int start, int end, Color from, Color to)
		{
			int fromArgb = from.ToArgb();
			for(int x = start; x <= end; x ++)
			{
				for(int y = 0; y < bitmap.Height; y ++)
				{
					if(bitmap.GetPixel(x, y).ToArgb() == fromArgb)
						bitmap.SetPixel(x, y, to);
				}
			}
		}

		/// <summary>
		/// The overview column where the loop starts.
		/// </summary>
		public int calculateStartPosition()
		{
			return (int)(that.frame * that.getWholeSongPB().Width / that.totalSampleCount);
		}

		/// <summary>
		/// The overview column where the loop ends.
		/// </summary>
		public int calculateEndPosition()
		{
			return (int)((that.frame + that.LoopSampleLength) * that.getWholeSongPB().Width / that.totalSampleCount);
		}
	}
}
