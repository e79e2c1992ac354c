/*
 * Tests listening to the scanned loop: each test opens MainWindow, scans a generated song, runs
 * window handlers by name and checks the WAV written at MainWindow.Played, where the MainWindow
 * constructor points WINMM_PLAYSOUND_FILE. PlayedClicks turns that file into left-channel click
 * positions and a frame count, and Pitch estimates a steady tone's frequency from it. Public
 * fields of FRM_MelneNia such as frame, ManglerSequence and SlotCrossFade are read or set directly
 * to steer what the next Play builds.
 */
using System;
using System.IO;
using System.Windows.Forms;
using MelneNia;
using Xunit;

/// <summary>Hearing the loop: Play/Stop, the moves, Convert, the reference loop.</summary>
public class PlayTests
{
	/// <summary>The loop as the sound device last got it: left channel clicks, and its frames.</summary>
	static int[] PlayedClicks(out int frames)
	{
		int channels;
		short[] data = Songs.Read(MainWindow.Played, out channels);
		// The device always gets stereo; frames halves the interleaved sample count.
		Assert.Equal(2, channels);
		frames = data.Length / 2;
		return Songs.Clicks(data, 2);
	}

	static MainWindow Scanned()
	{
		// The caller owns the window and disposes it with using.
		MainWindow w = new MainWindow();
		w.NewScan(Songs.Clicks("clicks120.wav", 60, 120));
		return w;
	}

	[Fact]
	public void PlayHandsTheDeviceTheLoopAndStopStopsIt()
	{
		using (MainWindow w = Scanned())
		{
			// After Stop the device file is gone and the slots timer is off; Play writes the file
			// and turns the timer on.
			w.Click("PB_Stop_Click");
			Assert.False(File.Exists(MainWindow.Played));
			Assert.False(w.Get<Timer>("TIMER_Slots").Enabled);
			w.Click("PB_Play_Click");
			Assert.True(w.Get<Timer>("TIMER_Slots").Enabled);
			int frames;
			int[] clicks = PlayedClicks(out frames);
			// 176400 frames is 4 s at 44100 Hz; 8 clicks 22050 frames apart are half a second
			// each, 120 BPM.
			Assert.InRange(frames, 176400 - 800, 176400 + 800);
			Assert.Equal(8, clicks.Length);
			for (int i = 1; i < clicks.Length; i++)
				Assert.InRange(clicks[i] - clicks[i - 1], 22050 - 100, 22050 + 100);
		}
	}

	[Fact]
	public void EachMoveShiftsTheLoopByItsAmountAndReplaysIt()
	{
		using (MainWindow w = Scanned())
		{
			// Expected moves use the same integer division by LoopLength as beat lengths in
			// samples.
			int beat = w.Form.LoopSampleLength / w.Form.LoopLength;
			int fourBeats = w.Form.LoopSampleLength * 4 / w.Form.LoopLength;
			// The start is put 25 s into the song, away from both ends, so each move shifts by its
			// full amount.
			w.Form.frame = 44100 * 25;
			object[][] moves = new object[][]
			{
				new object[] { "BN_JumpOneBeat_Click", beat },
				new object[] { "BN_JumpTwoBeats_Click", w.Form.LoopSampleLength * 2 / w.Form.LoopLength },
				new object[] { "BN_JumpBackOne_Click", -beat },
				new object[] { "BN_JumpBackTwo_Click", -(w.Form.LoopSampleLength * 2 / w.Form.LoopLength) },
				new object[] { "BN_FrameJump_Click", fourBeats },
				new object[] { "BN_JumpBackwards_Click", -fourBeats },
				new object[] { "JumpTenFrames_Click", fourBeats * 10 },
				new object[] { "BN_BackTenFrames_Click", -fourBeats * 10 },
				new object[] { "BN_PushSoft_Click", 300 },
				new object[] { "BN_PushHard_Click", 3000 },
				new object[] { "BN_PullSoft_Click", -300 },
				new object[] { "BN_PullHard_Click", -3000 },
			};
			foreach (object[] move in moves)
			{
				long before = w.Form.frame;
				// The file is deleted first, so its return proves that the move replayed the loop.
				File.Delete(MainWindow.Played);
				w.Click((string)move[0]);
				Assert.True(w.Form.frame - before == (int)move[1], move[0] + " moved " + (w.Form.frame - before));
				Assert.True(File.Exists(MainWindow.Played), move[0] + " did not replay");
			}
		}
	}

