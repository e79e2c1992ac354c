/*
 * Checks the bitmaps painted after a scan by reading pixels: the loop view in PB_WavePainter, the
 * start view and the wholeSong overview with its marked loop range. Has and Marked search columns
 * for exact colours. Expected click columns and overview positions come from frame counts scaled
 * to bitmap width. They are compared with Drawer's calculated start and end, and checked again
 * after a one-beat jump or a timer tick.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MelneNia;
using Xunit;

/// <summary>The loop views and the song overview that LoopDrawer paints.</summary>
public class ViewTests
{
	static bool Has(Bitmap b, int column, Color colour, int fromRow, int toRow)
	{
		// Rows from fromRow up to but not including toRow; colours compare by ARGB, so alpha must
		// match too.
		for (int y = fromRow; y < toRow; y++)
			if (b.GetPixel(column, y).ToArgb() == colour.ToArgb())
				return true;
		return false;
	}

	/// <summary>The first and last overview column marked crimson on blue, or -1.</summary>
	static int[] Marked(Bitmap song)
	{
		int first = -1, last = -1;
		// Only pure blue is sought, so the first and last columns holding any blue pixel bound the
		// mark.
		for (int x = 0; x < song.Width; x++)
			if (Has(song, x, Color.FromArgb(0, 0, 255), 0, song.Height))
			{
				if (first < 0)
					first = x;
				last = x;
			}
		return new int[] { first, last };
	}

	[Fact]
	public void AScanDrawsTheLoopAndMarksItOnTheOverviewAndAMoveShiftsTheMark()
	{
		using (MainWindow w = new MainWindow())
		{
			w.NewScan(Songs.Clicks("clicks120.wav", 60, 120));
			Bitmap loop = (Bitmap)w.Get<PictureBox>("PB_WavePainter").Image;
			Assert.Same(w.Form.bitmapMain, loop);
			Color green = Color.FromArgb(0, 255, 0);
			int height = loop.Height;
			for (int beat = 0; beat < 8; beat++)
			{
				// The loop holds the file's 11 header frames first, then a click every beat.
				int click = (int)((11 + beat * 22050L) * loop.Width / w.Form.LoopSampleLength);
				// With 800 columns, beat 1 at frame 11 + 22050 = 22061 lands at 22061 × 800 /
				// 176400 = 100.
				Assert.True(Has(loop, click, green, 0, height / 4), "no click drawn at column " + click);
				// Width/16 columns is half a beat here, midway to the next click, where the top
				// quarter must show no green.
				Assert.False(Has(loop, click + loop.Width / 16, green, 0, height / 4), "noise drawn between clicks");
			}
			Bitmap start = w.Form.bitmapStartLoop;
			Assert.Same(start, w.Get<PictureBox>("PB_Start").Image);
			Assert.True(Has(start, 0, green, 0, start.Height / 4), "no click at the start");

			Bitmap song = w.Form.wholeSong;
			int[] mark = Marked(song);
			Assert.InRange(mark[0], w.Form.Drawer.calculateStartPosition() - 1, w.Form.Drawer.calculateStartPosition() + 1);
			Assert.InRange(mark[1], w.Form.Drawer.calculateEndPosition() - 1, w.Form.Drawer.calculateEndPosition() + 1);
			// The mark spans 176400 frames scaled to the overview, within two columns.
			Assert.InRange(mark[1] - mark[0], song.Width * 176400 / w.Form.totalSampleCount - 2, song.Width * 176400 / w.Form.totalSampleCount + 2);

			w.Click("BN_JumpOneBeat_Click");
			int[] moved = Marked(song);
			// One beat of 22050 frames in overview columns; both ends of the mark must shift by
			// it.
			int step = (int)(22050L * song.Width / w.Form.totalSampleCount);
			Assert.InRange(moved[0] - mark[0], step - 1, step + 1);
			Assert.InRange(moved[1] - mark[1], step - 1, step + 1);
		}
	}

	[Fact]
	public void ATimerTickLightsExactlyTheSlotThatPlays()
	{
		using (MainWindow w = new MainWindow())
		{
			w.NewScan(Songs.Clicks("clicks120.wav", 60, 120));
			Bitmap loop = w.Form.bitmapMain;

			for (int tick = 0; tick < 3; tick++)
			{
				// After each tick white may appear in only one of the 16 segments, and that
				// segment must be TimerSlot.
				w.Call("TIMER_Slots_Tick", null, EventArgs.Empty);
				int lit = -1;
				for (int x = 0; x < loop.Width; x++)
					if (Has(loop, x, Color.White, 0, loop.Height))
					{
						// Segment k runs from column k*width/16 up to (k+1)*width/16.
						int segment = 0;
						// With 800 columns, x = 120 stops at segment 2, since 3 × 50 = 150 exceeds
						// 120.
						while ((segment + 1) * loop.Width / 16 <= x)
							segment++;
						Assert.True(lit < 0 || segment == lit, "two segments lit: " + lit + " and " + segment);
						lit = segment;
					}
				Assert.Equal(w.Form.TimerSlot, lit);
			}
		}
	}
}