	[Fact]
	public void PinchHardShortensTheLoopAndRaisesTheTempo()
	{
		using (MainWindow w = Scanned())
		{
			int length = w.Form.LoopSampleLength;
			float bpm = w.Form.currentBPM;
			// PinchHard cuts 3000 samples from the loop, raises the shown BPM by more than 1, and
			// the device gets exactly the shorter loop.
			w.Click("PB_PinchHard_Click");
			Assert.Equal(length - 3000, w.Form.LoopSampleLength);
			Assert.True(double.Parse(w.Control("LB_DetectedBPM").Text) > bpm + 1);
			int frames;
			PlayedClicks(out frames);
			Assert.Equal(length - 3000, frames);
		}
	}

	[Fact]
	public void AClickOnTheSongOverviewStartsTheLoopThere()
	{
		using (MainWindow w = Scanned())
		{
			Control overview = w.Control("PB_WholeSong");
			// A press and release half way across the overview lands the loop within 2000 frames
			// of the song's middle.
			MouseEventArgs half = new MouseEventArgs(MouseButtons.Left, 1, overview.Width / 2, 5, 0);
			w.Call("PB_WholeSong_MouseDown", overview, half);
			w.Call("PB_WholeSong_MouseUp", overview, half);
			Assert.InRange(w.Form.frame, w.Form.totalSampleCount / 2 - 2000, w.Form.totalSampleCount / 2 + 2000);
			Assert.True(File.Exists(MainWindow.Played));
		}
	}

	/// <summary>Frequency of the left channel from its zero crossings, over frames from..to.</summary>
	static double Pitch(string wav, int from, int to)
	{
		int channels;
		short[] data = Songs.Read(wav, out channels);
		int crossings = 0;
		// Each cycle of a steady tone has one upward zero crossing, so crossings per frame times
		// 44100 gives Hz: 1000 crossings over 44100 frames is 1000 Hz.
		for (int f = from + 1; f < to; f++)
			if (data[(f - 1) * channels] < 0 && data[f * channels] >= 0)
				crossings++;
		return crossings * 44100.0 / (to - from);
	}

	[Fact]
	public void ConvertChangesTheTempoWithOrWithoutThePitch()
	{
		using (MainWindow w = new MainWindow())
		{
			// A steady 1000 Hz tone under the clicks lets the pitch be measured between clicks.
			w.NewScan(Songs.Clicks("tone120.wav", 60, 120, 2, 44100, -1, -1, 1000));
			int length = w.Form.LoopSampleLength;
			TextBox bpm = w.Get<TextBox>("TB_ConvertBPM");
			// 600 is outside 20 to 500 and refused; 140 is accepted.
			bpm.Text = "600";
			w.Call("TB_ConvertBPM_Validating", bpm, new System.ComponentModel.CancelEventArgs());
			Assert.StartsWith("Please enter a BPM between 20 and 500", w.Dialogs.Last);
			bpm.Text = "140";
			w.Call("TB_ConvertBPM_Validating", bpm, new System.ComponentModel.CancelEventArgs());
			// From 120 to 140 BPM the loop shrinks by 120/140, and clicks 22050 apart become 18900
			// apart; without pitch preservation the tone rises to about 1000 × 140/120 ≈ 1166 Hz.
			w.Click("PB_Convert_Click");
			w.Click("PB_Play_Click");
			int frames;
			int[] clicks = PlayedClicks(out frames);
			Assert.InRange(frames, length * 120 / 140 - 800, length * 120 / 140 + 800);
			Assert.InRange(clicks[2] - clicks[1], 18900 - 150, 18900 + 150);
			// Between two clicks the song is the steady tone.
			Assert.InRange(Pitch(MainWindow.Played, clicks[1] + 1000, clicks[2] - 100), 1166 - 25, 1166 + 25);
			// With PreservePitch the length stays shortened but the tone stays near 1000 Hz.
			w.Click("PB_PreservePitch_Click");
			w.Click("PB_Play_Click");
			clicks = PlayedClicks(out frames);
			Assert.InRange(frames, length * 120 / 140 - 800, length * 120 / 140 + 800);
			Assert.InRange(Pitch(MainWindow.Played, clicks[1] + 1000, clicks[2] - 100), 1000 - 25, 1000 + 25);
		}
	}

	[Fact]
	public void TheReferenceLoopIsMixedUnderTheLoopWhenOn()
	{
		// Eight beats at 120 BPM with the clicks on the off-beats, smooth ones, since the
		// reference is resampled to the loop's tempo.
		short[] offBeats = new short[176400 * 2];
		// Each off-beat click starts 11025 frames, half a beat, after a loop click, on both
		// channels, and decays over its 800 frames.
		for (int beat = 0; beat < 8; beat++)
			for (int i = 0; i < 800; i++)
				offBeats[(11025 + beat * 22050 + i) * 2] = offBeats[(11025 + beat * 22050 + i) * 2 + 1] = (short)(30000 * Math.Exp(-i / 160.0));
		string reference = Songs.Write(Path.Combine(Songs.Folder, "offbeats.wav"), offBeats, 2, 44100);
		// A 12 s loop is refused as a reference.
		string tooLarge = Songs.Clicks("ref12s.wav", 12, 120);
		using (MainWindow w = Scanned())
		{
			w.Dialogs.File(w.Get<OpenFileDialog>("OFD_OpenReferenceLoop"), reference);
			w.Click("PB_Select_Click");
			// With the reference on, its 8 off-beat clicks join the loop's 8; a second click turns
			// it off again.
			w.Click("PB_ReferenceLoop_Click");
			w.Click("PB_Play_Click");
			int frames;
			Assert.Equal(16, PlayedClicks(out frames).Length);
			w.Click("PB_ReferenceLoop_Click");
			w.Click("PB_Play_Click");
			Assert.Equal(8, PlayedClicks(out frames).Length);
			w.Dialogs.File(w.Get<OpenFileDialog>("OFD_OpenReferenceLoop"), tooLarge);
			w.Click("PB_Select_Click");
			Assert.StartsWith("That Reference Loop is too large", w.Dialogs.Last);
		}
	}

	[Fact]
	public void TheManglerSlotsReorderReverseAndDipTheSlices()
	{
		using (MainWindow w = new MainWindow())
		{
			// A 4 s silent loop is the only dip loop, so a dipped slot loses its click.
			Songs.Write(Path.Combine(Path.Combine(MainWindow.InstallPath, "LoopDips"), "silence.wav"), new short[176400 * 2], 2, 44100);
			w.NewScan(Songs.Clicks("clicks120.wav", 60, 120));
			// slot is one sixteenth of the loop in frames; the first click falls inside slice 0.
			int slot = w.Form.LoopSampleLength / 16;
			int frames;
			int first = PlayedClicks(out frames)[0];
			Assert.True(first < slot);
			// Sequence 2,1,3,4,...: the first two slices swap.
			w.Form.ManglerSequence[0] = 2;
			w.Form.ManglerSequence[1] = 1;
			w.Click("PB_Play_Click");
			Assert.InRange(PlayedClicks(out frames)[0], slot + first - 5, slot + first + 5);
			// Reversed, slot 0 plays its slice backwards: the click comes at the slot's end,
			// where no crossfade may take it.
			w.Form.ManglerSequence[0] = 1;
			w.Form.ManglerSequence[1] = 2;
			w.Form.ManglerReversal[0] = true;
			// With no crossfade, the reversed click is found between 400 frames before slot -
			// first and slot - first.
			w.Form.SlotCrossFade = 0;
			w.Click("PB_Play_Click");
			Assert.InRange(PlayedClicks(out frames)[0], slot - first - 400, slot - first);
			w.Form.ManglerReversal[0] = false;
			// Slot 2 dips from the silent loop in the dip folder: its click is gone.
			w.Form.ManglerIsDip[2] = true;
			w.Click("PB_Play_Click");
			int[] clicks = PlayedClicks(out frames);
			// Slot 3's click is gone, leaving 7 of 8, and none lies in its span of 2 to 3 slots.
			Assert.Equal(7, clicks.Length);
			Assert.DoesNotContain(clicks, delegate(int c) { return c >= 2 * slot && c < 3 * slot; });
		}
	}

	[Fact]
	public void TheShippedDipLoopLetsASongPlayWithoutAMessage()
	{
		// With the shipped loops in LoopDips, scanning and playing raise no message box.
		using (MainWindow w = new MainWindow(true, true))
		{
			w.NewScan(Songs.Clicks("clicks120.wav", 60, 120));
			w.Click("PB_Play_Click");
			Assert.Empty(w.Dialogs.Messages);
			Assert.True(File.Exists(MainWindow.Played));
		}
	}

	[Fact]
	public void AnEmptyDipFolderPlaysTwice()
	{
		using (MainWindow w = Scanned())
		{
			// With LoopDips empty, the second Play still shows the no-loops message and still
			// hands the device the loop.
			w.Click("PB_Play_Click");
			w.Click("PB_Play_Click");
			Assert.Equal("could not find any loops in the loopdip directory!", w.Dialogs.Last);
			Assert.True(File.Exists(MainWindow.Played));
		}
	}

	[Fact]
	public void PlayNearEndStartsWithTheLastSlot()
	{
		using (MainWindow w = Scanned())
		{
			int slot = w.Form.LoopSampleLength / 16;
			// After PlayNearEnd, TimerSlot reads 14.
			w.Click("BN_PlayNearEnd_Click");
			int frames;
			// The last slice holds no click, so the first comes with slice 0, one slot in.
			Assert.InRange(PlayedClicks(out frames)[0], slot - 5, slot + 20);
			Assert.Equal(14, w.Form.TimerSlot);
		}
	}
}
